namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// コンストレイントの暫定結果を表します。
    /// </summary>
    public interface IConstraintResult
    {
        /// <summary>
        /// ステータスを取得します。
        /// </summary>
        ConstraintStatus Status { get; }
    }
}
