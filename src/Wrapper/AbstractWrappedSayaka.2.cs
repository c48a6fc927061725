/*
 * Stands in for a scheduler and hands the work to the one a subclass supplies through
 * RawScheduler. The setters only keep references, and nothing reaches the inner scheduler until
 * Run. Run copies every stored input across in one pass and then delegates the call. When the
 * LogSave setting is on, Run first converts the inputs into a graph of serializable objects and
 * writes it with BinaryFormatter to the configured file. The result getters forward to the inner
 * scheduler, so they report on its most recent Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using ZalriTra.Kamui.Sayaka.Properties;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// さやか指定クラスのラッパークラスの抽象クラス
    /// </summary>
    public abstract class AbstractWrappedSayaka:IScheduler
    {
        #region プロパティ

        /// <summary>
        /// 作業情報
        /// </summary>
        private IEnumerable<IActivity> InnerActivities;

        /// <summary>
        /// 制約情報
        /// </summary>
        private IEnumerable<IConstraint> InnerConstraints;

        /// <summary>
        /// 資源情報
        /// </summary>
        private IEnumerable<IResource> InnerResources;

        /// <summary>
        /// 作業の資源要求情報
        /// </summary>
        private IEnumerable<IActivityRequirement> InnerActivityRequirements;

        /// <summary>
        /// 制約の資源要求情報
        /// </summary>
        private IEnumerable<IConstraintRequirement> InnerConstraintRequirements;

        /// <summary>
        /// カレンダ情報
        /// </summary>
        private IEnumerable<ICalendar> InnerCalendars;

        /// <summary>
        /// スキル情報
        /// </summary>
        private IEnumerable<ISkill> InnerSkills;

        /// <summary>
        /// 段取作業情報
        /// </summary>
        private ISetupManager SetupManager;

        /// <summary>
        /// ライセンスキー
        /// </summary>
        private string LicenseKey;

        /// <summary>
        /// プロテクトキー
        /// </summary>
        private string ProtectKey;

        /// <summary>
        /// ラッパークラスが利用する正式なスケジューラ
        /// </summary>
        protected abstract IScheduler RawScheduler { get; }
        #endregion
        #region メソッド

        /// <summary>
        /// 作業情報の設定
        /// </summary>
        /// <param name="activities">作業情報</param>
        public void SetActivities(IEnumerable<IActivity> activities)
        {
            // Only the reference is kept; null is accepted. The sequence is not read here but
            // later in Run, by the snapshot when logging is on, and it is then passed to the inner
            // scheduler.
            this.InnerActivities = activities;
        }

        /// <summary>
        /// 制約情報の設定
        /// </summary>
        /// <param name="constraints">制約情報</param>
        public void SetConstraints(IEnumerable<IConstraint> constraints)
        {
            this.InnerConstraints = constraints;
        }

        /// <summary>
        /// 資源情報の設定
        /// </summary>
        /// <param name="resources">資源情報</param>
        public void SetResources(IEnumerable<IResource> resources)
        {
            this.InnerResources = resources;
        }

        /// <summary>
        /// 作業の資源要求情報の設定
        /// </summary>
        /// <param name="requirements">作業の資源要求情報</param>
        public void SetActivityRequirements(IEnumerable<IActivityRequirement> requirements)
        {
            this.InnerActivityRequirements = requirements;
        }

        /// <summary>
        /// 制約の資源要求情報の設定
        /// </summary>
        /// <param name="requirements">制約の資源要求情報</param>
        public void SetConstraintRequirements(IEnumerable<IConstraintRequirement> requirements)
        {
            this.InnerConstraintRequirements = requirements;
        }

        /// <summary>
        /// カレンダ情報の設定
        /// </summary>
        /// <param name="calendars">カレンダ情報</param>
        public void SetCalendars(IEnumerable<ICalendar> calendars)
        {
            this.InnerCalendars = calendars;
        }

        /// <summary>
        /// スキル情報の設定
        /// </summary>
        /// <param name="skills">スキル情報</param>
        public void SetSkills(IEnumerable<ISkill> skills)
        {
            this.InnerSkills = skills;
        }

        /// <summary>
        /// ライセンスキーの設定
        /// </summary>
        /// <param name="licenseKey">ライセンスキー</param>
        /// <param name="protectKey">プロテクトキー</param>
        public void SetLicenseKeys(string licenseKey, string protectKey)
        {
            // Both keys are forwarded to the inner scheduler in Run but are not part of the
            // snapshot written by Intercept.
            this.LicenseKey = licenseKey;
            this.ProtectKey = protectKey;
        }

        /// <summary>
        /// 段取作業情報の設定
        /// </summary>
        /// <param name="setupManager">段取作業情報</param>
        public void SetSetupManager(ISetupManager setupManager)
        {
            // Like the keys, the setup manager is passed to the inner scheduler but is not
            // included in the logged snapshot.
            this.SetupManager = setupManager;
        }

        /// <summary>
        /// スケジューリングの実行
        /// </summary>
        /// <param name="schDirection">スケジュール方向</param>
        /// <param name="schLimit">スケジュール基準</param>
        /// <param name="alternativeSchPattern">異設備再スケ許可指定</param>
        /// <param name="start">スケジュール開始日時</param>
        /// <param name="finish">スケジュール終了日時</param>
        /// <param name="timeUnit">分解能</param>
        /// <param name="timeNow">現在日時</param>
        /// <param name="comparison">FPP値を更新するメソッド</param>
        /// <param name="equalizeStart">TLO同間隔開始</param>
        /// <param name="equalizeFinish">TLO同間隔終了</param>
        /// <param name="secure">セキュアモードを指定します</param>
        /// <param name="stretchDelay">リトライ間隔を 10 秒から O(N^2) で伸ばした時間を待つ</param>
        /// <returns>処理結果</returns>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.SayakaException">
        /// <para>計算に失敗しました。対象の作業ID:{IActivityのKey}({IActivityのCode})</para>
        /// <para>コンパイラに指定されたオプションに異常があります。</para>
        /// <para>ActivityProfileオブジェクトの作成に失敗しました。</para>
        /// <para>資源消費プロファイルに不備があります。業務開始時間に作業が存在しています。作業コード：{作業コード}</para>
        /// <para>作業Key･Activity.Key:{作業Keyの値}</para>
        /// <para>ライセンスキーの認証に失敗しました。</para>
        /// <para>調整対象作業のスケジュール方向が分割点指定作業の方向と一致しません。</para>
        /// <para>分割点指定作業("{作業ID}")が範囲外です。範囲は{範囲Start}～{範囲End}(作業間隔)です。</para>
        /// <para>指定された設定ファイルが見つかりません。</para>
        /// <para>指定された設定ファイルが異常です。</para>
        /// <para>指定された設定ファイルの形式が異常です。</para>
        /// <para>動的LICENSEが無効です。</para>
        /// </exception>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.SayakaArgumentException">
        /// 指定した計算パターンにスケジュール方向が対応していません。
        /// </exception>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.SayakaFormatException">
        /// <para>資源消費プロファイルに不備があります。資源利用間隔に最大量と最小量の差よりも大きい定数量（ConstantValue）が存在します。{資源使用間隔チェックメッセージ}</para>
        /// </exception>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.SayakaOutOfMemoryException">
        /// 計算中にメモリが不足しました。
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// 計算中にメモリが不足しました。
        /// </exception>
        public ResultCode Run(ScheduleDirection schDirection, LimitPattern schLimit, AlternativeMethod alternativeSchPattern, DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow, Comparison<IActivityPrioritization> comparison, DateTime? equalizeStart = null, DateTime? equalizeFinish = null, bool secure = false, bool stretchDelay = true)
        {
            // When LogSave is false no file is touched, and Run only forwards inputs and the call.
            if (Settings.Default.LogSave)
            {
                // The snapshot is written before scheduling, so it records the inputs even if the
                // run later throws. An IO or serialization failure here propagates and the
                // scheduler never runs. comparison and stretchDelay are not passed in, so they are
                // absent from the log.
                Intercept(schDirection, schLimit, alternativeSchPattern, start, finish, timeUnit, timeNow, equalizeStart, equalizeFinish, secure);
            }

            // Every stored input, including any never set and so still null, is handed over on
            // each Run. A value set once on the wrapper is therefore resent for every later run.
            RawScheduler.SetActivities(InnerActivities);
            RawScheduler.SetActivityRequirements(InnerActivityRequirements);
            RawScheduler.SetCalendars(InnerCalendars);
            RawScheduler.SetConstraintRequirements(InnerConstraintRequirements);
            RawScheduler.SetConstraints(InnerConstraints);
            RawScheduler.SetResources(InnerResources);
            RawScheduler.SetSkills(InnerSkills);
            RawScheduler.SetLicenseKeys(LicenseKey, ProtectKey);
            RawScheduler.SetSetupManager(SetupManager);

            // All arguments, including defaults of the optional ones, are forwarded unchanged, and
            // the inner result code is returned as is.
            return RawScheduler.Run(schDirection, schLimit, alternativeSchPattern, start, finish, timeUnit, timeNow, comparison, equalizeStart, equalizeFinish, secure, stretchDelay);
        }

        /// <summary>
        /// さやかの情報を摘み取る
        /// </summary>
        /// <param name="scheduleDirection">スケジュール方向</param>
        /// <param name="limitPattern">スケジュール基準</param>
        /// <param name="alternativeSchPattern">異設備再スケ許可指定</param>
        /// <param name="start">スケジュール開始日時</param>
        /// <param name="finish">スケジュール終了日時</param>
        /// <param name="timeUnit">分解能</param>
        /// <param name="timeNow">現在日時</param>
        /// <param name="equalizeStart">TLO同間隔開始</param>
        /// <param name="equalizeFinish">TLO同間隔終了</param> 
        /// <param name="secure">セキュアモードを指定します</param>
        private void Intercept(ScheduleDirection scheduleDirection, LimitPattern limitPattern, AlternativeMethod alternativeSchPattern, DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow, DateTime? equalizeStart, DateTime? equalizeFinish, bool secure)
        {
            // The path comes from settings. FileMode.Create below creates or truncates the file,
            // so each logged run replaces the previous snapshot.
            string fileName = Settings.Default.FileName;

            var serializableScheduler = CreateSerializableScheduler(scheduleDirection, limitPattern, alternativeSchPattern, start, finish, timeUnit, timeNow, equalizeStart, equalizeFinish, secure);

            BinaryFormatter binaryFormatter = new BinaryFormatter();

            // FileShare.None keeps other handles off the file while it is written. The using block
            // closes it even if Serialize throws.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // BinaryFormatter writes the whole object graph and keeps shared references. A
                // calendar used by several resources is stored once and stays shared after
                // deserialization.
                binaryFormatter.Serialize(fileStream, serializableScheduler);
            }
        }

        /// <summary>
        /// 摘み取り用の引数を作る
        /// </summary>
        /// <param name="scheduleDirection">スケジュール方向</param>
        /// <param name="limitPattern">スケジュール基準</param>
        /// <param name="alternativeSchPattern">異設備再スケ許可指定</param>
        /// <param name="start">スケジュール開始日時</param>
        /// <param name="finish">スケジュール終了日時</param>
        /// <param name="timeUnit">分解能</param>
        /// <param name="timeNow">現在日時</param>
        /// <param name="equalizeStart">TLO同間隔開始</param>
        /// <param name="equalizeFinish">TLO同間隔終了</param>
        /// <param name="secure">セキュアモードを指定します</param>
        /// <returns>摘み取り用の引数</returns>
        private SerializableScheduler CreateSerializableScheduler(ScheduleDirection scheduleDirection, LimitPattern limitPattern, AlternativeMethod alternativeSchPattern, DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow, DateTime? equalizeStart, DateTime? equalizeFinish, bool secure)
        {
            // The header records the run parameters, and the lists below are filled in dependency
            // order: calendars, resources, activities, activity requirements, constraints,
            // constraint requirements, skills. Each later step looks up objects converted by an
            // earlier one, so reordering the steps would leave those links null.
            SerializableScheduler serialized = new SerializableScheduler(scheduleDirection, limitPattern, alternativeSchPattern, start, finish, timeUnit, timeNow, equalizeStart, equalizeFinish, secure);

            // Keyed by the source object so later entities can find the converted calendar they
            // reference. A calendar listed twice (by its Equals) makes Add throw
            // ArgumentException.
            var calendars = new Dictionary<ICalendar, SerializableCalendar>();

            // A null input sequence yields an empty list in the snapshot rather than null.
            if (InnerCalendars != null)
            {
                foreach (var calendar in InnerCalendars)
                {
                    var serializableCalendar = new SerializableCalendar(calendar);
                    calendars.Add(calendar, serializableCalendar);
                }
            }
            serialized.SerializableCalendars = calendars.Values.ToList();

            // Resources are converted before anything that refers to them: activity requirements,
            // constraint requirements and skills.
            var resources = new Dictionary<IResource, SerializableResource>();

            if (InnerResources != null)
            {
                foreach (var resource in InnerResources)
                {
                    SerializableCalendar calendar = null;
                    if (resource.Calendar != null)
                    {
                        // TryGetValue leaves calendar null when the resource points at a calendar
                        // not passed to SetCalendars. Such a link is recorded as absent rather
                        // than converted on the spot.
                        calendars.TryGetValue(resource.Calendar, out calendar);
                    }
                    SerializableResource serializableResource = new SerializableResource(resource, calendar);
                    resources.Add(resource, serializableResource);
                }
            }
            serialized.SerializableResources = resources.Values.ToList();

            // Activities are keyed too, since activity requirements and constraints link to them.
            var acts = new Dictionary<IActivity, SerializableActivity>();

            if (InnerActivities != null)
            {
                foreach (var act in InnerActivities)
                {
                    SerializableCalendar startCalendar = null;
                    if (act.StartLimit != null)
                    {
                        // StartLimit is also a calendar and resolves through the same dictionary,
                        // so it shares the instance used elsewhere in the graph.
                        calendars.TryGetValue(act.StartLimit, out startCalendar);
                    }

                    SerializableCalendar calendar = null;
                    if (act.Calendar != null)
                    {
                        calendars.TryGetValue(act.Calendar, out calendar);
                    }

                    SerializableActivity serializableActivity = new SerializableActivity(act, startCalendar, calendar);
                    // The same activity passed twice makes Add throw ArgumentException.
                    acts.Add(act, serializableActivity);
                }
            }
            serialized.SerializableActivities = acts.Values.ToList();

            // Nothing later refers to requirements, so a plain list is enough and repeated entries
            // are all kept.
            var activityRequirements = new List<SerializableActivityRequirement>();

            if (InnerActivityRequirements != null)
            {
                foreach (var actReq in InnerActivityRequirements)
                {
                    SerializableActivity activity = null;
                    if (actReq.Activity != null)
                    {
                        // Example: a requirement whose Activity was not passed to SetActivities
                        // gets a null activity link, but is still recorded with its own quantity,
                        // lead and other values.
                        acts.TryGetValue(actReq.Activity, out activity);
                    }

                    SerializableResource resource  = null;
                    if (actReq.Resource != null)
                    {
                        resources.TryGetValue(actReq.Resource, out resource);
                    }

                    SerializableActivityRequirement serializableActivityRequirement = new SerializableActivityRequirement(actReq, activity, resource);
                    activityRequirements.Add(serializableActivityRequirement);
                }
            }
            serialized.SerializableActivityRequirements = activityRequirements;

            // Constraints are keyed because constraint requirements point back at them.
            var constraints = new Dictionary<IConstraint, SerializableConstraint>();

            if (InnerConstraints != null)
            {
                foreach (var constraint in InnerConstraints)
                {
                    SerializableActivity precedingActivity = null;
                    if (constraint.PrecedingActivity != null)
                    {
                        acts.TryGetValue(constraint.PrecedingActivity, out precedingActivity);
                    }

                    SerializableActivity succeedingActivity = null;
                    if (constraint.SucceedingActivity != null)
                    {
                        acts.TryGetValue(constraint.SucceedingActivity, out succeedingActivity);
                    }

                    SerializableCalendar calendar = null;
                    if (constraint.Calendar != null)
                    {
                        calendars.TryGetValue(constraint.Calendar, out calendar);
                    }

                    SerializableConstraint serializableConstraint = new SerializableConstraint(constraint, precedingActivity, succeedingActivity, calendar);
                    constraints.Add(constraint, serializableConstraint);
                }
            }
            serialized.SerializableConstraints = constraints.Values.ToList();

            var constRequirements = new List<SerializableConstraintRequirement>();

            if (InnerConstraintRequirements != null)
            {
                foreach (var conReq in InnerConstraintRequirements)
                {
                    SerializableConstraint constraint = null;
                    if (conReq.Constraint != null)
                    {
                        // This lookup is why constraints must be converted before their
                        // requirements.
                        constraints.TryGetValue(conReq.Constraint, out constraint);
                    }

                    SerializableResource resource = null;
                    if (conReq.Resource != null)
                    {
                        resources.TryGetValue(conReq.Resource, out resource);
                    }

                    SerializableConstraintRequirement serializableConstraintRequirement = new SerializableConstraintRequirement(conReq, constraint, resource);
                    constRequirements.Add(serializableConstraintRequirement);
                }
            }
            serialized.SerializableConstraintRequirements = constRequirements;


            // Skills come last because they only reference resources.
            var skills = new List<SerializableSkill>();

            if (InnerSkills != null)
            {
                foreach (var skill in InnerSkills)
                {
                    SerializableResource equivalentResource = null;
                    if (skill.EquivalentResource != null)
                    {
                        resources.TryGetValue(skill.EquivalentResource, out equivalentResource);
                    }

                    var alternatives = new List<SerializableAlternativeResource>();
                    if (skill.Alternatives != null)
                    {
                        // Each alternative's resource is looked up in the same dictionary. An
                        // alternative whose resource was not among those set keeps its priority
                        // and ratios with a null resource.
                        foreach (var alt in skill.Alternatives)
                        {
                            SerializableResource resource = null;
                            if (alt.Resource != null)
                            {
                                resources.TryGetValue(alt.Resource, out resource);
                            }
                            alternatives.Add(new SerializableAlternativeResource(alt, resource));
                        }
                    }

                    // A skill with null Alternatives gets an empty list here, not null.
                    skills.Add(new SerializableSkill(skill, equivalentResource,alternatives));
                }
            }
            serialized.SerializableSkills = skills;
            return serialized;
        }

        /// <summary>
        /// 段取作業情報の取得
        /// </summary>
        /// <returns>段取作業情報</returns>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotInitializedException">スケジュール前の処理のため、取得出来ません。</exception>
        public IEnumerable<IWCSActivity> GetSetupActivities()
        {
            // Forwards to the inner scheduler; by its documented exceptions the result is only
            // available after Run.
            return RawScheduler.GetSetupActivities();
        }

        /// <summary>
        /// 作業の資源要求情報の取得
        /// </summary>
        /// <returns>作業の資源要求情報</returns>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotInitializedException">スケジュール前の処理のため、取得出来ません。</exception>
        public IEnumerable<IActivityRequirement> GetSetupActivityRequirements()
        {
            return RawScheduler.GetSetupActivityRequirements();
        }

        /// <summary>
        /// 資源オーバー作業の評価値の総和の取得
        /// </summary>
        /// <returns>資源オーバー作業の評価値の総和</returns>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotInitializedException">フラグがOvldCostの計算処理前の処理のため、取得出来ません。</exception>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotAvailableException">OvldCostの値が取得出来ません。</exception> 
        /// <exception cref="System.OverflowException">{PropertyName}の数値が、コンピュータで許容できる範囲を超えています。</exception>
        public decimal GetTotalOverloadCost()
        {
            // This and the following getters forward directly; the wrapper keeps no copy, so each
            // value comes from the inner scheduler's last Run.
            return RawScheduler.GetTotalOverloadCost();
        }

        /// <summary>
        /// 最大オーバー量の値の取得
        /// </summary>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotInitializedException">フラグが最大オーバー量計算処理前の処理のため、取得出来ません。</exception>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotAvailableException">最大オーバー量の値が取得出来ません。</exception> 
        /// <exception cref="System.OverflowException">{PropertyName}の数値が、コンピュータで許容できる範囲を超えています。</exception>
        public decimal GetMaxOverloadCost()
        {
            return RawScheduler.GetMaxOverloadCost();
        }

        /// <summary>
        /// 総負荷の値の取得
        /// </summary>
        /// <returns>総負荷</returns>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotInitializedException">総負荷計算処理前の処理のため、取得出来ません。</exception>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotAvailableException">総負荷の値が取得出来ません。</exception>
        /// <exception cref="System.OverflowException">{PropertyName}の数値が、コンピュータで許容できる範囲を超えています。</exception>
        public decimal GetTotalLoadCost()
        {
            return RawScheduler.GetTotalLoadCost();
        }

        /// <summary>
        /// 未計画作業の総量の値の取得
        /// </summary>
        /// <returns>未計画作業の総量</returns>
        /// <exception cref="ZalriTra.Kamui.Sayaka.Exceptions.NotAvailableException">未計画作業の総量の値が取得出来ません。</exception>
        /// <exception cref="System.OverflowException">{PropertyName}の数値が、コンピュータで許容できる範囲を超えています。</exception>
        public decimal GetTotalRemainingCost()
        {
            return RawScheduler.GetTotalRemainingCost();
        }
        #endregion
    }
}
