/*
 * Reports whether a component is in a designer, from its site when it has one, otherwise by
 * searching the call stack for a type implementing IDesignerHost.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;

public sealed class DesignTimeHelper
{
	private const int NumberOfStackFramesToIgnore = 4;

	private static readonly Type idhType = typeof(IDesignerHost);

	public static bool IsInDesignMode(IComponent component)
	{
		if (component.Site != null)
		{
			return (component.Site.DesignMode);
		}
		else
		{
			// Look through the call stack for a designer host
			StackTrace stackTrace = new StackTrace();

			// Frames 0 to 3 and the outermost frame are skipped, so a stack of five or fewer
			// frames always yields false.
			for (int last = stackTrace.FrameCount - 1, i = NumberOfStackFramesToIgnore; i < last; i++)
			{
				Type type = stackTrace.GetFrame(i).GetMethod().DeclaringType;

				if (idhType.IsAssignableFrom(type))
				{
					return true;
				}
			}
		}

		return false;
	}

	private DesignTimeHelper()
	{ }
}
