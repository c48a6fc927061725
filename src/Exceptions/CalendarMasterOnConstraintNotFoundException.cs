/*
 * Wraps the single constraint in a one-element array for the constraint-error base class, with a
 * fixed message and an internal-only constructor.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class CalendarMasterOnConstraintNotFoundException : SayakaConstraintApplicationException
    {
        protected const string SpecificMessage = "コンストレイントに指定されたカレンダはマスタに設定がありません";

        internal CalendarMasterOnConstraintNotFoundException(IConstraint constraint)
            : base(new IConstraint[] { constraint }, SpecificMessage)
        {
        }
    }
}
