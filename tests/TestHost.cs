using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using UpControlLib;
using Xunit;

// The library's message handler is one global object, so the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UPTData.Tests
{
    /// <summary>
    /// Hands in what a host program hands in: message handlers that record each message instead of
    /// showing a dialog. Questions are answered Yes/OK; errors stop the job (false).
    /// </summary>
    public static class TestHost
    {
        public static readonly List<string> Messages = new List<string>();

        public static Msg Reset()
        {
            Messages.Clear();
            Msg msg = UpStuff.GetGlobalMessageHandler();
            msg.InformationHandler = m => record("info", m);
            msg.WarningHandler = m => record("warning", m);
            msg.ErrorHandler = m => { record("error", m); return false; };
            msg.ExceptionHandler = m => { record("error", m); return false; };
            msg.ExceptionExHandler = (m, ex) => { record("error", m + " " + ex); return false; };
            msg.ExceptionDetailHandler = (m, d) => { record("error", m + " " + d); return false; };
            msg.QuestionHandler = m => { record("question", m); return DialogResult.Yes; };
            msg.OkCancelHandler = m => { record("question", m); return DialogResult.OK; };
            msg.YesAllNoAllCancelHandler = m => { record("question", m); return DialogResult.Yes; };
            msg.OkChkHandler = (string m, string c, ref bool chk) => record("info", m);
            return msg;
        }

        /// <summary>
        /// Writes the project file (when the XML is given) and opens it as the host does, with the
        /// host's UI when one is given.
        /// </summary>
        public static UPTProject Open(string file, string xml = null, IUPTProjectUI ui = null)
        {
            if (xml != null)
                File.WriteAllText(file, xml);
            UPTProject project = new UPTProject(ui);
            Assert.True(project.Init(file) && project.Load(), string.Join("\n", Messages));
            return project;
        }

        /// <summary>A new empty folder in the temp folder.</summary>
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "upttest" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void record(string kind, string m)
        {
            lock (Messages) Messages.Add(kind + ": " + m);
        }
    }
}
