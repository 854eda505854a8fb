// Stand-in for the UzLib.Lib namespace of the maker's UzLib library: the path and stream helpers
// that the archive code of this stand-in uses.
using System;
using System.IO;
using System.Security.Cryptography;

namespace UzLib.Lib
{
    internal static class EntryPath
    {
        private static readonly char[] Separators = { '\\', '/' };

        /// <summary>True for a path on disk, false for a bare entry name such as "root".</summary>
        public static bool IsPath(string nameOrPath)
        {
            return nameOrPath != null && nameOrPath.IndexOfAny(new[] { '\\', '/', ':' }) >= 0;
        }

        /// <summary>Last segment of a path written with either separator.</summary>
        public static string LastSegment(string path)
        {
            if (path == null)
                return null;
            string trimmed = path.TrimEnd(Separators);
            return trimmed.Substring(trimmed.LastIndexOfAny(Separators) + 1);
        }

        /// <summary>Parent part of an archive path ("a/b/c" gives "a/b", "c" gives "").</summary>
        public static string ParentOf(string archivePath)
        {
            int slash = archivePath.LastIndexOf('/');
            return slash < 0 ? "" : archivePath.Substring(0, slash);
        }

        /// <summary>Disk path of an archive path below baseDir.</summary>
        public static string OnDisk(string baseDir, string archivePath)
        {
            return Path.Combine(baseDir, Path.Combine(archivePath.Split('/')));
        }

        public static string VolumeLabel(string fullName)
        {
            if (fullName == null)
                return null;
            try
            {
                return new DriveInfo(Path.GetPathRoot(fullName)).VolumeLabel;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    internal static class StreamCopy
    {
        /// <summary>
        /// Copies source to every target and returns the SHA-1 of the data (hex), or null when the
        /// progress window was cancelled.
        /// </summary>
        public static string CopyWithSha1(Stream source, UpControlLib.ProgressWindow pw, params Stream[] targets)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] buffer = new byte[81920];
                int n;
                while ((n = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (pw != null && pw.Cancelled)
                        return null;
                    sha.TransformBlock(buffer, 0, n, null, 0);
                    foreach (Stream target in targets)
                        target.Write(buffer, 0, n);
                }
                sha.TransformFinalBlock(buffer, 0, 0);
                return BitConverter.ToString(sha.Hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
