// Stands in for the maker's command library (TorbeRo.Client.Command): the base of every remote command.
using System;
using System.Threading;
using TorbeRo.Base.HttpUtil;
using TorbeRo.Client.Options.UploadRules;

namespace TorbeRo.Client.Command
{
    public enum CommandType
    {
        NOP = 0,
        Get,
        Put,
        Delete,
        DeleteFolder,
        Rename,
        ReloadMetadata,
        CreateFolder,
        MoveFolder,
        DownloadFile,
        UploadFile,
    }

    /// <summary>
    /// A command: holds its parameters, result, error and cancel state; subclasses do the work in RunInternal.
    /// </summary>
    public abstract class CommandBase : CancelNotifierAdapter, FolderCreateOptions, ICancelNotifier
    {
        private object parameters;
        private object result;
        private Exception exception;
        private volatile bool cancelled;
        private int progress;
        private string sessionId;
        private string operationId;
        private bool resumable;

        public event EventHandler WasCancelled;

        protected CommandBase()
        {
        }

        protected CommandBase(object parameters)
        {
            this.parameters = parameters;
        }

        public HttpHeaderCollection HeaderCreatePolicy { get; set; }

        public virtual CommandType CommandType
        {
            get { return CommandType.NOP; }
        }

        public bool IsCancelled
        {
            get { return this.cancelled; }
        }

        protected virtual void RunInternal()
        {
        }

        public virtual void ApplyUploadRules(RulesCollection rulesToBeApplied)
        {
        }

        /// <summary>Size of the data the command transfers.</summary>
        public virtual long CU()
        {
            return 0;
        }

        /// <summary>Runs the command on the calling thread; the error is kept and rethrown.</summary>
        public void Execute()
        {
            try
            {
                this.ThrowIfCancelled();
                this.RunInternal();
            }
            catch (Exception ex)
            {
                this.exception = ex;
                throw;
            }
        }

        public void ThrowIfCancelled()
        {
            if (this.cancelled)
            {
                throw new OperationCanceledException();
            }
        }

        protected void Initialize(object parameters)
        {
            this.parameters = parameters;
        }

        protected void InitializeCancelable(ICancelable parameters)
        {
            this.parameters = parameters;
        }

        protected void SetCancelable(ICancelable parameters)
        {
            this.parameters = parameters;
        }

        protected object RootOperation()
        {
            return this.parameters;
        }

        protected object GetCommandParameters()
        {
            return this.parameters;
        }

        protected void SetSessionId(string id)
        {
            this.sessionId = id;
        }

        protected void SetOperationId(string id)
        {
            this.operationId = id;
        }

        public virtual void Cancel()
        {
            if (this.cancelled)
            {
                return;
            }
            this.cancelled = true;
            ICancelable cancelable = this.parameters as ICancelable;
            if (cancelable != null)
            {
                cancelable.Cancel();
            }
            EventHandler handler = this.WasCancelled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected object GetState()
        {
            return this.result;
        }

        public Exception GetException()
        {
            return this.exception;
        }

        protected void SetException(Exception ex)
        {
            this.exception = ex;
        }

        public void Fq(Exception ex)
        {
            this.exception = ex;
        }

        protected void A(object value)
        {
            this.result = value;
        }

        protected object fB()
        {
            return this.result;
        }

        protected void fF(bool value)
        {
            this.resumable = value;
        }

        public int GetProgress()
        {
            return this.progress;
        }

        public void SetProgress(int value)
        {
            this.progress = value;
        }
    }
}

/// <summary>Cancel state a storage call polls while it works.</summary>
public interface CancelNotifierAdapter
{
    bool IsCancelled { get; }

    void ThrowIfCancelled();
}

/// <summary>Passed to a folder or file Create call.</summary>
public interface FolderCreateOptions : CancelNotifierAdapter
{
}

public interface ICancelNotifier
{
    event EventHandler WasCancelled;
}

/// <summary>Something a prototype command can run and cancel.</summary>
public interface ICancelSource
{
    void Cancel();

    void bn();
}

/// <summary>Parameters of a cancelable request; holds the cancel scope of the request.</summary>
public class ICancelable
{
    private CancellationTokenSource scope;

    public void A(CancellationTokenSource value)
    {
        this.scope = value;
    }

    public void Cancel()
    {
        if (this.scope != null)
        {
            this.scope.Cancel();
        }
    }

    public bool IsCancelled
    {
        get { return this.scope != null && this.scope.IsCancellationRequested; }
    }
}

/// <summary>Creates the cancel scope of a request for a provider.</summary>
public static class C
{
    public static CancellationTokenSource A(CloudFeatures provider, ICancelable request)
    {
        return new CancellationTokenSource();
    }
}
