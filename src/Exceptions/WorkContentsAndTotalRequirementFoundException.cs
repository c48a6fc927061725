/*
 * Error type holding one activity, created only inside this assembly because its message-taking
 * constructor is internal. Serialization writes the activity under "Activity", and the public
 * serialization constructor restores it from the same key.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class WorkContentsAndTotalRequirementFoundException : SayakaApplicationException
    {
        internal WorkContentsAndTotalRequirementFoundException(IActivity activity, string message, System.Exception innerException)
            : base(message, innerException)
        {
            Activity = activity;
        }

        public WorkContentsAndTotalRequirementFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reading uses nameof while writing uses a literal, so renaming the property changes
            // only the read side and breaks the pair.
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
