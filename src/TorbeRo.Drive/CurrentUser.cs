using System;
using System.Security.Principal;

/// <summary>
/// The user this process runs as.
/// </summary>
public static class CurrentUser
{
	/// <summary>
	/// The user's SID; the account name where the runtime has no SIDs (Mono).
	/// </summary>
	public static string Sid
	{
		get
		{
			try
			{
				return WindowsIdentity.GetCurrent().User.ToString();
			}
			catch (NotImplementedException)
			{
				return Environment.UserName;
			}
		}
	}
}
