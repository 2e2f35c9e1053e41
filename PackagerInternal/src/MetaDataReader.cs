using System.Xml.Serialization;

namespace PackagerInternal
{
    /// <summary>
    /// The book's metadata, read from OEBPS\Metadata.xml. Each element is optional; an empty
    /// reader leaves every value to its default.
    /// </summary>
    [XmlRoot("Metadata")]
    public class MetaDataReader
    {
        public BookTitle BookTitle;
        public BookCreator BookCreator;
        public BookIdentifier BookIdentifier;
        public BookPublisher BookPublisher;
        public BookDescription BookDescription;
        public BookLanguage BookLanguage;
        public Subject[] BookSubjects = new Subject[0];
        public StoryDirection StoryDirection;
        public ContentGeneratorName ContentGeneratorName;
    }

    public class BookTitle
    {
        [XmlAttribute]
        public string Name;
    }

    public class BookCreator
    {
        [XmlAttribute]
        public string Author;
    }

    public class BookIdentifier
    {
        [XmlAttribute]
        public string ISBN;
    }

    public class BookPublisher
    {
        [XmlAttribute]
        public string Name;
    }

    public class BookDescription
    {
        [XmlText]
        public string Text;
    }

    public class BookLanguage
    {
        [XmlText]
        public string Text;
    }

    public class Subject
    {
        [XmlAttribute]
        public string Keyword;
    }

    public class StoryDirection
    {
        /// <summary>HORIZONTAL for left to right; anything else reads right to left.</summary>
        [XmlAttribute]
        public string Type;
    }

    public class ContentGeneratorName
    {
        [XmlAttribute]
        public string Name;
    }
}
