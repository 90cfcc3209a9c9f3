using System;
using System.IO;
using System.Reflection;

namespace TorbeRo.Drive.DatabaseCache
{
    [Obfuscation]
    public static class DatabaseCacheSetting
    {
        /// <summary>
        /// The default is the machine-wide application data folder. This initial value is not
        /// created on disk.
        /// </summary>
        static string _dbFolderName = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// Folder Name (With optional path) of dbFile Folder.
        /// This Folder is like a root folder where all the relevant dbFiles are located 
        /// </summary>
        public static string dbFolderName
        {
            get
            {
                return _dbFolderName;
            }

            // Setting a path creates the folder if it is missing, applying the default directory
            // security, so assigning it can throw on an invalid or inaccessible path.
            set
            {
                _dbFolderName = value;
                if (!Directory.Exists(dbFolderName))
                {
                    Directory.CreateDirectory(dbFolderName, DirectoryAccess.GetDefaultDirectorySecurity());
                }
            }
        }
    }
}
