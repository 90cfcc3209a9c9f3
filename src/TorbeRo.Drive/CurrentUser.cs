using System;
using System.Security.Principal;

/// <summary>
/// The signed-in user's security identifier. Mono has no SIDs (WindowsIdentity.User throws
/// NotImplementedException); there the user name stands in for it.
/// </summary>
public static class CurrentUser
{
	public static string Sid
	{
		get
		{
			try
			{
				return WindowsIdentity.GetCurrent().User.Value;
			}
			catch (NotImplementedException)
			{
				return Environment.UserName;
			}
		}
	}
}
