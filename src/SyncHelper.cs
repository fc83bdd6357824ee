/*
 * Combines and removes delegate invocation lists for SyncPoint's custom event accessors, so a
 * handler already subscribed is not added twice.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    using System;
    using System.Collections.Generic;

    internal static class SyncHelper
    {
        /// <summary>
        /// Returns src plus those handlers of dest that src does not already hold. For example,
        /// with src A+B and dest B+C, B nulls its entry, C remains, and the result is A+B+C. If
        /// every dest handler is in src, src is returned unchanged.
        /// </summary>
        internal static T MergeEventHandler<T>(T src, T dest) where T: class
        {
            if (dest == null)
            {
                return src;
            }
            if (src == null)
            {
                return dest;
            }
            Delegate[] invocationList = (dest as Delegate).GetInvocationList();
            int length = invocationList.Length;
            foreach (Delegate handler in (src as Delegate).GetInvocationList())
            {
                for (int i = 0; (i < invocationList.Length) && (length > 0); i++)
                {
                    if (handler == invocationList[i])
                    {
                        invocationList[i] = null;
                        length--;
                    }
                }
                if (length == 0)
                {
                    return src;
                }
            }
            // Delegate.Combine skips the nulled entries.
            return (Delegate.Combine(src as Delegate, Delegate.Combine(invocationList)) as T);
        }

        internal static T RemoveEventHandler<T>(T src, T dest) where T: class
        {
            foreach (Delegate handler in (dest as Delegate).GetInvocationList())
            {
                src = Delegate.Remove(src as Delegate, handler) as T;
            }
            return src;
        }
    }
}
