using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// プロダクト毎に動的に生成されるセットアップアクティビティのインターフェイスです
    /// </summary>
    public interface ISetupActivity
    {
        /// <summary>
        /// アクティビティ期間を取得します。
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// アクティビティ期間中にセットアップカレンダが設定されていない場合に使用するカレンダです。
        /// </summary>
        ICalendar Calendar { get; }

        /// <summary>
        /// 必要資源を取得します
        /// </summary>
        IEnumerable<IActivityRequirement> Requirements { get; }
    }
}
