// Stand-in for UpControlLib.ProgressWindow of the maker's UpControlLib library: a modal window that
// waits for work running in the background. The worker reports through SetProgress and ends it
// with Finish; ShowDialog then returns OK, or Cancel when the work failed or the user cancelled.
using System;
using System.Windows.Forms;

namespace UpControlLib
{
    public class ProgressWindow : Form
    {
        private readonly ProgressBar _bar = new ProgressBar { Dock = DockStyle.Top, Maximum = 100 };
        private readonly Button _cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
        private readonly object _sync = new object();
        private DialogResult? _result;

        public ProgressWindow(string title)
        {
            Text = title;
            Width = 360;
            Height = 110;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(_bar);
            Controls.Add(_cancel);
            _cancel.Click += (s, e) => { Cancelled = true; Finish(false); };
            Shown += (s, e) => closeIfFinished();
        }

        /// <summary>True once the user has cancelled; the worker stops when it sees it.</summary>
        public volatile bool Cancelled;

        public void SetProgress(int percent)
        {
            if (IsHandleCreated)
                BeginInvoke((Action)(() => _bar.Value = Math.Max(0, Math.Min(100, percent))));
        }

        /// <summary>Ends the work: the dialog closes with OK when it succeeded, else with Cancel.</summary>
        public void Finish(bool ok)
        {
            lock (_sync)
                if (_result == null) _result = ok && !Cancelled ? DialogResult.OK : DialogResult.Cancel;
            if (IsHandleCreated)
                BeginInvoke((Action)closeIfFinished);
        }

        private void closeIfFinished()
        {
            lock (_sync)
                if (_result == null) return;
            DialogResult = _result.Value;
            Close();
        }

        public new DialogResult ShowDialog()
        {
            lock (_sync)
                if (_result != null) return _result.Value;
            base.ShowDialog();
            return _result ?? DialogResult.Cancel;
        }
    }
}
