using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using PackagerInternal;
using Xunit;

namespace Packager.Tests
{
    public class EpubTests
    {
        static readonly XNamespace Opf = "http://www.idpf.org/2007/opf";
        static readonly XNamespace Dc = "http://purl.org/dc/elements/1.1/";
        static readonly XNamespace Xhtml = "http://www.w3.org/1999/xhtml";

        const string VideoFlow = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">\n" +
            "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>One</title></head><body>" +
            "<video id=\"box1\" controls=\"controls\"></video><audio id=\"box2\"></audio></body></html>";
        const string PlainFlow = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>Two</title></head><body><p>Two</p></body></html>";

        static string AssetList(params string[] assets)
        {
            return "<AssetList>" + string.Concat(assets) + "</AssetList>";
        }

        static string MediaAsset(string type, string boxID, string path)
        {
            return "<Asset><type>" + type + "</type><boxID>" + boxID + "</boxID><path>" + path + "</path></Asset>";
        }

        static int Epub(string source, string dest, string version)
        {
            return Program.Main(new[] { "epub", source, dest, "book.epub", version });
        }

        [Fact]
        public void EpubCommandPackagesFlowsMediaAndMetadata()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            TestFiles.Write(source + "OEBPS/Flow_0.xhtml", VideoFlow);
            TestFiles.Write(source + "OEBPS/Flow_1.xhtml", PlainFlow);
            TestFiles.Write(source + "OEBPS/nav.html", "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>Contents</title></head><body/></html>");
            TestFiles.Image(source + "OEBPS/images/pic.png", 20, 10, ImageFormat.Png);
            string cover = TestFiles.Image(source + "OEBPS/images/cover.png", 30, 40, ImageFormat.Png);
            TestFiles.Write(source + "OEBPS/Metadata.xml", "<Metadata><BookTitle Name=\"A Title\"/><BookCreator Author=\"An Author\"/>" +
                "<BookIdentifier ISBN=\"978-3-16-148410-0\"/><BookPublisher Name=\"A Press\"/><BookDescription>About it</BookDescription>" +
                "<BookLanguage>fr</BookLanguage><BookSubjects><Subject Keyword=\"poems\"/></BookSubjects><StoryDirection Type=\"VERTICAL\"/>" +
                "<ContentGeneratorName Name=\"Layout 9\"/></Metadata>");
            string movie = TestFiles.Movie(source + "movie.mp4", 1096, 600);
            string sound = TestFiles.Write(source + "sound.mp3", "not really sound");
            TestFiles.Write(source + "AssetList.xml", AssetList(MediaAsset("video", "box1", movie), MediaAsset("audio", "box2", sound)));

            Assert.Equal(0, Epub(source, dest, "3"));

