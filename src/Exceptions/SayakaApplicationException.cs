/*
 * Base of the application exceptions thrown to callers, so they can catch one type for every
 * scheduling failure. HandleKamuiException turns an engine exception into the matching application
 * exception and always throws. Activity-related errors are mapped from the engine's ActivityChain
 * back to the caller's BaseActivity, and the skill-master error also maps the resource back to
 * BaseResource. License and stack errors carry only the message and inner exception, and any other
 * engine exception becomes UnknownSayakaApplicationException. The two protected helpers supply
 * per-item text for the activity and constraint messages of derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalriTra.Kamui.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    /// <summary>
    /// Sayakaアプリケーション例外クラス
    /// Sayakaを使用するアプリケーションはこの例外を捕捉することで、
    /// Sayaka関連例外にのみ対応すればよくなる
    /// </summary>
    [Serializable]
    public abstract class SayakaApplicationException : ApplicationException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">メッセージ</param>
        protected SayakaApplicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">メッセージ</param>
        /// <param name="innerException">発生要因例外</param>
        protected SayakaApplicationException(string message, Exception innerException) : base(message, innerException)
        {
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="info">付加情報</param>
        /// <param name="context">付加情報</param>
        public SayakaApplicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Kamui基盤例外をSayaka基盤アプリケーション例外に変換する
        /// </summary>
        /// <param name="kamuiException">Kamui基盤例外</param>
        /// <param name="activityChains">スケジューリングを行った工程</param>
        /// <param name="resourceChains">資源</param>
        /// <exception cref="MultipleWorkContentsRequirementsFoundException">MultipleWorkContentsRequirementsKamuiExceptionに対応している場合にスローされる</exception>
        /// <exception cref="SkillMasterNotExistsException">SkillMasterNotExistsKamuiExceptionに対応している場合にスローされる</exception>
        /// <exception cref="SkillAndWorkContentsRequirementsFoundException">SkillAndWorkContentsRequirementsKamuiExceptionに対応している場合にスローされる</exception>
        /// <exception cref="WorkContentsAndTotalRequirementFoundException">WorkContentsAndTotalRequirementKamuiExceptionに対応している場合にスローされる</exception>
        /// <exception cref="WorkContentsAndSplitFoundException">WorkContentsAndSplitKamuiExceptionに対応している場合にスローされる</exception>
        /// <exception cref="LicenseNotFoundException">ライセンス例外(ライブラリキー無し)がスローされる</exception>
        /// <exception cref="LicenseOptionNotFoundException">ライセンス例外(オプション使用権無し)がスローされる</exception>
        /// <exception cref="StackMemoryRunningOutException">スタックメモリ不足例外がスローされる</exception>
        /// <exception cref="UnknownSayakaApplicationException">端折る例外対応していない場合にスローされる</exception>
        internal static void HandleKamuiException(KamuiException kamuiException, IEnumerable<ActivityChain> activityChains, IEnumerable<ResourceChain> resourceChains)
        {
            if (kamuiException is MultipleWorkContentsRequirementsException multipleWorkContentsException)
            {
                // Finds the chain the engine reported with == and passes its BaseActivity, so the
                // caller sees its own activity; the engine exception becomes the inner exception.
                throw new MultipleWorkContentsRequirementsFoundException(activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == multipleWorkContentsException.Activity)?.BaseActivity, kamuiException.Message, kamuiException);
            }
            else if (kamuiException is SkillMasterNotFoundException skillMasterException)
            {
                // The skill-master error needs both the activity and the resource, each looked up
                // in its own chain list.
                var activityChain = activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == skillMasterException.Activity);
                var resourceChain = resourceChains.FirstOrDefault(sayakaResource => sayakaResource == skillMasterException.Requirement.Resource);
                throw new SkillMasterNotExistsException(activityChain?.BaseActivity, resourceChain?.BaseResource, kamuiException.Message, kamuiException);
            }
            else if (kamuiException is SkillAndWorkContentsRequirementsException skillAndWorkContentsException)
            {
                throw new SkillAndWorkContentsRequirementsFoundException(activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == skillAndWorkContentsException.Activity)?.BaseActivity, kamuiException.Message, kamuiException);
            }
            else if (kamuiException is WorkContentsAndTotalRequirementException workContentsAndTotalException)
            {
                throw new WorkContentsAndTotalRequirementFoundException(activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == workContentsAndTotalException.Activity)?.BaseActivity, kamuiException.Message, kamuiException);
            }
            else if (kamuiException is WorkContentsAndSplitException workContentsAndSplitException)
            {
                throw new WorkContentsAndSplitFoundException(activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == workContentsAndSplitException.Activity)?.BaseActivity, kamuiException.Message, kamuiException);
            }
            else if(kamuiException is LicenseException)
            {
                // License errors carry no activity data, only the engine message and the original
                // exception.
                throw new LicenseNotFoundException(kamuiException.Message, kamuiException);

            }
            else if (kamuiException is LicenseOptionException)
            {
                throw new LicenseOptionNotFoundException(kamuiException.Message, kamuiException);

            }
            else if (kamuiException is OutOfStackMemoryException)
            {
                throw new StackMemoryRunningOutException(kamuiException.Message, kamuiException);

            }
            else
            {
                // Fallback for every engine exception not tested above; the whole engine exception
                // is wrapped.
                throw new UnknownSayakaApplicationException(kamuiException);
            }
        }

        /// <summary>
        /// 工程数分メッセージ
        /// </summary>
        /// <param name="activity">工程</param>
        /// <returns>工程情報メッセージ</returns>
        protected string ToDetailActivityMessage(IActivity activity)
        {
            // Uses the activity's own ToString; derived classes join these into one message.
            return activity.ToString();
        }

        /// <summary>
        /// コンストレイント数分メッセージ
        /// </summary>
        /// <param name="constraint">コンストレイント</param>
        /// <returns>コンストレイント情報メッセージ</returns>
        protected string ToDetailConstraintMessage(IConstraint constraint)
        {
            // Uses the constraint's own ToString; derived classes join these into one message.
            return constraint.ToString();
        }
    }
}
