/*
 * Carries the activity an error concerns and keeps it across serialization under the key
 * "Activity". Its message-taking constructor is internal, so code outside this assembly can catch
 * and inspect this error but can create it only through deserialization.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class SkillAndWorkContentsRequirementsFoundException : SayakaApplicationException
    {
        internal SkillAndWorkContentsRequirementsFoundException(IActivity activity, string message, System.Exception innerException)
            : base(message, innerException)
        {
            Activity = activity;
        }

        public SkillAndWorkContentsRequirementsFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            Activity = info.GetValue(nameof(Activity), typeof(IActivity)) as IActivity;
        }

        public IActivity Activity { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The object behind the interface must itself be serializable for the formatter to
            // write it.
            info.AddValue("Activity", Activity);
        }
    }
}
