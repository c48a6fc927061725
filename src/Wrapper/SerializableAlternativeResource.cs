/*
 * Records one alternative for a skill: the snapshot resource it points to, its priority and its
 * ratios.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableAlternativeResource : SerializableBase
    {
        internal SerializableResource Resource;
        internal int Priority;
        internal decimal DurationRatio;
        internal decimal QuantityRatio;

        internal SerializableAlternativeResource(IAlternativeResource source, SerializableResource resource)
            : base (source)
        {
            // Null when the alternative had no resource or that resource was not among the
            // resource inputs.
            Resource = resource;
            Priority = source.Priority;
            DurationRatio = source.DurationRatio;
            QuantityRatio = source.QtyRatio;
        }
    }
}
