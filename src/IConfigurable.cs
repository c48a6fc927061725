using Microsoft.Extensions.Configuration;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// スケジューラに構成情報を登録する機能を付与します。
    /// </summary>
    public interface IConfigurable
    {
        /// <summary>
        /// 初期化設定の値を設定します。
        /// </summary>
        IConfiguration Configuration { set; }
    }
}
