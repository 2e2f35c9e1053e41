// Stand-in for the ZipStorer class, which no package registry serves. It keeps only the members
// the packager calls and hands the zip work on to SharpZipLib: every entry is stored, in the order
// added, so an EPUB's mimetype entry comes first and uncompressed.
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

public class ZipStorer
{
    public enum Compression { Store }

    private readonly ZipOutputStream zip;

    private ZipStorer(Stream stream, string comment)
    {
        zip = new ZipOutputStream(stream) { UseZip64 = UseZip64.Off };
        zip.SetComment(comment);
    }

    public static ZipStorer Create(string filename, string comment)
    {
        return new ZipStorer(File.Create(filename), comment);
    }

    /// <summary>
    /// Adds the file under filenameInZip, with its backslashes turned into '/'. Size and CRC are
    /// written ahead of the data, as a stored entry needs.
    /// </summary>
    public void AddFile(Compression method, string pathname, string filenameInZip, string comment)
    {
        byte[] data = File.ReadAllBytes(pathname);
        Crc32 crc = new Crc32();
        crc.Update(data);
        ZipEntry entry = new ZipEntry(filenameInZip.Replace('\\', '/'))
        {
            CompressionMethod = CompressionMethod.Stored,
            Size = data.Length,
            CompressedSize = data.Length,
            Crc = crc.Value,
            DateTime = File.GetLastWriteTime(pathname),
            Comment = comment,
        };
        zip.PutNextEntry(entry);
        zip.Write(data, 0, data.Length);
        zip.CloseEntry();
    }

    public void Close()
    {
        zip.Close();
    }
}
