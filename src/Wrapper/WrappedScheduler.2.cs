/*
 * Concrete wrapper whose inner scheduler is a plain Scheduler from the factory, created once per
 * wrapper instance.
 */
namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    public class WrappedScheduler : AbstractWrappedSayaka
    {
        /// <summary>
        /// ラッパークラスが利用する正式なスケジューラ
        /// </summary>
        protected override IScheduler RawScheduler
        {
            get
            {
                // The field calls CreateScheduler with the default isWrapped of false, so a
                // wrapper never wraps another wrapper.
                return this.rawScheduler;
            }
        }

        /// <summary>
        /// ラッパークラスが利用するスケジューラ
        /// </summary>
        private IScheduler rawScheduler = new SchedulerFactory().CreateScheduler();
    }
}
