/*
 * Base of every snapshot record; it keeps the source object's ToString text.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアライズ可能にするための共通のクラス
    /// </summary>
    [Serializable]
    internal abstract class SerializableBase
    {
        internal string sourceToString;

        internal SerializableBase(Object source)
        {
            // Evaluated once, at construction; a null source throws here.
            this.sourceToString = source.ToString();
        }
    }
}
