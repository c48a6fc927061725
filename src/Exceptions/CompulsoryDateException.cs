/*
 * Thrown when a compulsory date lies outside the allowed period or on a holiday. It carries the
 * affected activities and always uses the fixed message.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// 強制日例外
    /// </summary>
    [Serializable]
    public class CompulsoryDateException : SayakaActivityApplicationException
    {
        /// <summary>
        /// 固有メッセージ
        /// </summary>
        protected const string SpecificMessage = "強制日が指定期間外または休日です";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="activities">工程</param> 
        public CompulsoryDateException(List<IActivity> activities) : base(activities, SpecificMessage)
        {
            Activities = activities;
        }
    }
}
