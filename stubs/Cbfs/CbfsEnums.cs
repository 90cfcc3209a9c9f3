// Stand-in for the kernel file-system driver's status enums (TorbeRo.CbfsInterface). Same-meaning names are aliases.
namespace TorbeRo.CbfsInterface.Cbfs
{
    public enum DriverStatus
    {
        dsUnknown,
        dsNotInstalled,
        NotInstalled = dsNotInstalled,
        dsLatestVersionInstalled,
        Installed = dsLatestVersionInstalled,
        dsStopped,
        dsStartPending,
        dsStopPending,
        dsRunning,
        dsContinuePending,
        dsPausePending,
        dsPaused
    }

    public enum DriveStatus
    {
        NotStarted,
        dsNotMounted = NotStarted,
        Unmounted = NotStarted,
        dsUnmounted = NotStarted,
        Stopped = NotStarted,
        Starting,
        dsMounting = Starting,
        Mounted,
        dsMounted = Mounted,
        DriveMounted = Mounted,
        Waiting,
        Unmounting,
        dsUnmounting = Unmounting
    }
}
