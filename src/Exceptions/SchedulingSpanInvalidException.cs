/*
 * Has no extra fields: handlers recognise the case by its type, and the text and cause come from
 * the internal constructor's caller.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class SchedulingSpanInvalidException : SayakaApplicationException
    {
        internal SchedulingSpanInvalidException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SchedulingSpanInvalidException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
