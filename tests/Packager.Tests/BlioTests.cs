/*
 * Runs the blio command end to end through Program.Main and inspects the XPS package it writes:
 * book data under Documents/1/Other/TORVALIX, thumbnails under Documents/1/Metadata, enhanced
 * video and overlay content, and the Default and Override entries of [Content_Types].xml. Each
 * test builds its inputs in fresh TestFiles folders and starts from the small package that Package
 * writes. xUnit makes a new instance for each test, so Dispose deletes those folders after every
 * one. One test covers the exit codes of both commands, and one calls XpsUtility directly.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using PackagerInternal;
using Xunit;

namespace Packager.Tests
{
    public class BlioTests : IDisposable
    {
        public void Dispose()
        {
            TestFiles.DeleteFolders();
        }

        /// <summary>
        /// Package writes this as the default namespace of [Content_Types].xml, so its Default and
        /// Override elements can be found only through it.
        /// </summary>
        static readonly XNamespace Types = "http://schemas.openxmlformats.org/package/2006/content-types";
        const string Other = "Documents/1/Other/TORVALIX/";
        /// <summary>
        /// The NavigateUri and CoverImageUri values in the enhanced content XML files are relative
        /// to this folder.
        /// </summary>
        const string Enhanced = Other + "EnhancedContent/";

        /// <summary>A small XPS package: its content types and one page.</summary>
        static string Package(string path)
        {
            // The fpage Default written here lets the tests check that existing content types
            // survive and are not added a second time.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("[Content_Types].xml").Open()))
                {
                    writer.Write("<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                        "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>");
                }
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("Documents/1/Pages/1.fpage").Open()))
                {
                    writer.Write("<FixedPage xmlns=\"http://schemas.microsoft.com/xps/2005/06\" Width=\"816\" Height=\"1056\"/>");
                }
            }
            return path;
        }

        /// <summary>
        /// Builds one AssetList entry: the type, one path element per file, then place, which holds
        /// the placement and any extra elements. Values go in unescaped, so they must not contain
        /// XML markup characters.
        /// </summary>
        static string Asset(string type, string place, params string[] paths)
        {
            return "<Asset><type>" + type + "</type>" + string.Concat(paths.Select(p => "<path>" + p + "</path>")) + place + "</Asset>";
        }

        static string Place(int page, int x, int y, int width, int height)
        {
            return "<pageIndex>" + page + "</pageIndex><x>" + x + "</x><y>" + y + "</y><width>" + width + "</width><height>" + height + "</height>";
        }

        static int Blio(string source, string dest, string xps)
        {
            // The output name is fixed, so each test reads the package from dest + book.xps.
            return Program.Main(new[] { "blio", source, dest, "book.xps", xps });
        }

        [Fact]
        public void BlioCommandEmbedsTheBookData()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            TestFiles.Write(source + "AssetList.xml", "<AssetList/>");
            // #SPINEDEPTH# is filled in by the run. With a SpineArt.jpg that is 37 pixels wide, it
            // becomes 37.
            TestFiles.Write(source + "Metadata.xml", "<Metadata><SpineDepth>#SPINEDEPTH#</SpineDepth></Metadata>");
            TestFiles.Image(source + "SpineArt.jpg", 37, 500, ImageFormat.Jpeg);
            TestFiles.Image(source + "CoverArt.jpg", 300, 500, ImageFormat.Jpeg);
            TestFiles.Image(source + "BackArt.jpg", 300, 500, ImageFormat.Jpeg);
            TestFiles.Write(source + "TableOfContents.xml", "<TableOfContents/>");
            TestFiles.Write(source + "Flow/flow.xml", "<Flow/>");
            TestFiles.Write(source + "Flow/Sub/part.xml", "<Part/>");
            // Two thumbnails become Documents/1/Metadata/1.jpg and 2.jpg, plus two Page entries in
            // PageNumbers.xml with Folio 1 and 2.
            TestFiles.Image(source + "Thumbnails/1.jpg", 10, 14, ImageFormat.Jpeg);
            TestFiles.Image(source + "Thumbnails/2.jpg", 10, 14, ImageFormat.Jpeg);
            string xps = Package(TestFiles.NewFolder() + "in.xps");

            Assert.Equal(0, Blio(source, dest, xps));

            // The value is replaced in the source file itself, not only in the packaged copy.
            Assert.Contains("<SpineDepth>37</SpineDepth>", File.ReadAllText(source + "Metadata.xml"));
            // The packager's temporary folder no longer exists after the run.
            Assert.False(Directory.Exists(AssetList.tempDir));
            using (ZipArchive zip = ZipFile.OpenRead(dest + "book.xps"))
            {
                string[] parts = zip.Entries.Select(e => e.FullName).ToArray();
                foreach (string part in new[] { "TableOfContents.xml", "Metadata.xml", "Flow/flow.xml", "Flow/Sub/part.xml", "SpineArt.jpg", "CoverArt.jpg", "BackArt.jpg" })
                    Assert.Contains(Other + part, parts);
                Assert.Contains("Documents/1/Metadata/1.jpg", parts);
                Assert.Contains("Documents/1/Metadata/2.jpg", parts);
                Assert.Contains("<SpineDepth>37</SpineDepth>", TestFiles.ReadText(zip, Other + "Metadata.xml"));
                Assert.Equal(new[] { "1", "2" }, TestFiles.ReadXml(zip, Other + "PageNumbers.xml").Root.Elements("Page").Select(p => (string)p.Attribute("Folio")));

                XElement types = TestFiles.ReadXml(zip, "[Content_Types].xml").Root;
                // Part names in an Override start with a slash, while the Default entries below
                // are keyed by extension without its dot.
                Assert.Contains(types.Elements(Types + "Override"), o => (string)o.Attribute("PartName") == "/" + Other + "SpineArt.jpg");
                var defaults = types.Elements(Types + "Default").ToDictionary(d => (string)d.Attribute("Extension"), d => (string)d.Attribute("ContentType"));
                // These types come from MediaTypes.xml beside the packager. fpage keeps the entry
                // the input package already had.
                Assert.Equal("text/xml", defaults["xml"]);
                Assert.Equal("image/jpeg", defaults["jpg"]);
                Assert.Equal("application/vnd.ms-package.xps-fixedpage+xml", defaults["fpage"]);
            }
        }

        [Fact]
        public void BlioCommandEmbedsEnhancedContent()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            string assets = TestFiles.NewFolder();
            string movie = TestFiles.Movie(assets + "movie.mp4", 320, 240);
            string preview = TestFiles.Image(assets + "preview.png", 8, 6, ImageFormat.Png);
            TestFiles.Image(assets + "slides/a.png", 4, 4, ImageFormat.Png);
            TestFiles.Image(assets + "slides/b.png", 4, 4, ImageFormat.Png);
            string loose1 = TestFiles.Image(assets + "loose1.png", 5, 5, ImageFormat.Png);
            string loose2 = TestFiles.Image(assets + "loose2.png", 5, 5, ImageFormat.Png);
            string page = TestFiles.Write(assets + "site/page.html", "<html><body><img src=\"pic.png\"/></body></html>");
            TestFiles.Image(assets + "site/pic.png", 3, 3, ImageFormat.Png);
            // Six assets: a video with a preview image, a slideshow from a folder, a slideshow
            // from two loose files, a URL, an embedded HTML page whose parent folder is exported,
            // and a video whose file does not exist.
            TestFiles.Write(source + "AssetList.xml", "<AssetList>" +
                Asset("Video", "<previewImage>" + preview + "</previewImage>" + Place(1, 72, 36, 300, 150), movie) +
                Asset("Slideshow", Place(2, 0, 0, 30, 60), assets + "slides") +
                Asset("Slideshow", Place(1, 3, 6, 9, 12), loose1, loose2) +
                Asset("URL", Place(2, 15, 30, 45, 60), "https://example.org/page") +
                Asset("Embedded HTML", "<exportParentFolder>True</exportParentFolder>" + Place(0, 1, 2, 3, 4), page) +
                Asset("Video", Place(1, 0, 0, 1, 1), assets + "missing.mp4") +
                "</AssetList>");
            string xps = Package(assets + "book.xps");

            Assert.Equal(0, Blio(source, dest, xps));

            Assert.False(Directory.Exists(AssetList.tempDir));
            using (ZipArchive zip = ZipFile.OpenRead(dest + "book.xps"))
            {
                string[] parts = zip.Entries.Select(e => e.FullName).ToArray();
                XElement[] videos = TestFiles.ReadXml(zip, Enhanced + "VideoContent.xml").Descendants("Videoinfo").ToArray();
                // The video with the missing file leaves no entry, so only the first video
                // remains.
                Assert.Single(videos);
                // pageIndex 1 becomes Page 0, and every measure is scaled by 4/3: 72, 36, 300 and
                // 150 become 96, 48, 400 and 200.
                Assert.Equal(new[] { "0", "96", "48", "400", "200" },
                    new[] { "Page", "DisplayRegionLeft", "DisplayRegionTop", "DisplayRegionWidth", "DisplayRegionHeight" }.Select(a => (string)videos[0].Attribute(a)));
                Assert.Contains(Enhanced + (string)videos[0].Attribute("NavigateUri"), parts);
                Assert.Contains(Enhanced + (string)videos[0].Attribute("CoverImageUri"), parts);

                XElement[] overlays = TestFiles.ReadXml(zip, Enhanced + "OverlayContent.xml").Descendants("EnhancedOverlayinfo").ToArray();
                // The four overlays are the two slideshows, the URL and the HTML page, numbered
                // from 0 in list order. Their pageIndex values 2, 1, 2 and 0 come out as PageNo 1,
                // 0, 1 and 0.
                Assert.Equal(new[] { "0", "1", "2", "3" }, overlays.Select(o => (string)o.Attribute("EnhancedOverlayinfoID")));
                Assert.Equal(new[] { "1", "0", "1", "0" }, overlays.Select(o => (string)o.Attribute("PageNo")));
                // overlays[2] is the URL placed at 15, 30, 45, 60, which the same 4/3 scale turns
                // into 20, 40, 60, 80.
                Assert.Equal(new[] { "20", "40", "60", "80" },
                    new[] { "DisplayRegionLeft", "DisplayRegionTop", "DisplayRegionWidth", "DisplayRegionHeight" }.Select(a => (string)overlays[2].Attribute(a)));

                string[] pages = overlays.Select(o => TestFiles.ReadText(zip, Enhanced + (string)o.Attribute("NavigateUri"))).ToArray();
                foreach (string slideshow in pages.Take(2))
                {
                    // Pulls out every src value: split on src=", drop the text before the first
                    // match, and cut each piece at its closing quote.
                    string[] images = slideshow.Split(new[] { "src=\"" }, StringSplitOptions.None).Skip(1).Select(s => s.Substring(0, s.IndexOf('"'))).ToArray();
                    Assert.Equal(2, images.Length);
                    // Both slideshows, whether from a folder or from loose files, have their two
                    // images copied under OverlayAssets/Slideshow.
                    Assert.All(images, image => Assert.Contains(Enhanced + "OverlayAssets/Slideshow/" + image, parts));
                }
                Assert.Contains("src=\"https://example.org/page\"", pages[2]);
                // The first src in the HTML overlay's page points at the copied page.
                string embedded = pages[3].Split(new[] { "src=\"" }, StringSplitOptions.None)[1].Split('"')[0];
                Assert.Contains(Enhanced + "OverlayAssets/Html/" + embedded, parts);
                // With exportParentFolder set to True, pic.png beside the page is copied too, at
                // the same relative place.
                Assert.Contains(Enhanced + "OverlayAssets/Html/" + embedded.Replace("page.html", "pic.png"), parts);
                // No viewer page with either of these names is left in the package.
                Assert.DoesNotContain(parts, part => part.EndsWith("SlideViewer.html") || part.EndsWith("HtmlViewer.html"));

                var defaults = TestFiles.ReadXml(zip, "[Content_Types].xml").Root.Elements(Types + "Default")
                    .ToDictionary(d => (string)d.Attribute("Extension"), d => (string)d.Attribute("ContentType"));
                // Extensions first met in enhanced content get Default entries as well.
                Assert.Equal("video/mp4", defaults["mp4"]);
                Assert.Equal("image/png", defaults["png"]);
            }
        }

        [Fact]
        public void BlioIntoTheSourceFolderLeavesOnlyAssetsAndThePackage()
        {
            string source = TestFiles.NewFolder();
            TestFiles.Write(source + "AssetList.xml", "<AssetList/>");
            TestFiles.Write(source + "TableOfContents.xml", "<TableOfContents/>");
            TestFiles.Write(source + "Flow/flow.xml", "<Flow/>");
            TestFiles.Write(source + "Assets/keep.txt", "kept");
            string xps = Package(TestFiles.NewFolder() + "in.xps");

            Assert.Equal(0, Blio(source, source, xps));

            // Afterwards the folder holds only the Assets folder and the package: the other source
            // files and folders are removed, yet flow.xml is still inside the package.
            Assert.Equal(new[] { "Assets", "book.xps" }, Directory.GetFileSystemEntries(source).Select(Path.GetFileName).OrderBy(n => n));
            using (ZipArchive zip = ZipFile.OpenRead(source + "book.xps"))
            {
                Assert.NotNull(zip.GetEntry(Other + "Flow/flow.xml"));
            }
        }

        [Fact]
        public void ExitCodesOfBothCommands()
        {
            string empty = TestFiles.NewFolder();
            // Without AssetList.xml the blio command returns 2, and the epub command on the same
            // empty folder also returns 2.
            Assert.Equal(2, Blio(empty, empty, empty + "none.xps"));
            Assert.Equal(2, Program.Main(new[] { "epub", empty, empty, "book.epub", "3" }));
            // A non-numeric version and an empty argument list both give the usage code 1.
            Assert.Equal(1, Program.Main(new[] { "epub", empty, empty, "book.epub", "three" }));
            Assert.Equal(1, Program.Main(new string[0]));

            // AssetList.xml is written so that blio gets past its first check and reaches
            // InitializeComponents.
            TestFiles.Write(empty + "AssetList.xml", "<AssetList/>");
            string templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            // With the Templates folder beside the binaries moved away, both commands return 7.
            // The finally block moves it back so later tests still find it.
            Directory.Move(templates, templates + ".away");
            try
            {
                Assert.Equal(7, Blio(empty, empty, empty + "none.xps"));
                Assert.Equal(7, Program.Main(new[] { "epub", empty, empty, "book.epub", "3" }));
            }
            finally
            {
                Directory.Move(templates + ".away", templates);
            }
        }

        [Fact]
        public void PackagePartsAndContentTypesAreReplacedNotRepeated()
        {
            string folder = TestFiles.NewFolder();
            string xps = Package(folder + "book.xps");
            string first = TestFiles.Write(folder + "first.xml", "<First/>");
            string second = TestFiles.Write(folder + "second.xml", "<Second/>");
            const string Override = "<Override PartName=\"/Documents/1/Other/TORVALIX/Metadata.xml\" ContentType=\"text/xml\" />";

            XpsUtility update = new XpsUtility(xps, 90);
            update.AddFile(first, @"Documents\1\Other\TORVALIX\Metadata.xml", Override);
            // The same part added twice, with backslashes in its path, leaves one entry holding
            // the second file and a single Override.
            update.AddFile(second, @"Documents\1\Other\TORVALIX\Metadata.xml", Override);
            // fpage already has a Default from Package, so nothing is added. mp3 registered twice
            // gives one entry, typed audio/mpeg from MediaTypes.xml.
            update.RegisterFileType("fpage");
            update.RegisterFileType("mp3");
            update.RegisterFileType("mp3");

            using (ZipArchive zip = ZipFile.OpenRead(xps))
            {
                Assert.Single(zip.Entries, e => e.FullName == Other + "Metadata.xml");
                Assert.Equal("<Second/>", TestFiles.ReadText(zip, Other + "Metadata.xml"));
                XElement types = TestFiles.ReadXml(zip, "[Content_Types].xml").Root;
                Assert.Single(types.Elements(Types + "Override"));
                Assert.Equal(new[] { "application/vnd.ms-package.xps-fixedpage+xml", "audio/mpeg" },
                    types.Elements(Types + "Default").Select(d => (string)d.Attribute("ContentType")));
            }
        }
    }
}
