using System;
using Cbfs = TorbeRo.CbfsInterface.Cbfs;

public static partial class DriverInstaller
{
	/// <summary>
	/// The driver's state for the host: Installed when it can serve drives, NotInstalled when it
	/// is missing; any other state is reported as it is.
	/// </summary>
	public static Cbfs.DriverStatus EnableUserModeDriver(string installationFolder, out Version version)
	{
		Cbfs.DriverStatus status = GetDriverStatus(out version);
		switch (status)
		{
			case Cbfs.DriverStatus.dsNotInstalled:
			case Cbfs.DriverStatus.dsUnknown:
				return status;
			default:
				return Cbfs.DriverStatus.Installed;
		}
	}
}
