/*
 * Exposes an internal Requirement as an IRequirement, paired with a resource supplied from
 * outside. Every member except Resource is read through from the wrapped requirement on each
 * access, so later changes to it show through.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
	using ZalriTra.Kamui.Sayaka;

	internal class ScheduledRequirement : IRequirement
    {
        private Requirement KamuiRequirement { get; set; }

        public IResource Resource { get; private set; }

        public RequirementProfile ProType
        {
            get
            {
                return KamuiRequirement.ProType;
            }
        }

        public decimal Quantity
        {
            get
            {
                return KamuiRequirement.Qty;
            }
        }

        public TimeSpan Lead
        {
            get
            {
                return KamuiRequirement.Leadr;
            }
        }

        public TimeSpan? Duration
        {
            get
            {
                return KamuiRequirement.Dur;
            }
        }

        public bool IsBreakable
        {
            get
            {
                // Only Breakability.Breakable reads as true; every other value reads as false.
                return KamuiRequirement.Breakability == Breakability.Breakable;
            }
        }

        public Object AlternateGroup
        {
            get
            {
                return KamuiRequirement.AlternativeGroup;
            }
        }

        internal ScheduledRequirement(Requirement kamuiRequirement, IResource resource)
        {
            this.KamuiRequirement = kamuiRequirement;
            // The resource comes from the caller, not from the requirement, so it can differ from
            // the wrapped one, as when a chain's BaseResource is passed in.
            this.Resource = resource;
        }
    }
}
