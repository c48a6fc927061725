using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 資源のインターフェイスです。
    /// </summary>
    public interface IResource
    {
        /// <summary>
        /// 資源タイプを取得します。
        /// </summary>
        ResType ResType { get; }

        /// <summary>
        /// サービスを利用する毎にかかるコストを取得します。
        /// </summary>
        decimal Cost { get; }

        /// <summary>
        /// カレンダを取得します。
        /// </summary>
        ICalendar Calendar { get; }

        /// <summary>
        /// 可用リソース量を取得します。
        /// </summary>
        IEnumerable<IAvailability> Availabilities { get; }

        /// <summary>
        /// 分解不可能なアクティビティに対してオーバーロードとなったらエラー対象として目印を付けるようにする
        /// </summary>
        ResourceError ErrorCode { set; }
    }
}
