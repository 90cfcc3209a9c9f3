using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeRo.Drive.Tests
{
    /// <summary>
    /// Points the settings facade at a fresh folder for each test and removes it afterwards.
    /// </summary>
    public abstract class SettingsFolder : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "torbero-test-" + Guid.NewGuid().ToString("N"));

        protected SettingsFolder()
        {
            Directory.CreateDirectory(Folder);
            AppContext.SettingsFolder = Folder;
        }

        public virtual void Dispose()
        {
            AppContext.Reload();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
