/*
 * Lists the second-factor methods available on the device and wraps a shared
 * TwoFactorsAuthenticationService for emailed codes. The callback-based email methods have Task
 * versions that turn the success and error callbacks into a TaskResult. A fingerprint check goes
 * through Plugin.Fingerprint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;


namespace ObdeTix.Helpers
{
    public static class TwoFactorAuthenticationHelper
    {
        public enum TwoFactorAuthenticationMethod
        {
            Email,
            Fingerprint,
            FaceRecognition,
        }

        /// <summary>
        /// Fixed to false, so Email is never offered by GetAvailableMethods.
        /// </summary>
        static bool AuthMethodIsAvailable_Email
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Asks Plugin.Fingerprint whether fingerprint authentication can be used, passing false as
        /// its only argument.
        /// </summary>
        async static Task<bool> AuthMethodIsAvailable_Fingerprint()
        {
            return await CrossFingerprint.Current.IsAvailableAsync(false);
        }

        /// <summary>
        /// Fixed to false, so FaceRecognition is never offered.
        /// </summary>
        async static Task<bool> AuthMethodIsAvailable_FaceRecognition()
        {
            return false;
        }


        /// <summary>
        /// Checks Email, then Fingerprint, then FaceRecognition in that order, awaiting each check
        /// in turn. With the checks above, the result is either empty or holds only Fingerprint.
        /// </summary>
        public async static Task<List<TwoFactorAuthenticationMethod>> GetAvailableMethods()
        {
            List<TwoFactorAuthenticationMethod> availableMethods = new List<TwoFactorAuthenticationMethod>();
            if (AuthMethodIsAvailable_Email)
                availableMethods.Add(TwoFactorAuthenticationMethod.Email);
            if (await AuthMethodIsAvailable_Fingerprint())
                availableMethods.Add(TwoFactorAuthenticationMethod.Fingerprint);
            if (await AuthMethodIsAvailable_FaceRecognition())
                availableMethods.Add(TwoFactorAuthenticationMethod.FaceRecognition);
            return availableMethods;                
        }


        /// <summary>
        /// One static instance is shared by every caller of this class.
        /// </summary>
        static TwoFactorsAuthenticationService service = new TwoFactorsAuthenticationService();

        public static void RequestCodeByEmail(Action onSuccess, Action<string> onError)
        {
            service.RequestCodeByEmail(onSuccess, onError);
        }

        /// <summary>
        /// An error does not fault the task: it completes with Success false and the localized
        /// message. TaskCompletionSource.SetResult throws if it is called a second time, so the
        /// service must invoke exactly one callback, once.
        /// </summary>
        public static Task<TaskResult> RequestCodeByEmailAsync()
        {
            var tsc = new TaskCompletionSource<TaskResult>();
            RequestCodeByEmail(
                ()=>
                {
                    tsc.SetResult(new TaskResult { Success = true});
                },
                (localizedErrorMessage)=>
                {
                    tsc.SetResult(new TaskResult { Success = false, Message = localizedErrorMessage});
                });
            return tsc.Task;
        }

        public static void VerifyCodeFromEmail(string code, Action<bool> onSuccess, Action<string> onError)
        {
            service.VerifyCodeFromEmail(code, onSuccess, onError);
        }

        /// <summary>
        /// Success only says the request completed. Whether the code was accepted is in Result, so
        /// a wrong code gives Success true and Result false.
        /// </summary>
        public static Task<TaskResult<bool>> VerifyCodeFromEmailAsync(string code)
        {
            var tsc = new TaskCompletionSource<TaskResult<bool>>();
            VerifyCodeFromEmail(code,
                (codeValid)=>
                {
                    tsc.SetResult(new TaskResult<bool> { Success = true, Result = codeValid});
                },
                (localizedErrorMessage)=>
                {
                    tsc.SetResult(new TaskResult<bool> { Success = false, Message = localizedErrorMessage});
                });
            return tsc.Task;
        }

        public async static Task<bool> VerifyFingerprint()
        {
            // Title and reason text both come from the localized "faceid_reason" key.
            AuthenticationRequestConfiguration requestConfiguration = new AuthenticationRequestConfiguration("faceid_reason".t(), "faceid_reason".t());
            // Returns only the Authenticated flag, so a cancelled or failed attempt both give
            // false.
            var result = await CrossFingerprint.Current.AuthenticateAsync(requestConfiguration);
            return result.Authenticated;
        }
    }
}
