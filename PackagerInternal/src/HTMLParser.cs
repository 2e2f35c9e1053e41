using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ePubHTMLParser
{
    public enum eMediaType
    {
        kVideo,
        kAudio,
    }

    /// <summary>
    /// Keys of the attribute table given to UpdateVideoTagAttributesForBoxID.
    /// </summary>
    public enum ePropertyNames
    {
        kElementHeight,
        kElementWidth,
        /// <summary>True when width and height are percentages.</summary>
        kElementSizeType,
        kElementPoster,
        kElementSource,
    }

    /// <summary>
    /// Reads a flow (an XHTML file) and rewrites its media boxes: the video and audio elements,
    /// known by their id, which is the box ID of an asset. Save writes the flow back. No DTD is
    /// fetched: HTML's named entities, which flows use with or without a DOCTYPE, are read as the
    /// characters they stand for.
    /// </summary>
    public class HTMLParser
    {
        private readonly string path;
        private readonly XmlDocument document = new XmlDocument();

        public HTMLParser(string path)
        {
            this.path = path;
            document.PreserveWhitespace = true;
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
            string text = Regex.Replace(File.ReadAllText(path), "&[A-Za-z][A-Za-z0-9]*;", entity =>
            {
                string character = WebUtility.HtmlDecode(entity.Value);
                return character == entity.Value ? entity.Value : "&#" + char.ConvertToUtf32(character, 0) + ";";
            });
            using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
            {
                document.Load(reader);
            }
            // Mono reads an absent internal subset as an empty one, which would be saved as "[]".
            XmlDocumentType doctype = document.DocumentType;
            if (doctype != null && doctype.InternalSubset == "")
                document.ReplaceChild(document.CreateDocumentType(doctype.Name, doctype.PublicId, doctype.SystemId, null), doctype);
        }

        public string[] VideoBoxes()
        {
            return BoxIDs("video");
        }

        public string[] AudioBoxes()
        {
            return BoxIDs("audio");
        }

        /// <summary>
        /// Points the box's source at path. False when the flow has no box of that type and ID.
        /// </summary>
        public bool UpdateSourcePathForBoxIDOfType(string path, string boxID, eMediaType type)
        {
            XmlElement box = Box(type == eMediaType.kVideo ? "video" : "audio", boxID);
            if (box == null)
                return false;
            box.SetAttribute("src", path.Replace('\\', '/'));
            return true;
        }

        /// <summary>
        /// Sets the size, poster and source of the video box from the table, keyed by
        /// ePropertyNames. A poster image is saved as a PNG in the flow's images folder.
        /// </summary>
        public void UpdateVideoTagAttributesForBoxID(Hashtable attributes, string boxID)
        {
            XmlElement box = Box("video", boxID);
            if (box == null)
                return;
            string unit = attributes[ePropertyNames.kElementSizeType] is true ? "%" : "";
            if (attributes[ePropertyNames.kElementWidth] is float width)
                box.SetAttribute("width", width.ToString(CultureInfo.InvariantCulture) + unit);
            if (attributes[ePropertyNames.kElementHeight] is float height)
                box.SetAttribute("height", height.ToString(CultureInfo.InvariantCulture) + unit);
            if (attributes[ePropertyNames.kElementPoster] is Image poster)
            {
                string posterName = "images/" + boxID + "_poster.png";
                using (Stream stream = File.Create(Path.GetDirectoryName(path) + "\\" + posterName))
                {
                    poster.Save(stream, ImageFormat.Png);
                }
                box.SetAttribute("poster", posterName);
            }
            if (attributes[ePropertyNames.kElementSource] is string source)
                box.SetAttribute("src", source.Replace('\\', '/'));
        }

        public void Save()
        {
            using (XmlTextWriter writer = new XmlTextWriter(path, new UTF8Encoding(false)))
            {
                document.Save(writer);
            }
        }

        private string[] BoxIDs(string tag)
        {
            return Boxes(tag).Select(box => box.GetAttribute("id")).Where(id => id.Length > 0).ToArray();
        }

        private IEnumerable<XmlElement> Boxes(string tag)
        {
            return document.GetElementsByTagName(tag).Cast<XmlElement>();
        }

        private XmlElement Box(string tag, string boxID)
        {
            return Boxes(tag).FirstOrDefault(box => box.GetAttribute("id") == boxID);
        }
    }
}
