namespace TorbeRo.Drive.WebService.MBS {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChangeUserPassRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CheckLicenseRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BackupDestinationRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportUsageRequest))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class UserAuthInfo {
        
        private string httpMethodField;
        
        private System.Guid ownerIDField;
        
        private string userEmailField;
        
        private string passwordField;
        
        public string HttpMethod {
            get {
                return this.httpMethodField;
            }
            set {
                this.httpMethodField = value;
            }
        }
        
        public System.Guid OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
            }
        }
        
        public string UserEmail {
            get {
                return this.userEmailField;
            }
            set {
                this.userEmailField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class CheckLicenseRequest : UserAuthInfo {
        
        private string hIDField;
        
        private string computerNameField;
        
        private MBSBuildType buildTypeField;
        
        private string buildVersionField;
        
        private string operatingSystemField;
        
        private int osTypeField;
        
        private int backupSocketsField;
        
        private string productIdField;
        
        private MBSBuildFrameworkType frameworkTypeField;
        
        public string HID {
            get {
                return this.hIDField;
            }
            set {
                this.hIDField = value;
            }
        }
        
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                this.computerNameField = value;
            }
        }
        
        public MBSBuildType BuildType {
            get {
                return this.buildTypeField;
            }
            set {
                this.buildTypeField = value;
            }
        }
        
        public string BuildVersion {
            get {
                return this.buildVersionField;
            }
            set {
                this.buildVersionField = value;
            }
        }
        
        public string OperatingSystem {
            get {
                return this.operatingSystemField;
            }
            set {
                this.operatingSystemField = value;
            }
        }
        
        public int OsType {
            get {
                return this.osTypeField;
            }
            set {
                this.osTypeField = value;
            }
        }
        
        public int BackupSockets {
            get {
                return this.backupSocketsField;
            }
            set {
                this.backupSocketsField = value;
            }
        }
        
        public string ProductId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        public MBSBuildFrameworkType FrameworkType {
            get {
                return this.frameworkTypeField;
            }
            set {
                this.frameworkTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class UserTokenResponse {
        
        private System.Guid userIDField;
        
        private string emailField;
        
        private string tokenField;
        
        private System.DateTime expireDateField;
        
        public System.Guid UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        public System.DateTime ExpireDate {
            get {
                return this.expireDateField;
            }
            set {
                this.expireDateField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class RemindUserPasswordRequest {
        
        private System.Guid ownerIDField;
        
        private string userEmailField;
        
        public System.Guid OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
            }
        }
        
        public string UserEmail {
            get {
                return this.userEmailField;
            }
            set {
                this.userEmailField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class CheckUserRequest {
        
        private System.Guid ownerIDField;
        
        private string userEmailField;
        
        public System.Guid OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
            }
        }
        
        public string UserEmail {
            get {
                return this.userEmailField;
            }
            set {
                this.userEmailField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class UserSignUpResponse {
        
        private bool userCreatedField;
        
        private bool waitingApproveField;
        
        public bool UserCreated {
            get {
                return this.userCreatedField;
            }
            set {
                this.userCreatedField = value;
            }
        }
        
        public bool WaitingApprove {
            get {
                return this.waitingApproveField;
            }
            set {
                this.waitingApproveField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class UserSignUpRequest {
        
        private System.Guid ownerIDField;
        
        private string computerNameField;
        
        private string profileNameField;
        
        private string hIDField;
        
        private string emailField;
        
        private string passwordField;
        
        private string firstNameField;
        
        private string lastNameField;
        
        public System.Guid OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
            }
        }
        
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                this.computerNameField = value;
            }
        }
        
        public string ProfileName {
            get {
                return this.profileNameField;
            }
            set {
                this.profileNameField = value;
            }
        }
        
        public string HID {
            get {
                return this.hIDField;
            }
            set {
                this.hIDField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class BackupDestination {
        
        private System.Guid destinationIDField;
        
        private string destinationNameField;
        
        private System.Guid accountIDField;
        
        private EnumStorageType storageTypeField;
        
        private string endPointHTTPField;
        
        private string endPointHTTPSField;
        
        private bool fTPUsePassiveModeField;
        
        private bool fTPKeepAliveField;
        
        private string bucketNameField;
        
        private string folderPathField;
        
        private long usedSpaceField;
        
        private long spaceLimitField;
        
        private long restoreLimitField;
        
        private long restoreUsedField;
        
        private long restoreMaxLoadLimitField;
        
        private long restoreCurrentLoadField;
        
        private bool isAmazonGOVCloudField;
        
        private bool isIsNativeMultipartUploadField;
        
        private DestinationAuthType authTypeField;
        
        public System.Guid DestinationID {
            get {
                return this.destinationIDField;
            }
            set {
                this.destinationIDField = value;
            }
        }
        
        public string DestinationName {
            get {
                return this.destinationNameField;
            }
            set {
                this.destinationNameField = value;
            }
        }
        
        public System.Guid AccountID {
            get {
                return this.accountIDField;
            }
            set {
                this.accountIDField = value;
            }
        }
        
        public EnumStorageType StorageType {
            get {
                return this.storageTypeField;
            }
            set {
                this.storageTypeField = value;
            }
        }
        
        public string EndPointHTTP {
            get {
                return this.endPointHTTPField;
            }
            set {
                this.endPointHTTPField = value;
            }
        }
        
        public string EndPointHTTPS {
            get {
                return this.endPointHTTPSField;
            }
            set {
                this.endPointHTTPSField = value;
            }
        }
        
        public bool FTPUsePassiveMode {
            get {
                return this.fTPUsePassiveModeField;
            }
            set {
                this.fTPUsePassiveModeField = value;
            }
        }
        
        public bool FTPKeepAlive {
            get {
                return this.fTPKeepAliveField;
            }
            set {
                this.fTPKeepAliveField = value;
            }
        }
        
        public string BucketName {
            get {
                return this.bucketNameField;
            }
            set {
                this.bucketNameField = value;
            }
        }
        
        public string FolderPath {
            get {
                return this.folderPathField;
            }
            set {
                this.folderPathField = value;
            }
        }
        
        public long UsedSpace {
            get {
                return this.usedSpaceField;
            }
            set {
                this.usedSpaceField = value;
            }
        }
        
        public long SpaceLimit {
            get {
                return this.spaceLimitField;
            }
            set {
                this.spaceLimitField = value;
            }
        }
        
        public long RestoreLimit {
            get {
                return this.restoreLimitField;
            }
            set {
                this.restoreLimitField = value;
            }
        }
        
        public long RestoreUsed {
            get {
                return this.restoreUsedField;
            }
            set {
                this.restoreUsedField = value;
            }
        }
        
        public long RestoreMaxLoadLimit {
            get {
                return this.restoreMaxLoadLimitField;
            }
            set {
                this.restoreMaxLoadLimitField = value;
            }
        }
        
        public long RestoreCurrentLoad {
            get {
                return this.restoreCurrentLoadField;
            }
            set {
                this.restoreCurrentLoadField = value;
            }
        }
        
        public bool IsAmazonGOVCloud {
            get {
                return this.isAmazonGOVCloudField;
            }
            set {
                this.isAmazonGOVCloudField = value;
            }
        }
        
        public bool IsIsNativeMultipartUpload {
            get {
                return this.isIsNativeMultipartUploadField;
            }
            set {
                this.isIsNativeMultipartUploadField = value;
            }
        }
        
        public DestinationAuthType AuthType {
            get {
                return this.authTypeField;
            }
            set {
                this.authTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class BackupDestinationResponse {
        
        private BackupDestination[] backupDestinationListField;
        
        public BackupDestination[] BackupDestinationList {
            get {
                return this.backupDestinationListField;
            }
            set {
                this.backupDestinationListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class CheckLicenseResponse {
        
        private string currentBuildNumberField;
        
        private bool needToUpdateField;
        
        private string buildUrlField;
        
        private System.DateTime dateExpiredField;
        
        private System.DateTime dateActivatedField;
        
        private System.DateTime dateCreatedField;
        
        private int licenseNumberField;
        
        private System.Guid licenseIdField;
        
        private int backupSocketsGrantedField;
        
        private int backupSocketsAvailableField;
        
        public string CurrentBuildNumber {
            get {
                return this.currentBuildNumberField;
            }
            set {
                this.currentBuildNumberField = value;
            }
        }
        
        public bool NeedToUpdate {
            get {
                return this.needToUpdateField;
            }
            set {
                this.needToUpdateField = value;
            }
        }
        
        public string BuildUrl {
            get {
                return this.buildUrlField;
            }
            set {
                this.buildUrlField = value;
            }
        }
        
        public System.DateTime DateExpired {
            get {
                return this.dateExpiredField;
            }
            set {
                this.dateExpiredField = value;
            }
        }
        
        public System.DateTime DateActivated {
            get {
                return this.dateActivatedField;
            }
            set {
                this.dateActivatedField = value;
            }
        }
        
        public System.DateTime DateCreated {
            get {
                return this.dateCreatedField;
            }
            set {
                this.dateCreatedField = value;
            }
        }
        
        public int LicenseNumber {
            get {
                return this.licenseNumberField;
            }
            set {
                this.licenseNumberField = value;
            }
        }
        
        public System.Guid LicenseId {
            get {
                return this.licenseIdField;
            }
            set {
                this.licenseIdField = value;
            }
        }
        
        public int BackupSocketsGranted {
            get {
                return this.backupSocketsGrantedField;
            }
            set {
                this.backupSocketsGrantedField = value;
            }
        }
        
        public int BackupSocketsAvailable {
            get {
                return this.backupSocketsAvailableField;
            }
            set {
                this.backupSocketsAvailableField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class ReportUsageRequest : UserAuthInfo {
        
        private System.Guid accountIDField;
        
        private string bucketNameField;
        
        private string computerNameField;
        
        private string hIDField;
        
        private string decryptedHIDField;
        
        private MBSBuildType buildTypeField;
        
        private string buildVersionField;
        
        private string backupPrefixField;
        
        private long usedSpaceField;
        
        private CloudStorageProvider storageProviderField;
        
        private ReportType reportUsageTypeField;
        
        public System.Guid AccountID {
            get {
                return this.accountIDField;
            }
            set {
                this.accountIDField = value;
            }
        }
        
        public string BucketName {
            get {
                return this.bucketNameField;
            }
            set {
                this.bucketNameField = value;
            }
        }
        
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                this.computerNameField = value;
            }
        }
        
        public string HID {
            get {
                return this.hIDField;
            }
            set {
                this.hIDField = value;
            }
        }
        
        public string DecryptedHID {
            get {
                return this.decryptedHIDField;
            }
            set {
                this.decryptedHIDField = value;
            }
        }
        
        public MBSBuildType BuildType {
            get {
                return this.buildTypeField;
            }
            set {
                this.buildTypeField = value;
            }
        }
        
        public string BuildVersion {
            get {
                return this.buildVersionField;
            }
            set {
                this.buildVersionField = value;
            }
        }
        
        public string BackupPrefix {
            get {
                return this.backupPrefixField;
            }
            set {
                this.backupPrefixField = value;
            }
        }
        
        public long UsedSpace {
            get {
                return this.usedSpaceField;
            }
            set {
                this.usedSpaceField = value;
            }
        }

        public CloudStorageProvider StorageProvider {
            get {
                return this.storageProviderField;
            }
            set {
                this.storageProviderField = value;
            }
        }
        
        public ReportType ReportUsageType {
            get {
                return this.reportUsageTypeField;
            }
            set {
                this.reportUsageTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mbs.torbero.com/v2")]
    public class BackupDestinationRequest : UserAuthInfo {
    }
    
    public class EndUserException : Exception {
        private string message;

        public override string Message {
            get { return this.message; }
        }

        public int Code {
            get;
            private set;
        }

        public override string Source {
            get;
            set;
        }

        public string InternalMessage { get; private set;}
        

        private EndUserException() {
        }

        public static Exception GetException(SoapException exc) {
            if (exc.Detail != null) {
                System.Xml.XmlNameTable nameTable = exc.Detail.OwnerDocument.NameTable;
                System.Xml.XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(nameTable);
                ns.AddNamespace("soap", "http://torbero.com/service");

                var errorCode = exc.Detail.SelectSingleNode("soap:Error/soap:Code", ns);
                var errorText = exc.Detail.SelectSingleNode("soap:Error/soap:Message", ns);
                var errorSource = exc.Detail.SelectSingleNode("soap:Error/soap:Source", ns);

                int code;
                if (errorCode != null) {
                    if (!int.TryParse(errorCode.InnerText, out code)) {
                        Log.ErrorFormat5("Cannot parse EndUser error code {0}", errorCode.InnerText);
                        return null;
                    }
                } else {
                    return null;
                }
                 
                var result = new EndUserException();
                result.Code = code;
                result.message = GetErrorMessage(code);
                result.InternalMessage = errorText != null ? errorText.InnerText : exc.Message;
                result.Source = errorSource != null ? errorSource.InnerText : exc.Source;

                Log.ErrorFormat3("EndUser exception occurred {0}. {1}. Source: {2}", result.Code, result.InternalMessage, result.Source);

                return result;
            }
            return null;
        }

        public static void ThrowIfEndUser(Exception exc) {
            if (exc is SoapException) {
                var endUserError = GetException(exc as SoapException);
                if (endUserError != null) {
                    throw endUserError;
                }
            }
        }

        private static string GetErrorMessage(int errorCode) {
            switch (errorCode) {
                case 3001: return Properties.Resources.errorEndUserMessage3001;
                case 3002: return Properties.Resources.errorEndUserMessage3002;
                case 3003: return Properties.Resources.errorEndUserMessage3003;
                case 3004: return string.Format(Properties.Resources.errorEndUserMessage3004, global::AppContext.ProductDisplayName());
                case 3005: return Properties.Resources.errorEndUserMessage3005;
                case 3006: return Properties.Resources.errorEndUserMessage3006;
                case 3007: return Properties.Resources.errorEndUserMessage3007;
                case 3008: return Properties.Resources.errorEndUserMessage3008;
                default:
                    return string.Format(Properties.Resources.errorEndUserMessageUnknown, errorCode);
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReportIssue2Soap", Namespace="http://mbs.torbero.com/v2")]
    public class ReportIssue2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReportIssueOperationCompleted;

        public ReportIssue2() {
            this.Url = "https://mbs.torbero.com/webservices/reportissue2.asmx";
        }
        
        public event ReportIssueCompletedEventHandler ReportIssueCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://mbs.torbero.com/v2/ReportIssue", RequestNamespace="http://mbs.torbero.com/v2", ResponseNamespace="http://mbs.torbero.com/v2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ReportIssueSubmitResponse ReportIssue(ReportIssueSubmitRequest request) {
            object[] results = this.Invoke("ReportIssue", new object[] {
                        request});
            return ((ReportIssueSubmitResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginReportIssue(ReportIssueSubmitRequest request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportIssue", new object[] {
                        request}, callback, asyncState);
        }
        
        public ReportIssueSubmitResponse EndReportIssue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReportIssueSubmitResponse)(results[0]));
        }
        
        public void ReportIssueAsync(ReportIssueSubmitRequest request) {
            this.ReportIssueAsync(request, null);
        }
        
        public void ReportIssueAsync(ReportIssueSubmitRequest request, object userState) {
            if ((this.ReportIssueOperationCompleted == null)) {
                this.ReportIssueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportIssueOperationCompleted);
            }
            this.InvokeAsync("ReportIssue", new object[] {
                        request}, this.ReportIssueOperationCompleted, userState);
        }
        
        private void OnReportIssueOperationCompleted(object arg) {
            if ((this.ReportIssueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportIssueCompleted(this, new ReportIssueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
