// Stand-in for WinApi.Shell of the maker's WinApi library (a wrapper of the shell's file
// operations): Copy copies each file of from to the path at the same index of to, creating
// the target folders and overwriting existing files.
using System;
using System.IO;

namespace WinApi
{
    public static class Shell
    {
        /// <summary>
        /// ownerHwnd and silent are kept for the callers; no window is shown. False if a copy
        /// failed; the remaining pairs are still copied.
        /// </summary>
        public static bool Copy(IntPtr ownerHwnd, string[] from, string[] to, bool silent)
        {
            bool ok = true;
            for (int i = 0; i < from.Length; i++)
            {
                try
                {
                    string dir = Path.GetDirectoryName(to[i].Replace('\\', Path.DirectorySeparatorChar));
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.Copy(from[i], to[i], true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    ok = false;
                }
            }
            return ok;
        }
    }
}
