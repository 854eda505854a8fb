// Stand-in for the entry factories and entry containers of the maker's UzLib library: a factory
// decides which entry classes a directory walk or an archive directory creates; a container holds
// the top entries of a tree for a parent object.
using System;
using UzLib.Lib;

namespace UzLib
{
    /// <summary>Marks a type that can own an entries container.</summary>
    public interface IEntriesContainerParent
    {
    }

    public interface IEntriesContainer<P> where P : class, IEntriesContainerParent
    {
        P ContainerParent { get; }
        string Name { get; }
    }

    [Serializable]
    public abstract class EntryFactory
    {
        protected abstract IEntriesContainer<P> createEntriesContainer<P>(string workingDir, P parent) where P : class, IEntriesContainerParent;
        protected abstract Uz.Entry createDirEntry(string path);
        protected abstract Uz.Entry createFileEntry(string path);

        /// <summary>Top container of an entry tree for the parent, e.g. the tree shown in a host's views.</summary>
        public IEntriesContainer<P> CreateEntriesContainer<P>(string workingDir, P parent) where P : class, IEntriesContainerParent
        {
            return createEntriesContainer(workingDir, parent);
        }

        public Uz.Entry CreateFileEntry(string path)
        {
            return createFileEntry(path);
        }

        internal Uz.Entry CreateDirEntry(string path)
        {
            return createDirEntry(path);
        }
    }

    /// <summary>Creates the plain entry classes.</summary>
    [Serializable]
    public class UzEntryFactory : EntryFactory
    {
        protected override IEntriesContainer<P> createEntriesContainer<P>(string workingDir, P parent)
        {
            return new EntriesContainer<P>(workingDir, parent);
        }

        protected override Uz.Entry createDirEntry(string path)
        {
            return new Uz.DirEntry(path);
        }

        protected override Uz.Entry createFileEntry(string path)
        {
            return new Uz.FileEntry(path);
        }
    }

    /// <summary>Top of an entry tree kept for a parent object; entries added here get it as Parent.</summary>
    [Serializable]
    public class EntriesContainer<P> : IEntriesContainer<P> where P : class, IEntriesContainerParent
    {
        private readonly P _parent;

        protected internal EntriesContainer(string workingDir, P parent)
        {
            _parent = parent;
            Name = EntryPath.LastSegment(workingDir);
            DirEntries = new Uz.EntryList<Uz.DirEntry>(this);
            FileEntries = new Uz.EntryList<Uz.FileEntry>(this);
        }

        public IEntriesContainer<P> Container
        {
            get { return this; }
        }

        public P ContainerParent
        {
            get { return _parent; }
        }

        public string Name { get; set; }
        public Uz.EntryList<Uz.DirEntry> DirEntries { get; private set; }
        public Uz.EntryList<Uz.FileEntry> FileEntries { get; private set; }
    }
}
