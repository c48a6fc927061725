/*
 * Base for exceptions that carry both the constraints and the activities involved, adding
 * Constraints on top of the activity base. ConstraintMessage joins each constraint's text with
 * single spaces using Aggregate without a seed, so it throws InvalidOperationException on an empty
 * sequence and ArgumentNullException when Constraints is null. Serialization stores Constraints
 * under the key "Constraints" after the base data, and the serialization constructor reads the
 * same key back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// Sayaka工程関連の例外よりもコンストレイント関連の例外を優先し、
    /// コンストレイントと工程の情報を持つ例外クラス
    /// </summary>
    [Serializable]
    public abstract class SayakaActivityConstraintApplicationException : SayakaActivityApplicationException
    {
        /// <summary>
        /// コンストレイント
        /// </summary>
        public IEnumerable<IConstraint> Constraints { get; protected set; }
        /// <summary>
        /// コンストレイント情報メッセージ
        /// </summary>
        public string ConstraintMessage { get { return Constraints.Select(con => ToDetailConstraintMessage(con)).Aggregate((str1, str2) => str1 + " " + str2); } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="constraints">コンストレイント</param> 
        /// <param name="activities">工程</param>
        /// <param name="message">メッセージ</param> 
        protected SayakaActivityConstraintApplicationException(IEnumerable<IConstraint> constraints, IEnumerable<IActivity> activities, string message) : base(activities, message)
        {
            // The sequence is stored as given, not copied, so later changes to the caller's
            // collection show up here.
            Constraints = constraints;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="constraints">コンストレイント</param> 
        /// <param name="activities">工程</param>
        /// <param name="message">メッセージ</param> 
        /// <param name="innerException">発生要因例外</param>
        protected SayakaActivityConstraintApplicationException(IEnumerable<IConstraint> constraints, IEnumerable<IActivity> activities, string message, Exception innerException) : base(activities, message, innerException)
        {
            // Same as the constructor above, with the underlying cause kept as the inner
            // exception.
            Constraints = constraints;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="info">付加情報</param>
        /// <param name="context">付加情報</param>
        public SayakaActivityConstraintApplicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData; "as" yields null if the stored
            // value is not an IEnumerable<IConstraint>.
            Constraints = info.GetValue("Constraints", typeof(IEnumerable<IConstraint>)) as IEnumerable<IConstraint>;
        }

        /// <summary>
        /// オーバーライド
        /// 独自に付加情報を追加した場合、その付加情報を復元するために記述を追加する必要がある
        /// </summary>
        /// <param name="info">付加情報</param>
        /// <param name="context">付加情報</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data, including Activities, must be written first so the base serialization
            // constructor finds it.
            base.GetObjectData(info, context);
            // Key read back by the serialization constructor above.
            info.AddValue("Constraints", Constraints);
        }
    }
}
