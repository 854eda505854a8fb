// Stand-in for the Arc library of the maker: the archive area flags and the packer of NC archive
// files. The real packer feeds an outside program with a packing description (syfFile, mode); this
// stand-in ignores both and packs the source directory into the archive file as a ZIP file.
using System;
using System.IO;
using System.IO.Compression;

namespace Arc
{
    public class ArcFile
    {
        [Flags]
        public enum EnumArcAreas
        {
            NC = 1,
            PLC = 2,
            DRV = 4,
        }
    }

    public static class SciArc
    {
        /// <summary>Packs sourceDir into arcFile. Returns 0 on success, 1 when sourceDir is missing, 2 when packing failed.</summary>
        public static int PackARC(string arcFile, string sourceDir, string syfFile, int mode)
        {
            if (!Directory.Exists(sourceDir))
                return 1;
            try
            {
                using (FileStream fs = new FileStream(arcFile, FileMode.Create, FileAccess.ReadWrite))
                using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
                    pack(zip, sourceDir, "");
                return 0;
            }
            catch (Exception)
            {
                return 2;
            }
        }

        private static void pack(ZipArchive zip, string dir, string prefix)
        {
            string[] dirs = Directory.GetDirectories(dir);
            Array.Sort(dirs, StringComparer.Ordinal);
            foreach (string sub in dirs)
            {
                string name = prefix + Path.GetFileName(sub) + "/";
                zip.CreateEntry(name);
                pack(zip, sub, name);
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                ZipArchiveEntry ze = zip.CreateEntry(prefix + Path.GetFileName(file));
                ze.LastWriteTime = File.GetLastWriteTime(file);
                using (Stream es = ze.Open())
                using (FileStream src = File.OpenRead(file))
                    src.CopyTo(es);
            }
        }
    }
}