            byte[] epub = File.ReadAllBytes(dest + "book.epub");
            // The first local header is mimetype's, stored (method 0).
            Assert.Equal("mimetype", Encoding.ASCII.GetString(epub, 30, 8));
            Assert.Equal(0, epub[8] | epub[9] << 8);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(epub)))
            {
                XElement opf = TestFiles.ReadXml(zip, "OEBPS/content.opf").Root;
                XElement metadata = opf.Element(Opf + "metadata");
                Assert.Equal("A Title", (string)metadata.Element(Dc + "title"));
                Assert.Equal("An Author", (string)metadata.Element(Dc + "creator"));
                Assert.Equal("978-3-16-148410-0", (string)metadata.Element(Dc + "identifier"));
                Assert.Equal("fr", (string)metadata.Element(Dc + "language"));
                Assert.Equal(new[] { "poems" }, metadata.Elements(Dc + "subject").Select(s => (string)s));
                Assert.Contains(metadata.Elements(Opf + "meta"), m => (string)m.Attribute("content") == "Layout 9");
                Assert.Equal("rtl", (string)opf.Element(Opf + "spine").Attribute("page-progression-direction"));

                var items = opf.Element(Opf + "manifest").Elements(Opf + "item").ToDictionary(i => (string)i.Attribute("href"), i => i);
                Assert.Equal("application/xhtml+xml", (string)items["Flow_0.xhtml"].Attribute("media-type"));
                Assert.Equal("scripted", (string)items["Flow_1.xhtml"].Attribute("properties"));
                Assert.Equal("nav", (string)items["nav.html"].Attribute("properties"));
                Assert.Equal("navpoint-pic", (string)items["images/pic.png"].Attribute("id"));
                Assert.Equal("application/xhtml+xml", (string)items["cover.html"].Attribute("media-type"));
                string movieHref = items.Keys.Single(href => href.EndsWith(".mp4"));
                string soundHref = items.Keys.Single(href => href.EndsWith(".mp3"));
                Assert.Equal("video/mp4", (string)items[movieHref].Attribute("media-type"));
                Assert.Equal("audio/mpeg", (string)items[soundHref].Attribute("media-type"));
                Assert.Equal(new[] { "cover", "nav", "Flow_0", "Flow_1" },
                    opf.Element(Opf + "spine").Elements(Opf + "itemref").Select(i => (string)i.Attribute("idref")));

                XElement body = TestFiles.ReadXml(zip, "OEBPS/Flow_0.xhtml").Root.Element(Xhtml + "body");
                XElement video = body.Element(Xhtml + "video");
                Assert.Equal(movieHref, (string)video.Attribute("src"));
                Assert.Equal("100%", (string)video.Attribute("width"));
                Assert.Equal("37.5%", (string)video.Attribute("height"));
                Assert.Equal(soundHref, (string)body.Element(Xhtml + "audio").Attribute("src"));
                Assert.NotNull(zip.GetEntry("OEBPS/" + movieHref));
                Assert.NotNull(zip.GetEntry("OEBPS/" + soundHref));

                Assert.Contains("images/cover.png", TestFiles.ReadText(zip, "OEBPS/cover.html"));
                using (MemoryStream copy = new MemoryStream())
                {
                    zip.GetEntry("OEBPS/images/cover.png").Open().CopyTo(copy);
                    Assert.Equal(File.ReadAllBytes(cover), copy.ToArray());
                }
            }
        }

        [Fact]
        public void EpubVersion2WithoutMetadataUsesDefaultsAndPixelSizes()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            TestFiles.Write(source + "OEBPS/Flow_0.xhtml", VideoFlow);
            string movie = TestFiles.Movie(source + "small.mp4", 320, 240);
            TestFiles.Write(source + "AssetList.xml", AssetList(MediaAsset("video", "box1", movie)));

            Assert.Equal(0, Epub(source, dest, "2"));

            using (ZipArchive zip = ZipFile.OpenRead(dest + "book.epub"))
            {
                XElement opf = TestFiles.ReadXml(zip, "OEBPS/content.opf").Root;
                Assert.Equal("2.0", (string)opf.Attribute("version"));
                XElement metadata = opf.Element(Opf + "metadata");
                XElement identifier = metadata.Element(Dc + "identifier");
                Assert.Equal("111-1-11-111111-1", (string)identifier);
                Assert.Equal("ISBN", (string)identifier.Attribute(Opf + "scheme"));
                Assert.Equal("en", (string)metadata.Element(Dc + "language"));
                Assert.DoesNotContain(metadata.Elements(Opf + "meta"), m => m.Attribute("property") != null);
                Assert.DoesNotContain(opf.Descendants(), e => e.Attribute("properties") != null || e.Attribute("page-progression-direction") != null);
                Assert.Equal(new[] { "cover", "Flow_0" }, opf.Element(Opf + "spine").Elements(Opf + "itemref").Select(i => (string)i.Attribute("idref")));
                Assert.Contains("cover.html", TestFiles.ReadText(zip, "OEBPS/toc.ncx"));

                XElement video = TestFiles.ReadXml(zip, "OEBPS/Flow_0.xhtml").Root.Element(Xhtml + "body").Element(Xhtml + "video");
                Assert.Equal("320", (string)video.Attribute("width"));
                Assert.Equal("240", (string)video.Attribute("height"));
                using (MemoryStream copy = new MemoryStream())
                {
                    zip.GetEntry("OEBPS/images/cover.png").Open().CopyTo(copy);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Templates/ePub/cover.png")), copy.ToArray());
                }
            }
        }

        [Fact]
        public void ParserReportsMissingBoxesAndSavesPosters()
        {
            string flow = TestFiles.Write(TestFiles.NewFolder() + "Flow_0.xhtml", VideoFlow);
            Directory.CreateDirectory(Path.GetDirectoryName(flow) + "/images");
            ePubHTMLParser.HTMLParser html = new ePubHTMLParser.HTMLParser(flow);
            Assert.Equal(new[] { "box1" }, html.VideoBoxes());
            Assert.False(html.UpdateSourcePathForBoxIDOfType(@"images\a.mp3", "box1", ePubHTMLParser.eMediaType.kAudio));
            Assert.True(html.UpdateSourcePathForBoxIDOfType(@"images\a.mp3", "box2", ePubHTMLParser.eMediaType.kAudio));
            Hashtable attributes = new Hashtable();
            attributes[ePubHTMLParser.ePropertyNames.kElementPoster] = new Bitmap(4, 3);
            html.UpdateVideoTagAttributesForBoxID(attributes, "box1");
            html.Save();

            XElement body = XDocument.Load(flow).Root.Element(Xhtml + "body");
            Assert.Equal("images/a.mp3", (string)body.Element(Xhtml + "audio").Attribute("src"));
            string poster = (string)body.Element(Xhtml + "video").Attribute("poster");
            Assert.Equal(4, ImageUtility.GetImageWidth(Path.GetDirectoryName(flow) + "/" + poster));
        }
    }
}
