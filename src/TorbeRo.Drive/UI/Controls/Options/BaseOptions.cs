/*
 * Builds the layout shared by the options pages and keeps the flags the options window reads
 * through IOptionsPage. Derived pages put their controls into panel and set m_skipOnChanged while
 * loading them. They call OnChanged on user edits, which sets m_isChanged and raises Changed. A
 * failing IsValid override records m_errorMessage and m_invalidControl for ErrorMessage and
 * SetFocusToInvalidControl, and Apply clears the changed flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.Controls.Options
{
    /// <summary>
    /// Base of the option pages and account editors: a header (picture and description) over the
    /// page's panel, and the change and validation state the options window reads.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class BaseOptions : UserControl, IOptionsPage
    {
        protected PictureBox pictureBox;
        protected Label lblDescription;
        protected Panel topPanel;
        protected Panel panel;
        protected Label line;

        protected bool m_skipOnChanged;
        protected bool m_isChanged;
        /// <summary>
        /// Starts true, so the base IsValid passes unless a derived page clears it.
        /// </summary>
        protected bool m_isValid = true;
        protected bool m_init;
        protected string m_errorMessage;
        /// <summary>
        /// Recorded by a failed IsValid and focused by SetFocusToInvalidControl; when null,
        /// focusing does nothing.
        /// </summary>
        protected Control m_invalidControl;

        public event EventHandler Changed;

        public BaseOptions()
        {
            pictureBox = new PictureBox { Location = new Point(8, 8), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom, TabStop = false, Name = "pictureBox" };
            lblDescription = new Label { Location = new Point(48, 8), Size = new Size(300, 34), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Name = "lblDescription" };
            line = new Label { Dock = DockStyle.Bottom, Height = 2, BorderStyle = BorderStyle.Fixed3D, Name = "line" };
            topPanel = new Panel { Dock = DockStyle.Top, Height = 48, Name = "topPanel" };
            panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Name = "panel" };
            topPanel.Controls.Add(pictureBox);
            topPanel.Controls.Add(lblDescription);
            topPanel.Controls.Add(line);
            // panel is added before topPanel because WinForms docks from the end of the Controls
            // collection: topPanel takes its 48 pixels at the top first, and the Fill panel gets
            // the rest.
            Controls.Add(panel);
            Controls.Add(topPanel);
            Size = new Size(400, 360);
        }

        public TabPage TabPage { get; set; }

        public bool IsInit
        {
            get { return m_init; }
            set { m_init = value; }
        }

        public bool IsChanged
        {
            get { return m_isChanged; }
        }

        public virtual bool IsValid
        {
            get { return m_isValid; }
        }

        public virtual bool IsRestartService
        {
            get { return false; }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        public virtual void Init()
        {
            m_init = true;
        }

        public virtual bool Apply()
        {
            // Overrides must read m_isChanged before calling this, as MappedDriveOptions does,
            // because it is cleared here.
            m_isChanged = false;
            return true;
        }

        /// <summary>
        /// Drops unsaved edits: the page is loaded again from the settings.
        /// </summary>
        public virtual void Cancel()
        {
            m_isChanged = false;
        }

        public void SetFocusToInvalidControl()
        {
            if (m_invalidControl != null)
            {
                m_invalidControl.Focus();
            }
        }

        protected virtual void OnChanged()
        {
            // Loading code sets m_skipOnChanged, so filling controls neither marks the page nor
            // raises Changed.
            if (m_skipOnChanged)
            {
                return;
            }
            m_isChanged = true;
            // Guards against a page with no subscribers.
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
