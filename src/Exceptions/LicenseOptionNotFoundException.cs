/*
 * Adds no data, so the type alone marks the case, while the thrower supplies the message and inner
 * exception.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class LicenseOptionNotFoundException : SayakaApplicationException
    {
        internal LicenseOptionNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
