using TorbeRo.Drive.Remote;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// The uploads the host has under way, each of which can be cancelled or retried.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class MultipartUploadsDialog : OperationsDialog
    {
        public MultipartUploadsDialog()
        {
            Text = global::AppContext.GetProductName() + " Uploads";
        }

        protected override bool IsListed(OperationInfo operation)
        {
            return operation.CommandType == OperationType.Upload;
        }
    }
}
