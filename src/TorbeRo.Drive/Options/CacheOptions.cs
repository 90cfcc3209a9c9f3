/*
 * Holds the folder and file cache options, which are stored in XML as strings, and gives typed
 * views of them. FolderCacheExpirationTime and CacheDirectoryLimit parse their string elements on
 * every read and fall back to defaults when the text is missing or invalid, while the
 * CacheDirectoryLimit setter writes the string form back.
 */
using System;
using System.Xml.Serialization;
using TorbeRo.Client.Options;
using System.IO;
using System.Reflection;

namespace TorbeRo.Drive.Options
{
    /// <summary>
    /// Caching settings
    /// </summary>
    [Serializable]
    [Obfuscation]
    public class CacheOptions : ICacheSettings
    {
        /// <summary>
        /// Used when the stored expiration text is missing or is not an integer.
        /// </summary>
        private static readonly TimeSpan s_DefaultFolderCacheExpirationTime = TimeSpan.FromSeconds(5);
        
        /// <summary>
        /// DefaultFileCacheDirectory
        /// </summary>
        [XmlIgnore]
        public static string DefaultFileCacheDirectory = Path.Combine("%TEMP%", string.Concat(AppContext.PublisherSettingsFolder, Path.DirectorySeparatorChar, AppContext.ProductSettingsFolder));

        /// <summary>
        /// FolderCache Expiration when folder contents is treated as actual
        /// </summary>
        [XmlIgnore]
        public TimeSpan FolderCacheExpirationTime
        {
            get
            {
				int milliseconds;
                // Maps the stored text as follows: null or unparsable text gives 5 seconds, 250
                // gives 250 ms, -1 gives zero (no folder cache), and any value below -1, such as
                // -5, gives -1 ms, the infinite marker.
                if (!Int32.TryParse(FolderCacheExpirationTimeMilliseconds, out milliseconds))
                {   // default
                    return s_DefaultFolderCacheExpirationTime;
                }
                if (milliseconds >= 0)
                {
                    return TimeSpan.FromMilliseconds(milliseconds);
                }
                if (milliseconds == -1)
                {   // no folder cache
                    return TimeSpan.FromMilliseconds(0);
                }
                // infinite
                return TimeSpan.FromMilliseconds(-1);
            }
        }

        /// <summary>
        /// FolderCache Expiration when folder contents in milliseconds
        /// </summary>
        [XmlElement("FolderCacheElementExpirationTime")]
        public string FolderCacheExpirationTimeMilliseconds { get; set; }

        /// <summary>
        /// Each new instance starts from the static default, which still contains the literal
        /// %TEMP% token.
        /// </summary>
        private string m_fileCacheDirectoryBase = DefaultFileCacheDirectory;

        /// <summary>
        /// Directory where all cached items are stored
        /// </summary>
        [XmlElement("FileCacheBaseDirectory")]
        public string FileCacheDirectory
        {   
            get { return m_fileCacheDirectoryBase; }
            set { m_fileCacheDirectoryBase = value; }
        }

        /// <summary>
        /// Caching directory limit size in bytes
        /// </summary>
        [XmlElement("FolderCacheLimit")]
        public string FolderCacheLimit { get; set; }

        /// <summary>
        /// Caching directory limit size in bytes
        /// </summary>
        [XmlIgnore]
        public System.Int64? CacheDirectoryLimit
        { 
            get
            {
                long value;
                // Null, empty or non-numeric text means there is no limit.
                if (!Int64.TryParse(FolderCacheLimit, out value))
                {
                    return null;
                }

                // Only positive values count: 1048576 gives 1048576 bytes, while 0 or -1 give
                // null.
                if (value > 0)
                {
                    return value;
                }
                return null;
            }

            set
            {
                // Assigning null, zero or a negative value clears the text, so reading it back
                // returns null.
                if (value != null && value > 0)
                {
                    FolderCacheLimit = value.ToString();
                }
                else
                {
                    FolderCacheLimit = null;
                }
            } 
        }
    }
}
