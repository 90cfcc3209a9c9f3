/*
 * Mounts a DriveFile over an S3 account whose service URL is a local folder, so objects are stored
 * as plain files under Folder/store/bucket, where the tests create and check them directly. The
 * tests call the file-system callbacks on the drive's root and compare the results with that
 * folder; a '?' in a stored name shows on the drive as '%3F'. Uploads run in the background, so
 * checks against stored files poll with WaitFor. The cache database folder is set for each test
 * and stays in place across Unmount and a later Mount, which the pending-upload and quota tests
 * rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Options;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Drive.Options;
using Xunit;
using Attr = TorbeRo.CbfsInterface.Cbfs.Win32.FileAttributes;

namespace TorbeRo.Drive.Tests
{
    /// <summary>
    /// A drive over a local-folder account, made the way the host makes it, and driven through its
    /// file-system callbacks as the driver would.
    /// </summary>
    public class EngineTests : SettingsFolder
    {
        /// <summary>
        /// The folder the drive maps; files placed here appear at the drive root.
        /// </summary>
        private readonly string m_bucket;
        /// <summary>
        /// Set by Mount; Dispose unmounts it if a test left it mounted.
        /// </summary>
        private DriveFile m_drive;

        public EngineTests()
        {
            m_bucket = Path.Combine(Folder, "store", "bucket");
            Directory.CreateDirectory(m_bucket);
            // The setting is assigned through the type name, so each test instance points it at
            // its own folder before mounting.
            DatabaseCacheSetting.dbFolderName = Path.Combine(Folder, "db");
        }

        public override void Dispose()
        {
            // Only a drive that is still mounted is unmounted; tests that unmount it themselves
            // leave DriveStatus at Unmounted.
            if (m_drive != null && m_drive.DriveStatus == DriveStatus.Mounted)
            {
                m_drive.Unmount();
            }
            base.Dispose();
        }

        private FileSystemBase Mount()
        {
            // The IDs are fixed, so a second Mount within one test builds the same account and
            // drive as the first.
            var account = new S3Settings { ID = "7f0a1b2c-0000-4000-8000-000000000001", SGSettings = new SGSettings { ServiceUrl = Path.Combine(Folder, "store") } };
            var drives = new MappedDrives();
            drives.CacheOptions.FileCacheDirectory = Path.Combine(Folder, "cache");
            var settings = new MappedDriveSettings { ID = "3f2a9c1e-1111-4222-8333-444455556666", AccountID = account.ID, Path = "bucket", VolumeLabel = "Local", DriveLetter = "X" };
            drives.MappedDriveCollection.Add(settings);
            // The drive's serial number string is parsed as hexadecimal into the uint that
            // DriveFile takes.
            m_drive = new DriveFile(ClientCreateHelper.Create(account), settings.Path, new DriveSettings(drives, settings),
                uint.Parse(settings.SerialNumber, System.Globalization.NumberStyles.AllowHexSpecifier), settings.VolumeLabel, settings);
            // Mounts at X with default options and returns the root whose callbacks the tests
            // call.
            m_drive.Mount("X", new MountOptions());
            return m_drive.Root;
        }

        private string Stored(string name)
        {
            return Path.Combine(m_bucket, name);
        }

        /// <summary>
        /// Collects the name of every child that the enumerator yields for the '*' pattern.
        /// </summary>
        private static List<string> List(FileSystemBase fs, string folder)
        {
            var names = new List<string>();
            IEnumerator<CacheValue> e = fs.EnumerateChildren(folder, "*");
            while (e.MoveNext())
            {
                names.Add(e.Current.GetName());
            }
            return names;
        }

        /// <summary>
        /// A single Read into a 4096-byte buffer, so only short contents come back whole; the
        /// returned count trims the buffer before UTF-8 decoding.
        /// </summary>
        private static string Read(FileSystemBase fs, string path)
        {
            IFileHandle h = fs.OpenFile(path, 3, 0);
            var buffer = new byte[4096];
            int n = h.Read(buffer, buffer.Length, 0);
            h.Close();
            return Encoding.UTF8.GetString(buffer, 0, n);
        }

        private static void Write(FileSystemBase fs, string path, string text)
        {
            var h = (IFileHandle)fs.CreateFile(path, 2, Attr.Archive, 0);
            byte[] data = Encoding.UTF8.GetBytes(text);
            h.Write(data, data.Length, 0);
            h.Close();
        }

        /// <summary>
        /// Polls every 100 ms for up to 300 tries (about 30 s) and returns the condition's final
        /// value, so a condition met on the last check still passes.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        [Fact]
        public void MountAndUnmount_ChangeTheDriveStatus()
        {
            Mount();
            Assert.Equal(DriveStatus.Mounted, m_drive.DriveStatus);
            Assert.Equal("Local", m_drive.Label);
            m_drive.Unmount();
            Assert.Equal(DriveStatus.Unmounted, m_drive.DriveStatus);
        }

        [Fact]
        public void List_EscapesAndReadsNames()
        {
            // '?' can't appear in a Windows file name, so the drive lists the stored 'q?x.txt' as
            // 'q%3Fx.txt', and opening the escaped name reads the stored file.
            File.WriteAllText(Stored("q?x.txt"), "odd");
            Directory.CreateDirectory(Stored("docs"));
            FileSystemBase fs = Mount();
            Assert.Equal(new[] { "docs", "q%3Fx.txt" }, List(fs, "\\").OrderBy(n => n));
            Assert.Equal("odd", Read(fs, "\\q%3Fx.txt"));
            // A name with no stored object makes OpenFile throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => fs.OpenFile("\\missing.txt", 3, 0));
        }

        [Fact]
        public void WrittenFile_IsUploadedAndReadsBack()
        {
            FileSystemBase fs = Mount();
            // The reverse mapping: writing 'a%3Fb.txt' stores 'a?b.txt'. The upload is
            // asynchronous, hence WaitFor before the content is compared.
            Write(fs, "\\a%3Fb.txt", "hello");
            Assert.True(WaitFor(() => File.Exists(Stored("a?b.txt")) && File.ReadAllText(Stored("a?b.txt")) == "hello"));
            Assert.Equal("hello", Read(fs, "\\a%3Fb.txt"));
        }

        [Fact]
        public void Folders_CreateTestEmptyAndRemove()
        {
            FileSystemBase fs = Mount();
            // The folder exists in storage as soon as CreateDirectory returns, with no wait, and
            // RemoveDirectory removes it the same way.
            fs.CreateDirectory("\\made", 1, Attr.Directory, 0);
            Assert.True(Directory.Exists(Stored("made")));
            Assert.True(fs.Exists("\\made"));
            fs.RemoveDirectory("\\made");
            Assert.False(Directory.Exists(Stored("made")));
        }

        [Fact]
        public void RenameAndMove_FilesAndFolders()
        {
            File.WriteAllText(Stored("a.txt"), "alpha");
            Directory.CreateDirectory(Stored("docs"));
            Directory.CreateDirectory(Stored("box"));
            FileSystemBase fs = Mount();
            // Rename moves a file across folders and its stored content follows; after the folder
            // Copy, storage holds box/papers/b.txt and no longer has 'docs'.
            fs.Rename("\\a.txt", "\\docs\\b.txt");
            Assert.Equal("alpha", File.ReadAllText(Stored("docs/b.txt")));
            fs.Copy("\\docs", "\\box\\papers");
            Assert.True(File.Exists(Stored("box/papers/b.txt")));
            Assert.False(Directory.Exists(Stored("docs")));
            Assert.Equal(new[] { "b.txt" }, List(fs, "\\box\\papers"));
        }

        [Fact]
        public void Delete_RemovesTheStoredFile()
        {
            File.WriteAllText(Stored("a.txt"), "alpha");
            FileSystemBase fs = Mount();
            // Delete removes the stored file at once, and the next listing no longer shows it.
            fs.Delete("\\a.txt");
            Assert.False(File.Exists(Stored("a.txt")));
            Assert.DoesNotContain("a.txt", List(fs, "\\"));
        }

        /// <summary>The storage refuses the upload (a folder stands at its name) until the drive is unmounted.</summary>
        private void LeavePendingUpload(string name)
        {
            // A folder with the file's name makes the upload fail; the 4 s sleep lets it be tried
            // and fail before the unmount, and deleting the folder afterwards lets the next
            // mount's upload succeed.
            Directory.CreateDirectory(Stored(name));
            FileSystemBase fs = Mount();
            Write(fs, "\\" + name, "later");
            Thread.Sleep(4000);
            m_drive.Unmount();
            Directory.Delete(Stored(name));
        }

        private void AssertUploadedOnMount(string name)
        {
            // The pending file must be listed as soon as the drive is mounted.
            FileSystemBase fs = Mount();
            Assert.Contains(name, List(fs, "\\"));
            // Read once the uploaded version has left the content cache, so the read goes to the storage.
            Assert.True(WaitFor(() => File.Exists(Stored(name)) && File.ReadAllText(Stored(name)) == "later"
                && Directory.GetFiles(Path.Combine(Folder, "cache"), "*.si0", SearchOption.AllDirectories).Length == 0));
            Assert.Equal("later", Read(fs, "\\" + name));
        }

        [Fact]
        public void PendingUpload_IsKeptInTheCacheDatabaseAndRunsOnTheNextMount()
        {
            LeavePendingUpload("pending.txt");
            AssertUploadedOnMount("pending.txt");
        }

        [Fact]
        public void PendingUpload_SurvivesTheCacheDatabaseBackupAndReplace()
        {
            LeavePendingUpload("restart.txt");
            // Exactly one database file exists under the db folder after LeavePendingUpload
            // unmounts.
            string db = Directory.GetFiles(Path.Combine(Folder, "db"), "*.db", SearchOption.AllDirectories).Single();
            // As LoadOnStart recovers, the same database object is written to after the replace.
            var database = new LocalFileCacheDatabase(db);
            // After BackupAndReplace, a size written through the same object must be read back as
            // 7 by a fresh object, and exactly one '.bak' copy must sit beside the database.
            database.BackupAndReplace();
            database.UpdateUsedSizeInSession(7);
            Assert.Equal(7, new LocalFileCacheDatabase(db).ReadUsedSize());
            Assert.Single(Directory.GetFiles(Path.GetDirectoryName(db), Path.GetFileName(db) + ".*.bak"));
            // The upload recorded before the replace still runs on the next mount.
            AssertUploadedOnMount("restart.txt");
        }

        [Fact]
        public void Read_WhileTheUploadEnds_GivesTheWholeContent()
        {
            FileSystemBase fs = Mount();
            // 200 KiB of random data, written 20 times under different names.
            var data = new byte[200 * 1024];
            new Random().NextBytes(data);
            int wrong = 0;
            for (int i = 0; i < 20; i++)
            {
                string name = "f" + i + ".bin";
                var w = (IFileHandle)fs.CreateFile("\\" + name, 2, Attr.Archive, 0);
                w.Write(data, data.Length, 0);
                w.Close();
                // stop starts at MaxValue, so the readers run until the upload is seen in storage;
                // it is then set 300 ms ahead so that reads overlap the end of the upload.
                DateTime stop = DateTime.MaxValue;
                // Each reader reopens and reads the file until stop; asking for one byte more than
                // the data length catches both short and long content, and any exception also
                // counts as a wrong read.
                ThreadStart readAgain = () =>
                {
                    var buffer = new byte[data.Length + 1];
                    while (DateTime.UtcNow < stop)
                    {
                        try
                        {
                            IFileHandle h = fs.OpenFile("\\" + name, 3, 0);
                            if (h.Read(buffer, buffer.Length, 0) != data.Length || !buffer.Take(data.Length).SequenceEqual(data))
                            {
                                Interlocked.Increment(ref wrong);
                            }
                            h.Close();
                        }
                        catch (Exception)
                        {
                            Interlocked.Increment(ref wrong);
                        }
                    }
                };
                Thread[] readers = { new Thread(readAgain), new Thread(readAgain) };
                Array.ForEach(readers, t => t.Start());
                Assert.True(WaitFor(() => File.Exists(Stored(name)) && new FileInfo(Stored(name)).Length == data.Length));
                stop = DateTime.UtcNow.AddMilliseconds(300);
                Array.ForEach(readers, t => t.Join());
            }
            // Every read in all 20 rounds must have returned exactly the written bytes.
            Assert.Equal(0, wrong);
        }

        [Fact]
        public void Quota_OfTheBackupDestinationLimitsWrites()
        {
            const long MiB = 1024 * 1024;
            FileSystemBase fs = Mount();
            // A 300 MiB limit with 200 MiB used leaves 100 MiB, so extending a new file to 150 MiB
            // must throw IOException.
            m_drive.SetBackupDestination(new TorbeRo.Drive.WebService.MBS.BackupDestination { SpaceLimit = 300 * MiB, UsedSpace = 200 * MiB });
            var h = (IFileHandle)fs.CreateFile("\\big.bin", 2, Attr.Archive, 0);
            Assert.Throws<IOException>(() => h.SetEndOfFile(150 * MiB));
        }

        [Fact]
        public void Quota_FollowsDeletesAndWritesAndIsReportedOnce()
        {
            const long MiB = 1024 * 1024;
            // The first mount and unmount create the cache database, so the unreported usage can
            // be written to it before the second mount.
            Mount();
            m_drive.Unmount();
            // 100 bytes were used after the last report.
            new LocalFileCacheDatabase(Directory.GetFiles(Path.Combine(Folder, "db"), "*.db", SearchOption.AllDirectories).Single()).UpdateUsedSizeInSession(100);
            File.WriteAllText(Stored("a.txt"), "alpha");
            FileSystemBase fs = Mount();
            m_drive.SetBackupDestination(new TorbeRo.Drive.WebService.MBS.BackupDestination { SpaceLimit = 300 * MiB, UsedSpace = 200 * MiB });
            // The size is the destination's UsedSpace plus the usage not yet reported: 200 MiB +
            // 100.
            Assert.Equal(200 * MiB + 100, m_drive.GetSize());
            // The root is listed before the delete; deleting the 5-byte 'alpha' file lowers the
            // size from +100 to +95.
            List(fs, "\\");
            fs.Delete("\\a.txt");
            Assert.Equal(200 * MiB + 95, m_drive.GetSize());
            var h = (IFileHandle)fs.CreateFile("\\b.bin", 2, Attr.Archive, 0);
            // Setting the same end of file twice must count the 1000 bytes once: 95 + 1000 = 1095,
            // reached only after the upload, hence WaitFor.
            h.SetEndOfFile(1000);
            h.SetEndOfFile(1000);
            h.Close();
            Assert.True(WaitFor(() => m_drive.GetSize() == 200 * MiB + 1095));
        }

        [Fact]
        public void Settings_SaveLoadAndBadFileBackup()
        {
            var accounts = new Accounts();
            accounts.SettingsCollection.Add(new S3Settings { Name = "s3" });
            accounts.ProxySettings.Address = "proxy.local";
            // A round trip of the accounts file keeps the concrete S3Settings type and the proxy
            // address.
            Accounts.Save(accounts, AppContext.AccountsFilePath);
            Accounts loaded = Accounts.Load(AppContext.AccountsFilePath);
            Assert.IsType<S3Settings>(loaded.SettingsCollection.Single());
            Assert.Equal("proxy.local", loaded.ProxySettings.Address);

            // An unreadable drives file loads as an empty collection and is kept as a single
            // MappedDrives.xml.*.bak copy in the settings folder.
            File.WriteAllText(AppContext.MappedDrivesFilePath, "<not settings");
            Assert.Empty(MappedDrives.Load(AppContext.MappedDrivesFilePath).MappedDriveCollection);
            Assert.Single(Directory.GetFiles(Folder, "MappedDrives.xml.*.bak"));
        }
    }
}
