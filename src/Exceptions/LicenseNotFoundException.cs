/*
 * The message and inner exception come from the thrower, and the internal constructor limits
 * creation to this assembly.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class LicenseNotFoundException : SayakaApplicationException
    {
        internal LicenseNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
