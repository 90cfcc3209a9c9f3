/*
 * Base for drive operations that run as commands. The constructor validates the parameters, fixes
 * the operation id and passes it to the command base. Running the command goes through
 * IOperation.Pause, which logs, sets the status, raises the started event, calls the subclass's
 * OperationRun and then raises the finished event with the outcome. Resume, Restart and Retry only
 * move the status field between states or throw for states they do not accept. ApplyUploadRules
 * merges headers from the matching header rules into the header collection.
 */
using System;
using TorbeRo.Client.Command;
using App.Strings;
using TorbeRo.Base.HttpUtil;
using TorbeRo.Client.Options.UploadRules;

abstract class OperationBase : CommandBase, ITrackedOperation, IOperation
{
    private OperationStatus status;
    private OperationId id;
    protected DriveFile Drive;
    /// <summary>
    /// completedHandler is filled through AddProgressChanged and raised when a run finishes;
    /// startedHandler is filled through AddCompleted and raised before OperationRun.
    /// </summary>
    private EventHandler<CompletionEventArgs> completedHandler;
    private EventHandler<EventArgs> startedHandler;

    protected abstract void OperationRun();

    protected abstract string GetOperationName();

    public OperationBase(DriveFile drive, OperationParameters parameters)
        :base(parameters)
    {
        // Session, remote path and options must be set. A missing drive throws
        // ArgumentOutOfRangeException rather than ArgumentNullException.
        if (parameters == null)
        {
            throw new ArgumentNullException(StringTable.Text273());
        }
        if (parameters.GetSession() == null)
        {
            throw new ArgumentNullException(StringTable.Text274());
        }
        if (parameters.GetRemotePath() == null)
        {
            throw new ArgumentNullException(StringTable.Text275());
        }
        if (parameters.GetOptions() == null)
        {
            throw new ArgumentNullException(StringTable.Text276());
        }
        if (drive == null)
        {
            throw new ArgumentOutOfRangeException(StringTable.Text014, StringTable.Text248());
        }

        base.SetCancelable(parameters);
        // This is an exact type match, so only a StateResult and not a subclass has its remote
        // path taken as the session id.
        if (parameters.GetType() == typeof(StateResult))
        {
            base.SetSessionId(((EncryptionContext)(StateResult)parameters).GetRemotePath());
        }
        this.Drive = drive;

        // An operation id on the parameters becomes the id value; otherwise the next generated id
        // is used. The id string is also passed to the base command.
        long? operationId = parameters.GetOperationId();
        if (operationId.HasValue)
        {
            this.id = new OperationId(operationId.Value);
        }
        else
        {
            this.id = IdGenerator.Next();
        }
        base.SetOperationId(this.id.ToString());
    }

    protected void SetInitialState()
    {
        // Subclasses call this to start in Queued, the only state from which Resume moves to
        // Running.
        this.status = OperationStatus.Queued;
    }

    protected string GetRemotePath()
    {
        // The stored remote path is mapped through the options to a virtual path. Rule filters and
        // ToString use this form, while GetTitle returns the stored path.
        return this.GetParameters().GetOptions().ToVirtualPath(this.GetParameters().GetRemotePath());
    }

    /// <summary>
    /// Running the command goes through IOperation.Pause, which does the actual work.
    /// </summary>
    protected sealed override void RunInternal()
    {
        ((IOperation)this).Pause();
    }

    public OperationParameters GetParameters()
    {
        // The command base stores the parameters given to the constructor, and they are cast back
        // here.
        return (OperationParameters)base.GetCommandParameters();
    }

    CommandBase ITrackedOperation.GetSnapshot()
    {
        return this;
    }

    DriveFile IOperation.GetOptions()
    {
        return this.Drive;
    }

    string IOperation.GetTitle()
    {
        return this.GetParameters().GetRemotePath();
    }

    OperationId IOperation.GetId()
    {
        return this.id;
    }

    public string GetDescription()
    {
        return GetOperationName();
    }

    OperationStatus IOperation.GetStatus()
    {
        return this.status;
    }

    void IOperation.Cancel()
    {
        // Cancel marks the status Failed before cancelling the base command. If this happens
        // during a run that then returns normally, Pause reports the run as cancelled.
        this.status = OperationStatus.Failed;
        base.Cancel();
    }

