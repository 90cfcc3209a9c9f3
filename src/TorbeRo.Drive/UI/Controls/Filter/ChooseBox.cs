using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Controls.Filter
{
    /// <summary>
    /// Title and description for the dialog a ChooseBox asks its owner to show.
    /// </summary>
    public class DialogShowEventArgs : EventArgs
    {
        private readonly string m_title;
        private readonly string m_description;

        public DialogShowEventArgs(string title, string description)
        {
            m_title = title;
            m_description = description;
        }

        public string GetTitle()
        {
            return m_title;
        }

        public string GetDescription()
        {
            return m_description;
        }
    }

    /// <summary>
    /// A read-only list of masks shown as "a; b; c" with a button that asks the owner (DialogShow)
    /// to edit the list.
    /// </summary>
    public class ChooseBox : UserControl
    {
        private readonly TextBox m_text;
        private readonly Button m_button;
        private List<string> m_items = new List<string>();

        public event EventHandler<DialogShowEventArgs> DialogShow;

        public ChooseBox()
        {
            m_button = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            m_text = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
            m_button.Click += (s, e) => Edit();
            m_text.TextChanged += (s, e) => OnTextChanged(e);
            Controls.Add(m_text);
            Controls.Add(m_button);
            Size = new Size(250, 21);
            // Under 22 px high the button draws no text.
            MinimumSize = new Size(0, 22);
        }

        public string DialogTitle { get; set; }

        public string DialogDescription { get; set; }

        public List<string> Items
        {
            get { return m_items; }
            set
            {
                m_items = value ?? new List<string>();
                m_text.Text = string.Join("; ", m_items);
            }
        }

        public override string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public void Edit()
        {
            if (DialogShow != null)
            {
                DialogShow(this, new DialogShowEventArgs(DialogTitle ?? string.Empty, DialogDescription ?? string.Empty));
            }
        }
    }
}
