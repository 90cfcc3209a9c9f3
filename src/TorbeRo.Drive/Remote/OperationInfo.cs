/*
 * Serializable property bag describing one operation: its type, source and destination, error
 * text, size, percent done, status and a key. It has no logic, and every property can be set.
 */
using System;
using System.Reflection;
using TorbeRo;
using TorbeRo.Base.LocalFS;
using TorbeRo.Base.S3;
using TorbeRo.Client.Options;
using TorbeRo.Drive;
using TorbeRo.Drive.Providers;
using TorbeRo.Drive.Providers.FTP;

namespace TorbeRo.Drive.Remote
{
	[Serializable]
	[Obfuscation]
	public class OperationInfo
	{
		public OperationType CommandType { get; set; }

		public string Source { get; set; }

		public string Destination { get; set; }

		public string Error { get; set; }

		public long Size { get; set; }

		public int Percent { get; set; }

		public OperationStatus Status { get; set; }

		public string Key { get; set; }
	}
}
