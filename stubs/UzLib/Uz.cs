// Stand-in for UzLib.Uz of the maker's UzLib library: a tree of directory and file entries that is
// packed into one archive stream and unpacked again. The archive is a ZIP file (framework
// ZipArchive) with one manifest entry holding the SHA-1 of every file; that manifest is what marks
// a stream as such an archive.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using UpControlLib;
using UzLib.Lib;

namespace UzLib
{
    public class Uz
    {
        private const string ManifestName = "$uz.sha1";
        private const string ManifestSignature = "UZ 1";

        private readonly Msg _msg;

        public Uz(Msg msg)
        {
            _msg = msg;
        }

        public enum INFLATE_MODE
        {
            NONE = 0,
            /// <summary>The entry is also kept in memory (DataStream) after its checksum was checked.</summary>
            WITH_CHECKSUM,
        }

        [Serializable]
        public abstract class Entry
        {
            protected Entry(string nameOrPath)
            {
                if (EntryPath.IsPath(nameOrPath))
                    FullName = nameOrPath;
                Name = EntryPath.LastSegment(nameOrPath);
            }

            public string Name { get; set; }

            /// <summary>The directory entry or container that holds this entry.</summary>
            public object Parent { get; internal set; }

            /// <summary>Path on disk for an entry built from a path; null for a logical entry.</summary>
            public string FullName { get; private set; }

            /// <summary>True when the entry refers to a file or directory on disk.</summary>
            public bool IsRef
            {
                get { return FullName != null; }
            }
        }

        /// <summary>Child list of a directory entry or container; adding an entry sets its Parent.</summary>
        [Serializable]
        public class EntryList<T> : Collection<T> where T : Entry
        {
            private readonly object _owner;

            internal EntryList(object owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                item.Parent = _owner;
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, T item)
            {
                item.Parent = _owner;
                base.SetItem(index, item);
            }

            public void AddRange(IEnumerable<T> items)
            {
                foreach (T item in new List<T>(items))
                    Add(item);
            }

            public Entry FindEntryByName(string name)
            {
                foreach (T item in this)
                    if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                        return item;
                return null;
            }
        }

        [Serializable]
        public class DirEntry : Entry
        {
            /// <param name="nameOrPath">a logical name such as "root", or a directory on disk</param>
            public DirEntry(string nameOrPath) : base(nameOrPath)
            {
                DirEntries = new EntryList<DirEntry>(this);
                FileEntries = new EntryList<FileEntry>(this);
            }

            public EntryList<DirEntry> DirEntries { get; private set; }
            public EntryList<FileEntry> FileEntries { get; private set; }

            /// <summary>All children, directories first.</summary>
            public List<Entry> Entries
            {
                get
                {
                    List<Entry> all = new List<Entry>(DirEntries);
                    all.AddRange(FileEntries);
                    return all;
                }
            }

            /// <summary>Fills the entry lists from the directory on disk, recursively, through the factory.</summary>
            public void Dissolve(EntryFactory factory, Msg msg)
            {
                if (FullName == null)
                    return;
                try
                {
                    dissolve(factory);
                }
                catch (Exception ex)
                {
                    msg.ExceptionExHandler(ex.Message, ex);
                }
            }

            private void dissolve(EntryFactory factory)
            {
                string[] dirs = Directory.GetDirectories(FullName);
                Array.Sort(dirs, StringComparer.Ordinal);
                foreach (string dir in dirs)
                {
                    DirEntry dirEntry = (DirEntry)factory.CreateDirEntry(dir);
                    DirEntries.Add(dirEntry);
                    dirEntry.dissolve(factory);
                }
                string[] files = Directory.GetFiles(FullName);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                    FileEntries.Add((FileEntry)factory.CreateFileEntry(file));
            }
        }

        [Serializable]
        public class FileEntry : Entry
        {
            [NonSerialized]
            private Stream _dataStream;
            private string _volumeLabel;
            private bool _volumeLabelKnown;

            /// <param name="nameOrSrcFile">a logical name such as "project.upt", or a file on disk</param>
            public FileEntry(string nameOrSrcFile) : base(nameOrSrcFile)
            {
                if (FullName != null)
                {
                    FileInfo fi = new FileInfo(FullName);
                    if (fi.Exists)
                    {
                        USize = (uint)fi.Length;
                        LWrite = fi.LastWriteTime;
                    }
                }
            }

            /// <summary>Content of the entry; when set it is packed instead of the file FullName.</summary>
            public Stream DataStream
            {
                get { return _dataStream; }
                set { _dataStream = value; }
            }

            public INFLATE_MODE UzEntryInflateMode { get; set; }
            public uint USize { get; set; }
            public DateTime LWrite { get; set; }

