/*
 * Returns a new SayakaUtility as the IUtility on each call.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    public class UtilityFactory
    {
        public IUtility CreateUtility()
        {
            return new SayakaUtility();
        }
    }
}
