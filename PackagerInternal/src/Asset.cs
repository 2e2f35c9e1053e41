using System.Xml.Serialization;

namespace PackagerInternal
{
    /// <summary>
    /// One Asset element of AssetList.xml: a file, folder or address of enhanced content, and the
    /// box on a page that shows it. The numbers are kept as text, because the packagers parse them.
    /// </summary>
    public class Asset
    {
        public string type;
        [XmlElement("path")]
        public string[] path;
        public string previewImage;
        public string pageIndex;
        public string x;
        public string y;
        public string width;
        public string height;
        public string exportParentFolder;
        public string boxID;
    }
}
