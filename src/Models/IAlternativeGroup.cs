namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// IRequirementのTagプロパティオブジェクト要素になるオブジェクトのインターフェイスです。
    /// </summary>
    public interface IAlternativeGroup
    {
        /// <summary>
        /// グループの種類を取得します。
        /// </summary>
        AlternativeGroupType Type { get; }

        /// <summary>
        /// 連鎖した代替グループの場合の親の代替グループを取得します。
        /// </summary>
        IAlternativeGroup Parent { get;}
    }
}
