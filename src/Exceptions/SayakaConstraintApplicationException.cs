/*
 * Base for exceptions that carry only the constraints involved, not activities. ConstraintMessage
 * joins each constraint's text with single spaces through Aggregate without a seed, so an empty
 * sequence throws InvalidOperationException and a null one throws ArgumentNullException.
 * Constraints is saved under the key "Constraints" by GetObjectData and read back under the same
 * key by the serialization constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// Sayaka関連の例外よりもコンストレイント関連の例外を優先し、
    /// コンストレイントの情報を持つ例外クラス
    /// </summary>
    [Serializable]
    public abstract class SayakaConstraintApplicationException : SayakaApplicationException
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
        /// <param name="message">メッセージ</param> 
        protected SayakaConstraintApplicationException(IEnumerable<IConstraint> constraints, string message) : base(message)
        {
            // The caller's sequence is kept by reference, not copied.
            Constraints = constraints;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="constraints">コンストレイント</param> 
        /// <param name="message">メッセージ</param> 
        /// <param name="innerException">発生要因例外</param>
        protected SayakaConstraintApplicationException(IEnumerable<IConstraint> constraints, string message, Exception innerException) : base(message, innerException)
        {
            // Same as above, with the cause kept as the inner exception.
            Constraints = constraints;
        }

        /// <summary>
        /// コンストラクタ
        /// 例外クラスに独自の付加情報が含まれる場合は、本コンストラクタで情報を復元する
        /// </summary>
        /// <param name="info">付加情報</param>
        /// <param name="context">付加情報</param>
        public SayakaConstraintApplicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the value under the key GetObjectData writes; "as" gives null when the stored
            // type does not match.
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
            // Base exception data is written before the extra key so both survive a round trip.
            base.GetObjectData(info, context);
            // Key must stay in step with the serialization constructor.
            info.AddValue("Constraints", Constraints);
        }
    }
}
