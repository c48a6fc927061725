namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// Error code for processing of initial analysis
    /// </summary>
    public class ConversionErrorCode
    {
        /// <summary>
        /// Every method here returns one of these values; the warnings let analysis continue, while
        /// the duplicate errors end the duplicate check before later steps use the data.
        /// </summary>
        public enum ConvErrCode
        {
            /// <summary>
            /// Normal completion
            /// </summary>
            ConvNoError,

            /// <summary>
            /// Warning(ActivityNo*)
            /// </summary>
            ConvWorkabilityWarning,

            /// <summary>
            /// Warning(ActivityNo*)
            /// </summary>
            ConvStartCalWarning,

            /// <summary>
            /// Error (ActivityNo)
            /// </summary>
            ConvJoinActError,

            /// <summary>
            /// Error (ActivityNo)
            /// </summary>
            CompulsoryDateError,

            /// <summary>
            /// Warning (ActivityNo)
            /// </summary>
            LoopError,

            /// <summary>
            /// Warning (ActivityNo)
            /// </summary>
            DanglingWarning,

            /// <summary>
            /// Error (ActivityNo)
            /// </summary>
            SchSpanError,

            /// <summary>
            /// Error (ActivityNo)
            /// </summary>
            SchOptionError,

            /// <summary>
            /// Error (ActivityNo)
            /// </summary>
            CalendarError,

            /// <summary>
            /// Error ActivityNo
            /// </summary>
            ActivityNoDupError,

            /// <summary>
            /// Error ResCode
            /// </summary>
            ResCodeDupError
        }
    }
}
