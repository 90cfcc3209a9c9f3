/*
 * A Windows Forms control that shows the signed-in Google account and offers one button that
 * toggles between signing in and signing out. All state is read through GetSettingsFunc, and
 * assigning it immediately calls CheckSigning, so it must be set before the control is shown;
 * signing in also needs GetCloudInstanceFunc. Signing in subscribes to the account settings'
 * interactive-authentication event, whose handler stores the new refresh token and email, and then
 * runs authentication. Signing out revokes the stored token and clears it. Both paths re-read the
 * settings and then raise SettingsUpdated and Changed for the host.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using TorbeRo.Client.Options;
using TorbeRo.Base.StreamImpl;

namespace TorbeRo.Shared.Controls {
    [global::System.Reflection.Obfuscation( Exclude = true, ApplyToMembers = true )]
    public partial class GoogleInstalledApplicationOptions : UserControl {

        public event EventHandler Changed;
        public event EventHandler SettingsUpdated;
        public event EventHandler SignedOut;
        public GoogleInstalledApplicationOptions() {
            InitializeComponent();
        }

        [global::System.Reflection.Obfuscation( Exclude = true )]
        public string RefreshToken { get; private set; }

        [global::System.Reflection.Obfuscation( Exclude = true )]
        public string EMail { get; private set; }

        private bool m_signedIn;

        [Localizable(true)]
        public int TextBoxLocation {
            get { return txtAccountSignedIn.Location.X; }
            // Moves the text box's left edge while keeping its right edge fixed. For example, with
            // X 100 and width 200, setting 120 gives dx 20 and width 180, so the right edge stays
            // at 300 and the button moves to 306.
            set {
                int dx = value - txtAccountSignedIn.Location.X;
                txtAccountSignedIn.Location = new Point( value, txtAccountSignedIn.Location.Y );
                txtAccountSignedIn.Width -= dx;
                btnSignInOut.Left = txtAccountSignedIn.Right + 6;
            }
        }

        [Localizable(true)]
        public String StrNone {
            get;
            set;
        }

        [Localizable(true)]
        public String StrSignIn {
            get;
            set;
        }

        [Localizable(true)]
        public String StrSignOut {
            get;
            set;
        }

        private Func<Settings> m_getSettingsFunc;

        [Browsable(false)]
        [DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        [Localizable(false)]
        public Func<Settings> GetSettingsFunc {
            get {
                return m_getSettingsFunc;
            }
            // Setting the delegate refreshes the display at once, so the host must assign it after
            // the localized strings are loaded.
            set {
                m_getSettingsFunc = value;
                CheckSigning();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public Func<CloudAccount> GetCloudInstanceFunc;

        [Browsable(false)]
        [DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        [Localizable(false)]
        public bool IsValid {
            // True whenever a refresh token is stored, even if no email is stored.
            get { return m_signedIn; }
        }

        public void CheckSigning() {
            Settings settings = m_getSettingsFunc();
            RefreshToken = ((IGoogleSettings)settings).RefreshToken;
            EMail = ((IGoogleSettings)settings).ServiceAccountEMail;
            // The signed-in state depends only on the token. The email only decides whether the
            // account text and the sign-out caption are shown, and both must be non-empty for
            // that.
            m_signedIn = !String.IsNullOrEmpty( RefreshToken );
            if( String.IsNullOrEmpty( EMail ) || !m_signedIn ) {
                txtAccountSignedIn.Text = StrNone;
                btnSignInOut.Text = StrSignIn;
            } else {
                txtAccountSignedIn.Text = ((IGoogleSettings)settings).ServiceAccountEMail;
                btnSignInOut.Text = StrSignOut;
            }
            // Changed fires on every check, including the one made when GetSettingsFunc is
            // assigned.
            OnChanged( );
        }

        protected void OnChanged() {
            if( Changed != null ) {
                Changed( this,  EventArgs.Empty );
            }
        }

        private void OnSettingsUpdated() {
            if( SettingsUpdated != null ) {
                SettingsUpdated( this, System.EventArgs.Empty );
            }
        }

        private void SignOut() {
            Settings settings = m_getSettingsFunc();
            // If no token is stored, sign-out does nothing and raises no events.
            if( !String.IsNullOrEmpty( ((IGoogleSettings)settings).RefreshToken ) ) {
                TokenRevoker revoker = new RevocationClient( );
                // Revocation runs before anything is cleared. If it throws, the click handler
                // shows the message and the stored token and email remain.
                revoker.Revoke( ((IGoogleSettings)settings).RefreshToken, (ICancelable)null );
                ((IGoogleSettings)settings).RefreshToken = null;
                RefreshToken = null;
                ((IGoogleSettings)settings).ServiceAccountEMail = null;
                EMail = null;
                if( SignedOut != null ) {
                    SignedOut( this, System.EventArgs.Empty );
                }
                // Re-reading the now-empty settings switches the display to StrNone and StrSignIn.
                CheckSigning( );
                OnSettingsUpdated( );
                OnChanged( );
            }
        }

        private void SignIn() {
            // The handler must be attached before Authenticate, because authentication raises the
            // event that supplies the token and email that CheckSigning reads next.
            CloudAccount cloud = GetCloudInstanceFunc();
            ((IGoogleSettings)cloud.GetSettings( )).InteractiveAuthenticationProceeded += settings_InteractiveAuthenticationProceeded;
            ((Authenticator)(object)cloud).Authenticate( (ICancelable)null );
            CheckSigning( );
            OnSettingsUpdated( );
            OnChanged( );
        }

        /// <summary>
        /// Writes the token and email both into the settings returned by GetSettingsFunc and into
        /// this control's properties.
        /// </summary>
        void settings_InteractiveAuthenticationProceeded( object sender, System.EventArgs e ) {
            AuthenticationEventArgs args = (AuthenticationEventArgs)e;
            Settings settings = m_getSettingsFunc();
            ((IGoogleSettings)settings).RefreshToken = args.GetOAuth2Params( ).RefreshToken;
            RefreshToken = args.GetOAuth2Params( ).RefreshToken;
            ((IGoogleSettings)settings).ServiceAccountEMail = args.GetOAuth2Params( ).EMail;
            EMail = args.GetOAuth2Params( ).EMail;
        }

        private void btnSignInOut_Click(object sender, EventArgs e) {
            try {
                // The action depends on the state from the last CheckSigning. Any exception is
                // shown in an error box titled with the parent form's text.
                if( m_signedIn ) {
                    SignOut( );
                } else {
                    SignIn( );
                }
            } catch( Exception exception ) {
                MessageBox.Show( exception.Message, FindForm( ).Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }
    }
}
