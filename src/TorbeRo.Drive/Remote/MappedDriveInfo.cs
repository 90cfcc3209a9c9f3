using System;
using TorbeRo.CbfsInterface.Cbfs;

namespace TorbeRo.Drive.Remote
{
	/// <summary>
	/// Structure contains information about mount status for particular MappedDrive
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation]
	public class MappedDriveInfo
	{
		private String m_driveSettingsID;
		private DriveStatus m_driveStatus;

		/// <summary>
		/// MountSettings.ID
		/// </summary>
		public String DriveSettingsID
		{
			get { return m_driveSettingsID; }
			set { m_driveSettingsID = value; }
		}

		/// <summary>
		/// Current mapped status
		/// </summary>
		public DriveStatus DriveStatus
		{
			get { return m_driveStatus; }
			set { m_driveStatus = value; }
		}
	}
}
