/*
 * Creates the public utility object for analysis and scheduling, returning a new SayakaUtility on
 * each call.
 */
namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 工程所要時間解析・スケジューリングオブジェクトを
    /// 生成するクラス
    /// </summary>
    public class UtilityFactory
    {
        /// <summary>
        /// 工程所要時間解析・スケジューリングオブジェクトを返却する
        /// </summary>
        /// <returns>工程所要時間解析・スケジューリングオブジェクト</returns>
        public IUtility CreateUtility()
        {
            // Each call returns a new instance; nothing is cached or shared.
            return new SayakaUtility();
        }
    }
}
