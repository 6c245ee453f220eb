/*
 * Groups the account operations for the current user. Role and authorization checks read from and
 * write to the shared User.Instance, login and notification-token calls go through API.Instance,
 * and biometric prompts go through Plugin.Fingerprint. The device token's server-side uid is kept
 * in Preferences under one key, written after a successful send and removed after a successful
 * delete. The only state held here is the background timestamp, which AppDidEnterBackground must
 * set before Is2FANeededAfterAppBackgrounded can measure a real absence.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Net;
using ObdeTix.Extensions;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using DalviZo.RENDARIO.User;
using System.Collections.Generic;

namespace DalviZo
{
    public class UserService
    {

        /// <summary>
        /// Starts at DateTime.MinValue, so before AppDidEnterBackground runs, the measured absence
        /// covers nearly the whole calendar range and the 2FA check returns true unless the
        /// configured duration is longer still.
        /// </summary>
        DateTime AppLastBackgroundedAtDateTimeUTC;

        #region Roles
        /// <summary>
        /// The role lives on the User.Instance singleton, so setting it here changes it for every
        /// other reader of User.
        /// </summary>
        public UserRole CurrentUserRole { get => User.Instance.CurrentUserRole; set => User.Instance.CurrentUserRole = value; }
        
        /// <summary>
        /// Each ActAs flag is an equality test on the current role, so at most one of the three is
        /// true at a time.
        /// </summary>
        public bool ActAsVet { get => CurrentUserRole == UserRole.Veterinarian; }
        public bool ActAsOC { get => CurrentUserRole == UserRole.OCMember; }
        public bool ActAsOfficial { get => CurrentUserRole == UserRole.RENDARIOOfficial; }

        public bool HasMultipleRoles() => User.Instance.HasMultipleRoles();
        public bool HasRole(UserRole role) => User.Instance.HasRole(role);

        #endregion

        #region Authorization
        public bool HasAuthorization(UserAuthorization userAuthorization) => User.Instance.HasAuthorization(userAuthorization);

        public bool CanScanMicrochip => true;
        /// <summary>
        /// True when the user holds either of the two authorizations.
        /// </summary>
        public bool CanDisplayShowActions => HasAuthorization(UserAuthorization.CanExaminateHorses) || HasAuthorization(UserAuthorization.CanCheckTemperature);
        #endregion

        #region Login
        public void Login(string rendarioId, string password, Action<string> onSuccess, Action<HttpStatusCode, LoginErrorResponse> onFailed)
        {
            API.Instance.LoginAsync(rendarioId, password, onSuccess, onFailed);
        }

        public bool LoginWithJWT(string jwt, string password, bool rememberMe)
        {
            return User.Instance.LoginWithJWT(jwt, password, rememberMe);
        }

        Task<bool> IsFingerprintUsable()
        {
            return CrossFingerprint.Current.IsAvailableAsync(true);
        }

        public async Task<bool> AskFingerPrintOrFaceID(string reasonOfNeedFingerprint)
        {
            // Returns false without prompting when no usable authentication is reported; passing
            // true to IsAvailableAsync lets alternative authentication count as available.
            if (!await IsFingerprintUsable())
                return false;

            // AllowAlternativeAuthentication lets the system offer its own fallback in the prompt;
            // the method returns only whether authentication succeeded.
            var configuration = new AuthenticationRequestConfiguration("vet_btn_auth_touchID".t(), reasonOfNeedFingerprint)
            {
                AllowAlternativeAuthentication = true
            };
            var result = await CrossFingerprint.Current.AuthenticateAsync(configuration);
            return result.Authenticated;
        }

        public void SendDeviceTokenToServer(string deviceToken, Action onSuccess = null, Action onFailed = null)
        {
            // The wrapper stores the uid returned by the server before the caller's callback runs;
            // the stored uid, null on a first send, goes with each request.
            Action<string> newOnSuccess = delegate (string deviceTokenUid)
            {
                Preferences.Set("DeviceTokenUidKey", deviceTokenUid);
                onSuccess?.Invoke();
            };
            API.Instance.SendNotificationToken(deviceToken, Preferences.Get("DeviceTokenUidKey", null), newOnSuccess, onFailed);
        }

        /// <summary>
        /// Delete the device token on the database
        /// </summary>
        public void DeleteDeviceTokenFromDB(Action onSuccess = null, Action onFailed = null)
        {
            string deviceTOkenUid = Preferences.Get("DeviceTokenUidKey", null);
            Action newOnSuccess = delegate ()
            {
                // The uid is forgotten only after the server confirms the deletion; on failure it
                // stays stored for a later attempt.
                Preferences.Remove("DeviceTokenUidKey");
                onSuccess?.Invoke();
            };
            API.Instance.DeleteNotificationTokenWithCode(deviceTOkenUid, newOnSuccess, onFailed);
        }
        #endregion

        #region 2FA Authentication
        public void AppDidEnterBackground()
        {
            //Save current date
            AppLastBackgroundedAtDateTimeUTC = DateTime.Now.ToUniversalTime();  
        }

        public bool Is2FANeededAfterAppBackgrounded()
        {
            //If the app was in background during more than Config.User2FASessionDuration
            return (DateTime.Now.ToUniversalTime() - AppLastBackgroundedAtDateTimeUTC) 
                > Config.User2FASessionDuration;
        }
        #endregion

        public Task<TaskResult<UserInformations>> GetUserInformations() => API.Instance.GetUserInformations();
    }
}
