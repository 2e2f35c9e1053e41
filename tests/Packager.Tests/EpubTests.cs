/*
 * Runs the epub command through Program.Main and opens the EPUB it writes. The tests check where
 * the mimetype entry sits and how it is stored, the container file, the OPF metadata, manifest and
 * spine for versions 3 and 2, the cover page, and the media boxes that a flow's video and audio
 * elements become. The last test calls ePubHTMLParser.HTMLParser directly on a flow. Each test
 * works in fresh TestFiles folders, which Dispose deletes after it.
 */
using System;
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
    public class EpubTests : IDisposable
    {
        public void Dispose()
        {
            TestFiles.DeleteFolders();
        }

        /// <summary>
        /// content.opf elements are in the OPF namespace, its metadata in Dublin Core, and the
        /// flows in XHTML, so every lookup has to use these namespaces.
        /// </summary>
        static readonly XNamespace Opf = "http://www.idpf.org/2007/opf";
        static readonly XNamespace Dc = "http://purl.org/dc/elements/1.1/";
        static readonly XNamespace Xhtml = "http://www.w3.org/1999/xhtml";

        /// <summary>
        /// A flow with a DOCTYPE and the HTML entities nbsp and copy, which plain XML does not
        /// define. It also has three media elements whose ids serve as box IDs.
        /// </summary>
        const string MediaFlow = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">\n" +
            "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>One&nbsp;&copy;</title></head><body>" +
            "<video id=\"wide\"></video><video id=\"narrow\"></video><audio id=\"sound\"></audio></body></html>";

        static string Flow(string title)
        {
            return "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>" + title + "</title></head><body><p>" + title + "</p></body></html>";
        }

        /// <summary>
        /// The boxID ties the asset to the flow element with that id, and the path elements list
        /// its files in order.
        /// </summary>
        static string MediaAsset(string type, string boxID, params string[] paths)
        {
            return "<Asset><type>" + type + "</type><boxID>" + boxID + "</boxID>" + string.Concat(paths.Select(p => "<path>" + p + "</path>")) + "</Asset>";
        }

        static int Epub(string source, string dest, string version)
        {
            return Program.Main(new[] { "epub", source, dest, "book.epub", version });
        }

        /// <summary>
        /// Copies an entry's bytes so that packaged files can be compared exactly with their
        /// sources.
        /// </summary>
        static byte[] Read(ZipArchive zip, string name)
        {
            using (MemoryStream copy = new MemoryStream())
            {
                zip.GetEntry(name).Open().CopyTo(copy);
                return copy.ToArray();
            }
        }

        [Fact]
        public void EpubCommandPackagesFlowsImagesAndMetadata()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            TestFiles.Write(source + "AssetList.xml", "<AssetList/>");
            TestFiles.Write(source + "OEBPS/Flow_0.xhtml", Flow("One"));
            TestFiles.Write(source + "OEBPS/Flow_1.xhtml", Flow("Two"));
            TestFiles.Write(source + "OEBPS/nav.html", Flow("Contents"));
            TestFiles.Image(source + "OEBPS/images/pic.png", 20, 10, ImageFormat.Png);
            string cover = TestFiles.Image(source + "OEBPS/images/cover.png", 30, 40, ImageFormat.Png);
            // StoryDirection VERTICAL is not HORIZONTAL, so the book reads right to left.
            // ContentGeneratorName ends up in an OPF meta element.
            TestFiles.Write(source + "OEBPS/Metadata.xml", "<Metadata><BookTitle Name=\"A Title\"/><BookCreator Author=\"An Author\"/>" +
                "<BookIdentifier ISBN=\"978-3-16-148410-0\"/><BookLanguage>fr</BookLanguage><BookSubjects><Subject Keyword=\"poems\"/></BookSubjects>" +
                "<StoryDirection Type=\"VERTICAL\"/><ContentGeneratorName Name=\"Layout 9\"/></Metadata>");

            Assert.Equal(0, Epub(source, dest, "3"));

            byte[] epub = File.ReadAllBytes(dest + "book.epub");
            // The first local header is mimetype's, stored (method 0).
            Assert.Equal("mimetype", Encoding.ASCII.GetString(epub, 30, 8));
            Assert.Equal(0, epub[8] | epub[9] << 8);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(epub)))
            {
                Assert.Equal("application/epub+zip", TestFiles.ReadText(zip, "mimetype"));
                Assert.Contains("full-path=\"OEBPS/content.opf\"", TestFiles.ReadText(zip, "META-INF/container.xml"));
                XElement opf = TestFiles.ReadXml(zip, "OEBPS/content.opf").Root;
                XElement metadata = opf.Element(Opf + "metadata");
                Assert.Equal("A Title", (string)metadata.Element(Dc + "title"));
                Assert.Equal("An Author", (string)metadata.Element(Dc + "creator"));
                Assert.Equal("978-3-16-148410-0", (string)metadata.Element(Dc + "identifier"));
                Assert.Equal("fr", (string)metadata.Element(Dc + "language"));
                Assert.Equal(new[] { "poems" }, metadata.Elements(Dc + "subject").Select(s => (string)s));
                Assert.Contains(metadata.Elements(Opf + "meta"), m => (string)m.Attribute("content") == "Layout 9");

                var items = opf.Element(Opf + "manifest").Elements(Opf + "item").ToDictionary(i => (string)i.Attribute("href"), i => i);
                // Manifest hrefs are relative to OEBPS, and their order is ignored here. toc.ncx
                // and cover.html are written by the packager, and the other entries come from the
                // source.
                Assert.Equal(new[] { "toc.ncx", "cover.html", "images/cover.png", "Flow_0.xhtml", "Flow_1.xhtml", "nav.html", "images/pic.png" }.OrderBy(h => h), items.Keys.OrderBy(h => h));
                Assert.Equal("application/xhtml+xml", (string)items["Flow_0.xhtml"].Attribute("media-type"));
                Assert.Equal("scripted", (string)items["Flow_1.xhtml"].Attribute("properties"));
                Assert.Equal("nav", (string)items["nav.html"].Attribute("properties"));
                // The image's id is built from its file name, so pic.png gets navpoint-pic.
                Assert.Equal("navpoint-pic", (string)items["images/pic.png"].Attribute("id"));
                XElement spine = opf.Element(Opf + "spine");
                Assert.Equal("rtl", (string)spine.Attribute("page-progression-direction"));
                // The spine runs cover first, then nav, then the flows in number order.
                Assert.Equal(new[] { "cover", "nav", "Flow_0", "Flow_1" }, spine.Elements(Opf + "itemref").Select(i => (string)i.Attribute("idref")));

                Assert.Contains("images/cover.png", TestFiles.ReadText(zip, "OEBPS/cover.html"));
                // The source's own cover.png is copied byte for byte.
                Assert.Equal(File.ReadAllBytes(cover), Read(zip, "OEBPS/images/cover.png"));
            }
        }

        [Fact]
        public void EpubMediaBoxesPointAtCopiedMediaSizedFromTheMovie()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            TestFiles.Write(source + "OEBPS/Flow_0.xhtml", MediaFlow);
            // The packager reads each movie's natural size, here 1096 by 600 and 320 by 240.
            string wide = TestFiles.Movie(source + "wide.mp4", 1096, 600);
            string narrow = TestFiles.Movie(source + "narrow.mov", 320, 240);
            // The mp3 files hold no real audio, since only their bytes and extension matter to the
            // copy.
            string sound = TestFiles.Write(source + "sound.mp3", "not really sound");
            string other = TestFiles.Write(source + "other.mp3", "another sound");
            // A box with two files keeps its first one in the flow.
            TestFiles.Write(source + "AssetList.xml", "<AssetList>" + MediaAsset("video", "wide", wide) +
                MediaAsset("video", "narrow", narrow) + MediaAsset("audio", "sound", sound, other) + "</AssetList>");

            Assert.Equal(0, Epub(source, dest, "3"));

            using (ZipArchive zip = ZipFile.OpenRead(dest + "book.epub"))
            {
                var types = TestFiles.ReadXml(zip, "OEBPS/content.opf").Descendants(Opf + "item")
                    .ToDictionary(i => (string)i.Attribute("href"), i => (string)i.Attribute("media-type"));
                XElement flow = TestFiles.ReadXml(zip, "OEBPS/Flow_0.xhtml").Root;
                // HTML's named entities become the characters they stand for.
                Assert.Equal("One\u00a0\u00a9", flow.Element(Xhtml + "head").Value);
                XElement[] boxes = flow.Element(Xhtml + "body").Elements().ToArray();
                string[] sources = boxes.Select(box => (string)box.Attribute("src")).ToArray();
                // Media types follow the extension: mp4, mov and mp3 give video/mp4,
                // video/quicktime and audio/mpeg.
                Assert.Equal(new[] { "video/mp4", "video/quicktime", "audio/mpeg" }, sources.Select(src => types[src]));
                // The media files are copied into images under new names starting with q, and each
                // src is changed to point at its copy.
                Assert.All(sources, src => Assert.StartsWith("images/q", src));
                Assert.Equal(File.ReadAllBytes(wide), Read(zip, "OEBPS/" + sources[0]));
                Assert.Equal(File.ReadAllBytes(sound), Read(zip, "OEBPS/" + sources[2]));
                // The wide movie's box gets relative sizes, 100% and 37.5%. The 320 by 240 movie
                // keeps its pixel size, and the audio box gets no width.
                Assert.Equal(new[] { "100%", "37.5%" }, new[] { (string)boxes[0].Attribute("width"), (string)boxes[0].Attribute("height") });
                Assert.Equal(new[] { "320", "240" }, new[] { (string)boxes[1].Attribute("width"), (string)boxes[1].Attribute("height") });
                Assert.Null(boxes[2].Attribute("width"));
            }
        }

        [Fact]
        public void EpubVersion2FillsMissingMetadataWithDefaults()
        {
            string source = TestFiles.NewFolder();
            string dest = TestFiles.NewFolder();
            TestFiles.Write(source + "AssetList.xml", "<AssetList/>");
            TestFiles.Write(source + "OEBPS/Flow_0.xhtml", Flow("One"));
            // No StoryDirection: the title is kept all the same.
            TestFiles.Write(source + "OEBPS/Metadata.xml", "<Metadata><BookTitle Name=\"A Title\"/></Metadata>");

            Assert.Equal(0, Epub(source, dest, "2"));

            using (ZipArchive zip = ZipFile.OpenRead(dest + "book.epub"))
            {
                XElement opf = TestFiles.ReadXml(zip, "OEBPS/content.opf").Root;
                Assert.Equal("2.0", (string)opf.Attribute("version"));
                XElement metadata = opf.Element(Opf + "metadata");
                Assert.Equal("A Title", (string)metadata.Element(Dc + "title"));
                XElement identifier = metadata.Element(Dc + "identifier");
                // Missing metadata takes defaults: this identifier with scheme ISBN, language en
                // and three subjects.
                Assert.Equal("111-1-11-111111-1", (string)identifier);
                Assert.Equal("ISBN", (string)identifier.Attribute(Opf + "scheme"));
                Assert.Equal("en", (string)metadata.Element(Dc + "language"));
                Assert.Equal(3, metadata.Elements(Dc + "subject").Count());
                // Features found only in EPUB 3 are absent: no meta property, no properties
                // attributes and no page-progression-direction.
                Assert.DoesNotContain(metadata.Elements(Opf + "meta"), m => m.Attribute("property") != null);
                Assert.DoesNotContain(opf.Descendants(), e => e.Attribute("properties") != null || e.Attribute("page-progression-direction") != null);
                // With no nav file in the source, the spine holds only the cover and Flow_0.
                Assert.Equal(new[] { "cover", "Flow_0" }, opf.Element(Opf + "spine").Elements(Opf + "itemref").Select(i => (string)i.Attribute("idref")));
                // toc.ncx lists the generated cover page.
                Assert.Contains("cover.html", TestFiles.ReadText(zip, "OEBPS/toc.ncx"));
                // With no cover image in the source, the cover comes from Templates/ePub beside
                // the binaries.
                Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Templates/ePub/cover.png")), Read(zip, "OEBPS/images/cover.png"));
            }
        }

        [Fact]
        public void ParserReportsMissingBoxesAndSavesPosters()
        {
            // The parser works on the flow file in place and writes it back when Save is called.
            string flow = TestFiles.Write(TestFiles.NewFolder() + "Flow_0.xhtml", MediaFlow);
            Directory.CreateDirectory(Path.GetDirectoryName(flow) + "/images");
            ePubHTMLParser.HTMLParser html = new ePubHTMLParser.HTMLParser(flow);
            // VideoBoxes gives the ids of the video elements in document order, so the audio
            // element is not among them.
            Assert.Equal(new[] { "wide", "narrow" }, html.VideoBoxes());
            // The update returns false when the id belongs to an element of another type, here a
            // video asked for as audio, and true on a match.
            Assert.False(html.UpdateSourcePathForBoxIDOfType(@"images\a.mp3", "wide", ePubHTMLParser.eMediaType.kAudio));
            Assert.True(html.UpdateSourcePathForBoxIDOfType(@"images\a.mp3", "sound", ePubHTMLParser.eMediaType.kAudio));
            // A poster is handed over as an image under kElementPoster. The parser saves it as a
            // file and points the video's poster attribute at it.
            Hashtable attributes = new Hashtable();
            attributes[ePubHTMLParser.ePropertyNames.kElementPoster] = new Bitmap(4, 3);
            html.UpdateVideoTagAttributesForBoxID(attributes, "wide");
            html.Save();

            XElement body = XDocument.Load(flow).Root.Element(Xhtml + "body");
            // The backslash in the given path is stored as a forward slash.
            Assert.Equal("images/a.mp3", (string)body.Element(Xhtml + "audio").Attribute("src"));
            string poster = (string)body.Element(Xhtml + "video").Attribute("poster");
            // The poster path is relative to the flow's folder, and the saved image is 4 pixels
            // wide, like the bitmap it came from.
            Assert.Equal(4, ImageUtility.GetImageWidth(Path.GetDirectoryName(flow) + "/" + poster));
        }
    }
}
