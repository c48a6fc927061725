namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// アクティビティが必要とする資源のインターフェイスです。
    /// </summary>
    public interface IActivityRequirement : IRequirement
    {
        /// <summary>
        /// アクティビティへの参照を取得します。
        /// </summary>
        IActivity Activity { get; }
    }
}
