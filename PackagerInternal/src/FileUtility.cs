using System.IO;

namespace PackagerInternal
{
    class FileUtility
    {
        /// <summary>
        /// Copies the folder with all its subfolders into target, which is created when missing.
        /// Files already in target are replaced only when overwrite is true.
        /// </summary>
        public static void CopyDirectory(string source, string target, bool overwrite)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                string copy = Path.Combine(target, Path.GetFileName(file));
                if (overwrite || !File.Exists(copy))
                    File.Copy(file, copy, true);
            }
            foreach (string folder in Directory.GetDirectories(source))
                CopyDirectory(folder, Path.Combine(target, Path.GetFileName(folder)), overwrite);
        }

        /// <summary>
        /// Copies the file into folder under its own name; the folder is created when missing.
        /// </summary>
        public static void CopyFile(string file, string folder)
        {
            Directory.CreateDirectory(folder);
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
        }

        /// <summary>
        /// Replaces every occurrence of find in the file's text and writes the file back.
        /// </summary>
        public static void ReplaceInFile(string file, string find, string replace)
        {
            File.WriteAllText(file, File.ReadAllText(file).Replace(find, replace));
        }
    }
}
