/*
 * Passes the given constraints and a fixed message to the constraint-error base class, so callers
 * cannot supply their own text.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    [System.Serializable]
    public class MaximumConstraintDurationException : SayakaConstraintApplicationException
    {
        protected const string SpecificMessage = "コンストレイントの最大間隔に異常があります";

        public MaximumConstraintDurationException(IEnumerable<IConstraint> constraints)
            : base(constraints, SpecificMessage)
        {
        }

        /// <summary>
        /// This overload takes a List rather than any IEnumerable, so a caller wrapping an inner
        /// exception must build a list of the constraints first.
        /// </summary>
        public MaximumConstraintDurationException(List<IConstraint> constraints, Exception innerException)
            : base(constraints, SpecificMessage, innerException)
        {
        }
    }
}
