/*
 * Builds an EPUB archive from a prepared source folder. InitializeComponents must run first: it
 * picks a random temporary folder, recreates its EpubTemp subfolder and loads the asset list and
 * the media type table. The Create and Copy methods each fill part of the tree under
 * EpubTemp\output, sharing the static tempDir and appDir with the instance's sourceDir, qxpAssets
 * and mimeHash. GenerateEpubFile zips that tree and copies the archive to destDir, and
 * DeleteComponents removes the temporary folder. CopyResources creates the images folder the cover
 * and the archive need, and CreateContentOPF lists only files already present, so it runs after
 * the others.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Collections;
using QTOControlLib;
using QTOLibrary;
using System.Windows.Forms;

namespace PackagerInternal
{
    /// <summary>
    /// Callers set sourceDir, destDir and destFileName before InitializeComponents. Every path is
    /// built by plain string concatenation, so sourceDir and destDir need a trailing backslash.
    /// </summary>
    class EpubPackager
    {
        /// <summary>
        /// Static, so every instance shares one temporary folder. Each InitializeComponents call
        /// replaces it with a fresh random folder path ending in a backslash, and
        /// TearDownEpubTempDir deletes that whole folder.
        /// </summary>
        public static string tempDir = null;
        /// <summary>
        /// Folder of the executing assembly plus a trailing backslash. MediaTypes.xml, the
        /// templates and the stylesheets are all looked up relative to it, and like tempDir it is
        /// shared by all instances.
        /// </summary>
        public static string appDir = null;
        public string sourceDir;
        public string destDir;
        public string destFileName;
        /// <summary>
        /// Assets read from the asset list, each tying a box ID to its file paths.
        /// CollectInteractiveAssetsToPath replaces this array with entries whose paths point into
        /// the output images folder.
        /// </summary>
        private Asset[] qxpAssets;
        /// <summary>
        /// Maps a file suffix to a media type string. PopulateMimeTable fills it, and
        /// CreateContentOPF reads it with Path.GetExtension, which includes the leading dot, so
        /// only suffixes stored in that form are found.
        /// </summary>
        private Hashtable mimeHash;

        // Maximum page area available to an embedded video, in pixels
        private enum MaxVideoSize
        {
            MAX_HEIGHT_PORTRAIT = 800,
            MAX_WIDTH_PORTRAIT = 548,
        }

        #region Epub Generation

        public EpubPackager()
        {
        }

        /// <summary>
        /// Returns 0 on success or the first nonzero code: 8 when the folder paths cannot be built,
        /// any code from SetupEpubTempDir, 3 when MediaTypes.xml is missing from appDir, 2 when
        /// AssetList.xml is missing from sourceDir, or the code from
        /// AssetList.InitializeComponents. The temporary folder is created before the file checks,
        /// so it still exists after codes 2 and 3 and is removed only by DeleteComponents.
        /// </summary>
        public uint InitializeComponents()
        {
            try
            {
                appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
                // GetRandomFileName yields an eight-character name with a three-character
                // extension. Dropping the extension leaves the system temp path plus a name such
                // as abcd1234 and a backslash. Only the EpubTemp subfolder below it is created, by
                // the next call.
                tempDir = Path.GetTempPath() + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + "\\";
            }
            catch (Exception ex)
            {
                // Nothing has been created on disk yet when this code is returned.
                return 8;
            }
            // Create temp epub directory
            uint err = SetupEpubTempDir();
            if (err != 0)
                return err;


            // Read in the AssetList.xml from source
            // Read in the the mime types xml from source
            if (File.Exists(appDir + @"MediaTypes.xml") == false)
            {
                return 3;
            }

            string filename;

            if (File.Exists(sourceDir + @"AssetList.xml"))
            {
                filename = sourceDir + @"AssetList.xml";
            }
            else
            {
                return 2;
            }

            // A file that fails to parse does not stop packaging: the catch substitutes a new
            // AssetList, which still receives the folders and runs its own initialization below.
            XmlSerializer ser = new XmlSerializer(typeof(AssetList));
            
            AssetList assetlist;

            try
            {
                // Decodes as UTF-8 without emitting a byte order mark. StreamReader still detects
                // a mark that is present in the file.
                UTF8Encoding ue = new UTF8Encoding(false);
                using TextReader reader = new StreamReader(filename, ue);

                assetlist = (AssetList)ser.Deserialize(reader);
                reader.Close();
            }
            catch (Exception ex)
            {
                assetlist = new AssetList();
            }

            // The asset list receives the packager's folders before its own initialization runs.
            assetlist.sourceDir = sourceDir;
            assetlist.destDir = destDir;
            // Prints the asset list's destFileName to the console. This instance's own
            // destFileName field is left unchanged.
            Console.WriteLine(assetlist.destFileName);
            // A nonzero result is returned unchanged, so callers see its codes mixed with this
            // method's own.
            uint ret = assetlist.InitializeComponents();
            if (ret != 0)
            {
                return ret;
            }
            // Must be set before CopyResources runs, because that method copies these assets and
            // rewrites their paths.
            qxpAssets = assetlist.Items;

            // Create Media Type Name value table
            PopulateMimeTable();
            return 0;
        }

        /// <summary>
        /// Deletes the whole random temporary folder, including the archive built inside EpubTemp.
        /// GenerateEpubFile must therefore have copied the archive out first.
        /// </summary>
        public void DeleteComponents()
        {
            TearDownEpubTempDir();
        }

        /// <summary>
        /// Rebuilds the table from scratch on each call. Any failure while reading is swallowed.
        /// Hashtable.Add throws on a duplicate or null suffix, so the entries before that one stay
        /// and the rest are skipped. A null Items array leaves the table empty.
        /// </summary>
        private void PopulateMimeTable()
        {
            mimeHash = new Hashtable();
            if (File.Exists(appDir + @"MediaTypes.xml"))
            {
                MediaTypes mediatypes;
                try
                {
                    UTF8Encoding ue = new UTF8Encoding(false);
                    XmlSerializer ser = new XmlSerializer(typeof(MediaTypes));
                    using TextReader reader = new StreamReader(appDir + @"MediaTypes.xml", ue);

                    mediatypes = (MediaTypes)ser.Deserialize(reader);
                    reader.Close();

                    if (mediatypes != null)
                    {
                        Media[] mediatypearray = mediatypes.Items;

                        int length = mediatypearray.Length;
                        for (int i = 0; i < length; i++)
                        {
                            mimeHash.Add(mediatypearray[i].Suffix, mediatypearray[i].Type);
                        }
                    }
                }
                catch (Exception ex)
                {
                    mediatypes = new MediaTypes();
                }
            }
        }

        /// <summary>
        /// Returns 9 when an old EpubTemp folder cannot be removed and 10 when the new one cannot
        /// be created. Directory.CreateDirectory also creates the random parent folder, which no
        /// other step creates.
        /// </summary>
        private uint SetupEpubTempDir()
        {
            if (Directory.Exists(tempDir + "EpubTemp"))
            {
                try
                {
                    Directory.Delete(tempDir + "EpubTemp", true);
                }
                catch (Exception ex)
                {
                    return 9;
                }
            }
            try
            {
                Directory.CreateDirectory(tempDir + "EpubTemp");
            }
            catch (Exception ex)
            {
                return 10;
            }
            return 0;
        }
       
        /// <summary>
        /// Errors are swallowed, so a file that cannot be deleted leaves the folder behind without
        /// any report.
        /// </summary>
        private void TearDownEpubTempDir()
        {
            if (Directory.Exists(tempDir))
            {
                try
                {
                    // A recursive Directory.Delete fails on read-only files, so every file under
                    // the folder has that flag cleared first.
                    string[] files = Directory.GetFiles(tempDir, "*", SearchOption.AllDirectories);
                    foreach (string file in files)
                    {
                        FileAttributes attributes = File.GetAttributes(file);
                        File.SetAttributes(file, attributes & ~FileAttributes.ReadOnly);
                    }
                    Directory.Delete(tempDir, true);
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Needs OEBPS and OEBPS\images to exist, as CreateEPubStructure and CopyResources leave
        /// them. cover.html is copied from the template only when it is absent, so a cover page
        /// placed there earlier is kept. The image is always overwritten: it comes from the source
        /// when that file exists and is an image, otherwise from the template.
        /// </summary>
        public void CreateBookCover()
        {
            // Copy the template book cover html file
            if (!File.Exists(tempDir + @"EpubTemp\output\OEBPS\cover.html"))
            {
                File.Copy(appDir + @"Templates\ePub\cover.html", tempDir + @"EpubTemp\output\OEBPS\cover.html", true);
            }

            // Copy the book cover image
            if (File.Exists(sourceDir + @"OEBPS\images\cover.png") && ImageUtility.IsImageFile(sourceDir + @"OEBPS\images\cover.png"))
            {
                File.Copy(sourceDir + @"OEBPS\images\cover.png", tempDir + @"EpubTemp\output\OEBPS\images\cover.png", true);
                // Both branches write the image to the same place and insert the same relative
                // path, so the fixed cover-image manifest item at images/cover.png holds either
                // way. Once the placeholder has been replaced it is gone, so a later call finds
                // nothing left to replace.
                FileUtility.ReplaceInFile(tempDir + @"EpubTemp\output\OEBPS\cover.html", "#COVERIMAGE#", @"images/cover.png");
            }
            else
            {
                File.Copy(appDir + @"Templates\ePub\cover.png", tempDir + @"EpubTemp\output\OEBPS\images\cover.png", true);
                FileUtility.ReplaceInFile(tempDir + @"EpubTemp\output\OEBPS\cover.html", "#COVERIMAGE#", @"images/cover.png");
            }
        }

        /// <summary>
        /// Errors creating the folders are ignored, and a later write into them then throws
        /// instead. Existing mimetype and container.xml files are kept as they are.
        /// </summary>
        public void CreateEPubStructure()
        {
            try
            {
                Directory.CreateDirectory(tempDir + @"EpubTemp\output\META-INF");
                Directory.CreateDirectory(tempDir + @"EpubTemp\output\OEBPS");  
            }
            catch (Exception ex)
            {
            }
            
            if (!File.Exists(tempDir + @"EpubTemp\output\mimetype"))
            {
                // File.CreateText writes UTF-8 without a byte order mark, and nothing follows the
                // text. The file therefore holds exactly the 20 ASCII bytes of the media type.
                using (TextWriter writer = File.CreateText(tempDir + @"EpubTemp\output\mimetype"))
                {
                    writer.Write("application/epub+zip");
                    writer.Flush();
                    writer.Close();
                }
            }
            if (!File.Exists(tempDir + @"EpubTemp\output\META-INF\container.xml"))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = new ASCIIEncoding();
                using (XmlWriter writer = XmlWriter.Create(tempDir + @"EpubTemp\output\META-INF\container.xml", settings))
                {
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\"");
                    // The rootfile points readers at OEBPS/content.opf, the path that
                    // CreateContentOPF writes.
                    writer.WriteStartElement("container", "urn:oasis:names:tc:opendocument:xmlns:container");
                    writer.WriteStartAttribute("version");
                    writer.WriteString("1.0");
                    writer.WriteEndAttribute();
                        writer.WriteStartElement("rootfiles");
                            writer.WriteStartElement("rootfile");
                                writer.WriteStartAttribute("full-path");
                                writer.WriteString("OEBPS/content.opf");
                                writer.WriteEndAttribute();
                                writer.WriteStartAttribute("media-type");
                                writer.WriteString("application/oebps-package+xml");
                                writer.WriteEndAttribute();
                     // No end elements are written here. Closing the writer ends the still-open
                     // rootfile, rootfiles and container elements.
                     writer.Flush();
                     writer.Close();
                }
            }
        }

        /// <summary>
        /// Writes the package document once, and leaves an existing content.opf untouched. Values
        /// of version above 2 add the modified time, the nav and scripted properties and the page
        /// direction. Values below 3 add the ISBN scheme attribute. The manifest is built from
        /// whatever files are present under OEBPS at the time of the call.
        /// </summary>
        public void CreateContentOPF(int version)
        {
            if (!File.Exists(tempDir + @"EpubTemp\output\OEBPS\content.opf"))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = new UTF8Encoding();

                string PageProgressionDirection = "ltr";
                MetaDataReader bookmetaData;
                try
                {
                    // Metadata.xml is optional. A missing or unreadable file falls to the catch,
                    // which keeps ltr and uses a newly constructed MetaDataReader.
                    XmlSerializer ser = new XmlSerializer(typeof(MetaDataReader));
                    using TextReader reader = new StreamReader(sourceDir + @"OEBPS\Metadata.xml");
                    bookmetaData = (MetaDataReader)ser.Deserialize(reader);
                    reader.Close();

                    //Updating PageProgressionDirection
                    if(bookmetaData != null && bookmetaData.StoryDirection != null)
                    {
                        // Only HORIZONTAL gives ltr. Any other story direction gives rtl. Without
                        // a StoryDirection the direction stays ltr and the rest is kept.
                        PageProgressionDirection = (bookmetaData.StoryDirection.Type == "HORIZONTAL" ? "ltr" : "rtl");
                    }

                }
                catch (Exception ex)
                {
                    bookmetaData = new MetaDataReader();
                }
              

                using (XmlWriter writer = XmlWriter.Create(tempDir + "EpubTemp\\output\\OEBPS\\content.opf", settings))
                {
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                    writer.WriteStartElement("package", "http://www.idpf.org/2007/opf");
                    writer.WriteStartAttribute("version");
                    // Formats the integer with one decimal, so 2 becomes 2.0 and 3 becomes 3.0,
                    // independent of the current culture's decimal separator.
                    writer.WriteString(version.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteEndAttribute();
                    // Must match the id attribute given to the dc:identifier element in every
                    // branch below.
                    writer.WriteStartAttribute("unique-identifier");
                    writer.WriteString("bookid");
                    writer.WriteEndAttribute();

                        writer.WriteStartElement("metadata");
                        writer.WriteAttributeString("xmlns", "dc", null, "http://purl.org/dc/elements/1.1/");
                        writer.WriteAttributeString("xmlns", "opf", null, "http://www.idpf.org/2007/opf");
                        // After the catch, bookmetaData is null only when deserialization itself
                        // returned null. That case takes the fully fixed set of defaults in the
                        // else branch.
                        if (bookmetaData != null)
                        {
                            // Each Dublin Core field follows the same rule. A value that is
                            // non-blank after trimming is written as given, untrimmed, and a null
                            // or blank value falls back to a fixed default text.
                            if (bookmetaData.BookTitle != null && bookmetaData.BookTitle.Name != null && bookmetaData.BookTitle.Name.Trim() != "")
                            {
                                writer.WriteStartElement("dc", "title", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString(bookmetaData.BookTitle.Name);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("dc", "title", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("ePub made using QuarkXPress");
                                writer.WriteEndElement();
                            }
                            if (bookmetaData.BookCreator != null && bookmetaData.BookCreator.Author != null && bookmetaData.BookCreator.Author.Trim() != "")
                            {
                                writer.WriteStartElement("dc", "creator", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString(bookmetaData.BookCreator.Author);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("dc", "creator", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("Author: QuarkXPress");
                                writer.WriteEndElement();
                            }
                            if (bookmetaData.BookIdentifier != null && bookmetaData.BookIdentifier.ISBN != null && bookmetaData.BookIdentifier.ISBN.Trim() != "")
                            {
                                writer.WriteStartElement("dc", "identifier", "http://purl.org/dc/elements/1.1/");
                                writer.WriteStartAttribute("id");
                                writer.WriteString("bookid");
                                writer.WriteEndAttribute();
                                // Only versions below 3 carry the opf:scheme attribute. For
                                // version 3 and above the identifier element has just its id.
                                if (version < 3) {
                                    writer.WriteStartAttribute("opf", "scheme", "http://www.idpf.org/2007/opf");
                                    writer.WriteString("ISBN");
                                    writer.WriteEndAttribute();
                                }
                                writer.WriteString(bookmetaData.BookIdentifier.ISBN);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("dc", "identifier", "http://purl.org/dc/elements/1.1/");
                                writer.WriteStartAttribute("id");
                                writer.WriteString("bookid");
                                writer.WriteEndAttribute();
                                if (version < 3) {
                                    writer.WriteStartAttribute("opf", "scheme", "http://www.idpf.org/2007/opf");
                                    writer.WriteString("ISBN");
                                    writer.WriteEndAttribute();
                                }
                                // Fallback identifier, used whenever the metadata has no non-blank
                                // ISBN.
                                writer.WriteString("111-1-11-111111-1");
                                writer.WriteEndElement();
                            }

                            if (bookmetaData.BookPublisher != null && bookmetaData.BookPublisher.Name != null && bookmetaData.BookPublisher.Name.Trim() != "")
                            {
                                writer.WriteStartElement("dc", "publisher", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString(bookmetaData.BookPublisher.Name);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("dc", "publisher", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("Publisher: QuarkXPress");
                                writer.WriteEndElement();
                            }

                            if (bookmetaData.BookDescription != null && bookmetaData.BookDescription.Text != null && bookmetaData.BookDescription.Text.Trim() != "")
                            {
                                writer.WriteStartElement("dc", "description", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString(bookmetaData.BookDescription.Text);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("dc", "description", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("This is a sample book created using QuarkXPress");
                                writer.WriteEndElement();
                            }

                            if (bookmetaData.BookLanguage != null && bookmetaData.BookLanguage.Text != null && bookmetaData.BookLanguage.Text.Trim() != "")
                            {
                                writer.WriteStartElement("dc", "language", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString(bookmetaData.BookLanguage.Text);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("dc", "language", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("en");
                                writer.WriteEndElement();
                            }
                            // Tracks whether any keyword was written. Null or blank subjects are
                            // skipped, and unlike the other fields each keyword is written
                            // trimmed. When none qualifies, three fixed subjects are written
                            // instead.
                            bool subjectAdded = false;
                            foreach (Subject subject in bookmetaData.BookSubjects)
                            {
                                if (subject != null && subject.Keyword != null && subject.Keyword.Trim() != "")
                                {
                                    writer.WriteStartElement("dc", "subject", "http://purl.org/dc/elements/1.1/");
                                    writer.WriteString(subject.Keyword.Trim());
                                    writer.WriteEndElement();
                                    subjectAdded = true;
                                }
                            }
                            if (!subjectAdded)
                            {
                                writer.WriteStartElement("dc", "subject", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("epub");
                                writer.WriteEndElement();
                                writer.WriteStartElement("dc", "subject", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("ebook");
                                writer.WriteEndElement();
                                writer.WriteStartElement("dc", "subject", "http://purl.org/dc/elements/1.1/");
                                writer.WriteString("QuarkXPress");
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            // Reached only with null metadata. The subjects here are one
                            // comma-separated element rather than three separate ones.
                            writer.WriteStartElement("dc", "title", "http://purl.org/dc/elements/1.1/");
                            writer.WriteString("ePub made using QuarkXPress");
                            writer.WriteEndElement();
                            writer.WriteStartElement("dc", "creator", "http://purl.org/dc/elements/1.1/");
                            writer.WriteString("Author: QuarkXPress");
                            writer.WriteEndElement();
                            writer.WriteStartElement("dc", "identifier", "http://purl.org/dc/elements/1.1/");
                            writer.WriteStartAttribute("id");
                            writer.WriteString("bookid");
                            writer.WriteEndAttribute();
                            if (version < 3) {
                                writer.WriteStartAttribute("opf", "scheme", "http://www.idpf.org/2007/opf");
                                writer.WriteString("ISBN");
                                writer.WriteEndAttribute();
                            }
                            writer.WriteString("111-1-11-111111-1");
                            writer.WriteEndElement();
                            writer.WriteStartElement("dc", "publisher", "http://purl.org/dc/elements/1.1/");
                            writer.WriteString("Publisher: QuarkXPress");
                            writer.WriteEndElement();

                            writer.WriteStartElement("dc", "description", "http://purl.org/dc/elements/1.1/");
                            writer.WriteString("This is a sample book created using QuarkXPress");
                            writer.WriteEndElement();
                            writer.WriteStartElement("dc", "language", "http://purl.org/dc/elements/1.1/");
                            writer.WriteString("en");
                            writer.WriteEndElement();
                            writer.WriteStartElement("dc", "subject", "http://purl.org/dc/elements/1.1/");
                            writer.WriteString("epub, ebooks, quark, xpress");
                            writer.WriteEndElement();
                        }

                        // Versions above 2 need a last-modified time. It is the current UTC time
                        // to the second, written with invariant digits and a literal Z.
                        if (version > 2)
                        {
                            writer.WriteStartElement("meta");
                            writer.WriteStartAttribute("property");
                            writer.WriteString("dcterms:modified");
                            writer.WriteEndAttribute();
                            writer.WriteString(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }

                        // Links the cover to the manifest item with id cover-image, written below.
                        writer.WriteStartElement("meta");
                        writer.WriteStartAttribute("name");
                        writer.WriteString("cover");
                        writer.WriteEndAttribute();
                        writer.WriteStartAttribute("content");
                        writer.WriteString("cover-image");
                        writer.WriteEndAttribute();
                        writer.WriteEndElement();

                        string generatorName = "QuarkXPress";
                        // Unlike the Dublin Core fields, an empty name is kept here. Only a null
                        // object or a null name falls back to the default.
                        if (bookmetaData.ContentGeneratorName != null && bookmetaData.ContentGeneratorName.Name != null)
                        {
                            generatorName = bookmetaData.ContentGeneratorName.Name;
                        }
                        writer.WriteStartElement("meta");
                        writer.WriteAttributeString("name", "generator");
                        writer.WriteAttributeString("content", generatorName);
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                    // Three items are fixed: the NCX, the cover page and the cover image. All
                    // other files come from a recursive scan, which excludes these names so they
                    // are not listed twice.
                    writer.WriteStartElement("manifest");
                        writer.WriteStartElement("item");
                            writer.WriteStartAttribute("id");
                            writer.WriteString("ncx");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("href");
                            writer.WriteString("toc.ncx");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("media-type");
                            writer.WriteString("application/x-dtbncx+xml");
                            writer.WriteEndAttribute();
                        writer.WriteEndElement();
                        writer.WriteStartElement("item");
                            writer.WriteStartAttribute("id");
                            writer.WriteString("cover");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("href");
                            writer.WriteString("cover.html");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("media-type");
                            writer.WriteString("application/xhtml+xml");
                            writer.WriteEndAttribute();
                        writer.WriteEndElement();
                        writer.WriteStartElement("item");
                            writer.WriteStartAttribute("id");
                            writer.WriteString("cover-image");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("href");
                            writer.WriteString("images/cover.png");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("media-type");
                            writer.WriteString("image/png");
                            writer.WriteEndAttribute();
                        writer.WriteEndElement();
                        // The scan is recursive, so files in OEBPS\images are listed too.
                        // content.opf appears as well, because the writer has already created it.
                        string[] files = Directory.GetFiles(tempDir + @"EpubTemp\output\OEBPS", "*", SearchOption.AllDirectories);
                        // Counts the Flow_*xhtml files so that the spine can list them by number.
                        int flowCounter = 0;
                        foreach (string filename in files)
                        {
                            string fn = Path.GetFileName(filename);
                            if (fn.StartsWith("Flow_") && fn.EndsWith("xhtml"))
                            {
                                flowCounter++;
                            }
                            // Exclusion goes by file name alone, in any folder. images\cover.png
                            // is skipped because the fixed cover-image item already names it.
                            if (Path.GetFileName(filename) != "toc.ncx" && Path.GetFileName(filename) != "cover.html" && Path.GetFileName(filename) != "cover.png" && 
                                Path.GetFileName(filename) != "content.opf")
                            {
                                writer.WriteStartElement("item");
                                // The lookup key includes the dot, e.g. .css. An extension missing
                                // from the table gives null, which takes the else branch and later
                                // becomes application/octet-stream.
                                string mediatype = (String)(mimeHash[Path.GetExtension(filename)]);
                                // CSS and XHTML files are referenced at the OEBPS root by file
                                // name, with the name without its extension as id. For example,
                                // style.css gets id style and href style.css. Every other file,
                                // including one with an unmapped type, is referenced under
                                // images/.
                                if (mediatype == "text/css" || mediatype == "application/xhtml+xml")
                                {
                                    writer.WriteStartAttribute("id");
                                    string filenameWithoutExt = Path.GetFileNameWithoutExtension(filename);
                                    writer.WriteString(filenameWithoutExt);
                                    writer.WriteEndAttribute();

                                    writer.WriteStartAttribute("href");
                                    writer.WriteString(Path.GetFileName(filename));
                                    writer.WriteEndAttribute();
                                    // Only a file whose base name is nav and whose type is XHTML
                                    // or CSS gets the nav property, and only above version 2.
                                    if (version > 2 && filenameWithoutExt.CompareTo("nav") == 0)
                                    {
                                        writer.WriteStartAttribute("properties");
                                        writer.WriteString("nav");
                                        writer.WriteEndAttribute();
                                    }
                                }
                                else
                                {
                                    writer.WriteStartAttribute("id");
                                    // If it's an image, navpoint is part of the id name
                                    if (ImageUtility.IsImageFile(filename))
                                    {
                                        writer.WriteString("navpoint-" + Path.GetFileNameWithoutExtension(filename));
                                    }
                                    else
                                    {
                                        writer.WriteString(Path.GetFileNameWithoutExtension(filename));
                                    }
                                    writer.WriteEndAttribute();
                                    writer.WriteStartAttribute("href");
                                    writer.WriteString("images/" + Path.GetFileName(filename));
                                    writer.WriteEndAttribute();
                                }
                                writer.WriteStartAttribute("media-type");
                                if (mediatype == null)
                                {
                                    mediatype = "application/octet-stream";
                                }
                                writer.WriteString(mediatype);
                                writer.WriteEndAttribute();
                                // If this is an interactive file set this to scripted
                                if (version > 2 && fn.StartsWith("Flow_") && fn.EndsWith("xhtml")) {
                                    // Flow pages are marked scripted for versions above 2. The
                                    // attribute is written after media-type, on the same item.
                                    writer.WriteAttributeString("properties", "scripted");
                                }
                                writer.WriteEndElement();
                            }
                        }
                    writer.WriteEndElement();
                    // The toc attribute refers to the manifest item with id ncx.
                    writer.WriteStartElement("spine");
                        writer.WriteStartAttribute("toc");
                        writer.WriteString("ncx");
                        writer.WriteEndAttribute();
                        if (version > 2) {
                            writer.WriteAttributeString("page-progression-direction", PageProgressionDirection);
                        }
                       // The cover comes first and is kept out of the linear reading order. The
                       // nav page is treated the same way when present.
                       writer.WriteStartElement("itemref");
                            writer.WriteStartAttribute("idref");
                            writer.WriteString("cover");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("linear");
                            writer.WriteString("no");
                            writer.WriteEndAttribute();
                        writer.WriteEndElement();
                        // The idref nav matches the manifest id taken from nav.html's base name.
                        // That file exists only if CreateTableOfContents copied it before this
                        // call.
                        if (File.Exists(tempDir + "EpubTemp\\output\\OEBPS\\nav.html")) {
                            writer.WriteStartElement("itemref");
                            writer.WriteAttributeString("idref", "nav");
                            writer.WriteAttributeString("linear", "no");
                            writer.WriteEndElement();
                        }
                        // Idrefs are built from the count, not from the names found. With three
                        // flow files the spine lists Flow_0, Flow_1 and Flow_2, so the files must
                        // be numbered from 0 without gaps to match their manifest ids.
                        for (int i = 0; i < flowCounter; i++)
                        {
                            writer.WriteStartElement("itemref");
                                writer.WriteStartAttribute("idref");
                                writer.WriteString("Flow_" + i);
                                writer.WriteEndAttribute();
                            writer.WriteEndElement();
                        }
                    writer.WriteEndElement();
                    // The guide names the cover and, when present, the nav page as the table of
                    // contents.
                    writer.WriteStartElement("guide");
                        writer.WriteStartElement("reference");
                            writer.WriteStartAttribute("href");
                            writer.WriteString("cover.html");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("type");
                            writer.WriteString("cover");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("title");
                            writer.WriteString("Cover");
                            writer.WriteEndAttribute();
                        writer.WriteEndElement();
                        if (File.Exists(tempDir + "EpubTemp\\output\\OEBPS\\nav.html"))
                        {
                            writer.WriteStartElement("reference");
                            writer.WriteAttributeString("href", "nav.html");
                            writer.WriteAttributeString("type", "toc");
                            writer.WriteAttributeString("title", "Table Of Contents");
                            writer.WriteEndElement();
                        }
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Needs OEBPS\images to exist, because listing a missing folder throws. The archive is
        /// built inside EpubTemp, outside output, so it never lists itself.
        /// </summary>
        public void GenerateEpubFile()
        {
            // Zip up the files recursively
            string tempPath = tempDir + @"EpubTemp\" + Path.GetFileName(destFileName);
            // mimetype is added first and stored uncompressed, the layout the EPUB container
            // format expects for that entry. Every other entry is stored without compression too.
            ZipStorer zip = ZipStorer.Create(tempPath, "");
            //Add mimetype
            zip.AddFile(ZipStorer.Compression.Store, tempDir + @"EpubTemp\output\mimetype", "mimetype", "");

            // Only files directly inside META-INF, OEBPS and OEBPS\images are added. Deeper
            // subfolders are not walked, and folder entries are skipped by the File.Exists checks.
            string[] fileEntries = Directory.GetFileSystemEntries(tempDir + @"EpubTemp\output\META-INF");
            foreach (string fileName in fileEntries)
            {
                if (File.Exists(fileName))
                {
                    zip.AddFile(ZipStorer.Compression.Store, fileName, "META-INF\\" + Path.GetFileName(fileName), "");
                }
            }

            fileEntries = Directory.GetFileSystemEntries(tempDir + @"EpubTemp\output\OEBPS");
            foreach (string fileName in fileEntries)
            {
                if (File.Exists(fileName))
                {
                    zip.AddFile(ZipStorer.Compression.Store, fileName, "OEBPS\\" + Path.GetFileName(fileName), "");
                }
            }

            fileEntries = Directory.GetFileSystemEntries(tempDir + @"EpubTemp\output\OEBPS\images");
            foreach (string fileName in fileEntries)
            {
                if (File.Exists(fileName))
                {
                    zip.AddFile(ZipStorer.Compression.Store, fileName, "OEBPS\\images\\" + Path.GetFileName(fileName), "");
                }
            }

            // The archive is finished when it is closed, so the copy must come after this call.
            // The copy then overwrites any existing file at destDir plus destFileName.
            zip.Close();

            // Move the ZIP file to the correct external location
            File.Copy(tempPath, destDir + destFileName, true);
        }
        #endregion

        #region Interactive Assets
        // Copies every asset referenced by the asset list into the given directory under a random name
        // and updates the asset paths of all boxes that referenced the copied file.
        private void CollectInteractiveAssetsToPath(string path)
        {
            // Needs the output images folder to exist, since File.Copy does not create folders,
            // and CopyResources creates it first. With no assets nothing is copied and qxpAssets
            // stays as it is.
            if (qxpAssets == null || qxpAssets.GetLength(0) < 1)
                return;
            
            // If two assets share a box ID, the later one's paths replace the earlier ones here.
            // Both Asset objects later receive that box's rewritten paths.
            Hashtable copyPaths = new Hashtable(); // key: boxID; value: array of asset paths as strings
            ArrayList allPaths = new ArrayList(); // all asset paths of all boxes
            foreach (Asset asset in qxpAssets)
            {
                string[] assetPaths = asset.path;
                copyPaths[asset.boxID] = assetPaths;
                foreach (string p in assetPaths)
                    allPaths.Add(p);
            }

            string[] assetsToCopy;
            // Removes duplicates by exact string comparison and keeps the order of first
            // occurrence, so a file referenced by several boxes is copied only once. Paths that
            // differ only in case or separator count as different files.
            ArrayList unique = new ArrayList();
            for(int i=0; i<allPaths.Count; ++i)
                if (unique.Contains(allPaths[i]) == false)
                    unique.Add(allPaths[i]);
            assetsToCopy = (string[])unique.ToArray(typeof(string));


            // Copy the assets to the new directory.
            ArrayList copy = new ArrayList(qxpAssets);
            foreach (string f in assetsToCopy)
            {
                // Generate random file name for the copied asset to avoid file name collisions.
                string newFileName = Path.GetRandomFileName();
                string extension = Path.GetExtension(f);
                StringBuilder newFileNamePath = new StringBuilder(path);
                // The new name is q plus a random name that already carries its own
                // three-character extension, followed by the source extension. For example,
                // clip.mp4 could become qab12cd34.xyz.mp4. A source without an extension gets no
                // second suffix.
                newFileNamePath.Append("\\q" + newFileName);
                if (extension.Length > 0)
                    newFileNamePath.Append(extension);

                // Copy the file to the new location
                if (File.Exists(f))
                    File.Copy(f, newFileNamePath.ToString());

                // Some box IDs might have referenced this file; check every box to see if its paths need to be modified.
                foreach (string relevantBox in copyPaths.Keys)
                {
                    // Works on a copy of this box's path list. s holds the rewritten paths until
                    // they are written back below.
                    ArrayList s = new ArrayList((string[])copyPaths[relevantBox]);
                    bool changedSomething = false;
                    // Determine whether they contain this path:
                    for (int i = 0; i < s.Count; ++i)
                    {
                        StringBuilder d = new StringBuilder(s[i].ToString());
                        
                        // if they do, point them to the flattened output path.
                        if (d.ToString().Equals(f))
                        {
                            // New paths are relative to OEBPS and use a backslash, e.g.
                            // images\qab12cd34.xyz.mp4. UpdateHTMLForBoxesOfType later prefixes
                            // the output OEBPS folder to them when it opens videos.
                            StringBuilder e = new StringBuilder("images\\");
                            e.Append(Path.GetFileName(newFileNamePath.ToString()));
                            s[i] = e.ToString();
                            changedSomething = true;
                        }
                    }
                    
                    // As well as update our model.
                    if (changedSomething == true)
                    {
                        // The table keeps the rewritten paths, so the next copied file of this
                        // box starts from them and not from the source paths.
                        s.CopyTo((string[])copyPaths[relevantBox]);
                        // Every Asset with this box ID gets a fresh array of the rewritten paths.
                        // copy starts from the entries of qxpAssets, and its array replaces
                        // qxpAssets at the end.
                        for (int i = 0; i < copy.Count; ++i)
                        {
                            Asset a = (Asset)copy[i];
                            if (a.boxID.Equals(relevantBox))
                                a.path = (String[])s.ToArray(typeof(string));
                        }
                    }

                }

            }
            qxpAssets = (Asset[])copy.ToArray(typeof(Asset));
        }

        /* 
           Method: AssetPathsForBoxID
           I: a box id (string)
           O: a list of paths that currently represent that box.
           This method globs through the list of assets to determine what paths the given box id was assigned.
         */
        private string[] AssetPathsForBoxID(string boxID)
        {
            // Relies on qxpAssets having been set by InitializeComponents. A null or empty ID, or
            // an ID that no asset has, yields null. Matching is exact.
            if (boxID == null || boxID.Length < 1 )
                return null;
            foreach (Asset asset in qxpAssets)
            {
                if (asset.boxID.Equals(boxID))
                    return asset.path;
            }
            return null;
        }


        /// <summary>
        /// Returns false for a null or empty box list. Otherwise it returns true unless a non-video
        /// update reports failure. Boxes without asset paths are skipped, and video boxes never
        /// change the result. Only the first path of each box is used.
        /// </summary>
        private bool UpdateHTMLForBoxesOfType(ePubHTMLParser.HTMLParser html, string[] boxes, ePubHTMLParser.eMediaType type)
        {
            if (boxes == null || boxes.GetLength(0) < 1)
                return false;
            bool updatedAllBoxes = true;    

            foreach (string b in boxes)
            {
                string[] paths = AssetPathsForBoxID(b);
                if (paths != null && paths.GetLength(0) > 0)
                {
                    // grab the first file for the moment.
                    switch (type)
                    {
                        case ePubHTMLParser.eMediaType.kVideo:
                            Hashtable updatedAttributesForTag = new Hashtable();
                            
                            // Opens the copy that has already been placed in the output folder, so
                            // the assets must be collected before this runs.
                            StringBuilder videoPath = new StringBuilder(EpubPackager.tempDir + @"EpubTemp\output\OEBPS\");
                            videoPath.Append(paths[0]);
                            try
                            {
                                using eBookPackageHelper.Video newMovieFromData = new eBookPackageHelper.Video();
                                newMovieFromData.SetMovieFromFileURL(videoPath.ToString());

                                float movHeightFlt = newMovieFromData.MovieHeight;
                                float movWidthFlt = newMovieFromData.MovieWidth;
                                bool sizeInPercent = false;

                                // A zero width or height adds no size attributes at all.
                                if (movWidthFlt != 0f && movHeightFlt != 0f)
                                {
                                    // Videos wider than the page are scaled down to full width, sized in percent
                                    if (movWidthFlt > (float)MaxVideoSize.MAX_WIDTH_PORTRAIT)
                                    {
                                        // Worked example: a 1280x720 video gives newHeight
                                        // 720/1280*548 = 308.25, then a height of 308.25/800*100 =
                                        // 38.53 percent and a width of 100 percent. A video 548
                                        // pixels wide or narrower keeps its pixel size, whatever
                                        // its height.
                                        float newWidth = (float)MaxVideoSize.MAX_WIDTH_PORTRAIT;
                                        float newHeight = (float)newMovieFromData.MovieHeight / (float)newMovieFromData.MovieWidth * newWidth;
                                        movHeightFlt = newHeight / (float)MaxVideoSize.MAX_HEIGHT_PORTRAIT * 100f;
                                        movWidthFlt = 100f;
                                        sizeInPercent = true;
                                    }
                                    // Height and width are stored as boxed floats. The boolean
                                    // size-type flag records whether they are percentages or
                                    // pixels.
                                    updatedAttributesForTag.Add((Object)ePubHTMLParser.ePropertyNames.kElementHeight, (Object)movHeightFlt);
                                    updatedAttributesForTag.Add((Object)ePubHTMLParser.ePropertyNames.kElementWidth, (Object)movWidthFlt);
                                    updatedAttributesForTag.Add((Object)ePubHTMLParser.ePropertyNames.kElementSizeType, (Object)sizeInPercent);
                                }

                                //Display the current movie's poster
                                System.Drawing.Image videoPoster = newMovieFromData.MoviePoster;
                                if (videoPoster != null)
                                {
                                    updatedAttributesForTag.Add((Object)ePubHTMLParser.ePropertyNames.kElementPoster, (Object)videoPoster);
                                }
                                // The movie is released before the next box is handled. When
                                // an exception skips this step, leaving the try releases it, and
                                // the source attribute below is still set.
                                newMovieFromData.DisconnectMovie();
                                newMovieFromData.Dispose();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }
                            updatedAttributesForTag.Add((Object)ePubHTMLParser.ePropertyNames.kElementSource, (Object)paths[0]);
                            // The parser applies all collected attributes to this box's video tag
                            // in one call.
                            html.UpdateVideoTagAttributesForBoxID(updatedAttributesForTag, b);
                            break;

                        default:
                            // Non-video boxes only get their source path replaced. The &= operator
                            // keeps any earlier false.
                            updatedAllBoxes &= html.UpdateSourcePathForBoxIDOfType(paths[0], b, type);
                            break;
                    }
                }
            }
            return updatedAllBoxes;
        }

        /// <summary>
        /// Rewrites one copied flow page in place: video boxes first, then audio boxes, then the
        /// parsed document is saved back to the same path. The update results are not used.
        /// </summary>
        private void UpdateInteractiveAssetsInFileAtPath(string newFilePath)
        {
            {
                ePubHTMLParser.HTMLParser html = new ePubHTMLParser.HTMLParser(newFilePath);
                string[] videoIDs = html.VideoBoxes();
                UpdateHTMLForBoxesOfType(html, videoIDs, ePubHTMLParser.eMediaType.kVideo);

                string[] audioIDs = html.AudioBoxes();
                UpdateHTMLForBoxesOfType(html, audioIDs, ePubHTMLParser.eMediaType.kAudio);

                html.Save();
            }

        }
        #endregion

        /// <summary>
        /// Order matters here. The images folder is created before assets are copied into it.
        /// Assets are collected before flow pages are rewritten, because the rewrite reads the new
        /// asset paths and opens the copied videos. Source images come only from the top level of
        /// OEBPS\images and overwrite files of the same name.
        /// </summary>
        public void CopyResources()
        {

            if (!Directory.Exists(tempDir + @"EpubTemp\output\OEBPS\images"))
            {
                Directory.CreateDirectory(tempDir + @"EpubTemp\output\OEBPS\images");
            }
            //Copy images, don't need to create dirs at this point because we know they already exist
            if (Directory.Exists(sourceDir + @"OEBPS\images"))
            {
                string[] fileEntries = Directory.GetFileSystemEntries(sourceDir + @"OEBPS\images");
                {
                    foreach (string file in fileEntries)
                    {
                        // Files that ImageUtility does not accept as images are skipped by this
                        // copy.
                        if (ImageUtility.IsImageFile(file))
                        {
                            string imageFileName = Path.GetFileName(file);
                            File.Copy(file, tempDir + @"EpubTemp\output\OEBPS\images\" + imageFileName, true);
                        }
                    }
                }
            }

            // Collect all interactive assets into the images directory
            CollectInteractiveAssetsToPath(tempDir + @"EpubTemp\output\OEBPS\images");

            // Adjust the paths of the newly copied assets inside our xhtml
            if (Directory.Exists(sourceDir + @"OEBPS"))
            {
                string[] fileEntries = Directory.GetFileSystemEntries(sourceDir + @"OEBPS");
                foreach (string file in fileEntries)
                {
                    string fileName = Path.GetFileName(file);
                    // Only Flow_*xhtml pages are copied here. Each one overwrites its output copy
                    // before its media tags are rewritten.
                    if (fileName.StartsWith("Flow_") && fileName.EndsWith("xhtml"))
                    {
                        string newFilePath = tempDir + @"EpubTemp\output\OEBPS\" + Path.GetFileName(file);
                        File.Copy(file, newFilePath, true);
                        UpdateInteractiveAssetsInFileAtPath(newFilePath);
                    }
                }
            }
            // Copy Stylesheet
            if (File.Exists(appDir + @"..\..\DigitalPublishing\Templates\css\style.css"))
            {
                // Each stylesheet is optional and comes from a folder two levels above the
                // application folder. Once it is in OEBPS, CreateContentOPF lists it by its file
                // name.
                File.Copy(appDir + @"..\..\DigitalPublishing\Templates\css\style.css", tempDir + @"EpubTemp\output\OEBPS\style.css", true);
            }
            if (File.Exists(appDir + @"..\..\DigitalPublishing\Templates\css\toc.css"))
            {
                    File.Copy(appDir + @"..\..\DigitalPublishing\Templates\css\toc.css", tempDir + @"EpubTemp\output\OEBPS\toc.css", true);
            }
            if (File.Exists(appDir + @"..\..\DigitalPublishing\Templates\css\horizontal_style.css"))
            {
                File.Copy(appDir + @"..\..\DigitalPublishing\Templates\css\horizontal_style.css", tempDir + @"EpubTemp\output\OEBPS\horizontal_style.css", true);
            }
            if (File.Exists(appDir + @"..\..\DigitalPublishing\Templates\css\vertical_style.css"))
            {
                File.Copy(appDir + @"..\..\DigitalPublishing\Templates\css\vertical_style.css", tempDir + @"EpubTemp\output\OEBPS\vertical_style.css", true);
            }
        }

        /// <summary>
        /// nav.html is copied when the source has one, and CreateContentOPF checks for it, so this
        /// method must run before that one. A source toc.ncx is copied as is, and otherwise a
        /// minimal NCX is generated. Both paths overwrite an existing output file.
        /// </summary>
        public void CreateTableOfContents(int version)
        {
            {
                // Copy nav.html if present
                if (File.Exists(sourceDir + @"OEBPS\nav.html"))
                {
                    File.Copy(sourceDir + @"OEBPS\nav.html", tempDir + @"EpubTemp\output\OEBPS\nav.html", true);
                }

                if (File.Exists(sourceDir + @"OEBPS\toc.ncx"))
                {
                    File.Copy(sourceDir + @"OEBPS\toc.ncx", tempDir + @"EpubTemp\output\OEBPS\toc.ncx", true);
                }
                else
                {
                    // The generated NCX has a fixed uid, depth 1, zero page counts, a fixed title
                    // and a single navPoint for the cover page. Flow pages get no entry.
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.Encoding = new UTF8Encoding();

                    using (XmlWriter writer = XmlWriter.Create(tempDir + @"EpubTemp\output\OEBPS\toc.ncx", settings))
                    {
                        writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                        writer.WriteStartElement("ncx", "http://www.daisy.org/z3986/2005/ncx/");
                        writer.WriteStartAttribute("version");
                        writer.WriteString("2005-1");
                        writer.WriteEndAttribute();
                            writer.WriteStartElement("head");
                                writer.WriteStartElement("meta");
                                writer.WriteStartAttribute("name");
                                writer.WriteString("dtb:uid");
                                writer.WriteEndAttribute();
                                writer.WriteStartAttribute("content");
                                writer.WriteString("urn:uuid:0cc33cbd-94e2-49c1-909a-72ae16bc2658");
                                writer.WriteEndAttribute();
                                writer.WriteEndElement();
                                writer.WriteStartElement("meta");
                                writer.WriteStartAttribute("name");
                                writer.WriteString("dtb:depth");
                                writer.WriteEndAttribute();
                                writer.WriteStartAttribute("content");
                                writer.WriteString("1");
                                writer.WriteEndAttribute();
                                writer.WriteEndElement();
                                writer.WriteStartElement("meta");
                                writer.WriteStartAttribute("name");
                                writer.WriteString("dtb:totalPageCount");
                                writer.WriteEndAttribute();
                                writer.WriteStartAttribute("content");
                                writer.WriteString("0");
                                writer.WriteEndAttribute();
                                writer.WriteEndElement();
                                writer.WriteStartElement("meta");
                                writer.WriteStartAttribute("name");
                                writer.WriteString("dtb:maxPageNumber");
                                writer.WriteEndAttribute();
                                writer.WriteStartAttribute("content");
                                writer.WriteString("0");
                                writer.WriteEndAttribute();
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                            // The two end calls that follow close text and docTitle, so navMap
                            // becomes a sibling of head and docTitle.
                            writer.WriteStartElement("docTitle");
                            writer.WriteStartElement("text");
                            writer.WriteString("Hello World: My First EPUB");
                            writer.WriteEndElement();
                    writer.WriteEndElement();
                        writer.WriteStartElement("navMap");
                        writer.WriteStartElement("navPoint");
                            writer.WriteStartAttribute("id");
                            writer.WriteString("cover");
                            writer.WriteEndAttribute();
                            writer.WriteStartAttribute("playOrder");
                            writer.WriteString("1");
                            writer.WriteEndAttribute();
                            writer.WriteStartElement("navLabel");
                                writer.WriteStartElement("text");
                                writer.WriteString("Book Cover");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                            writer.WriteStartElement("content");
                                writer.WriteStartAttribute("src");
                                writer.WriteString("cover.html");
                                writer.WriteEndAttribute();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    // Ends navMap. Closing the writer then ends the root ncx element.
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();
                    }
                }
            }
        }
    }
}
