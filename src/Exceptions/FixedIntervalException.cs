using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// 固定間隔例外
    /// </summary>
    [Serializable]
    public class FixedIntervalException : SayakaActivityConstraintApplicationException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="constraints">コンストレイント</param>
        /// <param name="activities">工程</param>
        /// <param name="message">メッセージ</param>
        public FixedIntervalException(List<IConstraint> constraints, List<IActivity> activities, string message) : base(constraints, activities, message)
        {
        }

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="constraints">コンストレイント</param>
        /// <param name="activities">工程</param>
        /// <param name="message">メッセージ</param>
        /// <param name="innerException">発生要因例外</param>
        public FixedIntervalException(List<IConstraint> constraints, List<IActivity> activities, string message, Exception innerException) : base(constraints, activities, message, innerException)
        {
        }
    }
}
