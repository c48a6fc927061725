/*
 * Maps the public scheduling options onto the internal enums used by the scheduler. Each mapping
 * falls back to a fixed default for any value it does not list, including values cast from
 * undefined integers. Several inputs collapse onto the same output, so the result alone cannot
 * always tell which input was given.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    internal static class ConvertUtilities
    {
        #region 割当し型変換関連のStatic関数
        /// <summary>
        /// 割当限界から割当限界の種類へ変換する。
        /// </summary>
        /// <param name="schLimit">スケジュール実行条件（変換前）</param>
        /// <param name="direction">作業の方向</param>
        /// <returns>変換後の割当し限界</returns>
        internal static LimitType ConvertLimitType(LimitPattern schLimit, Direction direction)
        {
            // Backward is the starting value, so any pattern not matched below, and any direction
            // that is neither Forward nor Backward, ends up as Backward.
            var result = LimitType.Backward;
            if (schLimit == LimitPattern.TimeLimitOverloadInitial
                || schLimit == LimitPattern.TimeLimitOverloadMinimum)
            {
                result = LimitType.Overload;
            }
            else if (schLimit == LimitPattern.ResourceLimitLogicStrict)
            {
                result = LimitType.Backward;
            }
            else if (schLimit == LimitPattern.ResourceLimitLogicLoose)
            {
                result = LimitType.Forward;
            }
            else if (schLimit == LimitPattern.ResourceLimitBackwardLogicStrict)
            {
                // The backward-strict pattern keeps the activity direction: Backward gives
                // Backward, Forward gives Forward, and None gives Backward.
                if (direction == Direction.Backward)
                {
                    result = LimitType.Backward;
                }
                else if (direction == Direction.Forward)
                {
                    result = LimitType.Forward;
                }
                else // Forward or Backward でない場合
                {
                    result = LimitType.Backward;
                }
            }
            else if (schLimit == LimitPattern.ResourceLimitForwardLogicStrict)
            {
                // The forward-strict pattern swaps it: a Forward activity gets a Backward limit, a
                // Backward activity gets Forward, and None gives Backward.
                if (direction == Direction.Forward)
                {
                    result = LimitType.Backward;
                }
                else if (direction == Direction.Backward)
                {
                    result = LimitType.Forward;
                }
                else  // Forward or Backward でない場合
                {
                    result = LimitType.Backward;
                }
            }

            return result;
        }

        /// <summary>
        /// 割当限界をオーバーロード割当の種別へ変換する。
        /// </summary>
        /// <param name="limitPattern">割当限界</param>
        /// <returns>オーバーロード割当の種別</returns>
        internal static OverloadPlacement ConvertOverloadPlacement(LimitPattern limitPattern)
        {
            // Only TimeLimitOverloadMinimum gives ClosingDate; every other pattern, including
            // non-overload ones, gives Early.
            if (limitPattern == LimitPattern.TimeLimitOverloadMinimum)
            {
                return OverloadPlacement.ClosingDate;
            }

            return OverloadPlacement.Early;
        }

        /// <summary>
        /// 製造スケジュール方式から適用優先度に変換する
        /// </summary>
        /// <param name="alternativeSchPattern">製造スケジュール方式</param>
        /// <returns>変換後の適用優先度</returns>
        internal static AlternativePattern ConvertSchedulePattern(AlternativeMethod alternativeSchPattern)
        {
            switch (alternativeSchPattern)
            {
                // NonAlternativeSchedule, DelaySchedule and unlisted values all map to
                // AlternativeResourceFirst.
                case AlternativeMethod.NonAlternativeSchedule:
                    return AlternativePattern.AlternativeResourceFirst;
                case AlternativeMethod.DelaySchedule:
                    return AlternativePattern.AlternativeResourceFirst;
                case AlternativeMethod.AlternativeSchedule:
                    return AlternativePattern.SkillFirst;
                case AlternativeMethod.AlternativeDelaySchedule:
                    return AlternativePattern.SkillFirstDelay;
                case AlternativeMethod.DelayAlternativeSchedule:
                    return AlternativePattern.AlternativeResourceFirstDelay;
                default:
                    return AlternativePattern.AlternativeResourceFirst;
            }
        }

        /// <summary>
        /// カムイ作業方向に変換する
        /// </summary>
        /// <param name="scheduleDirection">スケジュール実行条件</param>
        /// <returns>変換後の作業方向</returns>
        internal static Direction ConvertScheduleDirection(ScheduleDirection scheduleDirection)
        {
            switch (scheduleDirection)
            {

                // Both activity-direction options map to None, and the bottleneck options map to
                // plain Forward or Backward.
                case ScheduleDirection.ActivityDirectionCut:
                    return Direction.None;
                case ScheduleDirection.ActivityDirectionForward:
                    return Direction.None;
                case ScheduleDirection.Backward:
                    return Direction.Backward;
                case ScheduleDirection.BottleneckBackward:
                    return Direction.Backward;
                case ScheduleDirection.BottleneckForward:
                    return Direction.Forward;
                case ScheduleDirection.Forward:
                    return Direction.Forward;
                default:
                    return Direction.None;
            }
        }

        /// <summary>
        /// カムイ資源種別に変換する
        /// </summary>
        /// <param name="resType">資源種別</param>
        /// <returns>変換後の資源種別</returns>
        internal static ResourceType ConvertResType(ResType resType)
        {
            // SetupEquipment has no case and falls to Recurring, so this mapping never yields
            // ResourceType.Setup.
            switch (resType)
            {
                case ResType.Consumable:
                    return ResourceType.Consumable;
                case ResType.EqualizedSkill:
                    return ResourceType.EqualizedSkill;
                case ResType.Recurring:
                    return ResourceType.Recurring;
                case ResType.Skill:
                    return ResourceType.Skill;
                case ResType.WorkContents:
                    return ResourceType.WorkContents;
                default:
                    return ResourceType.Recurring;
            }
        }
        #endregion
    }
}
