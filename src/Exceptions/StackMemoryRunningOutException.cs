/*
 * Carries only a caller-supplied message and inner exception, so handlers tell this case apart by
 * catching the type.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class StackMemoryRunningOutException : SayakaApplicationException
    {
        internal StackMemoryRunningOutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