            /// <summary>Label of the volume FullName lies on; read from the drive unless set.</summary>
            public string VolumeLabel
            {
                get
                {
                    if (!_volumeLabelKnown)
                    {
                        _volumeLabel = EntryPath.VolumeLabel(FullName);
                        _volumeLabelKnown = true;
                    }
                    return _volumeLabel;
                }
                set
                {
                    _volumeLabel = value;
                    _volumeLabelKnown = true;
                }
            }

            public string FullNameWithVolumeLabel
            {
                get { return string.IsNullOrEmpty(VolumeLabel) ? FullName : string.Format("[{0}] {1}", VolumeLabel, FullName); }
            }
        }

        public class DeflateHeader
        {
            internal readonly DirEntry Root;
            internal readonly string Comment;

            /// <param name="comment">stored in the archive's manifest; may be null</param>
            public DeflateHeader(DirEntry root, string comment)
            {
                Root = root;
                Comment = comment;
            }
        }

        /// <summary>
        /// Reads the directory of an archive and puts its entries under root. A stream that is not such
        /// an archive leaves root empty; the stream position is kept in either case.
        /// </summary>
        public class InflateHeader
        {
            internal readonly long Start;
            internal readonly List<string> Dirs = new List<string>();
            internal readonly List<KeyValuePair<string, FileEntry>> Files = new List<KeyValuePair<string, FileEntry>>();
            internal readonly Dictionary<string, string> Sums = new Dictionary<string, string>(StringComparer.Ordinal);

            public InflateHeader(Stream src, DirEntry root, EntryFactory factory)
            {
                Start = src.Position;
                DirEntry read = new DirEntry("root");
                try
                {
                    if (readDirectory(src, read, factory))
                    {
                        root.DirEntries.AddRange(read.DirEntries);
                        root.FileEntries.AddRange(read.FileEntries);
                    }
                    else
                    {
                        Dirs.Clear();
                        Files.Clear();
                        Sums.Clear();
                    }
                }
                catch (Exception)
                {
                    // not an archive: the caller reads the stream in another way
                    Dirs.Clear();
                    Files.Clear();
                    Sums.Clear();
                }
                finally
                {
                    src.Position = Start;
                }
            }

            private bool readDirectory(Stream src, DirEntry read, EntryFactory factory)
            {
                using (ZipArchive zip = new ZipArchive(src, ZipArchiveMode.Read, true))
                {
                    ZipArchiveEntry manifest = zip.GetEntry(ManifestName);
                    if (manifest == null)
                        return false;
                    using (StreamReader reader = new StreamReader(manifest.Open(), Encoding.UTF8))
                    {
                        if (reader.ReadLine() != ManifestSignature)
                            return false;
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            int blank = line.IndexOf(' ');
                            if (!line.StartsWith("#") && blank > 0)
                                Sums[line.Substring(blank + 1)] = line.Substring(0, blank);
                        }
                    }
                    Dictionary<string, DirEntry> dirs = new Dictionary<string, DirEntry>(StringComparer.Ordinal);
                    dirs.Add("", read);
                    foreach (ZipArchiveEntry ze in zip.Entries)
                    {
                        if (ze.FullName == ManifestName)
                            continue;
                        string path = ze.FullName.TrimEnd('/');
                        if (ze.FullName.EndsWith("/"))
                        {
                            getDir(path, dirs, factory);
                            continue;
                        }
                        FileEntry fe = (FileEntry)factory.CreateFileEntry(EntryPath.LastSegment(path));
                        fe.USize = (uint)ze.Length;
                        fe.LWrite = ze.LastWriteTime.LocalDateTime;
                        getDir(EntryPath.ParentOf(path), dirs, factory).FileEntries.Add(fe);
                        Files.Add(new KeyValuePair<string, FileEntry>(path, fe));
                    }
                }
                return true;
            }

            private DirEntry getDir(string path, Dictionary<string, DirEntry> dirs, EntryFactory factory)
            {
                DirEntry dir;
                if (dirs.TryGetValue(path, out dir))
                    return dir;
                DirEntry parent = getDir(EntryPath.ParentOf(path), dirs, factory);
                dir = (DirEntry)factory.CreateDirEntry(EntryPath.LastSegment(path));
                parent.DirEntries.Add(dir);
                dirs.Add(path, dir);
                Dirs.Add(path);
                return dir;
            }
        }

        /// <summary>Writes the tree of the header to target in the background, then calls pw.Finish. target stays open.</summary>
        public void BeginDeflate(Stream target, DeflateHeader header, ProgressWindow pw)
        {
            start(() => deflate(target, header, pw), pw);
        }

        /// <summary>Like Inflate, in the background, then calls pw.Finish.</summary>
        public void BeginInflate(Stream src, InflateHeader header, string tempPath, ProgressWindow pw)
        {
            start(() => inflate(src, header, tempPath, pw), pw);
        }

