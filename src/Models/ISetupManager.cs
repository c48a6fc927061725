/*
 * Lets the host supply set-up work for a preceding activity, a following activity and a resource.
 * The scheduler receives the implementation through SetSetupManager.
 */
namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// プロダクト毎に動的に生成されるセットアップアクティビティに対して
    /// 配置や設定を行うクラスが実装するインターフェイス
    /// </summary>
    public interface ISetupManager
    {
        ISetupActivity GetSetup(IActivity precedor, IActivity successor, IResource resource);
    }
}
