using System;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
    using static ConversionErrorCode;

    /// <summary>
    /// Conversion necessity of input data
    /// (Whether target resource exists or not)
    /// </summary>
    internal class ConvertStartRequirement
    {
        /// <summary>
        /// Conversion necessity of input data
        /// </summary>
        internal bool StartResCode;

        /// <summary>
        /// Conversion necessity of input data
        /// </summary>
        /// <param name="TUnit">Time unit</param>
        /// <param name="dataConvert">Input data converted from Reception Data</param>
        internal ConvErrCode ConvStartReq(TimeSpan TUnit, DataConvert dataConvert)
        {
            // Set when any restricted item names a resource that does not exist.
            var missing = false;
            //Conversion necessity check of start restricted activity
            //(Whether target resource exists or not)
            foreach (var frAct in dataConvert.ListFrActDt)
            {
                // Only items whose start limit is on and that name a restricting resource are
                // checked; an empty code means no start restriction need is made.
                if (frAct.StartLimit == StartLimit.LimitStart &&
                    frAct.StartLimitResCode != "")
                {
                    // This flag is reset for every restricted item.
                    StartResCode = false;
                    //Add error resource for start restricted resource
                    //(Output warning)
                    foreach (var frRes in dataConvert.ListFrResDt)
                    {
                        // Codes are compared by exact string equality, so a code that differs in
                        // case or spacing counts as missing.
                        if (frAct.StartLimitResCode == frRes.ResCode)
                        {
                            StartResCode = true;
                            break;
                        }
                    }
                    //Add start restricted requirement
                    if (StartResCode)
                    {
                        // The added need takes one unit of the restricting resource, exclusively
                        // and without a break, for one time unit from the item's start. With a
                        // 1:00 unit the resource is held from the start to one hour later.
                        dataConvert.ListFrReqDt.Add(new FrontRequirement
                        {
                            ActivityNo = frAct.ActivityNo,
                            ResCode = frAct.StartLimitResCode,
                            Qty = 1,
                            Leadr = TimeSpan.Parse("0:00"),
                            Dur = TUnit,
                            ProType = RequirementProfile.Exclusive,
                            Breakability = Breakability.NonBreakable
                        });
                    }
                    else
                    {
                        missing = true;
                    }
                }
            }

            if (!missing)
            {
                return ConvErrCode.ConvNoError;
            }
            else
            {
                return ConvErrCode.ConvStartCalWarning;
            }
        }
    }
}
