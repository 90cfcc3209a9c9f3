/*
 * Holds the drive engine's fixed text behind numbered accessors, each of which returns one
 * literal. The strings include argument-style names, path and percent-escape pieces, composite
 * format strings, column names that results are read by, and the SQLite statements that create,
 * upgrade, copy and query the cache database. Many values only work in pairs: a column name read
 * from a result must equal the column or alias in its statement, and an operation name must equal
 * a row inserted into OperationNames. Some members are properties and others are methods, so
 * switching one between the two forms changes the syntax at every caller.
 */
namespace App.Strings
{
    /// <summary>
    /// Fixed strings of the drive engine: path and escape fragments, formats, operation names,
    /// cache database SQL (schema version 10) and messages.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// Composite format that joins two values with a hyphen, e.g. "disk" and 3 give "disk-3".
        /// </summary>
        public static string Text000 { get { return "{0}-{1}"; } }
        public static string Text001 { get { return "connection"; } }
        public static string Text002 { get { return "driveName"; } }
        public static string Text003 { get { return "drive"; } }
        public static string Text004 { get { return "SystemDrive"; } }
        public static string Text005 { get { return "Backup destination set for drive {0}."; } }
        public static string Text006 { get { return "mappedDrive"; } }
        public static string Text007 { get { return "drvSetting"; } }
        public static string Text008 { get { return "provider"; } }
        public static string Text009 { get { return "remotePath"; } }
        public static string Text010 { get { return "Not enough cache space for a file of {0} bytes."; } }
        public static string Text011 { get { return "No cache item for {0}."; } }
        public static string Text012 { get { return "Cannot open a stream for {0}."; } }
        public static string Text013 { get { return "item"; } }
        public static string Text014 { get { return "driveSystem"; } }
        public static string Text015 { get { return "client"; } }
        public static string Text016 { get { return "/"; } }
        public static string Text017 { get { return "File cache folder: {0}"; } }
        public static string Text018 { get { return ".db"; } }
        /// <summary>
        /// In a C# literal "\\" is a single backslash character, the Windows path separator;
        /// Text016 is the forward slash.
        /// </summary>
        public static string Text019 { get { return "\\"; } }
        public static string Text020 { get { return "path"; } }
        public static string Text021 { get { return "The path must start with a backslash."; } }
        /// <summary>
        /// Each fragment is the start of full sequences in this class, e.g. "%3" begins "%3C",
        /// "%3E", "%3A" and "%3F", and "%2" begins "%20", "%22", "%2F" and "%2A".
        /// </summary>
        public static string Text022 { get { return "%0"; } }
        public static string Text023 { get { return "%1"; } }
        /// <summary>
        /// The percent form of the space character, code 32.
        /// </summary>
        public static string Text024 { get { return "%20"; } }
        public static string Text025 { get { return "%2"; } }
        public static string Text026 { get { return "%3"; } }
        public static string Text027 { get { return "%5"; } }
        public static string Text028 { get { return "%7"; } }
        public static string Text029 { get { return "%"; } }
        /// <summary>
        /// Builds a percent sequence from a character code in two uppercase hex digits: 60 gives
        /// "%3C", equal to Text031, and 9 gives "%09". The uppercase X matters, since "x2" would
        /// give "%3c" and no longer equal the fixed sequences below.
        /// </summary>
        public static string Text030 { get { return "%{0:X2}"; } }
        /// <summary>
        /// Fixed percent forms of &lt; &gt; : " / \ | ? and *, whose codes 60, 62, 58, 34, 47, 92,
        /// 124, 63 and 42 give exactly these strings through Text030.
        /// </summary>
        public static string Text031 { get { return "%3C"; } }
        public static string Text032 { get { return "%3E"; } }
        public static string Text033 { get { return "%3A"; } }
        public static string Text034 { get { return "%22"; } }
        public static string Text035 { get { return "%2F"; } }
        public static string Text036 { get { return "%5C"; } }
        public static string Text037 { get { return "%7C"; } }
        public static string Text038 { get { return "%3F"; } }
        public static string Text039 { get { return "%2A"; } }
        /// <summary>
        /// Column names read from query results; each must equal a column of the tables created
        /// below, e.g. "VersionID" in Operations and "FileName" in LocalFileCacheElementVersion.
        /// </summary>
        public static string Text040() { return "Version"; }
        public static string Text041() { return "FileName"; }
        public static string Text045() { return "ID"; }
        /// <summary>
        /// Equals the Name of row 6 in OperationNames (Text080); a name compared against the
        /// OperationName column of Text119 must be spelled exactly as it is inserted there.
        /// </summary>
        public static string Text046() { return "UploadFile"; }
        public static string Text047() { return "VirtualPath"; }
        public static string Text048() { return "VersionID"; }
        public static string Text050() { return "Loading operation names."; }
        /// <summary>
        /// Returns every ID and Name pair of OperationNames; Text136 is the column name the Name is
        /// read by.
        /// </summary>
        public static string Text051() { return "select [ID],[Name] from OperationNames"; }
        public static string Text052() { return "The cache database cannot be opened."; }
        public static string Text053() { return "The 64-bit SQLite library could not be loaded."; }
        public static string Text054() { return "The 32-bit SQLite library could not be loaded."; }
        /// <summary>
        /// Supplies the creation time as a parameter, whereas Text086 leaves [CreatoinTimeStamp] to
        /// its default current_timestamp. Every statement here spells that column the same way, so
        /// it cannot be renamed in one string alone.
        /// </summary>
        public static string Text055() { return "insert into [DatabaseVersion] ([AssemblyVersion],[SchemaVersion],[CreatoinTimeStamp]) values (?,?,?)"; }
        public static string Text056() { return "Database {0} was written by a newer version."; }
        /// <summary>
        /// SQLite can't run VACUUM inside an open transaction, because it rebuilds the whole
        /// database file.
        /// </summary>
        public static string Text057() { return "VACUUM"; }
        public static string Text058() { return "Database maintenance failed."; }
        public static string Text059() { return "Creating the cache database."; }
        /// <summary>
        /// One row per recorded version; the autoincrement ID only grows, which lets Text084 find
        /// the latest row by the highest ID.
        /// </summary>
        public static string Text060() { return "CREATE TABLE [DatabaseVersion] ([ID] integer primary key autoincrement,[AssemblyVersion] VARCHAR(50) NOT NULL,[SchemaVersion] INT NOT NULL,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp);"; }
        /// <summary>
        /// Several statements in one string, separated by semicolons: both cache tables,
        /// OperationNames with its seven rows, and an Operations table without foreign keys. A
        /// database made from it has no [ExpansionSize] on the version table; Text074 adds that
        /// column with default 0.
        /// </summary>
        public static string Text061() { return "CREATE TABLE LocalFileCacheElement (  [ID] UNIQUEIDENTIFIER primary key,[VirtualPath] VARCHAR(4000),[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp); CREATE TABLE LocalFileCacheElementVersion ( [ID] integer primary key autoincrement,[ParentElementID] UNIQUEIDENTIFIER CONSTRAINT [LocalFileCacheElement_LocalFileCacheElementVersion] REFERENCES [LocalFileCacheElement]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[Version] INT NOT NULL DEFAULT (-1),[FileName] VARCHAR(4000) NOT NULL,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp); CREATE TABLE OperationNames ([ID] INT NOT NULL primary key,[Name] VARCHAR(20) NOT NULL);INSERT INTO OperationNames ([ID],[Name]) select 0,'CreateFolder' union select 1,'DeleteFile' union select 2,'DeleteFolder' union select 3,'MoveFile' union select 4,'MoveFolder' union select 5,'DownloadFile' union select 6,'UploadFile';CREATE TABLE Operations ([ID] INTEGER NOT NULL PRIMARY KEY,[NameID] INT NOT NULL DEFAULT 0,[VirtualPath] VARCHAR(4000) NOT NULL,[NewVirtualPath] VARCHAR(4000),[UseCompression] BOOL NOT NULL DEFAULT false,[VersionID] INTEGER,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp);"; }
        public static string Text062() { return "Cache database created."; }
        public static string Text063() { return "Upgrading the cache database."; }
        /// <summary>
        /// Text064 to Text069 rebuild Operations through a temporary copy, as SQLite's ALTER TABLE
        /// cannot add the foreign keys of Text067. Text068 must run before Text069 drops the copy,
        /// or the rows are lost.
        /// </summary>
        public static string Text064() { return "CREATE TABLE TmpOperations ([ID] INTEGER NOT NULL,[NameID] INT NOT NULL,[VirtualPath] VARCHAR(4000) NOT NULL,[NewVirtualPath] VARCHAR(4000),[UseCompression] BOOL NOT NULL DEFAULT false,[VersionID] INTEGER,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp);"; }
        /// <summary>
        /// No column list on the target: INSERT ... SELECT maps columns by position, so the seven
        /// selected columns must stay in the table's own column order.
        /// </summary>
        public static string Text065() { return "INSERT INTO TmpOperations select [ID],[NameID],[VirtualPath],[NewVirtualPath],[UseCompression],[VersionID],[CreatoinTimeStamp] from Operations ;"; }
        public static string Text066() { return "DROP TABLE Operations"; }
        /// <summary>
        /// NameID now references OperationNames and VersionID references
        /// LocalFileCacheElementVersion, both with ON DELETE CASCADE; the column order matches
        /// Text064, which the positional copy in Text068 needs.
        /// </summary>
        public static string Text067() { return "CREATE TABLE Operations ([ID] INTEGER NOT NULL PRIMARY KEY,[NameID] INT NOT NULL CONSTRAINT [Operations_OperationNames] REFERENCES [OperationNames]([ID]) ON DELETE CASCADE ON UPDATE CASCADE DEFAULT 0,[VirtualPath] VARCHAR(4000) NOT NULL,[NewVirtualPath] VARCHAR(4000),[UseCompression] BOOL NOT NULL DEFAULT false,[VersionID] INTEGER CONSTRAINT [Operations_LocalFileCacheElementVersion] REFERENCES [LocalFileCacheElementVersion]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp);"; }
        public static string Text068() { return "INSERT INTO Operations select [ID],[NameID],[VirtualPath],[NewVirtualPath],[UseCompression],[VersionID],[CreatoinTimeStamp] from TmpOperations"; }
        public static string Text069() { return "DROP TABLE TmpOperations"; }
        /// <summary>
        /// OperationID is the primary key, so an operation holds at most one error; the insert or
        /// ignore of Text107 keeps the first message and drops later ones.
        /// </summary>
        public static string Text070() { return "CREATE TABLE OperationError ([OperationID] INTEGER NOT NULL PRIMARY KEY CONSTRAINT [Operations_OperationError] REFERENCES [Operations]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[Message] VARCHAR(4000) NOT NULL);"; }
        /// <summary>
        /// One upload id per operation: a second insert through Text125 for the same OperationID
        /// fails on the primary key, while Text127 replaces the stored id.
        /// </summary>
        public static string Text071() { return "CREATE TABLE MultipartUpload ([OperationID] INTEGER NOT NULL PRIMARY KEY CONSTRAINT [Operations_MultipartUpload] REFERENCES [Operations]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[UploadID] VARCHAR(4000) NOT NULL);"; }
        /// <summary>
        /// The column names as spelled here, [UsedSizeInSesion] included, must match Text129,
        /// Text131 and Text133.
        /// </summary>
        public static string Text072() { return "CREATE TABLE [Space] ([UsedSizeOfReport] INT64 NOT NULL DEFAULT 0,[UsedSizeInSesion] INT64 NOT NULL DEFAULT 0);"; }
        /// <summary>
        /// Creates the single row of Space. The updates of Text129 and Text131 have no WHERE clause
        /// and change every row, so Text133 returns one value only while there is exactly one row.
        /// </summary>
        public static string Text073() { return "insert into [Space]([UsedSizeOfReport], [UsedSizeInSesion]) VALUES(0, 0); "; }
        public static string Text074() { return "ALTER TABLE LocalFileCacheElementVersion ADD COLUMN [ExpansionSize] INT64 NOT NULL DEFAULT 0"; }
        public static string Text075() { return "Cache database upgraded."; }
        public static string Text076() { return "The cache database upgrade did not reach the expected version."; }
        /// <summary>
        /// Text077 to Text080 create the same element, version and name tables as Text061, except
        /// that the version table already has [ExpansionSize]; they create no Operations table.
        /// </summary>
        public static string Text077() { return "CREATE TABLE LocalFileCacheElement (  [ID] UNIQUEIDENTIFIER primary key,[VirtualPath] VARCHAR(4000),[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp); "; }
        public static string Text078() { return "CREATE TABLE LocalFileCacheElementVersion ( [ID] integer primary key autoincrement,[ParentElementID] UNIQUEIDENTIFIER CONSTRAINT [LocalFileCacheElement_LocalFileCacheElementVersion] REFERENCES [LocalFileCacheElement]([ID]) ON DELETE CASCADE ON UPDATE CASCADE,[Version] INT NOT NULL DEFAULT (-1),[FileName] VARCHAR(4000) NOT NULL,[CreatoinTimeStamp] DATETIME NOT NULL DEFAULT current_timestamp,[ExpansionSize] INT64 NOT NULL DEFAULT 0); "; }
        public static string Text079() { return "CREATE TABLE OperationNames ([ID] INT NOT NULL primary key,[Name] VARCHAR(20) NOT NULL);"; }
        /// <summary>
        /// Inserts IDs 0 to 6, e.g. 5 is DownloadFile and 6 is UploadFile; Text046, Text109 to
        /// Text111, Text329 and Text330 repeat these names and must stay spelled the same.
        /// </summary>
        public static string Text080() { return "INSERT INTO OperationNames ([ID],[Name]) select 0,'CreateFolder' union select 1,'DeleteFile' union select 2,'DeleteFolder' union select 3,'MoveFile' union select 4,'MoveFolder' union select 5,'DownloadFile' union select 6,'UploadFile'"; }
        /// <summary>
        /// {0} is filled by string formatting, e.g. with Text082 or Text083. sqlite_master holds
        /// one row per schema object name, so the count is 0 when the table is missing and 1 when
        /// it exists.
        /// </summary>
        public static string Text081() { return "SELECT count(name) FROM sqlite_master where name = '{0}'"; }
        public static string Text082() { return "LocalFileCacheElement"; }
        public static string Text083() { return "Operations"; }
        /// <summary>
        /// Reads the newest row by highest ID; on an empty table the query returns no row at all
        /// rather than a value.
        /// </summary>
        public static string Text084() { return "select [SchemaVersion] from [DatabaseVersion] order by [ID] desc limit 1"; }
        public static string Text085() { return "Database {0} has an unknown format."; }
        public static string Text086() { return "insert into [DatabaseVersion] ([AssemblyVersion],[SchemaVersion]) values (?,?)"; }
        /// <summary>
        /// Appends the time as 14 digits, year down to second, then ".tmp", e.g. "cache.db" becomes
        /// "cache.db.&lt;14 digits&gt;.tmp"; two names made within the same second are equal.
        /// Text134 is the same with ".bak".
        /// </summary>
        public static string Text087() { return "{0}.{1:yyyyMMddHHmmss}.tmp"; }
        public static string Text088() { return "Creating the copy of the cache database."; }
        public static string Text089() { return "Copying cache element versions."; }
        public static string Text090() { return "select * from LocalFileCacheElementVersion order by CreatoinTimeStamp"; }
        /// <summary>
        /// VirtualPath is not unique in LocalFileCacheElement, so this may return several IDs or
        /// none.
        /// </summary>
        public static string Text091() { return "select [ID] from LocalFileCacheElement where VirtualPath=?"; }
        public static string Text092() { return "update LocalFileCacheElement set ID=? where VirtualPath=?"; }
        /// <summary>
        /// ID is the primary key: a second insert with the same ID is skipped without an error and
        /// the first VirtualPath stays.
        /// </summary>
        public static string Text093() { return "insert or ignore into LocalFileCacheElement ([ID],[VirtualPath]) values (?,?)"; }
        public static string Text094() { return "Saving a cache element failed: {0}\r\n{1}"; }
        public static string Text095() { return "delete from LocalFileCacheElement where VirtualPath=?"; }
        public static string Text096() { return "Removing a cache element failed: {0}\r\n{1}"; }
        public static string Text097() { return "update LocalFileCacheElement set VirtualPath=? where VirtualPath=?"; }
        public static string Text098() { return "Renaming a cache element failed: {0}\r\n{1}"; }
        /// <summary>
        /// Deletes every element that no version row points to through ParentElementID; the inner
        /// join collects the IDs that do have versions.
        /// </summary>
        public static string Text099() { return "delete from LocalFileCacheElement where ID not in (select distinct f.ID from LocalFileCacheElement f inner join LocalFileCacheElementVersion v on f.[ID]=v.[ParentElementID])"; }
        public static string Text100() { return "select * from LocalFileCacheElement order by CreatoinTimeStamp"; }
        /// <summary>
        /// A count of 0 means no version with that element, version number and file name exists;
        /// Text102 changes [ExpansionSize] of an existing version and Text103 inserts a new one.
        /// </summary>
        public static string Text101() { return "select count(*) from LocalFileCacheElementVersion where ParentElementID=? and Version=? and FileName=?"; }
        public static string Text102() { return "update LocalFileCacheElementVersion set [ExpansionSize]=? where [ParentElementID]=? and [Version]=?"; }
        public static string Text103() { return "insert into LocalFileCacheElementVersion ([ParentElementID],[Version],[FileName],[ExpansionSize]) values (?,?,?,?)"; }
        public static string Text104() { return "Saving a cache element version failed."; }
        public static string Text105() { return "delete from LocalFileCacheElementVersion where ParentElementID=? and Version=?"; }
        public static string Text106() { return "Removing a cache element version failed: {0}\r\n{1}"; }
        /// <summary>
        /// Parameters bind by position: the message first, then the operation ID, as in the column
        /// list.
        /// </summary>
        public static string Text107() { return "insert or ignore into OperationError ([Message], [OperationID]) VALUES(?, ? ); "; }
        public static string Text108() { return "Saving operation {0} ({1})."; }
        public static string Text109() { return "DownloadFile"; }
        public static string Text110() { return "MoveFile"; }
        public static string Text111() { return "MoveFolder"; }
        public static string Text112() { return "select [ID] from LocalFileCacheElementVersion where FileName=?"; }
        public static string Text113() { return "Saving operation {0} ({1}) failed: {2}\r\n{3}"; }
        /// <summary>
        /// The ID is passed in, not generated; Text121 gives the current highest ID.
        /// </summary>
        public static string Text114() { return "insert into Operations ([ID],[NameID],[VirtualPath],[NewVirtualPath],[VersionID]) values (?,?,?,?,?)"; }
        /// <summary>
        /// Deletes the version that a matching operation points to; it must run before Text117,
        /// because once the operation row is gone the subquery finds nothing.
        /// </summary>
        public static string Text115() { return "delete from [LocalFileCacheElementVersion] where ID in ( select VersionID from [Operations]where ID=? and NameID=? and VirtualPath=?)"; }
        public static string Text116() { return "Removing operation {0} ({1})."; }
        public static string Text117() { return "delete from [Operations]where ID=? and NameID=? and VirtualPath=?"; }
        public static string Text118() { return "Removing operation {0} ({1}) failed: {2}\r\n{3}"; }
        /// <summary>
        /// The inner join drops any operation whose NameID has no row in OperationNames; the left
        /// joins leave VersionFileName, ErrorMessage, UploadID and ExpansionSize null where there
        /// is no version, error or upload. Text145 and Text146 must equal these aliases.
        /// </summary>
        public static string Text119() { return "select o.*, n.[Name] as OperationName, v.[FileName] as VersionFileName, e.[Message] as ErrorMessage, mu.[UploadID] as UploadID, v.[ExpansionSize] from Operations o inner join OperationNames n on n.[ID] = o.[NameID] left join LocalFileCacheElementVersion v on o.[VersionID] = v.[ID] left join OperationError e on o.[ID] = e.[OperationID] left join MultipartUpload mu on o.[ID] = mu.[OperationID] order by o.CreatoinTimeStamp"; }
        /// <summary>
        /// Versions that no operation references: NameID is NOT NULL in Operations, so it is null
        /// here only where the left join found no operation.
        /// </summary>
        public static string Text120() { return "select f.[VirtualPath] as VirtualPath, v.[FileName] as VersionFileName, v.[ID] as VersionID, v.[ExpansionSize] from LocalFileCacheElementVersion v inner join LocalFileCacheElement f on f.[ID]=v.[ParentElementID] left join Operations o on v.[ID]=o.[VersionID] where o.[NameID] is null order by v.CreatoinTimeStamp"; }
        /// <summary>
        /// ifnull turns the null max of an empty table into 0.
        /// </summary>
        public static string Text121() { return "select ifnull(max([ID]), 0) from Operations"; }
        public static string Text122() { return "delete from [OperationError] where OperationID=? "; }
        public static string Text123() { return "Removing the error of operation {0} failed."; }
        public static string Text124() { return "Saving upload id {0} of operation {1}."; }
        public static string Text125() { return "insert into MultipartUpload ([UploadID], [OperationID]) VALUES(?, ? ); "; }
        public static string Text126() { return "Updating upload id {0} of operation {1}."; }
        public static string Text127() { return "update MultipartUpload set [UploadID]=? where [OperationID]=?"; }
        public static string Text128() { return "Saving upload id {0} of operation {1} failed: {2}\r\n{3}"; }
        /// <summary>
        /// No WHERE clause, so the value is set in every row of Space.
        /// </summary>
        public static string Text129() { return "update [Space]set [UsedSizeOfReport] = ?"; }
        public static string Text130() { return "Saving the reported used size failed."; }
        public static string Text131() { return "update [Space]set [UsedSizeInSesion] = ?"; }
        public static string Text132() { return "Saving the session used size failed."; }
        /// <summary>
        /// Session size minus reported size, e.g. 5000 and 3000 give UsedSize 2000 (Text148); a
        /// larger reported size gives a negative result.
        /// </summary>
        public static string Text133() { return "select ([UsedSizeInSesion] -[UsedSizeOfReport]) as UsedSize from [Space]"; }
        public static string Text134() { return "{0}.{1:yyyyMMddHHmmss}.bak"; }
        public static string Text135() { return "Moving the old cache database aside failed."; }
        /// <summary>
        /// Names read from result sets: Name from Text051, SchemaVersion from Text084,
        /// ParentElementID, NameID and NewVirtualPath from the tables, ErrorMessage and UploadID
        /// from the aliases of Text119, UsedSize from Text133.
        /// </summary>
        public static string Text136() { return "Name"; }
        public static string Text137() { return "SchemaVersion"; }
        public static string Text138() { return "Copying cache elements."; }
        public static string Text139() { return "Copying a cache element failed: {0}\r\n{1}"; }
        public static string Text140() { return "ParentElementID"; }
        public static string Text141() { return "Copying a cache element version failed: {0}\r\n{1}"; }
        public static string Text142() { return "Copying an operation."; }
        public static string Text143() { return "NameID"; }
        public static string Text144() { return "NewVirtualPath"; }
        public static string Text145() { return "ErrorMessage"; }
        public static string Text146() { return "UploadID"; }
        public static string Text147() { return "Copying an operation failed: {0}\r\n{1}"; }
        public static string Text148() { return "UsedSize"; }
        public static string Text149() { return "source"; }
        public static string Text150() { return "versionCacheItem"; }
        public static string Text151() { return "Content of {0}"; }
        public static string Text152() { return "cacheFileSystem"; }
        public static string Text153() { return "A valid version cannot be made invalid."; }
        public static string Text154() { return "The version is valid and cannot be changed."; }
        public static string Text155() { return "The version file {0} is deleted."; }
        public static string Text156() { return "The file has not been accessed yet."; }
        /// <summary>
        /// Takes three arguments in order, e.g. "a.txt", 4 and a time give "a.txt version 4,
        /// written " followed by the time.
        /// </summary>
        public static string Text157() { return "{0} version {1}, written {2}"; }
        public static string Text179() { return "databaseCache"; }
        public static string Text180() { return "logStore"; }
        public static string Text181 { get { return "*"; } }
        public static string Text183() { return "The operation on {0} timed out."; }
        public static string Text184() { return "path"; }
        public static string Text185() { return "name"; }
        /// <summary>
        /// "\\" is one backslash in the result: "C:\Cache" and "a.txt" give "C:\Cache\a.txt".
        /// </summary>
        public static string Text186() { return "{0}\\{1}"; }
        public static string Text187() { return "|"; }
        /// <summary>
        /// The placeholders are reversed, so the second argument prints first: ("\docs", "a.txt")
        /// reads "The item a.txt in \docs is already cached."
        /// </summary>
        public static string Text188 { get { return "The item {1} in {0} is already cached."; } }
        public static string Text189 { get { return "{0}{1}"; } }
        public static string Text190 { get { return "Moving a cache entry failed."; } }
        public static string Text209() { return "handler"; }
        public static string Text248() { return "The drive is required."; }
        /// <summary>
        /// Example: "MoveFile", 12, "UploadFile" and 9 give "Operation MoveFile #12 waits for
        /// UploadFile #9."
        /// </summary>
        public static string Text250() { return "Operation {0} #{1} waits for {2} #{3}."; }
        public static string Text251() { return "Operation {0} waits for {1} operations."; }
        public static string Text252() { return "operation"; }
        public static string Text253() { return "title"; }
        public static string Text254() { return "message"; }
        public static string Text255() { return "Only an OperationId can be compared."; }
        public static string Text264() { return "Drive serial number {0} is not valid; a new one is made."; }
        /// <summary>
        /// Format for eight uppercase hex digits, zero-padded: 255 gives "000000FF" and 0x1A2B3C4D
        /// gives "1A2B3C4D".
        /// </summary>
        public static string Text265() { return "X8"; }
        public static string Text272() { return "Not enough space: {0} bytes required, limit {1} bytes."; }
        public static string Text273() { return "parameters"; }
        public static string Text274() { return "session"; }
        public static string Text275() { return "remotePath"; }
        public static string Text276() { return "options"; }
        /// <summary>
        /// Text277 and Text278 share their first two arguments, so a start and its end carry the
        /// same prefix, e.g. "UploadFile #7 started: ..." and "UploadFile #7 finished."
        /// </summary>
        public static string Text277() { return "{0} #{1} started: {2}"; }
        public static string Text278() { return "{0} #{1} finished."; }
        public static string Text279() { return "The operation cannot resume in state {0}."; }
        public static string Text280() { return "The operation cannot restart in state {0}."; }
        public static string Text281() { return "The operation cannot retry in state {0}."; }
        public static string Text282() { return "{0} {1}"; }
        public static string Text328() { return "IsDirectoryEmpty"; }
        public static string Text329() { return "CreateFolder"; }
        public static string Text330() { return "DeleteFile"; }
        public static string Text331() { return "The item is a folder, not a file."; }
        public static string Text332() { return "LoadMetadata"; }
        public static string Text333() { return "Thread {0}: listing {1}."; }
        public static string Text334() { return "Listed {0}: {1} items."; }
        public static string Text335() { return "Listing {0} done."; }
        /// <summary>
        /// Begins with a comma and a space, so it reads as the tail of another message, as Text348
        /// does, e.g. ", size 4096".
        /// </summary>
        public static string Text336() { return ", session {0}"; }
        public static string Text337() { return "ListFolder"; }
        public static string Text338() { return "A local path or a target stream is required."; }
        public static string Text339() { return "targetPath"; }
        public static string Text340() { return "{0} {1} to {2}"; }
        public static string Text341() { return "Renaming folder {0} to {1} in place."; }
        public static string Text342() { return "Moving folder {0} to {1}."; }
        public static string Text343() { return "Moving {0} to {1} failed: {2}"; }
        public static string Text344() { return "file"; }
        public static string Text345() { return "{0} cancelled."; }
        public static string Text346() { return "{0} failed."; }
        public static string Text347() { return "Reporting the end of {0} failed."; }
        public static string Text348() { return ", size {0}"; }
        public static string Text349() { return "offset"; }
        public static string Text350() { return "The offset must not be negative."; }
        public static string Text351() { return "data"; }
        public static string Text352() { return "size"; }
        public static string Text353() { return "The size must be positive."; }
        public static string Text354() { return "remotePath"; }
        public static string Text355() { return "session"; }
        public static string Text356() { return "A negative session is not supported."; }
        public static string Text357() { return "item"; }
        public static string Text358() { return "result"; }
        public static string Text359() { return "Thread {0}: listed {1}: {2} items."; }
        public static string Text360() { return "Thread {0}: listing {1} done."; }
        public static string Text361() { return "List {0}, session {1}"; }
        public static string Text362() { return "queue"; }
        public static string Text363() { return "The queue is closed."; }
        public static string Text364() { return "Timed out waiting for an item."; }
        public static string Text365() { return "The queue is empty."; }
        public static string Text366() { return "The queue is completed."; }
        public static string Text367() { return "value"; }
        public static string Text368() { return "A value is required for this status."; }
        public static string Text369() { return "Status {0} at {1}, value {2} at {3}"; }
        /// <summary>
        /// A relative path with a single backslash between its two parts.
        /// </summary>
        public static string Text370() { return "Drivers\\cbfs.cab"; }
        public static string Text371() { return "Reading the driver install log failed."; }
        public static string Text372() { return "Reading the driver uninstall log failed."; }
        public static string Text374 { get { return "The block size must be positive."; } }
    }
}
