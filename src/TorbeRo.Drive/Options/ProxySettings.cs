/*
 * Holds the proxy options for web connections and persists them with XmlSerializer, keeping the
 * password encrypted in the XML. Password and PasswordEncrypted share two cached fields: assigning
 * one clears the other. The cleared one is recomputed on its next read through Settings.Decrypt or
 * Settings.Encrypt. Apply pushes every value to the drive engine's ProxyConfiguration and then
 * saves it.
 */
using System;
using System.Xml.Serialization;
using TorbeRo.Client;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// Proxy settings for web connection
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation]
	public class ProxySettings
	{
		public Boolean UseProxy
		{
			get { return m_useProxy; }
			set { m_useProxy = value; }
		}

		public Boolean UseDefault
		{
			get { return m_useDefault; }
			set { m_useDefault = value; }
		}

		public String Address
		{
			get { return m_address; }
			set { m_address = value; }
		}

		public Int32 Port
		{
			get { return m_port; }
			set { m_port = value; }
		}

		public Boolean UseAuthentication
		{
			get { return m_useAuthentication; }
			set { m_useAuthentication = value; }
		}

		public String User
		{
			get { return m_user;}
			set {m_user = value;}
		}

		[XmlIgnore]
		public String Password 
		{ 
			get { 
				// Decrypts on the first read after PasswordEncrypted was set. A failing decryption
				// yields an empty string, which is cached so it is not retried.
				if(m_password == null )
				{
					try
					{
						m_password = Settings.Decrypt(m_passwordEncrypted);
					}
					catch
					{
						m_password = String.Empty;
					}
				}

				return m_password; 
			}
			set { 
				m_password = value; 
				m_passwordEncrypted = null;
			}
		}

		private String m_password;
		private Boolean m_useAuthentication;

		[XmlElement("Password")]
		public String PasswordEncrypted
		{
			get
			{
				// Encrypts lazily. XmlSerializer reads this getter when saving, so the stored
				// element is produced from the current plain password.
				if (m_passwordEncrypted == null)
				{
					m_passwordEncrypted = Settings.Encrypt(m_password);
				}

				return m_passwordEncrypted;
			}
			set
			{
				m_passwordEncrypted = value;
				m_password = null;
			}
		}

		private String m_passwordEncrypted;

		public string Domain
		{
			get { return m_domen;}
			set { m_domen = value;}
		}

		/// <summary>
		/// Copies into this instance rather than returning a new one. Password goes through the
		/// source getter and this object's setter, so the plain value is decrypted if needed and
		/// this object's encrypted form is recomputed on its next read.
		/// </summary>
		public void Clone(ProxySettings sheep)
		{
			UseProxy = sheep.UseProxy;
			UseDefault = sheep.UseDefault;
			Address = sheep.Address;
			Port = sheep.Port;
			UseAuthentication = sheep.UseAuthentication;
			Domain = sheep.Domain;
			User = sheep.User;
			Password = sheep.Password;
		}

		/// <summary>
		/// Apply proxy settings 
		/// </summary>
		public void Apply()
		{
			ProxyConfiguration proxy = AppContext.GetInstance().GetDriveEngine().Proxy;
			proxy.SetUseProxy(this.UseProxy);
			proxy.SetUseDefaultProxySettings(this.UseDefault);
			proxy.SetAddress(this.Address);
			proxy.SetPort(this.Port);
			proxy.SetUseAuthorization(this.UseAuthentication);
			proxy.SetUserName(this.User);
			proxy.SetUserDomen(this.Domain);
			proxy.SetPassword(this.Password);

			Log.Debug3(String.Format("Apply proxy. Use specified proxy settings: {0}, use default proxy: {1}, use specified user credentials: {2}",
				proxy.GetUseProxy(), 
				proxy.GetUseDefaultProxySettings(), 
				proxy.GetUseAuthorization()));
			// Called after every setter, so the saved configuration holds the complete set of
			// values.
			proxy.Save();
		}

		/// <summary>
		/// Defaults: use a proxy with default system settings, port 80, no authentication and empty
		/// address, user and domain.
		/// </summary>
		private Boolean m_useProxy = true;
		private Boolean m_useDefault = true;
		private String m_address = String.Empty;
		private Int32 m_port = 80;
		private String m_user = String.Empty;
		private String m_domen = String.Empty;
	}
}
