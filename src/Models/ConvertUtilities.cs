/*
 * Maps the application's enums (limit pattern, alternative method, schedule direction, resource
 * kind) to the engine's enums before scheduling. Each method is a pure switch or if chain. Values
 * not listed fall back to a fixed default, so new enum members map to that default until a case is
 * added.
 */
namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 型お変換メソッドクラス
    /// </summary>
    static class ConvertUtilities
    {
        /// <summary>
        /// 制約型を変換
        /// 制約種別と工程進行方向から、スケジューラが使用する制約型に変換する。
        /// </summary>
        /// <param name="schLimit">制約種別</param>
        /// <param name="direction">工程進行方向</param>
        /// <returns>制約種別変換結果</returns>
        internal static LimitType ConvertLimitType(LimitPattern schLimit, ZalriTra.Kamui.Direction direction)
        {
            // Default for every pattern not matched below.
            LimitType limitType = LimitType.ResourceLimitLogicStrict;

            //時間枠超過の場合は時間枠超過の制約型とする
            if (schLimit == LimitPattern.TimeLimitOverloadInitial || schLimit == LimitPattern.TimeLimitOverloadMinimum)
            {
                limitType = LimitType.TimeLimitOverload;
            }

            // Plain strict and loose patterns map straight across, whatever the direction.
            if (schLimit == LimitPattern.ResourceLimitLogicStrict)
            {
                limitType = LimitType.ResourceLimitLogicStrict;
            }
            else if (schLimit == LimitPattern.ResourceLimitLogicLoose)
            {
                limitType = LimitType.ResourceLimitLogicLoose;
            }

            else if (schLimit == LimitPattern.ResourceLimitBackwardLogicStrict)
            {
                // Backward-strict gives strict for a backward direction and loose for forward; for
                // example ResourceLimitBackwardLogicStrict with Forward returns
                // ResourceLimitLogicLoose, and any other direction gives strict.
                if (direction == ZalriTra.Kamui.Direction.Backward)
                {
                    limitType = LimitType.ResourceLimitLogicStrict;
                }
                else if (direction == ZalriTra.Kamui.Direction.Forward)
                {
                    limitType = LimitType.ResourceLimitLogicLoose;
                }
                else
                {
                    limitType = LimitType.ResourceLimitLogicStrict;
                }
            }
            else if (schLimit == LimitPattern.ResourceLimitForwardLogicStrict)
            {
                // Forward-strict mirrors the backward case: strict for forward, loose for
                // backward, strict otherwise.
                if (direction == ZalriTra.Kamui.Direction.Forward)
                {
                    limitType = LimitType.ResourceLimitLogicStrict;
                }
                else if (direction == ZalriTra.Kamui.Direction.Backward)
                {
                    limitType = LimitType.ResourceLimitLogicLoose;
                }
                else
                {
                    limitType = LimitType.ResourceLimitLogicStrict;
                }
            }

            return limitType;
        }

        /// <summary>
        /// 超過求解方法変換
        /// 時間枠最小超過の場合は前方、それ以外は後方とする。
        /// </summary>
        /// <param name="limitPattern">制約パターン</param>
        /// <returns>超過求解方法</returns>
        internal static OverloadPlacement ConvertOverloadPlacement(LimitPattern limitPattern)
        {
            // Only minimum time-limit overload gives Forward; every other pattern, including
            // non-overload ones, gives Backward.
            OverloadPlacement overloadPlacement = OverloadPlacement.Backward;

            if (limitPattern == LimitPattern.TimeLimitOverloadMinimum)
            {
                overloadPlacement = OverloadPlacement.Forward;
            }

            return overloadPlacement;
        }

        /// <summary>
        /// 代替方法変換
        /// </summary>
        /// <param name="alternativeSchPattern">代替方法</param>
        /// <returns>代替方法変換結果</returns>
        internal static AlternativePattern ConvertSchedulePattern(AlternativeMethod alternativeSchPattern)
        {
            // Both "no alternative" and "delay" map to Delay, as does any value not listed.
            switch (alternativeSchPattern)
            {
                //代替をしない
                case AlternativeMethod.NonAlternativeSchedule:
                    return AlternativePattern.Delay;
                //遅らせた日から可用資源の組合せを探す
                case AlternativeMethod.DelaySchedule:
                    return AlternativePattern.Delay;
                //工程進行方向基準で代替資源を探す
                case AlternativeMethod.AlternativeSchedule:
                    return AlternativePattern.Alternative;
                //前方/絶対代替・後方/絶対遅れを適用
                case AlternativeMethod.AlternativeDelaySchedule:
                    // The combined methods map to the engine's pattern that applies a different
                    // rule per direction.
                    return AlternativePattern.ForwardAlternativeBackwardDelay;
                //後方/絶対代替・前方/絶対遅れを適用
                case AlternativeMethod.DelayAlternativeSchedule:
                    return AlternativePattern.BackwardAlternativeForwardDelay;
                default:
                    return AlternativePattern.Delay;
            }
        }

        /// <summary>
        /// 工程進行方向変換
        /// </summary>
        /// <param name="scheduleDirection">スケジュール方向</param>
        /// <returns>工程進行方向変換結果</returns>
        internal static Direction ConvertScheduleDirection(ScheduleDirection scheduleDirection)
        {
            // The two activity-direction settings map to Both, leaving direction to each activity.
            switch (scheduleDirection)
            {
                //工程方向指定を行わない
                case ScheduleDirection.ActivityDirectionCut:
                    return Direction.Both;
                case ScheduleDirection.ActivityDirectionForward:
                    return Direction.Both;
                //後方
                case ScheduleDirection.Backward:
                    return Direction.Backward;
                //ボトルネック後方
                case ScheduleDirection.BottleneckBackward:
                    return Direction.Backward;
                //ボトルネック前方
                case ScheduleDirection.BottleneckForward:
                    return Direction.Forward;
                //前方
                case ScheduleDirection.Forward:
                    return Direction.Forward;
                default:
                    // Unlisted values schedule in both directions.
                    return Direction.Both;
            }
        }

        /// <summary>
        ///  資源種別変換
        /// </summary>
        internal static ResourceType ConvertResType(ResType resType)
        {
            // Names map one to one; any unlisted kind falls back to Recurring.
            switch (resType)
            {
                //消費資源
                case ResType.Consumable:
                    return ResourceType.Consumable;
                //平準化スキル
                case ResType.EqualizedSkill:
                    return ResourceType.EqualizedSkill;
                //再利用資源
                case ResType.Recurring:
                    return ResourceType.Recurring;
                //スキル
                case ResType.Skill:
                    return ResourceType.Skill;
                //作業内容
                case ResType.WorkContents:
                    return ResourceType.WorkContents;
                default:
                    return ResourceType.Recurring;
            }
        }
    }
}
