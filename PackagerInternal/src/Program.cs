/*
 * Turns the command line into one of two packaging runs and maps the outcome to a process exit
 * code. Main accepts exactly five arguments: epub with an integer version, or blio with an XPS
 * file; anything else prints the usage text and returns 1. Each run builds its packager and stops
 * with the code InitializeComponents reports when that code is non-zero. Otherwise it calls the
 * remaining steps in a fixed order, ending with DeleteComponents, and returns 0.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PackagerInternal
{
    static class Program
    {
        const string Usage = "usage: PackagerInternal.exe epub <sourceDir> <destDir> <destFileName> <version>\n" +
                             "       PackagerInternal.exe blio <sourceDir> <destDir> <destFileName> <xpsFile>";

        internal static int Main(string[] args)
        {
            int version;
            // A version that does not parse as an integer, such as "three", falls through to the
            // usage message and exit code 1.
            if (args.Length == 5 && args[0] == "epub" && int.TryParse(args[4], out version))
                return Epub(args[1], args[2], args[3], version);
            if (args.Length == 5 && args[0] == "blio")
                return Blio(args[1], args[2], args[3], args[4]);
            Console.Error.WriteLine(Usage);
            return 1;
        }

        static int Epub(string sourceDir, string destDir, string destFileName, int version)
        {
            EpubPackager packager = new EpubPackager { sourceDir = sourceDir, destDir = destDir, destFileName = destFileName };
            uint err = packager.InitializeComponents();
            // Only InitializeComponents hands back a code; the later steps return nothing that is
            // checked here.
            if (err != 0)
                return Fail(err);
            packager.CreateEPubStructure();
            packager.CopyResources();
            packager.CreateBookCover();
            packager.CreateTableOfContents(version);
            packager.CreateContentOPF(version);
            packager.GenerateEpubFile();
            packager.DeleteComponents();
            return 0;
        }

        static int Blio(string sourceDir, string destDir, string destFileName, string xpsFile)
        {
            // sourceDir is joined to the file name by plain concatenation, so it must end with a
            // separator. A missing list gives code 2.
            if (!File.Exists(sourceDir + "AssetList.xml"))
                return Fail(2);
            // An unreadable list gives an empty one, as in EpubPackager.
            AssetList assetList;
            try
            {
                using (TextReader reader = new StreamReader(sourceDir + "AssetList.xml", new UTF8Encoding(false)))
                {
                    assetList = (AssetList)new XmlSerializer(typeof(AssetList)).Deserialize(reader);
                }
            }
            catch (Exception)
            {
                assetList = new AssetList();
            }
            // These fields are assigned only after the list is read, because deserializing creates
            // the object they belong to.
            assetList.sourceDir = sourceDir;
            assetList.destDir = destDir;
            assetList.destFileName = destFileName;
            uint err = assetList.InitializeComponents();
            if (err != 0)
                return Fail(err);
            assetList.CollectAssets();
            assetList.EmbedDataInBlioPackage(xpsFile);
            assetList.DeleteComponents();
            return 0;
        }

        static int Fail(uint err)
        {
            Console.Error.WriteLine("PackagerInternal: failed with code " + err);
            // The uint code becomes the process exit code.
            return (int)err;
        }
    }
}
