/*
 * Wraps the latest TrafficDetails in get-only properties that carry Category and DisplayName
 * attributes. A PropertyGrid given this object groups the counters under General, Traffic, Cost
 * and the two request headings and labels them in plain words. Update swaps the wrapped object,
 * and every property reads through m_details on each access, so the grid shows the new values once
 * it refreshes.
 */
using System;
using System.ComponentModel;
using TorbeRo.Drive.Remote;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// The traffic counters as the counters window's property grid shows them.
    /// </summary>
    public class GridOptions
    {
        /// <summary>
        /// Starts as a fresh TrafficDetails so the grid has something to read before the host's
        /// first answer.
        /// </summary>
        private TrafficDetails m_details = new TrafficDetails();

        /// <summary>
        /// Takes the host's latest counters; null (the host did not answer) keeps the last ones.
        /// </summary>
        public void Update(TrafficDetails details)
        {
            // The reference itself is stored, so any later change to that object also shows in the
            // grid.
            if (details != null)
            {
                m_details = details;
            }
        }

        /// <summary>
        /// Category names the grid's group heading, and DisplayName replaces the property name as
        /// the row label.
        /// </summary>
        [Category("General"), DisplayName("Running time")]
        public TimeSpan RunningTime { get { return m_details.RunningTime; } }

        /// <summary>
        /// Byte counts are shown as plain long numbers with no unit scaling.
        /// </summary>
        [Category("Traffic"), DisplayName("Inbound, bytes")]
        public long Inbound { get { return m_details.Inbound; } }

        [Category("Traffic"), DisplayName("Outbound, bytes")]
        public long Outbound { get { return m_details.Outbound; } }

        /// <summary>
        /// Both costs are shown as plain double values, with no currency format.
        /// </summary>
        [Category("Cost"), DisplayName("Requests")]
        public double RequestsCost { get { return m_details.RequestsCost; } }

        [Category("Cost"), DisplayName("Traffic")]
        public double TrafficCost { get { return m_details.TrafficCost; } }

        /// <summary>
        /// The success and failure groups use the same labels, and the grid tells the rows apart by
        /// their category, for example GET under Requests succeeded and again under Requests
        /// failed.
        /// </summary>
        [Category("Requests succeeded"), DisplayName("GET")]
        public long GetRequestsSuccess { get { return m_details.GetRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("PUT")]
        public long PutRequestsSuccess { get { return m_details.PutRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("LIST")]
        public long ListRequestsSuccess { get { return m_details.ListRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("HEAD")]
        public long HeadRequestsSuccess { get { return m_details.HeadRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("POST")]
        public long PostRequestsSuccess { get { return m_details.PostRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("DELETE")]
        public long DeleteRequestsSuccess { get { return m_details.DeleteRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("COPY")]
        public long CopyRequestsSuccess { get { return m_details.CopyRequestsSuccess; } }

        [Category("Requests succeeded"), DisplayName("Other")]
        public long OtherRequestsSuccess { get { return m_details.OtherRequestsSuccess; } }

        [Category("Requests failed"), DisplayName("GET")]
        public long GetRequestsFailed { get { return m_details.GetRequestsFailed; } }

        [Category("Requests failed"), DisplayName("PUT")]
        public long PutRequestsFailed { get { return m_details.PutRequestsFailed; } }

        [Category("Requests failed"), DisplayName("LIST")]
        public long ListRequestsFailed { get { return m_details.ListRequestsFailed; } }

        [Category("Requests failed"), DisplayName("HEAD")]
        public long HeadRequestsFailed { get { return m_details.HeadRequestsFailed; } }

        [Category("Requests failed"), DisplayName("POST")]
        public long PostRequestsFailed { get { return m_details.PostRequestsFailed; } }

        [Category("Requests failed"), DisplayName("DELETE")]
        public long DeleteRequestsFailed { get { return m_details.DeleteRequestsFailed; } }

        [Category("Requests failed"), DisplayName("COPY")]
        public long CopyRequestsFailed { get { return m_details.CopyRequestsFailed; } }

        [Category("Requests failed"), DisplayName("Other")]
        public long OtherRequestsFailed { get { return m_details.OtherRequestsFailed; } }
    }
}
