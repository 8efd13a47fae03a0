/*
 * Tests for the shop's CPU and DVD storage, run against throwaway files in fresh temporary
 * folders. NewXml creates a Shop XML file and Ids reads back the id attributes of its elements, so
 * each test can compare file contents with what the repositories load into a Shop. The tests cover
 * add, load, edit and delete for both device kinds, the DVD text-file format, brand lookup and
 * failure cases. One test runs the program's entry point with the console and working directory
 * swapped out, then puts them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace XMLlesson
{
    public class ShopTests
    {
        // Окрема тимчасова папка для кожного тесту; файл містить лише кореневий елемент
        private static string NewXml(string body = "")
        {
            string fl = Path.Combine(Directory.CreateTempSubdirectory().FullName, "shop.xml");
            // The body is placed inside the Shop root unchanged, so callers can seed malformed
            // elements such as ones without an id.
            File.WriteAllText(fl, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Shop>" + body + "</Shop>");
            return fl;
        }

        private static string[] Ids(string fl, string tag)
        {
            // The ids come back in document order, and the tests compare that order with the order
            // of items in a Shop. An element without an id attribute makes Value throw.
            return System.Xml.Linq.XDocument.Load(fl).Root.Elements(tag)
                .Select(e => e.Attribute("id").Value).ToArray();
        }

        [Fact]
        public void MainPrintsProcessorsOfShopXmlInWorkingDirectory()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string old = Directory.GetCurrentDirectory();
            // Main is not public, so it is reached through reflection and called with an empty
            // argument array.
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextWriter oldOut = Console.Out;
            TextReader oldIn = Console.In;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // An empty reader makes any console read hit end of input at once, so the test cannot
            // hang waiting for a user.
            Console.SetIn(new StringReader(""));
            try
            {
                Directory.SetCurrentDirectory(dir);
                main.Invoke(null, new object[] { new string[0] });
                // The working directory is still empty here, so Main must print nothing when
                // shop.xml is absent.
                Assert.Equal("", output.ToString());

                // This shop.xml is copied from the test build output folder, and its NewCPU ids
                // become the expected output.
                File.Copy(Path.Combine(AppContext.BaseDirectory, "shop.xml"), Path.Combine(dir, "shop.xml"));
                main.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // The current directory and the console streams are process-wide, so they are
                // restored even when an assertion or Main throws.
                Directory.SetCurrentDirectory(old);
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            string text = output.ToString();
            foreach (string id in Ids(Path.Combine(dir, "shop.xml"), "NewCPU"))
                Assert.Contains("ID: " + id, text);
            Assert.Contains("Brand: Intel", text);
            Assert.Contains("Brand: AMD", text);
            // The output must contain neither the DVD field name SpeedR nor the brand LG.
            Assert.DoesNotContain("SpeedR", text);
            Assert.DoesNotContain("LG", text);
        }

        [Fact]
        public void CpusAreAddedLoadedEditedAndDeletedInXml()
        {
            string fl = NewXml();
            CPURepository rep = new CPURepository(fl);
            rep.AddCPUInXML(new CPU { Brand = "Intel", Model = "i5", Freqvency = 3.2, L1 = 64, L2 = 256, CountCore = 4 }, fl);
            rep.AddCPUInXML(new CPU { Brand = "AMD", Model = "FX", Freqvency = 4, L1 = 96, L2 = 512, CountCore = 8 }, fl);
            string[] ids = Ids(fl, "NewCPU");
            Shop shop = new Shop();
            rep.BuildCPUfromXML(fl, shop);
            // ToString joins the fields with ';', and a frequency of 4.0 prints as "4". Loading
            // keeps the order in which items were added.
            Assert.Equal(new[] { "Intel;i5;3.2;64;256;4", "AMD;FX;4;96;512;8" }, shop.GetCpus().Select(c => c.ToString()));
            Assert.Equal(ids, shop.GetCpus().Select(c => c.ID.ToString()));

            rep.EditCPUByID(ids[1], fl, shop, new CPU { Brand = "AMD", Model = "Ryzen", Freqvency = 3.6, L1 = 384, L2 = 3072, CountCore = 6 });
            Shop reread = new Shop();
            rep.BuildCPUfromXML(fl, reread);
            // The edit must show up both in the Shop passed to EditCPUByID and in a fresh load of
            // the file.
            foreach (Shop s in new[] { shop, reread })
                Assert.Equal(new[] { "Intel;i5;3.2;64;256;4", "AMD;Ryzen;3.6;384;3072;6" }, s.GetCpus().Select(c => c.ToString()));

            rep.DeleteCPUByID(ids[0], fl, shop);
            Assert.Equal(new[] { ids[1] }, Ids(fl, "NewCPU"));
            Assert.Equal(new[] { ids[1] }, shop.GetCpus().Select(c => c.ID.ToString()));
        }

        [Fact]
        public void DvdsAreAddedLoadedEditedAndDeletedInXml()
        {
            string fl = NewXml();
            // The constructor takes a text-file path, while every XML method receives the XML path
            // as its own argument.
            DVDRepository rep = new DVDRepository(fl + ".txt");
            rep.AddDVDInXML(new DVD { Brand = "LG", Model = "GH24", SpeedR = 24, SpeedW = 8 }, fl);
            rep.AddDVDInXML(new DVD { Brand = "Asus", Model = "DRW", SpeedR = 16, SpeedW = 4 }, fl);
            string[] ids = Ids(fl, "NewDVD");
            Shop shop = new Shop();
            rep.BuildDVDfromXML(fl, shop);
            Assert.Equal(new[] { "LG;GH24;24;8", "Asus;DRW;16;4" }, shop.GetDvds().Select(d => d.ToString()));
            Assert.Equal(ids, shop.GetDvds().Select(d => d.ID.ToString()));

            rep.EditDVDByID(ids[1], fl, shop, new DVD { Brand = "Sony", Model = "AD-7", SpeedR = 48, SpeedW = 12 });
            Shop reread = new Shop();
            rep.BuildDVDfromXML(fl, reread);
            foreach (Shop s in new[] { shop, reread })
                Assert.Equal(new[] { "LG;GH24;24;8", "Sony;AD-7;48;12" }, s.GetDvds().Select(d => d.ToString()));

            rep.DeleteDVDByID(ids[0], fl, shop);
            Assert.Equal(new[] { ids[1] }, Ids(fl, "NewDVD"));
            Assert.Equal(new[] { ids[1] }, shop.GetDvds().Select(d => d.ID.ToString()));
        }

        [Fact]
        public void DvdLinesAreAppendedToTextFileAndBuiltBack()
        {
            // The text file does not exist yet, so the first Write has to create it.
            string path = NewXml() + ".txt";
            DVDRepository rep = new DVDRepository(path);
            rep.Write(new DVD { Brand = "LG", Model = "GH24", SpeedR = 24, SpeedW = 8 });
            rep.Write("Asus", "DRW", 16, 4);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal(new[] { "LG;GH24;24;8", "Asus;DRW;16;4" }, lines);
            // Each line is split on ';' and rebuilt through BuldDVD, and the result must print
            // back as the same line.
            Assert.Equal(lines, lines.Select(l => rep.BuldDVD(l.Split(';')).ToString()));
        }

        [Fact]
        public void DvdsAreFoundByExactBrand()
        {
            Shop shop = new Shop();
            shop.listAdd(new DVD { Brand = "LG", Model = "A" });
            shop.listAdd(new DVD { Brand = "Asus", Model = "B" });
            shop.listAdd(new DVD { Brand = "LG", Model = "C" });
            Assert.Equal(new[] { "A", "C" }, shop.getDVDbyBrand("LG").Select(d => d.Model));
            // The match is case-sensitive, so "lg" finds nothing even though "LG" is present.
            Assert.Empty(shop.getDVDbyBrand("lg"));
            Assert.Empty(shop.getDVDbyBrand("Sony"));
        }

        [Fact]
        public void AddIntoMissingFileCreatesNothing()
        {
            // No file is created here, so adding has nothing to load.
            string fl = Path.Combine(Directory.CreateTempSubdirectory().FullName, "shop.xml");
            new CPURepository(fl).AddCPUInXML(new CPU { Brand = "Intel" }, fl);
            new DVDRepository(fl).AddDVDInXML(new DVD { Brand = "LG" }, fl);
            Assert.False(File.Exists(fl));
        }

        [Fact]
        public void UnknownIdChangesNeitherFileNorShop()
        {
            string fl = NewXml();
            CPURepository cpuRep = new CPURepository(fl);
            DVDRepository dvdRep = new DVDRepository(fl);
            cpuRep.AddCPUInXML(new CPU { Brand = "Intel", Model = "i5" }, fl);
            dvdRep.AddDVDInXML(new DVD { Brand = "LG", Model = "GH24" }, fl);
            Shop shop = new Shop();
            cpuRep.BuildCPUfromXML(fl, shop);
            dvdRep.BuildDVDfromXML(fl, shop);
            string before = File.ReadAllText(fl);
            // A fresh Guid matches none of the ids written above.
            string unknown = Guid.NewGuid().ToString();

            cpuRep.EditCPUByID(unknown, fl, shop, new CPU { Brand = "AMD" });
            cpuRep.DeleteCPUByID(unknown, fl, shop);
            dvdRep.EditDVDByID(unknown, fl, shop, new DVD { Brand = "Sony" });
            dvdRep.DeleteDVDByID(unknown, fl, shop);

            // Edits and deletes with an unknown id leave the file text identical and keep the
            // single CPU and DVD in the Shop.
            Assert.Equal(before, File.ReadAllText(fl));
            Assert.Equal("Intel", Assert.Single(shop.GetCpus()).Brand);
            Assert.Equal("LG", Assert.Single(shop.GetDvds()).Brand);
        }

        [Fact]
        public void ElementWithoutIdStopsLoad()
        {
            string fl = NewXml("<NewCPU><Brand>Intel</Brand></NewCPU><NewDVD><Brand>LG</Brand></NewDVD>");
            // Loading stops with NullReferenceException at the first element that has no id
            // attribute.
            Assert.Throws<NullReferenceException>(() => new CPURepository(fl).BuildCPUfromXML(fl, new Shop()));
            Assert.Throws<NullReferenceException>(() => new DVDRepository(fl).BuildDVDfromXML(fl, new Shop()));
        }

        [Fact]
        public void BadDvdLineThrows()
        {
            // BuldDVD only parses the fields it is given, so this path is never opened.
            DVDRepository rep = new DVDRepository("unused.txt");
            // Three fields leave the fourth index missing. "fast" is not a number, so parsing it
            // fails with FormatException.
            Assert.Throws<IndexOutOfRangeException>(() => rep.BuldDVD("LG;GH24;24".Split(';')));
            Assert.Throws<FormatException>(() => rep.BuldDVD("LG;GH24;fast;8".Split(';')));
        }

        [Fact]
        public void DeleteOutOfRangeThrows()
        {
            Shop shop = new Shop();
            shop.listAdd(new CPU());
            shop.listAdd(new DVD());
            // Both deletes use positions, not ids. With one item in each list, index 1 and index
            // -1 are both out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => shop.DeleteCpu(1));
            Assert.Throws<ArgumentOutOfRangeException>(() => shop.DeleteDvd(-1));
        }
    }
}
