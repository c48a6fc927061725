/*
 * Checks that activity numbers are unique, then that resource codes are unique. It adds one error
 * entry for each repeated key to the DataConvert error lists and returns the first kind of error
 * found.
 */
using System;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
    using static ConversionErrorCode;

    /// <summary>
    /// Class for dupulicate check of FrontActivity and FrontResource
    /// </summary>
    public class ErrorActivity
    {
        /// <summary>
        /// Key of one rejected activity and its error code, as added to ListErrActDt.
        /// </summary>
        public string ActivityNo;
        public ConvErrCode ErrorCode;
    }

    /// <summary>
    /// Class for dupulicate check of FrontActivity and FrontResource
    /// </summary>
    internal class DuplicateCheck
    {
        internal ConvErrCode DupCheck(DataConvert dataConvert)
        {
            //FrontActivity ActivityNo duplicate check 
            var dupActGrp =
                dataConvert.ListFrActDt
                .OrderBy( x => x.ActivityNo )
                .GroupBy( x => x.ActivityNo)
                .Select(grp => new 
                {
                    key = grp.Key ,
                    cnt = grp.Count()
                });

            bool flag = false;
            foreach( var dupAct in dupActGrp)
            {
                // Example: ActivityNo values "A", "B", "A" give groups A (2) and B (1), so one
                // ActivityNoDupError entry is added, for "A".
                if ( dupAct.cnt > 1 )
                {
                    dataConvert.ListErrActDt.Add( new ErrorActivity
                    {
                        ActivityNo = dupAct.key,
                        ErrorCode = ConvErrCode.ActivityNoDupError
                    });
                    flag = true;
                }
            }

            if ( flag )
            {
                // Returning here leaves resource codes unchecked whenever any activity number
                // repeats.
                return ConvErrCode.ActivityNoDupError;
            }

            //FrontResource ResCode  duplicate check 
            var dupResGrp =
                dataConvert.ListFrResDt
                .OrderBy(y => y.ResCode)
                .GroupBy(y => y.ResCode)
                .Select(grp => new
                {
                    key = grp.Key,
                    cnt = grp.Count()
                });

            flag = false;
            foreach ( var dupRes in dupResGrp )
            {
                if ( dupRes.cnt > 1 )
                {
                    dataConvert.ListErrResDt.Add( new ErrorResource
                    {
                        ResCode = dupRes.key,
                        ErrorCode = ConvErrCode.ResCodeDupError
                    });
                    flag = true;
                }
            }

            if ( flag )
            {
                return ConvErrCode.ResCodeDupError;
            }

            // Reached only when no key in either list appears twice.
            return ConvErrCode.ConvNoError;
        }
    }
}
