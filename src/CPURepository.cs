/*
 * Keeps processor records in an XML file as NewCPU elements, each with an id attribute and Brand,
 * Model, Freqvency, L1, L2 and CountCore children, and mirrors them in a Shop's CPU list. Each
 * method loads the whole file into an XmlDocument, changes it and saves it back, and does nothing
 * when the file does not exist. BuildCPUfromXML fills the Shop in file order. DeleteCPUByID
 * depends on that order, because it removes the Shop entry by position rather than by ID.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace XMLlesson
{
    class CPURepository
    {
        private string path;
        private FileStream file;

        public CPURepository(string filePath)
        {
            this.path = filePath;
        }

        public void AddCPUInXML(CPU cpu, string fl)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities referenced
                    // by the file.
                    document.XmlResolver = null;
                    document.Load(fl);
                    // The new record gets a fresh GUID in its id attribute; any ID already on cpu
                    // is not used, and the new value is not returned to the caller.
                    XmlElement root = document.CreateElement("NewCPU");

                    XmlAttribute attribute = document.CreateAttribute("id");
                    attribute.Value = Guid.NewGuid().ToString();
                    root.Attributes.Append(attribute);

                    // Appended under the root element, so the file needs a root; a file that
                    // exists but is empty makes Load throw before this point.
                    document.DocumentElement.AppendChild(root);

                    XmlElement node = document.CreateElement("Brand");
                    node.InnerText = cpu.Brand;
                    root.AppendChild(node);

                    node = document.CreateElement("Model");
                    node.InnerText = cpu.Model;
                    root.AppendChild(node);

                    node = document.CreateElement("Freqvency");
                    node.InnerText = cpu.Freqvency.ToString();
                    root.AppendChild(node);

                    node = document.CreateElement("L1");
                    node.InnerText = cpu.L1.ToString();
                    root.AppendChild(node);

                    node = document.CreateElement("L2");
                    node.InnerText = cpu.L2.ToString();
                    root.AppendChild(node);

                    node = document.CreateElement("CountCore");
                    node.InnerText = cpu.CountCore.ToString();
                    root.AppendChild(node);

                    document.Save(fl);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void BuildCPUfromXML(string fl, Shop shop)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    // Finds NewCPU elements at any depth, in document order, and that order
                    // becomes the order of the Shop's CPU list.
                    XmlNodeList nodeList = document.GetElementsByTagName("NewCPU");
                    if (nodeList.Count != 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            CPU cpu = new CPU();
                            // Children are matched by name; unknown ones are ignored, and missing
                            // ones leave the CPU's defaults (null strings, zeros).
                            foreach (XmlElement child in element)
                            {
                                if (child.Name == "Brand")
                                    cpu.Brand = child.InnerText;
                                else if (child.Name == "Model")
                                    cpu.Model = child.InnerText;
                                else if (child.Name == "Freqvency")
                                    cpu.Freqvency = Convert.ToDouble(child.InnerText);
                                else if (child.Name == "L1")
                                    cpu.L1 = Int32.Parse(child.InnerText);
                                else if (child.Name == "L2")
                                    cpu.L2 = Int32.Parse(child.InnerText);
                                else if (child.Name == "CountCore")
                                    cpu.CountCore = Int32.Parse(child.InnerText);
                            }
                            // A record without an id attribute makes this throw
                            // NullReferenceException, and id text that is not a GUID throws
                            // FormatException; CPUs added for earlier records stay in the Shop.
                            cpu.ID = new Guid(element.Attributes["id"].Value);
                            // Each call appends, so loading the same file twice into one Shop
                            // lists every CPU twice.
                            shop.listAdd(cpu);
                        }
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void DeleteCPUByID(string id, string fl, Shop shop)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    XmlNodeList nodeList = document.GetElementsByTagName("NewCPU");
                    if (nodeList.Count != 0)
                    {
                        // Position of the current element among all NewCPU elements. For example,
                        // a match on the third record gives 2, and cpuList[2] is removed. That is
                        // the right CPU only while the Shop's list follows the file order.
                        int index = 0;
                        foreach (XmlElement element in nodeList)
                        {
                            // Plain string comparison: Guid.NewGuid().ToString() writes lowercase
                            // hyphenated text, so an id in another case or format finds nothing,
                            // and nothing changes.
                            if (element.Attributes["id"].Value == id)
                            {
                                XmlNode parent = element.ParentNode;
                                parent.RemoveChild(element);
                                // The file is saved before the Shop is touched, so a failed save
                                // leaves both unchanged. A bad index throws only after the file
                                // has already lost the record.
                                document.Save(fl);
                                shop.DeleteCpu(index);
                                break;
                            }
                                
                            index = index + 1;
                        }
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void EditCPUByID(string id, string fl, Shop shop, CPU editCpu)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    XmlNodeList nodeList = document.GetElementsByTagName("NewCPU");
                    if (nodeList.Count != 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            if (element.Attributes["id"].Value == id)
                            {
                                // Only child elements that already exist are overwritten; a
                                // missing field is not added, and the id attribute stays the same.
                                foreach (XmlElement child in element)
                                {
                                    if (child.Name == "Brand")
                                        child.InnerText = editCpu.Brand;
                                    else if (child.Name == "Model")
                                        child.InnerText = editCpu.Model;
                                    else if (child.Name == "Freqvency")
                                        child.InnerText = editCpu.Freqvency.ToString();
                                    else if (child.Name == "L1")
                                        child.InnerText = editCpu.L1.ToString();
                                    else if (child.Name == "L2")
                                        child.InnerText = editCpu.L2.ToString();
                                    else if (child.Name == "CountCore")
                                        child.InnerText = editCpu.CountCore.ToString();
                                }

                                // Shop items are matched by parsed GUID rather than by text, so
                                // letter case does not matter here. Every item with that ID is
                                // updated in place through the Shop's own list.
                                foreach (var item in shop.GetCpus())
                                {
                                    if (item.ID == new Guid(id))
                                    {
                                        item.Brand = editCpu.Brand;
                                        item.Model = editCpu.Model;
                                        item.Freqvency = editCpu.Freqvency;
                                        item.L1 = editCpu.L1;
                                        item.L2 = editCpu.L2;
                                        item.CountCore = editCpu.CountCore;
                                    }
                                }

                                // Saved only after the Shop is updated, so a failed save leaves
                                // the Shop changed but the file unchanged.
                                document.Save(fl);
                                break;
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
