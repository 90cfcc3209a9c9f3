/*
 * Holds the values read for one cached element row before it is registered with the folder
 * manager.
 */
using System;
using System.Reflection;

namespace TorbeRo.Drive.DatabaseCache
{
    [Obfuscation]
    class FileElementInfo
    {
        public string UniqueElementFileName;

        public string DataFolder;

        public string VirtualPath;

        public DateTime CreatoinTimeStamp;
    }
}
