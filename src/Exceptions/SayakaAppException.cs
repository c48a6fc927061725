/*
 * Application exception carrying a message, optionally wrapping the exception that caused it.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
	public class SayakaAppException : Exception
	{
		public SayakaAppException(string message)
			: base(message)
		{
		}

        /// <summary>
        /// Preserves the causing exception as InnerException.
        /// </summary>
        public SayakaAppException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
