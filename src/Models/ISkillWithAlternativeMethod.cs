/*
 * Extends ISkill with an AlternativeMethod value that each skill carries for itself.
 */
namespace ZalriTra.Kamui.Sayaka.Models
{
    public interface ISkillWithAlternativeMethod : ISkill
    {
        /// <summary>
        /// 広域スケジューリングパターンを取得します
        /// </summary>
        AlternativeMethod AlternativeMethod { get; }
    }
}
