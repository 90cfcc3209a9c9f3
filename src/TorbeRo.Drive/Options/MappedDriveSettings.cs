/*
 * Holds the per-drive mapping options that are persisted with XmlSerializer, plus a few
 * runtime-only members. Most options are stored as a nullable string element that maps "true",
 * "false" or null onto a Boolean property with its own default. An option left at its default
 * therefore need not appear in the XML, and unknown text reads back as that default. ID and
 * SerialNumber are created lazily: reading ID creates a GUID string, and reading an empty
 * SerialNumber derives it from ID. Clone copies the options through the public properties, and
 * Equals compares only the identity and location fields.
 */
using System;
using System.Xml.Serialization;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Options.UploadRules;

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// Cloud Drive mapping settings
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation]
	public class MappedDriveSettings : DriveHost, ICloneable
	{
		public String DriveLetter
		{
			get { return m_driveLetter; }
			set { m_driveLetter = value; }
		}

		public String Path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		public String VolumeLabel
		{
			get { return m_volumeLabel; }
			set { m_volumeLabel = value; }
		}

		/// <summary>
		/// Reading an empty serial number derives it from ID and caches it, so the first read on a
		/// fresh object also creates the ID. A non-empty assignment marks the serial as set from
		/// outside. Assigning null or empty later leaves that mark set and lets the next read
		/// derive the serial again.
		/// </summary>
		public String SerialNumber
		{
			get
			{
				if (string.IsNullOrEmpty(m_serialNumber))
				{
					m_serialNumber = this.GetSerialFromId();
				}
				return m_serialNumber;
			}
			set
			{
				if (!String.IsNullOrEmpty(value))
				{
					m_serialSetFromoutSide = true;
				}
				m_serialNumber = value;
			}
		}
		private String m_driveLetter     = String.Empty;
		private String m_path            = String.Empty;
		private String m_serialNumber    = String.Empty;
		private String m_accountID       = String.Empty;
		private String m_volumeLabel     = String.Empty;
		/// <summary>
		/// Drives mount at startup by default; m_readOnly starts false.
		/// </summary>
		private Boolean m_mountAtStartup = true;
		private Boolean m_readOnly;

		/// <summary>
		/// MountAsNetworkShare defaults to true. Unlike most options below, setting it to the
		/// default writes null, so the element disappears from the XML rather than being written as
		/// "true".
		/// </summary>
		private static readonly Boolean s_MountAsShareDefaultValue = true;
		[XmlIgnore]
		public Boolean MountAsNetworkShare
		{
			get 
			{
				// The switch is case-sensitive: only the exact lowercase strTrue and strFalse
				// match, so text such as "True" or "1" reads as the default.
				switch (MountAsNetworkShareString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_MountAsShareDefaultValue;
				}
			}
			set 
			{
				if(value == s_MountAsShareDefaultValue)
				{
					MountAsNetworkShareString = null;
				}
				else
				{
					MountAsNetworkShareString = value ? strTrue : strFalse;
				}
			}
		}
		/// <summary>
		/// The serialized form behind MountAsNetworkShare; XmlSerializer leaves a null string out
		/// of the XML.
		/// </summary>
		[XmlElement("MountAsNetworkShare")]
		public String MountAsNetworkShareString { get; set; }

		private static readonly NetworkAccessType s_NetowrkAccessTypeDefaultValue = NetworkAccessType.None;
		[XmlIgnore]
		public NetworkAccessType NetworkAccessType {
			get 
			{
				// Null and "None" map explicitly to None. Any other text, including an enum name
				// other than "Read" or "ReadWrite", falls to the default, which is also None.
				switch (NetowrkAccessTypeString)
				{
					case null:
					case "None":
						return NetworkAccessType.None;
					case "Read":
						return NetworkAccessType.Read;
					case "ReadWrite":
						return NetworkAccessType.ReadWrite;
					default:
						return s_NetowrkAccessTypeDefaultValue;
				}
			}
			set
			{
				// Storing None as null keeps the element out of the XML. Other values are written
				// as their enum name, which the getter must match exactly to read them back.
				if (value == s_NetowrkAccessTypeDefaultValue)
				{
					NetowrkAccessTypeString = null;
				}
				else
				{
					NetowrkAccessTypeString = value.ToString();
				}
			}
		}
		[XmlElement("NetworkAccessType")]
		public String NetowrkAccessTypeString { get; set; }

		private static readonly Boolean s_MountAsDiskDefaultValue = false;
		[XmlIgnore]
		public Boolean MountAsDisk
		{
			get 
			{
				switch (MountAsDiskString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_MountAsDiskDefaultValue;
				}
			}
			set
			{
				// Setting the default (false) keeps a null string null but overwrites an existing
				// string with "false", so once an explicit value is stored it stays in the XML.
				// Example: null stays null after MountAsDisk = false, while "true" becomes
				// "false". The later string-backed options use the same pattern, except
				// UseEncryption.
				if (value == s_MountAsDiskDefaultValue)
				{
					if(MountAsDiskString != null)
					{
						MountAsDiskString = value ? strTrue : strFalse;
					}
				}
				else
				{
					MountAsDiskString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("MountAsDisk")]
		public String MountAsDiskString { get; set; }

		/// <summary>
		/// A plain Boolean, so it is always written to the XML and defaults to false.
		/// </summary>
		[XmlElement("VisibleInCurrentSessionOnly")]
		public Boolean VisibleInCurrentSessionOnly { get; set; }


		/// <summary>
		/// Follows the MountAsDisk pattern with a false default; the same holds for UseIA, UseSSE,
		/// UseS3Accelerate, UseLastModifiedFromMetadata, DecopmressAndDecryptFiles and
		/// UseCompression.
		/// </summary>
		private static readonly Boolean s_UseRRSDefault = false;
		[XmlIgnore]
		public Boolean UseRRS
		{
			get
			{
				switch (UseRRSString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseRRSDefault;
				}
			}
			set
			{
				if (value == s_UseRRSDefault)
				{
					if (UseRRSString != null)
					{
						UseRRSString = value ? strTrue : strFalse;
					}
				}
				else
				{
					UseRRSString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("UseRRS")]
		public String UseRRSString { get; set; }

		private static readonly Boolean s_UseIADefault = false;
		[XmlIgnore]
		public Boolean UseIA
		{
			get
			{
				switch (UseIAString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseIADefault;
				}
			}
			set
			{
				if (value == s_UseIADefault)
				{
					if (UseIAString != null)
					{
						UseIAString = value ? strTrue : strFalse;
					}
				}
				else
				{
					UseIAString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("UseIA")]
		public String UseIAString { get; set; }

		private static readonly Boolean s_UseSSEDefault = false;
		[XmlIgnore]
		public Boolean UseSSE
		{
			get
			{
				switch (UseSSEString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseSSEDefault;
				}
			}
			set
			{
				if (value == s_UseSSEDefault)
				{
					if (UseSSEString != null)
					{
						UseSSEString = value ? strTrue : strFalse;
					}
				}
				else
				{
					UseSSEString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("UseServerSideEncryption")]
		public String UseSSEString { get; set; }

		private static readonly Boolean s_UseS3AccelerateDefault = false;
		[XmlIgnore]
		public Boolean UseS3Accelerate
		{
			get
			{
				switch (UseAccelerate)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseS3AccelerateDefault;
				}
			}
			set
			{
				if (value == s_UseS3AccelerateDefault)
				{
					if (UseAccelerate != null)
					{
						UseAccelerate = value ? strTrue : strFalse;
					}
				}
				else
				{
					UseAccelerate = value ? strTrue : strFalse;
				}
			}
		}
		/// <summary>
		/// Unlike the other options, the string form here has no "String" suffix, but it is still
		/// the XML element behind UseS3Accelerate.
		/// </summary>
		[XmlElement("UseAccelerate")]
		public String UseAccelerate { get; set; }

		private static readonly Boolean s_UseLastModifiedFromMetadataDefault = false;
		[XmlIgnore]
		public Boolean UseLastModifiedFromMetadata
		{
			get
			{
				switch (UseLastModifiedFromMetadataString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseLastModifiedFromMetadataDefault;
				}
			}
			set
			{
				if (value == s_UseLastModifiedFromMetadataDefault)
				{
					if (UseLastModifiedFromMetadataString != null)
					{
						UseLastModifiedFromMetadataString = value ? strTrue : strFalse;
					}
				}
				else
				{
					UseLastModifiedFromMetadataString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("UseLastModifiedFromMetadata")]
		public String UseLastModifiedFromMetadataString { get; set; }

		private static readonly Boolean s_DecopmressAndDecryptFilesDefault = false;
		[XmlIgnore]
		public Boolean DecopmressAndDecryptFiles
		{
			get
			{
				switch (DecopmressAndDecryptFilesString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_DecopmressAndDecryptFilesDefault;
				}
			}
			set
			{
				if (value == s_DecopmressAndDecryptFilesDefault)
				{
					if (DecopmressAndDecryptFilesString != null)
					{
						DecopmressAndDecryptFilesString = value ? strTrue : strFalse;
					}
				}
				else
				{
					DecopmressAndDecryptFilesString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("DecopmressAndDecryptFiles")]
		public String DecopmressAndDecryptFilesString { get; set; }

		private static readonly Boolean s_UseCompressionDefault = false;
		[XmlIgnore]
		public Boolean UseCompression
		{
			get
			{
				switch (UseCompressionString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseCompressionDefault;
				}
			}
			set
			{
				if (value == s_UseCompressionDefault)
				{
					if (UseCompressionString != null)
					{
						UseCompressionString = value ? strTrue : strFalse;
					}
				}
				else
				{
					UseCompressionString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("UseCompression")]
		public String UseCompressionString { get; set; }

		#region Used in Backup tree
		/// <summary>
		/// Excluded from the XML. Clone assigns the same DriveRules instance to the copy rather
		/// than building a new collection.
		/// </summary>
		[XmlIgnore]
		public Boolean IsCommonDrive { get; set; }
		[XmlIgnore]
		public RulesCollection DriveRules { get; set; }
		#endregion

		public Boolean ReadOnly
		{
			get { return m_readOnly; }
			set { m_readOnly = value; }
		}
		#region Additional methods

		/// <summary>
		/// Returns the serial number from Guid ID
		/// </summary>
		/// <returns>First 8 characters from the ID</returns>
		private String GetSerialFromId()
		{
			// ID must be at least eight characters long, or Substring throws
			// ArgumentOutOfRangeException. For a generated GUID in the default hyphenated format,
			// the first eight characters are the first hex group: "3f2a9c1e-..." gives "3F2A9C1E".
			return ID.Substring(0, 8).ToUpper();
		}

		/// <summary>
		/// Gets or sets the id of account bounded to mapping
		/// </summary>
		public String AccountID
		{
			get { return m_accountID; }
			set { m_accountID = value; }
		}

		/// <summary>
		/// Auto-mounting option
		/// </summary>
		public Boolean MountAtStartup
		{
			get { return m_mountAtStartup; }
			set { m_mountAtStartup = value; }
		}

		/// <summary>
		/// Unique guid id
		/// </summary>
		public string ID
		{
			// Assigns a new GUID string on the first read when no ID was set or deserialized. Any
			// read, including those made by Equals, Clone or SerialNumber, therefore fixes the ID
			// for this object.
			get { return m_id ?? (m_id = Guid.NewGuid().ToString()); }
			set { 
				// A fresh object has m_id null, not empty, so this branch is skipped on a first
				// assignment. The serial is then derived later by the SerialNumber getter from the
				// new ID.
				if (m_id == String.Empty && !m_serialSetFromoutSide)
				{
					m_serialNumber = this.GetSerialFromId();
				}
				m_id = value; 
			}
		}

		/// <summary>
		/// Compare object MappedDriveSettings
		/// </summary>
		/// <param name="driveSettings"></param>
		/// <returns>Returns True if the object params are equals, otherwise returns False</returns>
		public Boolean Equals(MappedDriveSettings driveSettings)
		{
			// Only the drive letter, path, label, serial, account, startup flag and ID are
			// compared; the mount, cache and storage options are ignored. The argument and its
			// string properties must be non-null. Reading SerialNumber or ID on either object can
			// generate them as a side effect.
			if (!driveSettings.DriveLetter.Equals(DriveLetter))
			{
				return false;
			}
			if (!driveSettings.Path.Equals(Path))
			{
				return false;
			}
			if (!driveSettings.VolumeLabel.Equals(VolumeLabel))
			{
				return false;
			}
			if (!driveSettings.SerialNumber.Equals(SerialNumber))
			{
				return false;
			}
			if (!driveSettings.AccountID.Equals(AccountID))
			{
				return false;
			}
			if (!driveSettings.MountAtStartup.Equals(MountAtStartup))
			{
				return false;
			}
			if (!driveSettings.ID.Equals(ID))
			{
				return false;
			}
			return true;
		}

		#endregion

		/// <summary>
		/// The exact lowercase spellings that every string-backed Boolean getter here matches and
		/// every setter writes.
		/// </summary>
		private const String strTrue  = "true";
		private const String strFalse = "false";


		/// <summary>
		/// The CBFS file cache defaults to true, so a missing element enables it.
		/// </summary>
		private static readonly Boolean s_CbfsFileCacheEnabledDefault = true;
		[XmlIgnore]
		public Boolean CbfsFileCacheEnabled
		{
			get
			{
				switch (CbfsFileCacheEnabledString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_CbfsFileCacheEnabledDefault;
				}
			}
			set
			{
				if(value == s_CbfsFileCacheEnabledDefault)
				{
					if (CbfsFileCacheEnabledString != null)
					{
						CbfsFileCacheEnabledString = value ? strTrue : strFalse;
					}
				}
				else
				{
					CbfsFileCacheEnabledString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("CbfsFileCacheEnabled")]
		public String CbfsFileCacheEnabledString { get; set; }


		/// <summary>
		/// The metadata cache also defaults to true, while the nonexistent-files cache below
		/// defaults to false.
		/// </summary>
		private static readonly Boolean s_CbfsMetaDataCacheEnabledDefault = true;
		[XmlIgnore]
		public Boolean CbfsMetaDataCacheEnabled
		{
			get
			{
				switch (CbfsMetaDataCacheEnabledString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_CbfsMetaDataCacheEnabledDefault;
				}
			}
			set
			{
				if (value == s_CbfsMetaDataCacheEnabledDefault)
				{
					if (CbfsMetaDataCacheEnabledString != null)
					{
						CbfsMetaDataCacheEnabledString = value ? strTrue : strFalse;
					}
				}
				else
				{
					CbfsMetaDataCacheEnabledString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("CbfsMetaDataCacheEnabled")]
		public String CbfsMetaDataCacheEnabledString { get; set; }


		private static readonly Boolean s_CbfsNonexistentFilesCacheEnabledDefault = false;
		[XmlIgnore]
		public Boolean CbfsNonexistentFilesCacheEnabled
		{
			get
			{
				switch (CbfsNonexistentFilesCacheEnabledString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_CbfsNonexistentFilesCacheEnabledDefault;
				}
			}
			set
			{
				if (value == s_CbfsNonexistentFilesCacheEnabledDefault)
				{
					if (CbfsNonexistentFilesCacheEnabledString != null)
					{
						CbfsNonexistentFilesCacheEnabledString = value ? strTrue : strFalse;
					}
				}
				else
				{
					CbfsNonexistentFilesCacheEnabledString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("CbfsNonexistentFilesCacheEnabled")]
		public String CbfsNonexistentFilesCacheEnabledString { get; set; }


		/// <summary>
		/// The database cache defaults to true when its element is missing.
		/// </summary>
		private static readonly Boolean s_DatabaseCacheEnabledDefault = true;
		[XmlIgnore]
		public Boolean DatabaseCacheEnabled
		{
			get
			{
				switch (DatabaseCacheEnabledString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_DatabaseCacheEnabledDefault;
				}
			}
			set
			{
				if (value == s_DatabaseCacheEnabledDefault)
				{
					if (DatabaseCacheEnabledString != null)
					{
						DatabaseCacheEnabledString = value ? strTrue : strFalse;
					}
				}
				else
				{
					DatabaseCacheEnabledString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("DatabaseCacheEnabled")]
		public String DatabaseCacheEnabledString { get; set; }

		private static readonly Boolean s_UseEncryptionDefaultValue = false;
		[XmlIgnore]
		public Boolean UseEncryption
		{
			get
			{
				switch (UseEncryptionString)
				{
					case strTrue:
						return true;
					case strFalse:
						return false;
					default:
						return s_UseEncryptionDefaultValue;
				}
			}
			set
			{
				// Like MountAsNetworkShare, setting the default (false) always writes null, so a
				// stored "false" is dropped rather than kept.
				if(value == s_UseEncryptionDefaultValue)
				{
					UseEncryptionString = null;
				}
				else
				{
					UseEncryptionString = value ? strTrue : strFalse;
				}
			}
		}
		[XmlElement("UseEncryption")]
		public String UseEncryptionString { get; set; }

		/// <summary>
		/// Null until ID is read or assigned; the ID getter fills it with a GUID string.
		/// </summary>
		private String m_id;

		// ReSharper disable InconsistentNaming
		private Boolean m_serialSetFromoutSide;
		// ReSharper restore InconsistentNaming

		public Boolean FileCacheEnabled
		{
			// Read-only alias with no setter, so XmlSerializer does not write it; it reflects
			// CbfsFileCacheEnabled, including its default.
			get
			{
				return this.CbfsFileCacheEnabled;
			}
		}

		public Boolean MetaDataCacheEnabled
		{
			get
			{
				return this.CbfsMetaDataCacheEnabled;
			}
		}

		public Boolean NonexistentFilesCacheEnabled
		{
			get
			{
				return this.CbfsNonexistentFilesCacheEnabled;
			}
		}

		public Boolean DatabaseCacheEnabling
		{
			get
			{
				return this.DatabaseCacheEnabled;
			}
		}

		public override string ToString()
		{
			// Example: DriveLetter "X" and Path "docs" give "X:docs".
			return String.Format("{0}:{1}", this.DriveLetter, this.Path);
		}

		/// <summary>
		/// Builds a new object and copies options through the public Boolean properties, so string
		/// forms are normalised. For example, an explicit "false" for a default-false option such
		/// as UseRRS becomes null in the copy, because the fresh copy's setter keeps null for the
		/// default.
		/// </summary>
		public object Clone()
		{
			MappedDriveSettings newDriveSettings = new MappedDriveSettings();

			newDriveSettings.AccountID = this.AccountID;
			newDriveSettings.DecopmressAndDecryptFiles = this.DecopmressAndDecryptFiles;
			newDriveSettings.DatabaseCacheEnabled = this.DatabaseCacheEnabled;
			newDriveSettings.DriveLetter = this.DriveLetter;
			newDriveSettings.DriveRules = this.DriveRules;
			// ID is assigned before SerialNumber. On the new object m_id is null, so no serial is
			// derived here. The following SerialNumber assignment marks the copy's serial as set
			// from outside whenever it is non-empty.
			newDriveSettings.ID = this.ID;
			newDriveSettings.IsCommonDrive = this.IsCommonDrive;
			newDriveSettings.MountAsDisk = this.MountAsDisk;
			newDriveSettings.MountAsNetworkShare = this.MountAsNetworkShare;
			newDriveSettings.MountAtStartup = this.MountAtStartup;
			newDriveSettings.NetworkAccessType = this.NetworkAccessType;
			newDriveSettings.Path = this.Path;
			newDriveSettings.ReadOnly = this.ReadOnly;
			newDriveSettings.SerialNumber = this.SerialNumber;
			newDriveSettings.UseCompression = this.UseCompression;
			newDriveSettings.UseEncryption = this.UseEncryption;
			newDriveSettings.UseLastModifiedFromMetadata = this.UseLastModifiedFromMetadata;
			newDriveSettings.UseRRS = this.UseRRS;
			newDriveSettings.UseIA = this.UseIA;
			newDriveSettings.UseSSE = this.UseSSE;
			newDriveSettings.UseS3Accelerate = this.UseS3Accelerate;
			newDriveSettings.VisibleInCurrentSessionOnly = this.VisibleInCurrentSessionOnly;
			newDriveSettings.VolumeLabel = this.VolumeLabel;
			newDriveSettings.CbfsFileCacheEnabled = this.CbfsFileCacheEnabled;
			newDriveSettings.CbfsMetaDataCacheEnabled = this.CbfsMetaDataCacheEnabled;
			newDriveSettings.CbfsNonexistentFilesCacheEnabled = this.CbfsNonexistentFilesCacheEnabled;

			return newDriveSettings;
		}
	}
}
