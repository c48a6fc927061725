namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 資源の種類を表します。
    /// </summary>
    public enum ResType
    {
        /// <summary>
        /// 繰り返し使用可能な資源
        /// </summary>
        Recurring,

        /// <summary>
        /// 消耗資源
        /// </summary>
        Consumable,

        /// <summary>
        /// スキル資源
        /// </summary>
        Skill,

        /// <summary>
        /// 作業内容資源
        /// </summary>
        WorkContents,

        /// <summary>
        /// 能力平準化対象のスキル資源
        /// </summary>
        EqualizedSkill,

        /// <summary>
        /// セットアップ設備
        /// </summary>
        SetupEquipment
    }
}
