/*
 * Error raised from inside this assembly about one activity requirement, always with the fixed
 * SpecificMessage and optionally wrapping an inner exception. GetObjectData writes the requirement
 * under "ActivityRequirement", and the public serialization constructor reads it back by that key.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class InvalidActivityRequirementException : SayakaApplicationException
    {
        /// <summary>
        /// Protected so subclasses can reuse the text. Both constructors pass this same text, so
        /// the stored requirement, not the message, tells cases apart.
        /// </summary>
        protected const string SpecificMessage = "必要資源が無効です";

        internal InvalidActivityRequirementException(IActivityRequirement activityRequirement)
            : base(SpecificMessage)
        {
            ActivityRequirement = activityRequirement;
        }

        internal InvalidActivityRequirementException(IActivityRequirement activityRequirement, System.Exception innerException)
            : base(SpecificMessage, innerException)
        {
            ActivityRequirement = activityRequirement;
        }

        public InvalidActivityRequirementException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            ActivityRequirement = info.GetValue(nameof(ActivityRequirement), typeof(IActivityRequirement)) as IActivityRequirement;
        }

        public IActivityRequirement ActivityRequirement { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ActivityRequirement", ActivityRequirement);
        }
    }
}
