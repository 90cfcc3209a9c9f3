using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// WaitHandle.WaitAll accepts at most 64 handles per call and is not allowed on an STA thread, so
/// this splits or serializes the wait.
/// </summary>
internal class WaitHandleHelper
{
    private const int MAX_WAIT_HANDLES = 64;
    /// <summary>
    /// Smart waiting in single thread or multiple
    /// </summary>
    /// <param name="waitHandles">WaitHandles</param>
    /// <param name="timeout">Timeout</param>
    /// <returns>If there was no timeout</returns>
    public static bool WaitAllHandles(
      IEnumerable<WaitHandle> waitHandles, int timeout = -1)
    {
        if (waitHandles == null)
        {
            throw new ArgumentNullException("waitHandles");
        }
        // Copies the sequence once so it is enumerated a single time and can be sliced by index.
        List<WaitHandle> whs = new List<WaitHandle>(waitHandles);
        if (whs.Count == 0)
        {
            // An empty set counts as success with no wait at all.
            return true;
        }
        int remaining = whs.Count;  
        if (Thread.CurrentThread.GetApartmentState() ==
          ApartmentState.MTA)
        {
            int count;
            // Takes batches of up to 64 in order; for example 150 handles wait as 64, 64, then 22.
            while ((count = Math.Min(remaining, MAX_WAIT_HANDLES)) > 0)
            {
                WaitHandle[] current =
                  whs.GetRange(whs.Count - remaining, count).ToArray();
                remaining -= count;
                // The timeout applies to each batch, not to the whole call, so the total wait can
                // be a multiple of it.
                if (!WaitHandle.WaitAll(current, timeout, false))
                {
                    return false;
                }
            }
        }
        else
        {
            // STA mode: WaitAll is not allowed, so wait for each handle in turn
            foreach (WaitHandle wh in whs)
            {
                // The timeout applies to each handle in turn; the first handle that times out
                // stops the loop and later handles are not waited on.
                if (!wh.WaitOne(timeout))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
