using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// ループ例外
    /// </summary>
    [Serializable]
    public class LoopException : SayakaConstraintApplicationException
    {
        /// <summary>
        /// 固有メッセージ
        /// </summary>
        protected const string SpecificMessage = "コンストレイントのループがあります";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="constraints">コンストレイント</param>
        public LoopException(IEnumerable<IConstraint> constraints) : base(constraints, SpecificMessage)
        {
        }
    }
}
