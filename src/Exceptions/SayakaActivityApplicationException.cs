/*
 * Base for exceptions that name the activities involved. ActivityMessage joins each activity's
 * ToString with single spaces using Aggregate without a seed, so it throws on an empty or null
 * sequence. Activities is saved under the key "Activities" and restored by the serialization
 * constructor with that same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalriTra.Kamui.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// Sayaka基盤関連の例外に工程を加えた例外クラス
    /// </summary>
    [Serializable]
    public abstract class SayakaActivityApplicationException : SayakaApplicationException
    {
        /// <summary>
        /// 工程
        /// </summary>
        public IEnumerable<IActivity> Activities { get; protected set; }
        /// <summary>
        /// 工程メッセージ
        /// </summary>
        public string ActivityMessage { get { return Activities.Select(act => ToDetailActivityMessage(act)).Aggregate((str1, str2) => str1 + " " + str2); } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="activities">工程</param> 
        /// <param name="message">メッセージ</param> 
        protected SayakaActivityApplicationException(IEnumerable<IActivity> activities, string message) : base(message)
        {
            // The sequence is kept as passed, not copied.
            Activities = activities;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="activities">工程</param> 
        /// <param name="message">メッセージ</param> 
        /// <param name="innerException">発生要因例外</param>
        protected SayakaActivityApplicationException(IEnumerable<IActivity> activities, string message, Exception innerException) : base(message, innerException)
        {
            // Same as above, with the cause kept as the inner exception.
            Activities = activities;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="info">付加情報</param>
        /// <param name="context">付加情報</param>
        public SayakaActivityApplicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Key must match the one written in GetObjectData; "as" gives null when the stored
            // type does not match.
            Activities = info.GetValue("Activities", typeof(IEnumerable<IActivity>)) as IEnumerable<IActivity>;
        }

        /// <summary>
        /// オーバーライド
        /// 独自に付加情報を追加した場合、その付加情報を復元するために記述を追加する必要がある
        /// </summary>
        /// <param name="info">付加情報</param>
        /// <param name="context">付加情報</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base exception data goes first, then this class adds its own key.
            base.GetObjectData(info, context);
            // Key read back by the serialization constructor; derived classes add their keys after
            // calling this.
            info.AddValue("Activities", Activities);
        }
    }
}
