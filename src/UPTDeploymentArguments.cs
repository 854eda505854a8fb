/*
 * Deployment settings that XmlSerializer reads and writes under fixed element names: a file name
 * split into base name and extension, a target directory, a log file, a title and two flags.
 * FileName and File are derived and are not serialized. LogFile falls back to File with a .log
 * extension and creates that file's directory whenever it is read.
 */
using System.IO;
using System.Xml.Serialization;

namespace UPTData
{
    [XmlRoot("DeploymentArgumentSettings")]
    public class UPTDeploymentArguments
    {
        private string _fileNameWithoutExtension;
        private string _fileExtension;
        private string _dir;
        private bool _knowHowProtected;
        private string _logFile;
        private string _title;
        private bool _silent;

        [XmlElement("deployNameWithoutExtension")]
        public string FileNameWithoutExtension
        {
            get { return _fileNameWithoutExtension; }
            set { _fileNameWithoutExtension = value; }
        }

        [XmlElement("deployFileExtension")]
        public string FileExtension
        {
            get { return _fileExtension; }
            set { _fileExtension = value; }
        }

        [XmlIgnore]
        public string FileName
        {
            get { return _fileNameWithoutExtension + _fileExtension; }
        }

        [XmlElement("deployDir")]
        public string Dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        [XmlIgnore]
        public string File
        {
            // Needs the directory and base name but not the extension, which concatenates as empty
            // when null. Dir out, name app and extension .exe give out\app.exe; the result is null
            // if the directory or the base name is missing.
            get { return _dir != null && _fileNameWithoutExtension != null ? _dir + @"\" + FileName : null; }
        }

        [XmlElement("deployKnowHowProtected")]
        public bool KnowHowProtected
        {
            get { return _knowHowProtected; }
            set { _knowHowProtected = value; }
        }

        [XmlElement("deployLogFile")]
        public string LogFile
        {
            get
            {
                // Without an explicit log file the path derives from File, so out\app.exe becomes
                // out\app.log; Path.ChangeExtension returns null when File is null.
                string ret = _logFile ?? Path.ChangeExtension(File, ".log");

                // Reading the getter creates the directory, and XmlSerializer reads it too, so
                // serializing can create the folder and write the derived path even when none was
                // set. Any exception is swallowed, and the path is still returned.
                try
                {
                    if (ret != null && !Directory.Exists(Path.GetDirectoryName(ret)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(ret));
                    }
                }
                catch
                {
                }

                return ret;
            }
            set { _logFile = value; }
        }

        [XmlElement("deployTitle")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [XmlElement("deployRunSilentMode")]
        public bool SilentMode
        {
            get { return _silent; }
            set { _silent = value; }
        }

        public UPTDeploymentArguments()
        {

        }

        /// <summary>
        /// Sets only the directory and base name; the extension stays null until assigned, so File
        /// is just dir\name.
        /// </summary>
        public UPTDeploymentArguments(string defaultDir, string defaultFileNameWithoutExtension)
            : this()
        {
            _dir = defaultDir;
            _fileNameWithoutExtension = defaultFileNameWithoutExtension;
        }
    }
}
