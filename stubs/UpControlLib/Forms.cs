// Stand-in for the two small pick-a-value dialogs of the maker's UpControlLib library:
// FormChoseValue (choose one text of a list) and FormPropertyListEditor (choose one entry of a
// keyed list from a property grid; it shows itself through the grid's editor service).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace UpControlLib
{
    /// <summary>A list of texts with OK and Cancel; <see cref="Value"/> is the chosen text.</summary>
    public class FormChoseValue : Form
    {
        private readonly Label _description = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly string _selected;

        public FormChoseValue(List<string> values, string selected)
        {
            _selected = selected;
            Width = 300;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            _list.Items.AddRange(values.Cast<object>().ToArray());
            _list.SelectedItem = selected;
            _list.DoubleClick += (s, e) => { if (_list.SelectedItem != null) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(_list);
            Controls.Add(_description);
            Controls.Add(addButtons(this));
        }

        public string Description
        {
            set { _description.Text = value; }
        }

        /// <summary>The chosen text; the preselected one when nothing is chosen.</summary>
        public string Value
        {
            get { return _list.SelectedItem as string ?? _selected; }
        }

        /// <summary>An OK and a Cancel button, set as the form's accept and cancel buttons.</summary>
        internal static Panel addButtons(Form form)
        {
            Panel panel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            cancel.Location = new System.Drawing.Point(panel.Width - cancel.Width - 6, 6);
            ok.Location = new System.Drawing.Point(cancel.Left - ok.Width - 6, 6);
            panel.Controls.Add(ok);
            panel.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return panel;
        }
    }

    /// <summary>
    /// Picks one entry of a keyed list. The constructor shows the dialog through the editor
    /// service; afterwards <see cref="Form.DialogResult"/> and <see cref="SelectedValue"/> hold the
    /// outcome.
    /// </summary>
    public class FormPropertyListEditor : Form
    {
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Dictionary<string, object> _values;
        private readonly object _selectedValue;

        public FormPropertyListEditor(IWindowsFormsEditorService service, Dictionary<string, object> values, object selectedValue, IImageProvider imageProvider)
        {
            _values = values;
            _selectedValue = selectedValue;
            Width = 300;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            _list.Items.AddRange(values.Keys.Cast<object>().ToArray());
            foreach (KeyValuePair<string, object> entry in values) {
                if (Equals(entry.Value, selectedValue))
                    _list.SelectedItem = entry.Key;
            }
            _list.DoubleClick += (s, e) => { if (_list.SelectedItem != null) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(_list);
            Controls.Add(FormChoseValue.addButtons(this));
            DialogResult = service.ShowDialog(this);
        }

        /// <summary>The value of the chosen entry; the preselected value when nothing is chosen.</summary>
        public object SelectedValue
        {
            get
            {
                string key = _list.SelectedItem as string;
                return key != null ? _values[key] : _selectedValue;
            }
        }
    }
}
