/*
 * Stores drives in two ways: as semicolon-separated lines appended to the text file given to the
 * constructor, and as NewDVD elements in an XML file passed to each XML method. Both Write
 * overloads produce the line format Brand;Model;SpeedR;SpeedW, and BuldDVD reads it back from an
 * already split line. The XML methods load the whole document, change it, save it and mirror the
 * change into a Shop's DVD list, doing nothing when the file is missing. DeleteDVDByID relies on
 * the Shop holding the DVDs in file order, as BuildDVDfromXML adds them.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace XMLlesson
{
    class DVDRepository
    {
        private string path;
        private FileStream file;

        public DVDRepository(string filePath)
        {
            this.path = filePath;
        }

        public void Write(DVD dvd)
        {
            try
            {
                // Append mode creates the file if it is missing and writes at its end; the stream
                // is kept in the file field until the writer is closed.
                file = new FileStream(path, FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(file);
                sw.WriteLine("{0};{1};{2};{3}",
                    dvd.Brand, dvd.Model, dvd.SpeedR, dvd.SpeedW);
                // Closing the writer flushes the line and closes the FileStream under it; without
                // this the text may never reach the file.
                sw.Close();
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Writes the same line as the other overload, for callers that have the values but no DVD
        /// object.
        /// </summary>
        public void Write(string Brand, string Model, int SpeedR, int SpeedW)
        {
            try
            {
                file = new FileStream(path, FileMode.Append, FileAccess.Write);
                StreamWriter sw = new StreamWriter(file);
                sw.WriteLine("{0};{1};{2};{3}",
                    Brand, Model, SpeedR, SpeedW);
                sw.Close();
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Expects at least four items in Write's order. For example, splitting "Brand;Model;16;8"
        /// on ';' gives SpeedR 16 and SpeedW 8. Fewer items throw IndexOutOfRangeException, and
        /// non-numeric speeds throw FormatException.
        /// </summary>
        public DVD BuldDVD(string[] line)
        {
            try
            {
                DVD dvd = new DVD();
                dvd.Brand = line[0];
                dvd.Model = line[1];
                dvd.SpeedR = int.Parse(line[2]);
                dvd.SpeedW = int.Parse(line[3]);
                return dvd;
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void AddDVDInXML(DVD dvd, string fl)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    // Each record gets a new GUID id attribute; any ID already on dvd is ignored.
                    XmlElement root = document.CreateElement("NewDVD");

                    XmlAttribute attribute = document.CreateAttribute("id");
                    attribute.Value = Guid.NewGuid().ToString();
                    root.Attributes.Append(attribute);

                    document.DocumentElement.AppendChild(root);

                    XmlElement node = document.CreateElement("Brand");
                    node.InnerText = dvd.Brand;
                    root.AppendChild(node);

                    node = document.CreateElement("Model");
                    node.InnerText = dvd.Model;
                    root.AppendChild(node);

                    // The XML names the speeds SpeedRecord and SpeedWrite, not SpeedR and SpeedW,
                    // and the reader and editor look for these names.
                    node = document.CreateElement("SpeedRecord");
                    node.InnerText = dvd.SpeedR.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    root.AppendChild(node);

                    node = document.CreateElement("SpeedWrite");
                    node.InnerText = dvd.SpeedW.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    root.AppendChild(node);

                    document.Save(fl);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void BuildDVDfromXML(string fl, Shop shop)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    // Matching NewDVD elements come back in document order, and that becomes the
                    // Shop's DVD order.
                    XmlNodeList nodeList = document.GetElementsByTagName("NewDVD");
                    if (nodeList.Count != 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            DVD dvd = new DVD();
                            // Unknown children are skipped, and missing ones leave null or zero; a
                            // non-numeric speed throws FormatException.
                            foreach (XmlElement child in element)
                            {
                                if (child.Name == "Brand")
                                    dvd.Brand = child.InnerText;
                                else if (child.Name == "Model")
                                    dvd.Model = child.InnerText;
                                else if (child.Name == "SpeedRecord")
                                    dvd.SpeedR = int.Parse(child.InnerText);
                                else if (child.Name == "SpeedWrite")
                                    dvd.SpeedW = int.Parse(child.InnerText);
                            }
                            // A missing id attribute throws NullReferenceException and malformed
                            // text throws FormatException; DVDs already added stay in the Shop.
                            dvd.ID = new Guid(element.Attributes["id"].Value);
                            shop.listAdd(dvd);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void DeleteDVDByID(string id, string fl, Shop shop)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    XmlNodeList nodeList = document.GetElementsByTagName("NewDVD");
                    if (nodeList.Count != 0)
                    {
                        // Counts the NewDVD elements before the match. A hit on the first record
                        // gives 0 and removes dvdList[0], so if the Shop's list is in any other
                        // order, the wrong DVD is removed.
                        int index = 0;
                        foreach (XmlElement element in nodeList)
                        {
                            // Exact text match against the stored lowercase GUID; if nothing
                            // matches, the file and the Shop stay unchanged.
                            if (element.Attributes["id"].Value == id)
                            {
                                XmlNode parent = element.ParentNode;
                                parent.RemoveChild(element);
                                // Saving first means a failed save changes nothing, but an index
                                // beyond the Shop's list throws after the file is already saved.
                                document.Save(fl);
                                shop.DeleteDvd(index);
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

        public void EditDVDByID(string id, string fl, Shop shop, DVD editDvd)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fl);
                if (fileInfo.Exists)
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;
                    document.Load(fl);
                    XmlNodeList nodeList = document.GetElementsByTagName("NewDVD");
                    if (nodeList.Count != 0)
                    {
                        foreach (XmlElement element in nodeList)
                        {
                            if (element.Attributes["id"].Value == id)
                            {
                                // Only existing children are rewritten, so a record that lacks
                                // SpeedWrite stays without it.
                                foreach (XmlElement child in element)
                                {
                                    if (child.Name == "Brand")
                                        child.InnerText = editDvd.Brand;
                                    else if (child.Name == "Model")
                                        child.InnerText = editDvd.Model;
                                    else if (child.Name == "SpeedRecord")
                                        child.InnerText = editDvd.SpeedR.ToString();
                                    else if (child.Name == "SpeedWrite")
                                        child.InnerText = editDvd.SpeedW.ToString();
                                }

                                // Items are compared as GUIDs, so case differences do not matter.
                                // The list is the Shop's own, so the changes show in later GetDvds
                                // calls.
                                foreach (var item in shop.GetDvds())
                                {
                                    if (item.ID == new Guid(id))
                                    {
                                        item.Brand = editDvd.Brand;
                                        item.Model = editDvd.Model;
                                        item.SpeedR = editDvd.SpeedR;
                                        item.SpeedW = editDvd.SpeedW;
                                    }
                                }

                                // The Shop is already updated when this runs, so if saving fails
                                // the two disagree.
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
