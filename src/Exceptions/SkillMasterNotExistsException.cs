/*
 * Exception that carries both an activity and a resource, so a handler can find the master data at
 * fault. GetObjectData writes both under their property names, and the serialization constructor
 * reads them back under the same names.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class SkillMasterNotExistsException : SayakaApplicationException
    {
        public SkillMasterNotExistsException(IActivity activity, IResource resource, string message, System.Exception innerException)
            : base(message, innerException)
        {
            Activity = activity;
            Resource = resource;
        }

        public SkillMasterNotExistsException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            Activity = info.GetValue(nameof(Activity), typeof(IActivity)) as IActivity;
            Resource = info.GetValue(nameof(Resource), typeof(IResource)) as IResource;
        }

        public IActivity Activity { get; }
        public IResource Resource { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This key literal must match nameof(Activity) used when reading, or GetValue throws
            // during deserialization.
            info.AddValue("Activity", Activity);
            info.AddValue("Resource", Resource);
        }
    }
}
