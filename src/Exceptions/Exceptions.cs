/*
 * Defines the Sayaka exception types and converts exceptions raised by Kamui into them.
 * HandleKamuiException tests the incoming KamuiException against a fixed series of types. On a
 * match it finds the Sayaka chain equal to the exception's activity (and, in the skill-master
 * case, its resource). It then throws a Sayaka exception that carries that chain's base object,
 * the original message and the original exception as inner exception. The two license branches
 * pass on only the message and inner exception. An exception matching no branch makes the method
 * return without throwing, so the caller decides what to do with it.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ZalriTra.Kamui.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Exceptions
{
    #region SayakaApplicationException
    /// <summary>
    /// Sayaka共通の例外
    /// </summary>
    [Serializable]
    public abstract class SayakaApplicationException : ApplicationException
    {
        #region Constructors
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        protected SayakaApplicationException(string message) : base(message) { return; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        /// <param name="innerException">内部例外</param>
        protected SayakaApplicationException(string message, Exception innerException) : base(message, innerException) { return; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="info">情報</param>
        /// <param name="context">コンテキスト</param>
        public SayakaApplicationException(SerializationInfo info, StreamingContext context) : base(info, context) { return; }
        #endregion

        /// <summary>
        /// Kamuiの例外を処理し、Sayakaの例外に変換して投げます。
        /// </summary>
        /// <param name="kamuiException">Kamuiが投げた例外</param>
        internal static void HandleKamuiException(KamuiException kamuiException, System.Collections.Generic.IEnumerable<ActivityChain> activityChains, System.Collections.Generic.IEnumerable<ResourceChain> resourceChains)
        {
            // The checks run in sequence and each matching branch throws, so a later branch is
            // reached only when every earlier type test has failed.
            if (kamuiException is MultipleWorkContentsRequirementsException)
            {
                // The cast cannot fail here because the is test above has just confirmed the type.
                var exception = (MultipleWorkContentsRequirementsException)kamuiException;
                // The chain is found by comparing each ActivityChain with the exception's Activity
                // through ==, and the caller must supply a chain that matches, since BaseActivity
                // is read directly from the lookup result.
                throw new MultipleWorkContentsRequirementsFoundException(
                    activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == exception.Activity).BaseActivity, kamuiException.Message,
                    kamuiException);
            }
            // This is the only branch that needs both sequences: the activity comes from
            // activityChains and the resource from resourceChains.
            if (kamuiException is SkillMasterNotFoundException)
            {
                var exception = (SkillMasterNotFoundException)kamuiException;
                // The result is kept in a local instead of being dereferenced inline, so the
                // activity and resource lookups stay separate before the throw.
                var sayakaActivity = activityChains.FirstOrDefault(sa => sa == exception.Activity);
                // The resource to find comes from the exception's Requirement rather than from the
                // exception itself, so Requirement must be set for this lookup to run.
                var sayakaResource = resourceChains.FirstOrDefault(r => r == exception.Requirement.Resource);
                // The Sayaka exception receives the base activity and base resource, not the chain
                // wrappers, with Kamui's message and original exception preserved.
                throw new SkillMasterNotExistsException(sayakaActivity.BaseActivity, sayakaResource.BaseResource, kamuiException.Message, kamuiException);
            }
            if (kamuiException is SkillAndWorkContentsRequirementsException)
            {
                var exception = (SkillAndWorkContentsRequirementsException)kamuiException;
                // Follows the same lookup as the multiple-requirements branch, matching the chain
                // to exception.Activity and passing its BaseActivity.
                throw new SkillAndWorkContentsRequirementsFoundException(
                    activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == exception.Activity).BaseActivity, kamuiException.Message, kamuiException);
            }
            if (kamuiException is WorkContentsAndTotalRequirementException)
            {
                var exception = (WorkContentsAndTotalRequirementException)kamuiException;
                throw new WorkContentsAndTotalRequirementFoundException(
                    activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == exception.Activity).BaseActivity, kamuiException.Message, kamuiException);
            }
            if (kamuiException is WorkContentsAndSplitException)
            {
                // Unlike the other branches this one uses as, but the preceding is test guarantees
                // a non-null result.
                var exception = kamuiException as WorkContentsAndSplitException;
                throw new WorkContentsAndSplitFoundException(
                    activityChains.FirstOrDefault(sayakaActivity => sayakaActivity == exception.Activity).BaseActivity, kamuiException.Message, kamuiException);
            }
            // No chain lookup happens here, so this branch does not depend on the chain sequences.
            if (kamuiException is LicenseException)
            {
                throw new LicenseNotFoundException(kamuiException.Message, kamuiException);
            }
            // A LicenseOptionException becomes LicenseOptionNotFoundException, keeping only the
            // message and the inner exception.
            if (kamuiException is LicenseOptionException)
            {
                // After this last check the method falls through and returns, so a Kamui exception
                // of any other type is not converted.
                throw new LicenseOptionNotFoundException(kamuiException.Message, kamuiException);
            }
        }

        /// <summary>
        /// アクティビティの詳細メッセージを生成します。
        /// </summary>
        protected string ToDetailActivityMessage(IActivity activity)
        {
            // The detail text is just the activity's own ToString output, and a null activity
            // makes this call throw NullReferenceException.
            return activity.ToString();
        }

        /// <summary>
        /// 制約の詳細メッセージを生成します。
        /// </summary>
        protected string ToDetailConstraintMessage(IConstraint constraint)
        {
            // The constraint is formatted only through its own ToString, so its ToString override
            // decides the wording of the detail message.
            return constraint.ToString();
        }
    }
    #endregion

    #region LicenseNotFoundException
    /// <summary>
    /// ライセンス不足の例外
    /// </summary>
    [Serializable]
    public class LicenseNotFoundException : SayakaApplicationException
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        /// <param name="innerException">内部例外</param>
        internal LicenseNotFoundException(string message, Exception innerException) : base(message, innerException) { return; }
    }
    #endregion

    #region LicenseOptionNotFoundException
    /// <summary>
    /// ライセンスオプション不足の例外
    /// </summary>
    [Serializable]
    public class LicenseOptionNotFoundException : SayakaApplicationException
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        /// <param name="innerException">内部例外</param>
        internal LicenseOptionNotFoundException(string message, Exception innerException) : base(message, innerException) { return; }
    }
    #endregion

    #region SchedulingSpanInvalidException
    /// <summary>
    /// スケジューリング期間指定不正の例外
    /// </summary>
    [Serializable]
    public class SchedulingSpanInvalidException : SayakaApplicationException
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        /// <param name="innerException">内部例外</param>
        internal SchedulingSpanInvalidException(string message, Exception innerException) : base(message, innerException) { return; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="info">情報</param>
        /// <param name="context">コンテキスト</param>
        public SchedulingSpanInvalidException(SerializationInfo info, StreamingContext context) : base(info, context) { return; }
    }
    #endregion
}
