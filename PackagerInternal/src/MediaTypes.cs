using System.Xml.Serialization;

namespace PackagerInternal
{
    /// <summary>
    /// The media type table read from MediaTypes.xml beside the packager.
    /// </summary>
    [XmlRoot("MediaTypes")]
    public class MediaTypes
    {
        [XmlElement("Media")]
        public Media[] Items;
    }

    public class Media
    {
        /// <summary>The file extension with its leading dot, such as ".png".</summary>
        [XmlAttribute]
        public string Suffix;
        [XmlAttribute]
        public string Type;
    }
}
