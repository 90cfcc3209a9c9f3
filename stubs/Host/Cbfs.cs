// Stands in for the kernel file-system driver's loader (TorbeRo.CbfsInterface).
namespace TorbeRo.CbfsInterface
{
    public static class Driver
    {
        /// <summary>The folder the driver's files were installed in.</summary>
        public static string InstallationFolder { get; private set; }

        /// <summary>Loads the driver's user-mode part from the installation folder; the stand-in only records it.</summary>
        public static void Initialize(string installationFolder)
        {
            InstallationFolder = installationFolder;
        }
    }
}
