/*
 * Serializable counters for backend traffic: success and failure counts for GET, PUT, LIST, HEAD,
 * POST, DELETE, COPY and other requests, plus request and traffic cost, inbound and outbound
 * totals, and running time. It only holds data; nothing here computes or checks the values.
 */
using System;
using System.Reflection;
using TorbeRo;

namespace TorbeRo.Drive.Remote
{
	[Serializable]
	[Obfuscation]
	public class TrafficDetails
	{
		public double RequestsCost { get; set; }

		public double TrafficCost { get; set; }

		public long GetRequestsSuccess { get; set; }

		public long GetRequestsFailed { get; set; }

		public long PutRequestsSuccess { get; set; }

		public long PutRequestsFailed { get; set; }

		public long ListRequestsSuccess { get; set; }

		public long ListRequestsFailed { get; set; }

		public long HeadRequestsSuccess { get; set; }

		public long HeadRequestsFailed { get; set; }

		public long PostRequestsSuccess { get; set; }

		public long PostRequestsFailed { get; set; }

		public long DeleteRequestsSuccess { get; set; }

		public long DeleteRequestsFailed { get; set; }

		public long CopyRequestsSuccess { get; set; }

		public long CopyRequestsFailed { get; set; }

		public long OtherRequestsSuccess { get; set; }

		public long OtherRequestsFailed { get; set; }

		public long Inbound { get; set; }

		public long Outbound { get; set; }

		public TimeSpan RunningTime { get; set; }
	}
}
