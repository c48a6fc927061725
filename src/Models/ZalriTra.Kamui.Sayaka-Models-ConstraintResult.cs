/*
 * Holds one constraint's computed status, set once in the constructor, and formats it as a
 * labelled line for display.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
	using ZalriTra.Kamui.Sayaka;

	internal class ConstraintResult : IConstraintResult
    {
        public ConstraintStatus Status { get; private set; }

        internal ConstraintResult(ConstraintStatus status)
        {
            this.Status = status;
        }

        public override string ToString()
        {
            return string.Format("コンストレイントステータス：{0}", this.Status);
        }
    }
}
