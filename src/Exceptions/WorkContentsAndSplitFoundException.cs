/*
 * Error type holding the activity it concerns, built inside this assembly with a message and inner
 * exception, and restored after serialization from the key "Activity".
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class WorkContentsAndSplitFoundException : SayakaApplicationException
    {
        internal WorkContentsAndSplitFoundException(IActivity activity, string message, System.Exception innerException)
            : base(message, innerException)
        {
            Activity = activity;
        }

        public WorkContentsAndSplitFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            Activity = info.GetValue(nameof(Activity), typeof(IActivity)) as IActivity;
        }

        /// <summary>
        /// The private setter allows assignment only within this class, and here only the two
        /// constructors assign it.
        /// </summary>
        public IActivity Activity { get; private set; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Pairs with the GetValue call in the serialization constructor, which reads the same
            // key.
            info.AddValue("Activity", Activity);
        }
    }
}
