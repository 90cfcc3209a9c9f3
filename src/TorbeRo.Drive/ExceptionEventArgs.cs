/*
 * Event arguments carrying one exception, set once by the constructor and read through
 * GetException.
 */
using System;

public class ExceptionEventArgs : EventArgs
{
	private Exception _exception;

	public Exception GetException()
	{
		return this._exception;
	}

	private void SetException(Exception value)
	{
		this._exception = value;
	}

	public ExceptionEventArgs(Exception ex)
	{
		this.SetException(ex);
	}
}
