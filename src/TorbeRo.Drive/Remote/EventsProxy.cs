/*
 * Relays MessageArrived and DriveStatusChanged notifications from IRemoteServer instances to local
 * subscribers. AttachClient hooks this proxy's two LocallyHandle methods onto a server's events,
 * and DetachClient removes them. Each method forwards its arguments to the handlers subscribed on
 * the proxy and does nothing when there are none. As a MarshalByRefObject, the proxy can be handed
 * to a server by reference.
 */
using System;
using System.Reflection;
using System.Threading;
using TorbeRo;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.ClientInterfaces;

namespace TorbeRo.Drive.Remote
{
	/// <summary>
	/// demultiplexes events for multiple server objects.
	/// </summary>
	[Serializable]
	[Obfuscation]
	public class EventsProxy : MarshalByRefObject
	{
		private MessageArrivedEvent messageArrived;

		private DriveStatusChangedEvent driveStatusChanged;

		public event MessageArrivedEvent MessageArrived
		{
			add
			{
				MessageArrivedEvent delegate2;
				MessageArrivedEvent source = this.messageArrived;
				// Compare-and-swap retry loop: a concurrent add or remove forces another combine
				// on the latest list, so no handler is lost.
				do
				{
					delegate2 = source;
					MessageArrivedEvent value2 = (MessageArrivedEvent)Delegate.Combine(delegate2, value);
					source = Interlocked.CompareExchange<MessageArrivedEvent>(ref this.messageArrived, value2, delegate2);
				}
				while (source != delegate2);
			}
			remove
			{
				MessageArrivedEvent delegate2;
				MessageArrivedEvent source = this.messageArrived;
				do
				{
					delegate2 = source;
					MessageArrivedEvent value2 = (MessageArrivedEvent)Delegate.Remove(delegate2, value);
					source = Interlocked.CompareExchange<MessageArrivedEvent>(ref this.messageArrived, value2, delegate2);
				}
				while (source != delegate2);
			}
		}

		public event DriveStatusChangedEvent DriveStatusChanged
		{
			add
			{
				DriveStatusChangedEvent delegate2;
				DriveStatusChangedEvent source = this.driveStatusChanged;
				do
				{
					delegate2 = source;
					DriveStatusChangedEvent value2 = (DriveStatusChangedEvent)Delegate.Combine(delegate2, value);
					source = Interlocked.CompareExchange<DriveStatusChangedEvent>(ref this.driveStatusChanged, value2, delegate2);
				}
				while (source != delegate2);
			}
			remove
			{
				// Same loop as add, using Delegate.Remove on the latest list.
				DriveStatusChangedEvent delegate2;
				DriveStatusChangedEvent source = this.driveStatusChanged;
				do
				{
					delegate2 = source;
					DriveStatusChangedEvent value2 = (DriveStatusChangedEvent)Delegate.Remove(delegate2, value);
					source = Interlocked.CompareExchange<DriveStatusChangedEvent>(ref this.driveStatusChanged, value2, delegate2);
				}
				while (source != delegate2);
			}
		}

		/// <summary>
		/// see MSDN: used to obtain marshaled object's "liveness", i.e. the time after which the remote
		/// client could consider this object "dead". If <see cref="MarshalByRefObject"/> provides no lifetime service, null should be returned
		/// </summary>
		public override object InitializeLifetimeService()
		{
			// Returning null gives the remoting object a lease that never expires, so a server
			// holding this proxy keeps it for as long as the proxy is in use.
			return null;
		}

		public void AttachClient(IRemoteServer remoteServer)
		{
			// Calling this twice for one server subscribes twice, and each notification is then
			// forwarded twice.
			remoteServer.MessageArrived += new MessageArrivedEvent(LocallyHandleMessageArrived);
			remoteServer.DriveStatusChanged += new DriveStatusChangedEvent(LocallyHandleDriveStatusChanged);
		}

		public void LocallyHandleMessageArrived(AlarmMessage alarmMessage, bool forceMessage = false)
		{
			// No subscribers: the call returns without error.
			if (this.messageArrived == null)
			{
				return;
			}
			this.messageArrived.Invoke(alarmMessage, forceMessage);
		}

		public void LocallyHandleDriveStatusChanged(string driveSettingsID, DriveStatus driveStatus)
		{
			if (this.driveStatusChanged == null)
			{
				return;
			}
			this.driveStatusChanged.Invoke(driveSettingsID, driveStatus);
		}

		public void DetachClient(IRemoteServer remoteServer)
		{
			// Removal matches because delegates to the same method on the same target compare
			// equal to the ones added in AttachClient.
			remoteServer.MessageArrived -= new MessageArrivedEvent(this.LocallyHandleMessageArrived);
			remoteServer.DriveStatusChanged -= new DriveStatusChangedEvent(this.LocallyHandleDriveStatusChanged);
		}
	}
}
