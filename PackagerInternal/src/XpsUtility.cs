using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace PackagerInternal
{
    /// <summary>
    /// Adds parts to an existing XPS package, a zip whose [Content_Types].xml names the content
    /// type of each part. Every call opens the package, which must exist, and closes it again, so
    /// the package is complete on disk after each one.
    /// </summary>
    class XpsUtility
    {
        private readonly string xpsFile;
        private readonly CompressionLevel level;
        // Extension, with its dot, to media type, from MediaTypes.xml beside the packager.
        private readonly Hashtable mediaTypes = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> registered = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public XpsUtility(string xpsFile, long compressionLevel)
        {
            this.xpsFile = xpsFile;
            level = compressionLevel > 0 ? CompressionLevel.Optimal : CompressionLevel.NoCompression;
            // Without a readable table every registered extension gets application/octet-stream.
            try
            {
                string appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                using (TextReader reader = new StreamReader(Path.Combine(appDir, "MediaTypes.xml")))
                {
                    foreach (Media media in ((MediaTypes)new XmlSerializer(typeof(MediaTypes)).Deserialize(reader)).Items)
                        mediaTypes[media.Suffix] = media.Type;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores sourceFile at partPath, with its backslashes turned into '/', in place of any part
        /// of that name. A non-empty overrideXml, an Override element, goes into
        /// [Content_Types].xml.
        /// </summary>
        public void AddFile(string sourceFile, string partPath, string overrideXml)
        {
            string name = partPath.Replace('\\', '/');
            using (ZipArchive package = new ZipArchive(File.Open(xpsFile, FileMode.Open), ZipArchiveMode.Update))
            {
                ZipArchiveEntry old = package.Entries.FirstOrDefault(e => string.Equals(e.FullName, name, StringComparison.OrdinalIgnoreCase));
                if (old != null)
                    old.Delete();
                package.CreateEntryFromFile(sourceFile, name, level);
                if (!string.IsNullOrEmpty(overrideXml))
                {
                    XmlDocument entry = new XmlDocument();
                    entry.LoadXml(overrideXml);
                    AddContentType(package, "Override", "PartName", entry.DocumentElement.GetAttribute("PartName"), entry.DocumentElement.GetAttribute("ContentType"));
                }
            }
        }

        /// <summary>
        /// Gives the extension, without its dot, a Default entry with its media type unless the
        /// package has one.
        /// </summary>
        public void RegisterFileType(string extension)
        {
            if (!registered.Add(extension))
                return;
            string type = (string)mediaTypes["." + extension] ?? "application/octet-stream";
            using (ZipArchive package = new ZipArchive(File.Open(xpsFile, FileMode.Open), ZipArchiveMode.Update))
            {
                AddContentType(package, "Default", "Extension", extension, type);
            }
        }

        // Adds a Default or Override element unless one with the same key is already there.
        private static void AddContentType(ZipArchive package, string kind, string keyName, string key, string contentType)
        {
            ZipArchiveEntry entry = package.GetEntry("[Content_Types].xml");
            XmlDocument types = new XmlDocument();
            using (Stream stream = entry.Open())
            {
                types.Load(stream);
            }
            foreach (XmlElement element in types.DocumentElement.GetElementsByTagName(kind))
            {
                if (string.Equals(element.GetAttribute(keyName), key, StringComparison.OrdinalIgnoreCase))
                    return;
            }
            XmlElement added = types.CreateElement(kind, types.DocumentElement.NamespaceURI);
            added.SetAttribute(keyName, key);
            added.SetAttribute("ContentType", contentType);
            types.DocumentElement.AppendChild(added);
            using (Stream stream = entry.Open())
            {
                stream.SetLength(0);
                types.Save(stream);
            }
        }
    }
}
