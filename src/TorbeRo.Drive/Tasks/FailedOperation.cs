/*
 * Represents an operation that failed to restore, and running it always throws with the stored
 * error's message when there is one. The constructor stores the name and the error, recording the
 * error as the command's exception. It then maps the name to a command type and an operation type,
 * so the operation is listed like the kind of operation it names.
 */
using System;
using TorbeRo.Drive.Remote;
using TorbeRo.Client.Command;

namespace TorbeRo.Drive.Tasks
{
    [System.Reflection.Obfuscation]
    class FailedOperation : OperationBase, IOperationDetails, IOperation
    {
        private OperationType m_OperationType;
        private Exception m_OperationError;
        private string m_OperationName = string.Empty;
        private CommandType m_CommandType = CommandType.NOP;

        public FailedOperation(DriveFile drive, OperationParameters parameters, string OperationName,Exception operationError)            
            :base(drive,parameters)
        {

            m_OperationName = OperationName;
            // Assigned through the property so the error also becomes the command's exception,
            // which makes IOperation.Resume set Retrying.
            this.OperationError = operationError;
            // Runs after the name is stored because the mapping reads it; the mapping also sets
            // the operation type.
            this.m_CommandType = this.GetTypeOperation();
        }

        public override CommandType CommandType
        {
            get
            {
                return this.m_CommandType;
            }
        }

        protected override void OperationRun()
        {
            if (this.OperationError != null)
            {
                // Both branches throw, so IOperation.Pause sets Retrying, reports the error and
                // rethrows it.
                throw new Exception(String.Format("Unsuccessfully restored operation!\r\n{0}", this.OperationError.Message));
            }
            else
                throw new Exception("Unsuccessfully restored operation!");
        }

        protected override string GetOperationName()
        {
            return this.m_OperationName;
        }

        protected virtual CommandType GetTypeOperation()
        {
            // Names compare case-insensitively. An empty or unknown name gives NOP and leaves the
            // operation type at its default. File and folder variants of delete and move both map
            // to the folder command types, so "movefile" gives MoveFolder with Move.
            if (String.IsNullOrEmpty(this.m_OperationName))
            {
                return CommandType.NOP;
            }
            if (this.m_OperationName.Equals("CreateFolder", StringComparison.OrdinalIgnoreCase))
            {
                this.m_OperationType = OperationType.Upload;
                return CommandType.CreateFolder;
            }
            else if (this.m_OperationName.Equals("DeleteFile", StringComparison.OrdinalIgnoreCase) ||
                     this.m_OperationName.Equals("DeleteFolder", StringComparison.OrdinalIgnoreCase)
                    )
            {
                this.m_OperationType = OperationType.Delete;
                return CommandType.DeleteFolder;
            }
            else if (this.m_OperationName.Equals("MoveFile", StringComparison.OrdinalIgnoreCase) ||
                     this.m_OperationName.Equals("MoveFolder", StringComparison.OrdinalIgnoreCase)
                    )
            {
                this.m_OperationType = OperationType.Move;
                return CommandType.MoveFolder;
            }
            else if (this.m_OperationName.Equals("DownloadFile", StringComparison.OrdinalIgnoreCase))
            {
                this.m_OperationType = OperationType.Download;
                return CommandType.DownloadFile;
            }
            else if (this.m_OperationName.Equals("UploadFile", StringComparison.OrdinalIgnoreCase))
            {
                this.m_OperationType = OperationType.Upload;
                return CommandType.UploadFile;
            }

            return CommandType.NOP;
        }

        public Exception OperationError
        {
            get
            {
                return this.m_OperationError;
            }
            set
            {
                this.m_OperationError = value;
                this.SetException(value);
            }
        }

        public OperationType OperationType
        {
            get { return m_OperationType; }
        }
    }
}
