using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// スキルのインターフェイスです
    /// </summary>
    public interface ISkill
    {
        /// <summary>
        /// スキルに相当する資源を取得します。
        /// </summary>
        IResource EquivalentResource { get; }

        /// <summary>
        /// 個々のスキルに関わる代替資源一覧
        /// </summary>
        IEnumerable<IAlternativeResource> Alternatives { get; }
    }
}
