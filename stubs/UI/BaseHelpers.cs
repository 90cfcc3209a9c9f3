// Stands in for the maker's base helpers the UI uses (TorbeRo.Base, TorbeRo.Base.StreamImpl).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;

namespace TorbeRo.Base
{
    public partial class TordaFenLogger
    {
        /// <summary>The environment report; the stand-in has one level of detail.</summary>
        public static string GetEnvironmentInfo(bool detailed)
        {
            return GetEnvironmentInfo();
        }
    }

    public static class FileUtils
    {
        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static void WriteAllText(string path, string text)
        {
            File.WriteAllText(path, text);
        }
    }

    public static class FolderSecurity
    {
        /// <summary>The rights a new folder inherits.</summary>
        public static DirectorySecurity GetDefault()
        {
            return new DirectorySecurity();
        }
    }

    public static class TextTransformer
    {
        /// <summary>A log's text as a reader sees it; the logs here are plain text already.</summary>
        public static string Translate(string text, string format)
        {
            return text;
        }
    }

    public static class ErrorLogger
    {
        public static void Error(string message, Exception ex)
        {
            TordaFenLogger.GetLogger("Error").Error(message, ex);
        }
    }

    /// <summary>A settings file opened for reading or writing.</summary>
    public class SettingsFileStream : FileStream
    {
        public SettingsFileStream(string path, FileMode mode, FileAccess access)
            : base(path, mode, access, access == FileAccess.Read ? FileShare.Read : FileShare.None)
        {
        }
    }

    /// <summary>
    /// Secrets of a settings file protected by a master password: AES, the key derived from the
    /// password; the password itself is kept only as a hash.
    /// </summary>
    public static class MasterPasswordCipher
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("master-password");

        public static string GetHash(string password)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            }
        }

        public static string Encrypt(string text, string password)
        {
            using (var aes = Create(password))
            {
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        public static string Decrypt(string text, string password)
        {
            byte[] data = Convert.FromBase64String(text);
            using (var aes = Create(password))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        private static Aes Create(string password)
        {
            var aes = Aes.Create();
            aes.Key = new Rfc2898DeriveBytes(password ?? string.Empty, Salt, 1000).GetBytes(32);
            return aes;
        }
    }

    /// <summary>
    /// Gathers the files of a problem report: the environment report and the logs.
    /// </summary>
    public abstract class ClientReleaseTracer
    {
        public class EnvironmentReportFileData
        {
            public EnvironmentReportFileData(string fileName, string nameInReport, bool deleteAfterSending)
            {
                FileName = fileName;
                NameInReport = nameInReport;
                DeleteAfterSending = deleteAfterSending;
            }

            public string FileName { get; private set; }

            public string NameInReport { get; private set; }

            public bool DeleteAfterSending { get; private set; }
        }

        protected abstract string GetActivationKey();

        protected abstract EnvironmentReportFileData CreateReportFile();

        protected abstract IEnumerable<EnvironmentReportFileData> CollectReportFiles();

        protected abstract string GetProductName();

        protected abstract string GetProductCode();

        protected abstract bool HasLicense();

        protected abstract Guid GetProductGuid();

        protected abstract string GetCompanyName();

        protected abstract Version GetAssemblyVersion();

        protected abstract string GetApplicationName();

        protected abstract string GetReportPrefix();
    }
}

namespace TorbeRo.Base.StreamImpl
{
    /// <summary>Runs a provider's interactive sign-in.</summary>
    public interface Authenticator
    {
        void Authenticate(global::ICancelable cancel);
    }

    public class OAuth2Params
    {
        public string RefreshToken { get; set; }

        public string EMail { get; set; }
    }

    public class AuthenticationEventArgs : EventArgs
    {
        private readonly OAuth2Params m_params;

        public AuthenticationEventArgs(OAuth2Params oauthParams)
        {
            m_params = oauthParams;
        }

        public OAuth2Params GetOAuth2Params()
        {
            return m_params;
        }
    }

    public abstract class TokenRevoker
    {
        public abstract void Revoke(string refreshToken, global::ICancelable cancel);
    }

    /// <summary>
    /// Revokes a refresh token at the provider. The provider can't be reached from here; the
    /// token is only dropped by the caller.
    /// </summary>
    public class RevocationClient : TokenRevoker
    {
        public override void Revoke(string refreshToken, global::ICancelable cancel)
        {
        }
    }
}
