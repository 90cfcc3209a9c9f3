/*
 * P/Invoke declarations for OLE, window-message and shell-icon calls, along with three constants.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class NativeMethods
{
	public const uint ComErrorCode = 0x800706BAu;
	public const int ComRetryLimit = 6;
	public const uint ComStatusCode = 0x0000160Cu;
	/// <summary>
	/// PreserveSig = false makes a failing HRESULT surface as an exception, and the result comes
	/// back as a COM interface object.
	/// </summary>
	[DllImport("ole32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, PreserveSig = false)]
	[return: MarshalAs(UnmanagedType.Interface)]
	internal static extern object CoGetObject(string objectName, [In] ref ResourceInfo bindOptions, [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	public static extern IntPtr SendMessage(HandleRef hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

	/// <summary>
	/// Returns icon handles in the arrays, and each one must later be freed with DestroyIcon.
	/// </summary>
	[DllImport("Shell32", CharSet = CharSet.Auto)]
	public static extern int ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, int nIcons);

	[DllImport("user32.dll", SetLastError = true)]
	public static extern int DestroyIcon(IntPtr hIcon);
}
