using System;
using System.Threading;
using Microsoft.Win32.SafeHandles;


namespace XenGuestLib
{
    /// <summary>
    /// ProcessWaitHandle encapsulates generic process handle (e.g. Process.Handle). It allows to await for generic process
    /// using .NET builtin facilities. Usual WaitHandle subclasses can work only with Win32 event handles.
    /// </summary>

    internal class ProcessWaitHandle : WaitHandle
    {
        /// <summary>
        /// The caller keeps ownership of the handle's lifetime; disposing this wait handle also
        /// closes it.
        /// </summary>
        public ProcessWaitHandle(SafeWaitHandle process)
        {
            SafeWaitHandle = process;
        }
    }
}
