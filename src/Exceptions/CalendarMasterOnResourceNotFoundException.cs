/*
 * Carries the resource it reports on, always with the fixed SpecificMessage and no inner
 * exception. The resource round-trips through serialization under the key "Resource":
 * GetObjectData writes it and the public serialization constructor reads it.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class CalendarMasterOnResourceNotFoundException : SayakaApplicationException
    {
        protected const string SpecificMessage = "資源マスタに指定されたカレンダはマスタに設定がありません";

        internal CalendarMasterOnResourceNotFoundException(IResource resource)
            : base(SpecificMessage)
        {
            Resource= resource;
        }

        public CalendarMasterOnResourceNotFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Yields null rather than throwing if the stored object is not an IResource.
            Resource = info.GetValue(nameof(Resource), typeof(IResource)) as IResource;
        }

        public IResource Resource { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Resource", Resource);
        }
    }
}