    void IOperation.Pause()
    {
        try
        {
            try
            {
                Log.InfoFormat3(StringTable.Text277(), GetOperationName(), ((IOperation)this).GetId(), ((IOperation)this).GetTitle());
                // The status is Paused while OperationRun executes.
                this.status = OperationStatus.Paused;
                this.OnStarted();
                OperationRun();
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation exception is reported as cancelled and swallowed, and the status
                // is left as it was.
                this.RaiseOperationFinished(true, ex, base.GetState());
                return;
            }
            catch (Exception ex)
            {
                // Any other error sets Retrying, is reported as not cancelled with the error, and
                // is rethrown to the caller.
                this.status = OperationStatus.Retrying;
                this.RaiseOperationFinished(false, ex, base.GetState());
                throw;
            }
            // On a normal return, cancelled is true only if Cancel set Failed during the run; the
            // status then becomes Cancelled.
            this.RaiseOperationFinished(this.status == OperationStatus.Failed, null, base.GetState());
            this.status = OperationStatus.Cancelled;
        }
        finally
        {
            // The end-of-run log is written on every path. A logging failure is swallowed so it
            // cannot replace an exception being rethrown.
            try
            {
                Log.InfoFormat4(StringTable.Text278(), GetOperationName(), ((IOperation)this).GetId());
            }
            catch
            {
            }
        }
    }

    private void OnStarted()
    {
        if (this.startedHandler != null)
        {
            this.startedHandler(this, new EventArgs());
        }
    }

    protected virtual void RaiseOperationFinished(bool cancelled, Exception error, object state)
    {
        if (this.completedHandler != null)
        {
            this.completedHandler(this, new CompletionEventArgs(cancelled, error));
        }
    }

    void IOperation.Resume()
    {
        // Running is left as it is, a stored exception sets Retrying, Queued moves to Running, and
        // any other state throws.
        if (this.status == OperationStatus.Running)
        {
            return;
        }
        if (base.GetException() != null)
        {
            this.status = OperationStatus.Retrying;
            return;
        }
        if (this.status == OperationStatus.Queued)
        {
            this.status = OperationStatus.Running;
            return;
        }
        throw new InvalidOperationException(string.Format(StringTable.Text279(), this.status));
    }

    void IOperation.Restart()
    {
        // Completed and Paused are accepted without a change; any other status throws.
        if (this.status == OperationStatus.Completed)
        {
            return;
        }
        if (this.status != OperationStatus.Paused)
        {
            throw new InvalidOperationException(string.Format(StringTable.Text280(), this.status));
        }
    }

    void IOperation.Retry()
    {
        // Paused and Completed return unchanged, Retrying resets to Idle, and any other status
        // throws.
        if (this.status == OperationStatus.Paused)
        {
            return;
        }
        if (this.status == OperationStatus.Retrying)
        {
            this.status = OperationStatus.Idle;
            return;
        }
        if (this.status != OperationStatus.Completed)
        {
            throw new InvalidOperationException(string.Format(StringTable.Text281(), this.status));
        }
    }

    void IOperation.AddProgressChanged(EventHandler<CompletionEventArgs> handler)
    {
        this.completedHandler += handler;
    }

    void IOperation.RemoveProgressChanged(EventHandler<CompletionEventArgs> handler)
    {
        this.completedHandler -= handler;
    }

    void IOperation.AddCompleted(EventHandler<EventArgs> handler)
    {
        this.startedHandler += handler;
    }

    void IOperation.RemoveCompleted(EventHandler<EventArgs> handler)
    {
        this.startedHandler -= handler;
    }

    public override string ToString()
    {
        return string.Format(StringTable.Text282(), GetOperationName(), this.GetRemotePath());
    }

    #region IRuleExecutor Members
    public override void ApplyUploadRules(RulesCollection rulesToBeApplied)
    {
        // A null or empty rule set leaves the headers untouched.
        if (rulesToBeApplied == null || rulesToBeApplied.Count == 0) return;

        foreach (var rule in rulesToBeApplied)
        {
            if (rule is HttpHeadersRules)
            {
                // Rules whose file filter skips this operation's virtual path are ignored.
                if (rule.FileFilter.SkipByFileName(this.GetRemotePath()))
                {
                    continue;
                }
                // Headers are merged only while no collection exists or its policy is Drop, so
                // once a rule sets another policy, later rules add nothing. Existing header names
                // are kept, so the first rule to name a header wins.
                if (this.HeaderCreatePolicy == null || this.HeaderCreatePolicy.Policy == KeepHeadersType.Drop)
                {
                    if (this.HeaderCreatePolicy == null)
                        this.HeaderCreatePolicy = new HttpHeaderCollection();

                    this.HeaderCreatePolicy.Policy = ((HttpHeadersRules)rule).KeepHeadersType;
                    foreach (HttpFileHeader fileHeader in (((HttpHeadersRules)rule).Headers))
                    {
                        if (!this.HeaderCreatePolicy.ContainsKey(fileHeader.Name))
                        {
                            this.HeaderCreatePolicy.Add(fileHeader.Name, fileHeader);
                        }
                    }
                }
            }
        }
    }
    #endregion
}
