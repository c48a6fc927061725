/*
 * Signals that an activity was asked to join a fixed-interval group with a different id, and
 * carries that activity.
 */
using System;

namespace ZalriTra.Kamui.Sayaka
{
    [Serializable]
    internal class FixedIntervalInnerException : Exception
    {
        internal ActivityChain FixedIntervalActivity { get; private set; }

        internal FixedIntervalInnerException(ActivityChain fixedIntervalActivity)
        {
            this.FixedIntervalActivity = fixedIntervalActivity;
        }
    }
}
