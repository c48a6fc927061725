/*
 * Copies one availability period of a resource: its From and To times and the quantity available
 * in it, unchanged.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableAvailability : SerializableBase
    {
        internal DateTime From { get; private set; }
        internal DateTime To { get; private set; }
        internal decimal Quantity { get; private set; }
        internal SerializableAvailability(IAvailability source)
            :base(source)
        {
            From = source.From;
            To = source.To;
            Quantity = source.Quantity;
        }
    }
}
