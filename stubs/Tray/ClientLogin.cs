// Stand-in for the maker's client sign-in helpers (TorbeRo.Client): the client options the program loads,
// the owner look of sign-in windows, and the requests for an interactive sign-in.
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base;

namespace TorbeRo.Client.Options
{
    /// <summary>Client options of the running program.</summary>
    public static class ClientOptionsLoader
    {
        public static string ApplicationId { get; private set; }

        public static string ApplicationKey { get; private set; }

        public static bool IsTrayApplication { get; private set; }

        public static void Load(string applicationId, string applicationKey, bool interactive, bool saveOnExit)
        {
            ApplicationId = applicationId;
            ApplicationKey = applicationKey;
        }

        public static void SetTrayApplication(bool value)
        {
            IsTrayApplication = value;
        }
    }

    /// <summary>Look of the windows that sign-in opens, and what opens behind them.</summary>
    public static class LoginHelper
    {
        public delegate void FormDelegate();

        public static Icon ParentFormIcon { get; private set; }

        public static string ParentFormText { get; private set; }

        public static FormDelegate ParentFormDelegate { get; set; }

        public static void SetParentFormIcon(Icon icon)
        {
            ParentFormIcon = icon;
        }

        public static void SetParentFormText(string text)
        {
            ParentFormText = text;
        }
    }

    /// <summary>A storage client's request for a token the user signs in for.</summary>
    public class AuthRequestArgs : EventArgs
    {
        public AuthRequestArgs(CloudType providerType, string userName, IntPtr windowHandle)
        {
            ProviderType = providerType;
            UserName = userName;
            WindowHandle = windowHandle;
        }

        public CloudType ProviderType { get; private set; }

        public string UserName { get; private set; }

        public IntPtr WindowHandle { get; private set; }

        public string AuthToken { get; private set; }

        public void SetAuthToken(string token)
        {
            AuthToken = token;
        }
    }

    /// <summary>Passes the storage clients' sign-in requests to the program that answers them.</summary>
    public static class AuthRequestBroker
    {
        private static Action<object, AuthRequestArgs> s_handler;

        public static void Subscribe(Action<object, AuthRequestArgs> handler)
        {
            s_handler += handler;
        }

        /// <summary>Asks the subscribed program for a token; null when none answers.</summary>
        public static string Request(object sender, AuthRequestArgs args)
        {
            var handler = s_handler;
            if (handler != null)
            {
                handler(sender, args);
            }
            return args.AuthToken;
        }
    }

    /// <summary>Asks the user for the token of an interactive sign-in.</summary>
    public class InteractiveAuthenticationForm : Form
    {
        private readonly TextBox m_token = new TextBox { Dock = DockStyle.Top };
        private readonly Label m_prompt = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };

        public InteractiveAuthenticationForm()
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(m_token);
            Controls.Add(m_prompt);
            Controls.Add(ok);
            AcceptButton = ok;
            ClientSize = new Size(320, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>Owner of the window.</summary>
        public Form ConsoleForm { get; set; }

        /// <summary>The token the user enters; null when cancelled.</summary>
        public string GetAuthToken(CloudType providerType, string userName, IntPtr windowHandle)
        {
            m_prompt.Text = string.Format("Sign in to {0} as {1} and enter the token:", providerType, userName);
            return ShowDialog(ConsoleForm) == DialogResult.OK ? m_token.Text : null;
        }
    }
}
