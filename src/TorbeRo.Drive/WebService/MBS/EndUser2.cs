namespace TorbeRo.Drive.WebService.MBS
{
    using System.Net;

    /// <summary>
    /// Client of the backup service's end-user web service. The service can't be had: every call is refused
    /// as if the host could not be reached, and nothing goes on the network.
    /// </summary>
    public class EndUser2
    {
        public string Url { get; set; }

        public bool AllowAutoRedirect { get; set; }

        public BackupDestinationResponse GetBackupDestinations(BackupDestinationRequest request)
        {
            throw Refuse();
        }

        public CheckLicenseResponse CheckUserLicense(CheckLicenseRequest request)
        {
            throw Refuse();
        }

        private WebException Refuse()
        {
            return new WebException(string.Format("The backup service at '{0}' can't be reached.", this.Url), WebExceptionStatus.ConnectFailure);
        }
    }
}
