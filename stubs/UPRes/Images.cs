// Stand-in for UPRes.Images, the image resource class of the maker's UPRes library. Every image
// is a blank 16x16 transparent placeholder; ResourceManager.GetObject knows the image keys the
// code asks for and gives null for any other key.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace UPRes
{
    public static class Images
    {
        static ImageResourceManager _resourceManager;
        static Bitmap _abort, _warning, _info, _error, _vfGroupError, _vfGroupWarn, _vfGroupOk, _doax, _doWithoutData, _admPreconf;

        public static ResourceManager ResourceManager
        {
            get { return _resourceManager ?? (_resourceManager = new ImageResourceManager()); }
        }

        public static Bitmap ABORT { get { return _abort ?? (_abort = Blank()); } }
        public static Bitmap WARNING { get { return _warning ?? (_warning = Blank()); } }
        public static Bitmap INFO { get { return _info ?? (_info = Blank()); } }
        public static Bitmap ERROR { get { return _error ?? (_error = Blank()); } }
        public static Bitmap VF_GROUP_ERROR { get { return _vfGroupError ?? (_vfGroupError = Blank()); } }
        public static Bitmap VF_GROUP_WARN { get { return _vfGroupWarn ?? (_vfGroupWarn = Blank()); } }
        public static Bitmap VF_GROUP_OK { get { return _vfGroupOk ?? (_vfGroupOk = Blank()); } }
        public static Bitmap DOAX { get { return _doax ?? (_doax = Blank()); } }
        public static Bitmap DOWITHOUTDATA { get { return _doWithoutData ?? (_doWithoutData = Blank()); } }
        public static Bitmap ADMPRECONF { get { return _admPreconf ?? (_admPreconf = Blank()); } }

        static Bitmap Blank()
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(Color.Transparent);
            return bmp;
        }

        class ImageResourceManager : ResourceManager
        {
            // The keys returned by GetImageKey()/GetSelectedImageKey() in the data model.
            static readonly string[] Keys =
            {
                "BUSLAVE", "CB", "CLDIR", "CLIQ", "CLIQ_INTERNAL", "CLREFDIR", "COMBI3", "COMBI4", "CU", "DMM_1",
                "DQE", "ENCODER", "ENCODERINT", "HFDM", "HFMM", "HLAACTUATOR", "HLAMM", "HLAVALVE", "HUB", "JOBREF",
                "LINK", "LM", "LMINT", "MM", "MMINT", "MOTENC", "MOTOR", "MOTORINT", "NC", "NX", "OPDIR", "OPREFDIR",
                "S120M", "SFM", "SM", "SMI", "SMINT", "TB", "TM", "TOPOLOGY", "UNKNOWN", "VSM"
            };
            readonly Dictionary<string, Bitmap> _images = new Dictionary<string, Bitmap>();

            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            /// <summary>
            /// Unlike System.Resources.ResourceManager, which throws ArgumentNullException for a
            /// null name and looks the resource up for the given culture, this stub gives null for
            /// a null name and ignores culture; each listed key gets one blank bitmap, made on
            /// first request and then reused.
            /// </summary>
            public override object GetObject(string name, CultureInfo culture)
            {
                if (name == null || System.Array.IndexOf(Keys, name) < 0)
                    return null;
                lock (_images)
                {
                    Bitmap bmp;
                    if (!_images.TryGetValue(name, out bmp))
                        _images[name] = bmp = Blank();
                    return bmp;
                }
            }
        }
    }
}
