using System;

namespace TorbeRo.Drive.Remote
{
	/// <summary>
	/// Kind of a message the host sends to its clients.
	/// </summary>
	[Serializable]
	public enum AlarmMessageType
	{
		Default,
		Info,
		Information = Info,
		Warning,
		Error
	}
}
