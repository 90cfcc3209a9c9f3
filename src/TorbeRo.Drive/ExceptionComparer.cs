/*
 * Treats two exceptions as equal when, level by level down their inner-exception chains, types and
 * messages match and both chains end together; stack traces and other properties are ignored.
 */
using System;

internal static class ExceptionComparer
{
	public static bool AreExceptionsEqual(Exception x, Exception y)
	{
		if (x == null && y == null)
			return true;
		else if (x == null || y == null)
			return false;

		if ((x.InnerException == null && y.InnerException != null) || (x.InnerException != null && y.InnerException == null))
			return false;

		if (x.GetType() != y.GetType())
			return false;

		if (x.Message != y.Message)
			return false;

		if (x.InnerException == null && y.InnerException == null)
			return true;

		return AreExceptionsEqual(x.InnerException, y.InnerException);
	}
}
