/*
 * Wraps one ConstraintStatus value as an immutable IConstraintResult, with a readable ToString.
 */
namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// コンストレイント結果
    /// </summary>
    internal class ConstraintResult : IConstraintResult
    {
        /// <summary>
        /// コンストレイント結果ステータス情報
        /// </summary>
        public ConstraintStatus Status { get; }

        /// <summary>
        /// The status is fixed at construction.
        /// </summary>
        internal ConstraintResult(ConstraintStatus status)
        {
            this.Status = status;
        }

        public override string ToString()
        {
            return string.Format("コンストレイントステータス：{0}", Status);
        }
    }
}
