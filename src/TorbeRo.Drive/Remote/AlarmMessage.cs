/*
 * Serializable, immutable pair of message text and AlarmMessageType. Both values are set only by
 * the constructor, and EventsProxy passes instances on to MessageArrived subscribers.
 */
using System;
using System.Reflection;

namespace TorbeRo.Drive.Remote
{
	[Serializable]
	[Obfuscation]
	public class AlarmMessage
	{
		public string Message { get; private set; }

		public AlarmMessageType MessageType { get; private set; }

		public AlarmMessage(string message, AlarmMessageType messageType)
		{
			this.Message = message;
			this.MessageType = messageType;
		}
	}
}
