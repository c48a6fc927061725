/*
 * Carries the one activity an error concerns, and passes a caller-supplied message and inner
 * exception to the base class. GetObjectData stores the activity under "Activity", and the
 * serialization constructor restores it by that key.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class MultipleWorkContentsRequirementsFoundException : SayakaApplicationException
    {
        public MultipleWorkContentsRequirementsFoundException(IActivity activity, string message, System.Exception innerException)
            : base(message, innerException)
        {
            Activity = activity;
        }

        public MultipleWorkContentsRequirementsFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // GetValue throws if the key is absent, and the as-cast yields null if the stored
            // object is not an IActivity.
            Activity = info.GetValue(nameof(Activity), typeof(IActivity)) as IActivity;
        }

        public IActivity Activity { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Activity", Activity);
        }
    }
}
