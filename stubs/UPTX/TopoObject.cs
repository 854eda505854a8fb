// Stand-in for UPTX.TopoObject and UPTX.UpdateUIEventArgs of the maker's model-base library UPTX:
// the root of every model object (name, parent link, modified state with change notification up
// the parent chain, deep copy, XML export through XmlSerializer).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using UpControlLib;

namespace UPTX
{
    /// <summary>
    /// Arguments of the update and modified events; carries the object that changed.
    /// </summary>
    public class UpdateUIEventArgs : EventArgs
    {
        public UpdateUIEventArgs(TopoObject obj)
        {
            Object = obj;
        }

        public TopoObject Object { get; private set; }
    }

    /// <summary>
    /// Base of all model objects. The parent link, the events and the message handler are not
    /// serialised: a deep copy is detached from its parent and gets its inner parent links back
    /// through SetParents. All public members here are hidden from XmlSerializer; the subclasses
    /// map their own XML attributes (e.g. Name as "name").
    /// </summary>
    [Serializable]
    public abstract class TopoObject
    {
        /// <summary>
        /// Bits of the shape mask that the model classes test.
        /// </summary>
        public static class SHAPEMASKS
        {
            /// <summary>The row is shown in the short "type" layout.</summary>
            public static readonly VIEW_ITEM_SHAPE_MASKS TYPE = (VIEW_ITEM_SHAPE_MASKS)0x10;
        }

        private static readonly Dictionary<Tuple<Type, XmlAttributeOverrides>, XmlSerializer> _serializers = new Dictionary<Tuple<Type, XmlAttributeOverrides>, XmlSerializer>();

        private string _name;
        protected bool _modified;
        [NonSerialized]
        private TopoObject _parent;
        [NonSerialized]
        protected Msg _msg = UpStuff.GetGlobalMessageHandler();

        /// <summary>Raised by OnNotifyUpdateUI when the display of an object must be refreshed.</summary>
        [field: NonSerialized]
        public event EventHandler<UpdateUIEventArgs> NotifyUpdateUI;

        /// <summary>Raised by OnModifiedChanged when the modified state of an object changed.</summary>
        [field: NonSerialized]
        public event EventHandler<UpdateUIEventArgs> ModifiedChanged;

        protected TopoObject()
        {
        }

        [OnDeserialized]
        private void onDeserialized(StreamingContext context)
        {
            _msg = UpStuff.GetGlobalMessageHandler();
        }

        [XmlIgnore, Browsable(false)]
        public virtual TopoObject ParentObject
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [XmlIgnore, Browsable(false)]
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore, Browsable(false)]
        public virtual bool Modified
        {
            get { return _modified; }
        }

        [XmlIgnore, Browsable(false)]
        public virtual string ObjectText
        {
            get { return Name; }
        }

        [XmlIgnore, Browsable(false)]
        public virtual string ObjectToolTip
        {
            get { return null; }
        }

        /// <summary>
        /// Gives the object a new name and marks it modified when the name changes.
        /// </summary>
        public virtual void Rename(string name)
        {
            if (Name != name)
            {
                Name = name;
                SetModified();
            }
        }

        /// <summary>
        /// Marks the object modified and tells the parent chain about it.
        /// </summary>
        public virtual void SetModified()
        {
            bool changed = !_modified;
            _modified = true;
            if (changed)
                OnModifiedChanged(this, new UpdateUIEventArgs(this));
            TopoObject parent = ParentObject;
            if (parent != null)
                parent.NotifySubChange(this, this);
        }

        public virtual void ResetModified()
        {
            if (_modified)
            {
                _modified = false;
                OnModifiedChanged(this, new UpdateUIEventArgs(this));
            }
        }

        /// <summary>
        /// True when an object below this one is modified; containers override it.
        /// </summary>
        public virtual bool IsSubModified()
        {
            return false;
        }

        /// <summary>
        /// Passes the change of obj, reported by sender, on to the parent.
        /// </summary>
        public virtual void NotifySubChange(TopoObject sender, TopoObject obj)
        {
            TopoObject parent = ParentObject;
            if (parent != null)
                parent.NotifySubChange(sender, obj);
        }

        /// <summary>
        /// Restores the parent links of the objects below this one; containers override it.
        /// </summary>
        public virtual void SetParents()
        {
        }

        protected virtual void OnNotifyUpdateUI(UpdateUIEventArgs e)
        {
            EventHandler<UpdateUIEventArgs> handler = NotifyUpdateUI;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnModifiedChanged(TopoObject sender, UpdateUIEventArgs e)
        {
            EventHandler<UpdateUIEventArgs> handler = ModifiedChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Deep copy through binary serialisation. The copy has no parent; its inner parent links
        /// are set again by SetParents.
        /// </summary>
        public object Clone()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                formatter.Serialize(ms, this);
                ms.Position = 0;
                TopoObject copy = (TopoObject)formatter.Deserialize(ms);
                copy.SetParents();
                return copy;
            }
        }

        /// <summary>
        /// Serialises this object as the given type and returns the resulting element.
        /// </summary>
        public XmlNode ToXmlTag(Type type)
        {
            return ToXmlTag(type, null);
        }

        public XmlNode ToXmlTag(Type type, XmlAttributeOverrides overrides)
        {
            XmlSerializer serializer = getSerializer(type, overrides);
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            XmlDocument doc = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.Serialize(ms, this, ns);
                ms.Position = 0;
                doc.Load(ms);
            }
            return doc.DocumentElement;
        }

        /// <summary>
        /// Every new XmlSerializer built with overrides generates code that is never unloaded, so
        /// one serializer per type and overrides object is kept.
        /// </summary>
        private static XmlSerializer getSerializer(Type type, XmlAttributeOverrides overrides)
        {
            Tuple<Type, XmlAttributeOverrides> key = Tuple.Create(type, overrides);
            lock (_serializers)
            {
                XmlSerializer serializer;
                if (!_serializers.TryGetValue(key, out serializer))
                {
                    serializer = overrides == null ? new XmlSerializer(type) : new XmlSerializer(type, overrides);
                    _serializers.Add(key, serializer);
                }
                return serializer;
            }
        }
    }
}