        /// <summary>
        /// Extracts the entries of the header below tempPath, keeping their relative tree. Entries
        /// WITH_CHECKSUM are checked and also given their content in DataStream.
        /// </summary>
        public void Inflate(Stream src, InflateHeader header, string tempPath)
        {
            run(() => inflate(src, header, tempPath, null), null);
        }

        private void start(Func<bool> work, ProgressWindow pw)
        {
            Thread worker = new Thread(() => pw.Finish(run(work, pw)));
            worker.IsBackground = true;
            worker.Start();
        }

        private bool run(Func<bool> work, ProgressWindow pw)
        {
            try
            {
                return work();
            }
            catch (Exception ex)
            {
                // after a cancel the caller may already have closed the streams
                if (pw == null || !pw.Cancelled)
                    _msg.ExceptionExHandler(ex.Message, ex);
                return false;
            }
        }

        private bool deflate(Stream target, DeflateHeader header, ProgressWindow pw)
        {
            List<string> dirs = new List<string>();
            List<KeyValuePair<string, FileEntry>> files = new List<KeyValuePair<string, FileEntry>>();
            collect(header.Root, "", dirs, files);
            StringBuilder sums = new StringBuilder(ManifestSignature).Append('\n');
            if (header.Comment != null)
                sums.Append("# ").Append(header.Comment.Replace('\n', ' ').Replace('\r', ' ')).Append('\n');
            using (ZipArchive zip = new ZipArchive(target, ZipArchiveMode.Create, true))
            {
                foreach (string dir in dirs)
                    zip.CreateEntry(dir + "/");
                for (int i = 0; i < files.Count; i++)
                {
                    if (pw.Cancelled)
                        return false;
                    FileEntry fe = files[i].Value;
                    ZipArchiveEntry ze = zip.CreateEntry(files[i].Key);
                    ze.LastWriteTime = fe.LWrite.Year >= 1980 && fe.LWrite.Year <= 2107 ? fe.LWrite : DateTime.Now;
                    Stream content = fe.DataStream;
                    if (content != null)
                        content.Seek(0, SeekOrigin.Begin);
                    else
                        content = File.OpenRead(fe.FullName);
                    string sum;
                    try
                    {
                        using (Stream es = ze.Open())
                            sum = StreamCopy.CopyWithSha1(content, pw, es);
                    }
                    finally
                    {
                        // a given DataStream belongs to the caller
                        if (content != fe.DataStream)
                            content.Dispose();
                    }
                    if (sum == null)
                        return false;
                    sums.Append(sum).Append(' ').Append(files[i].Key).Append('\n');
                    pw.SetProgress((i + 1) * 100 / files.Count);
                }
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(ManifestName).Open(), new UTF8Encoding(false)))
                    writer.Write(sums.ToString());
            }
            return true;
        }

        private static void collect(DirEntry dir, string prefix, List<string> dirs, List<KeyValuePair<string, FileEntry>> files)
        {
            foreach (DirEntry sub in dir.DirEntries)
            {
                dirs.Add(prefix + sub.Name);
                collect(sub, prefix + sub.Name + "/", dirs, files);
            }
            foreach (FileEntry fe in dir.FileEntries)
                files.Add(new KeyValuePair<string, FileEntry>(prefix + fe.Name, fe));
        }

        private bool inflate(Stream src, InflateHeader header, string tempPath, ProgressWindow pw)
        {
            if (header.Dirs.Count == 0 && header.Files.Count == 0)
                return true;
            src.Position = header.Start;
            using (ZipArchive zip = new ZipArchive(src, ZipArchiveMode.Read, true))
            {
                foreach (string dir in header.Dirs)
                    Directory.CreateDirectory(EntryPath.OnDisk(tempPath, dir));
                for (int i = 0; i < header.Files.Count; i++)
                {
                    if (pw != null && pw.Cancelled)
                        return false;
                    string path = header.Files[i].Key;
                    FileEntry fe = header.Files[i].Value;
                    ZipArchiveEntry ze = zip.GetEntry(path);
                    string file = EntryPath.OnDisk(tempPath, path);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    bool check = fe.UzEntryInflateMode == INFLATE_MODE.WITH_CHECKSUM;
                    MemoryStream data = check ? new MemoryStream() : null;
                    string sum;
                    using (Stream es = ze.Open())
                    using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
                        sum = check ? StreamCopy.CopyWithSha1(es, pw, fs, data) : StreamCopy.CopyWithSha1(es, pw, fs);
                    if (sum == null)
                        return false;
                    File.SetLastWriteTime(file, ze.LastWriteTime.LocalDateTime);
                    if (check)
                    {
                        string expected;
                        if (!header.Sums.TryGetValue(path, out expected) || expected != sum)
                            throw new InvalidDataException(string.Format("Checksum error in archive entry {0}", path));
                        data.Position = 0;
                        fe.DataStream = data;
                    }
                    if (pw != null)
                        pw.SetProgress((i + 1) * 100 / header.Files.Count);
                }
            }
            return true;
        }
    }
}
