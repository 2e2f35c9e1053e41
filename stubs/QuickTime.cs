// Stand-in for QuickTime's COM libraries (QTOControlLib, QTOLibrary), which cannot be had here.
// It keeps only the members that eBookPackageHelper.Video calls: the control opens a movie file,
// and the movie reports its natural width and height from the file's own track header (MP4 and
// QuickTime boxes). Decoding a poster frame is a renderer's work and is not rebuilt: no poster.
using System.IO;
using System.Text;

namespace QTOLibrary
{
    public class QTMovie
    {
        public QTMovie(string fileName)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                ReadBoxes(reader, reader.BaseStream.Length);
            }
        }

        public int NaturalWidth { get; private set; }

        public int NaturalHeight { get; private set; }

        public System.Drawing.Image PosterFrame
        {
            get { return null; }
        }

        // Walks the boxes up to end, going down into moov and trak, until a track header with a
        // width (a video track) is found. A box whose size does not fit ends the walk.
        private void ReadBoxes(BinaryReader reader, long end)
        {
            while (NaturalWidth == 0 && reader.BaseStream.Position + 8 <= end)
            {
                long start = reader.BaseStream.Position;
                long size = ReadBigEndian(reader, 4);
                string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                if (size == 1)
                    size = ReadBigEndian(reader, 8);
                else if (size == 0)
                    size = end - start;
                if (size < 8 || start + size > end)
                    return;
                if (type == "moov" || type == "trak")
                    ReadBoxes(reader, start + size);
                else if (type == "tkhd")
                    ReadTrackHeader(reader);
                reader.BaseStream.Position = start + size;
            }
        }

        private void ReadTrackHeader(BinaryReader reader)
        {
            int version = reader.ReadByte();
            // Flags, then times, track ID and duration (64-bit times in version 1), then the
            // reserved words, layer, group, volume and matrix before the 16.16 width and height.
            reader.BaseStream.Seek(3 + (version == 1 ? 32 : 20) + 52, SeekOrigin.Current);
            NaturalWidth = (int)(ReadBigEndian(reader, 4) >> 16);
            NaturalHeight = (int)(ReadBigEndian(reader, 4) >> 16);
        }

        private static long ReadBigEndian(BinaryReader reader, int count)
        {
            long value = 0;
            foreach (byte b in reader.ReadBytes(count))
                value = (value << 8) | b;
            return value;
        }
    }
}

namespace QTOControlLib
{
    public class QTControl
    {
        /// <summary>Setting a file's path opens its movie; an empty one closes it.</summary>
        public string URL
        {
            set { Movie = string.IsNullOrEmpty(value) ? null : new QTOLibrary.QTMovie(value); }
        }

        public QTOLibrary.QTMovie Movie { get; private set; }
    }
}
