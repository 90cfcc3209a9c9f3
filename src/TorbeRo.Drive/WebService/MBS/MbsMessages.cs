/*
 * Declares the message types for the backup service's end-user web service and the completion
 * arguments for its asynchronous calls. The request and response classes are plain property bags
 * that XmlSerializer maps to elements in the service's v2 XML namespace; the two request classes
 * inherit the members of UserAuthInfo, so those go out with every such request. Each
 * CompletedEventArgs class passes the error, cancellation flag and caller state to
 * AsyncCompletedEventArgs and keeps the finished call's result array in a private field.
 */
namespace TorbeRo.Drive.WebService.MBS
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public class ChangeUserPassRequest : UserAuthInfo
    {
        /// <summary>
        /// With no attribute, the element is named after the property, and a null value is left out
        /// of the serialized request.
        /// </summary>
        public string NewPassword { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public class ReportIssueSubmitRequest : UserAuthInfo
    {
        /// <summary>
        /// XmlSerializer writes the members of UserAuthInfo first, then Subject and Message in
        /// declaration order.
        /// </summary>
        public string Subject { get; set; }

        public string Message { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://mbs.torbero.com/v2")]
    public class ReportIssueSubmitResponse
    {
        /// <summary>
        /// Because bool is a value type, the element is always written, and a response with no
        /// Success element deserializes to false.
        /// </summary>
        public bool Success { get; set; }
    }

    /// <summary>
    /// The base constructor stores exception, cancelled and userState, which handlers read back
    /// through Error, Cancelled and UserState.
    /// </summary>
    public class ChangeUserPasswordCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// The results of the finished call as one object array, set once by the constructor and
        /// not exposed by any member shown here.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// Being internal, this constructor lets only code in this assembly build these arguments;
        /// handlers elsewhere can receive them but can't create them.
        /// </summary>
        internal ChangeUserPasswordCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    /// <summary>
    /// Like the other completion classes here, this adds only the private result array to what
    /// AsyncCompletedEventArgs already carries.
    /// </summary>
    public class CheckOnlineAccessAliasCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal CheckOnlineAccessAliasCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class CheckUserExistsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal CheckUserExistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class CheckUserLicenseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal CheckUserLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class GetAvailableWindowsBuildsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal GetAvailableWindowsBuildsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class GetBackupDestinationsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        /// <summary>
        /// The same three base values are passed through unchanged, so a failed or cancelled call
        /// is reported through the base properties.
        /// </summary>
        internal GetBackupDestinationsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class GetUserTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal GetUserTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class RemindUserPasswordCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal RemindUserPasswordCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    public class ReportIssueCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal ReportIssueCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }

    /// <summary>
    /// The same shape as every class above: the base arguments go to AsyncCompletedEventArgs and
    /// the result array is kept as it is given.
    /// </summary>
    public class UserSignUpCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal UserSignUpCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }
    }
}
