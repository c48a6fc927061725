using System;
using System.Collections.Generic;
using System.Reflection;
using ZalriTra.Kamui.Sayaka.Models;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// 摘み取り情報を格納する使い捨てクラス
    /// </summary>
    [Serializable]
    internal class SerializableScheduler
    {
        #region フィールド
        
        /// <summary>
        /// 計算した時間
        /// </summary>
        internal DateTime TimeStamp;

        /// <summary>
        /// さやかのバージョン
        /// </summary>
        internal string Version;

        /// <summary>
        /// スケジューリング方向
        /// </summary>
        internal ScheduleDirection ScheduleDirection;

        /// <summary>
        /// スケジュール基準
        /// </summary>
        internal LimitPattern ScheduleLimit;

        /// <summary>
        /// 異設備再スケ許可指定
        /// </summary>
        internal AlternativeMethod AlternativeSchedulePattern;

        /// <summary>
        /// 計算開始日時
        /// </summary>
        internal DateTime Start;

        /// <summary>
        /// 計算終了日時
        /// </summary>
        internal DateTime Finish;

        /// <summary>
        /// 分解能
        /// </summary>
        internal TimeSpan TimeUnit;

        /// <summary>
        /// 現在日時
        /// </summary>
        internal DateTime TimeNow;

        /// <summary>
        /// OS Start Date/Time of equalize duration
        /// </summary>
        internal DateTime? EqualizeStart;

        /// <summary>
        /// OS Finish Date/Time of equalize duration
        /// </summary>
        internal DateTime? EqualizeFinish;

        /// <summary>
        /// セキュアモードを利用するか
        /// </summary>
        internal bool Secure;

        /// <summary>
        /// シリアル化された作業
        /// </summary>
        internal List<SerializableActivity> SerializableActivities;

        /// <summary>
        /// シリアル化された制約
        /// </summary>
        internal List<SerializableConstraint> SerializableConstraints;

        /// <summary>
        /// シリアル化された資源
        /// </summary>
        internal List<SerializableResource> SerializableResources;

        /// <summary>
        /// シリアル化された作業の資源要求
        /// </summary>
        internal List<SerializableActivityRequirement> SerializableActivityRequirements;

        /// <summary>
        /// シリアル化された制約の資源要求
        /// </summary>
        internal List<SerializableConstraintRequirement> SerializableConstraintRequirements;

        /// <summary>
        /// シリアル化されたカレンダ
        /// </summary>
        internal List<SerializableCalendar> SerializableCalendars;

        /// <summary>
        /// シリアル化されたスキル
        /// </summary>
        internal List<SerializableSkill> SerializableSkills;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// シリアライズ可能にするためのデフォルトコンストラクタ
        /// </summary>
        internal SerializableScheduler()
        {

        }
        
        /// <summary>
        /// シリアル化されたさやかの初期化
        /// </summary>
        /// <param name="scheduleDirection">スケジュール方向</param>
        /// <param name="limitPattern">スケジュール基準</param>
        /// <param name="alternativeSchedulePattern">異設備再スケ許可指定</param>
        /// <param name="start">スケジュール開始日時</param>
        /// <param name="finish">スケジュール終了日時</param>
        /// <param name="timeUnit">分解能</param>
        /// <param name="timeNow">現在日時</param>
        /// <param name="equalizeStart">TLO同間隔開始</param>
        /// <param name="equalizeFinish">TLO同間隔終了</param>
        /// <param name="secure">セキュアモードを指定します</param>
        internal SerializableScheduler(ScheduleDirection scheduleDirection, LimitPattern limitPattern, AlternativeMethod alternativeSchedulePattern,DateTime start,DateTime finish,TimeSpan timeUnit,DateTime timeNow, DateTime? equalizeStart, DateTime? equalizeFinish, bool secure)
        {
            // Local wall-clock time at capture, not the scheduling TimeNow passed in.
            TimeStamp = DateTime.Now;
            // Records the name and version of the assembly that wrote the snapshot, so it can be
            // matched to the binary that reads it back.
            AssemblyName an = Assembly.GetExecutingAssembly().GetName();
            Version = an.Name + " " + an.Version.ToString();
            ScheduleDirection = scheduleDirection;
            ScheduleLimit = limitPattern;
            AlternativeSchedulePattern = alternativeSchedulePattern;
            Start = start;
            Finish = finish;
            TimeUnit = timeUnit;
            TimeNow = timeNow;
            // Null here means no equalize range was given to Run.
            EqualizeStart = equalizeStart;
            EqualizeFinish = equalizeFinish;
            Secure = secure;
        }
        #endregion
    }
}
