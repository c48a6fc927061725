/*
 * Wraps the single activity in a one-element array because the base class takes a collection. The
 * message is fixed and the constructor is internal.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class CalendarMasterOnActivityNotFoundException : SayakaActivityApplicationException
    {
        protected const string SpecificMessage = "アクティビティに指定されたカレンダはマスタに設定がありません";

        internal CalendarMasterOnActivityNotFoundException(IActivity activity)
            : base(new IActivity[] { activity }, SpecificMessage)
        {
        }
    }
}
