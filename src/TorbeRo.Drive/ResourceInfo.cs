using System;
using System.Runtime.InteropServices;

/// <summary>
/// Bind options of a COM moniker (BIND_OPTS3), passed to CoGetObject.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ResourceInfo
{
	public uint cbStruct;
	public uint grfFlags;
	public uint grfMode;
	public uint dwTickCountDeadline;
	public uint dwTrackFlags;
	public uint dwClassContext;
	public uint locale;
	public IntPtr pServerInfo;
	public IntPtr hwnd;
}
