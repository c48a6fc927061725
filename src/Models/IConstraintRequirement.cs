namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// コンストレイントが必要とする資源のインターフェイスです。
    /// </summary>
    public interface IConstraintRequirement : IRequirement
    {
        /// <summary>
        /// コンストレイントへの参照を取得します。
        /// </summary>
        IConstraint Constraint { get; }
    }
}
