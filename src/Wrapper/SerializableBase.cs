/*
 * Base of every snapshot type, keeping only the text of source.ToString() taken at construction. A
 * null source throws NullReferenceException.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    abstract internal class SerializableBase
    {
        internal string sourceToString;

        internal SerializableBase(object source)
        {
            this.sourceToString = source.ToString();
        }
    }
}
