/*
 * Records one resource for the snapshot: its type and cost, a link to its converted calendar, and
 * a converted copy of each availability window. Activity requirements, constraint requirements and
 * skills point at these same instances, so each resource appears once in the logged graph.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された資源情報
    /// </summary>
    [Serializable]
    internal class SerializableResource : SerializableBase
    {
        #region プロパティ

        /// <summary>
        /// 資源の種類
        /// </summary>
        internal ResType ResType { get; set; }

        /// <summary>
        /// 使用コスト
        /// </summary>
        internal decimal Cost { get; set; }

        /// <summary>
        /// 資源のミッションカレンダー
        /// </summary>
        internal SerializableCalendar serializableCalendar { get; set; }

        /// <summary>
        /// 資源利用効率限界エラーコード
        /// </summary>
        internal ResourceError ErrorCode { get; set; }

        /// <summary>
        /// 資源の可能時間(SerializableAvailabilityの配列)
        /// </summary>
        internal List<SerializableAvailability> SerializableAvailabilities;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// シリアル化された資源情報
        /// </summary>
        /// <param name="source">資源情報</param>
        /// <param name="calendar">資源のカレンダ</param>
        internal SerializableResource(IResource source, SerializableCalendar calendar) : base(source)
        {
            this.ResType = source.ResType;
            this.Cost = source.Cost;
            // Null when the resource has no calendar or its calendar was not among those
            // converted.
            this.serializableCalendar = calendar;
           
            var availabilities = new List<SerializableAvailability>();
            // A null Availabilities gives an empty list, so SerializableAvailabilities is never
            // null after construction.
            if (source.Availabilities != null)
            {
                foreach (var a in source.Availabilities)
                {
                    availabilities.Add(new SerializableAvailability(a));
                }
            }
            SerializableAvailabilities = availabilities;
        }
        #endregion 
    }
}
