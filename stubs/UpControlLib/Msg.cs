// Stand-in for UpControlLib.Msg, the message-handler object of the maker's UpControlLib library.
// Every handler is a settable delegate; the defaults show a MessageBox. A host, the example or a
// test replaces them.
using System;
using System.Windows.Forms;
using System.Xml;

namespace UpControlLib
{
    public class Msg
    {
        public delegate void TextHandler(string msg);
        public delegate bool ResultHandler(string msg);
        public delegate bool ExceptionResultHandler(string msg, Exception ex);
        public delegate bool DetailHandler(string msg, string detail);
        public delegate DialogResult DialogHandler(string msg);
        public delegate void CheckHandler(string msg, string checkText, ref bool isChecked);
        public delegate void LogHandler(XmlElement entry);

        public TextHandler InformationHandler = m => MessageBox.Show(m, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        public TextHandler WarningHandler = m => MessageBox.Show(m, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        public ResultHandler ErrorHandler = m => MessageBox.Show(m, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK;
        public ResultHandler ExceptionHandler = m => MessageBox.Show(m, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK;
        public ExceptionResultHandler ExceptionExHandler = (m, ex) => MessageBox.Show(m + Environment.NewLine + ex, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK;
        public DetailHandler ExceptionDetailHandler = (m, d) => MessageBox.Show(m + Environment.NewLine + d, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK;
        public DialogHandler QuestionHandler = m => MessageBox.Show(m, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        public DialogHandler OkCancelHandler = m => MessageBox.Show(m, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        public DialogHandler YesAllNoAllCancelHandler = m => MessageBox.Show(m, "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        public CheckHandler OkChkHandler = (string m, string c, ref bool chk) => MessageBox.Show(m, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        /// <summary>Receives the entries written through <see cref="Log"/>; none by default.</summary>
        public LogHandler LogWriter;

        public void Log(XmlElement entry)
        {
            LogWriter?.Invoke(entry);
        }
    }
}
