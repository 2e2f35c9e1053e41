/*
 * Test helpers make input files in temporary folders and read entries back from a zip the packager
 * produced. NewFolder records every folder it makes so that DeleteFolders can remove them all, and
 * Write and Image create missing parent folders first. Movie builds a minimal MP4 from nested
 * boxes using Box and BigEndian.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

// The packagers share static temp folders, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Packager.Tests
{
    /// <summary>Makes the input files the tests feed the packager.</summary>
    static class TestFiles
    {
        static readonly List<string> folders = new List<string>();

        /// <summary>A new empty folder, with its path ending in a separator.</summary>
        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits without hyphens; the trailing "/" lets callers
            // append a file name directly.
            string folder = Path.Combine(Path.GetTempPath(), "packager-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            folders.Add(folder);
            return folder;
        }

        /// <summary>Removes the folders made so far.</summary>
        public static void DeleteFolders()
        {
            foreach (string folder in folders)
                Directory.Delete(folder, true);
            // Clearing keeps the next test from deleting folders again.
            folders.Clear();
        }

        public static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public static string Image(string path, int width, int height, ImageFormat format)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A new Bitmap is blank; format alone decides how it is encoded.
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Stream stream = File.Create(path))
            {
                bitmap.Save(stream, format);
            }
            return path;
        }

        /// <summary>An MP4 holding just the boxes that give a video track's size.</summary>
        public static string Movie(string path, int width, int height)
        {
            // Width and height sit at offsets 76 and 80 of the tkhd payload as 16.16 fixed point,
            // so 640 becomes 0x02800000.
            byte[] header = new byte[84];
            BigEndian(header, 76, width << 16);
            BigEndian(header, 80, height << 16);
            // An ftyp box with brand "isom" and minor version 0, then moov holding trak holding
            // tkhd.
            byte[] movie = Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\0\0")).Concat(Box("moov", Box("trak", Box("tkhd", header)))).ToArray();
            File.WriteAllBytes(path, movie);
            return path;
        }

        public static XDocument ReadXml(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.GetEntry(name);
            // The message names the missing entry, and the assert fails before Open is reached.
            Assert.True(entry != null, name + " is missing");
            using (Stream stream = entry.Open())
            {
                return XDocument.Load(stream);
            }
        }

        public static string ReadText(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.GetEntry(name);
            Assert.True(entry != null, name + " is missing");
            using (StreamReader reader = new StreamReader(entry.Open()))
            {
                return reader.ReadToEnd();
            }
        }

        private static byte[] Box(string type, byte[] content)
        {
            byte[] size = new byte[4];
            // The size counts the 8-byte header too: the tkhd box is 8 + 84 = 92 bytes.
            BigEndian(size, 0, 8 + content.Length);
            return size.Concat(Encoding.ASCII.GetBytes(type)).Concat(content).ToArray();
        }

        private static void BigEndian(byte[] bytes, int offset, int value)
        {
            // The most significant byte comes first: i = 0 shifts by 24.
            for (int i = 0; i < 4; i++)
                bytes[offset + i] = (byte)(value >> (24 - 8 * i));
        }
    }
}
