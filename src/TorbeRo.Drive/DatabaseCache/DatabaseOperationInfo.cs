/*
 * Carries one stored operation row while it is rebuilt into a command; Error makes a new Exception
 * from a non-empty ErrorMessage on each read, and null otherwise.
 */
using System;
using System.Reflection;

namespace TorbeRo.Drive.DatabaseCache
{
    [Obfuscation]
    class DatabaseOperationInfo
    {
        public long ID { get; set; }

        public string VirtualPath { get; set; }

        public string NewVirtualPath { get; set; }

        public string OperationName { get; set; }

        public string VersionFileName { get; set; }

        public string ErrorMessage { get; set; }

        public string UploadID { get; set; }

        public Exception Error {
            get {
                return !string.IsNullOrEmpty(ErrorMessage) ? new Exception(ErrorMessage) : null;
            }
        }
    }
}
