// Stand-in for UpControlLib.FileHandling of the maker's UpControlLib library: write-access check
// and recursive directory copy.
using System;
using System.IO;

namespace UpControlLib
{
    public static class FileHandling
    {
        /// <summary>
        /// True when an existing file may be written (not read-only, access not denied; a file
        /// that is merely open, e.g. by this program's own lock, still counts as writable), or when
        /// an absent file could be created in its directory (or the nearest existing parent).
        /// </summary>
        public static bool CanWriteFile(this string fileName)
        {
            try {
                if (File.Exists(fileName)) {
                    if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        return false;
                    try {
                        using (new FileStream(fileName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete)) { }
                    }
                    catch (UnauthorizedAccessException) {
                        return false;
                    }
                    catch (IOException) {
                        // Open elsewhere: the file itself may still be written.
                    }
                    return true;
                }
                string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
                while (dir != null && !Directory.Exists(dir))
                    dir = Path.GetDirectoryName(dir);
                if (dir == null)
                    return false;
                using (File.Create(Path.Combine(dir, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose)) { }
                return true;
            }
            catch (UnauthorizedAccessException) {
                return false;
            }
            catch (IOException) {
                return false;
            }
        }

        /// <summary>Copies the directory with all files and subdirectories; creates the destination.</summary>
        public static void CopyDirectory(string sourceDir, string destDir, bool overwrite)
        {
            Directory.CreateDirectory(destDir);
            foreach (string file in Directory.GetFiles(sourceDir))
                File.Copy(file, Path.Combine(destDir, Path.GetFileName(file)), overwrite);
            foreach (string dir in Directory.GetDirectories(sourceDir))
                CopyDirectory(dir, Path.Combine(destDir, Path.GetFileName(dir)), overwrite);
        }
    }
}
