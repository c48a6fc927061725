/*
 * Wraps any inner exception under a fixed message, so the original error stays reachable through
 * InnerException.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class UnknownSayakaApplicationException : SayakaApplicationException
    {
        internal UnknownSayakaApplicationException(Exception innerException)
            : base("予期しない例外を検出しました", innerException)
        {
        }
    }
}
