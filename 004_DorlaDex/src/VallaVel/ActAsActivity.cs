/*
 * Each role button is shown only for a role the user holds and leads to ChooseRole, which stores
 * the role and picks the check. Without two-factor the role is applied at once. Otherwise a
 * fingerprint check must pass, or, when biometrics are skipped or missing, an e-mailed code typed
 * into the two-factor container. ActAs alone writes CurrentUserRole and opens the home screen, so
 * every path ends there or leaves the screen open.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalviZo;
using ObdeTix.Extensions;
using ObdeTix.Helpers;

namespace VallaVel
{
    /// <summary>
    /// Role choice for users with several roles. Where the account has two-factor authentication,
    /// the choice is confirmed by a biometric check or by a code sent by e-mail before the home
    /// screen opens with the chosen role.
    /// </summary>
    [Activity(Label = "ActAsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActAsActivity : BaseActivity
    {
        /// <summary>
        /// Set by ChooseRole before any check starts and read by ActAs once a check passes; verify
        /// and resend act on the last role tapped.
        /// </summary>
        UserRole _chosenRole;
        EditText _codeInput;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActAs);
            SetToolbarTitle("act_as".t());

            AddRoleButton(Resource.Id.actAsVetButton, UserRole.Veterinarian);
            AddRoleButton(Resource.Id.actAsOCButton, UserRole.OCMember);
            AddRoleButton(Resource.Id.actAsOfficialButton, UserRole.RENDARIOOfficial);
            AddRoleButton(Resource.Id.actAsDefaultButton, UserRole.Default);

            // The code field and its two buttons sit in the two-factor container, which stays
            // hidden until ChooseRole falls back to e-mail.
            _codeInput = FindViewById<EditText>(Resource.Id.twoFactorCodeInput);
            FindViewById<Button>(Resource.Id.twoFactorVerifyButton).Click += (sender, e) => VerifyCode();
            FindViewById<Button>(Resource.Id.twoFactorResendButton).Click += (sender, e) => RequestCode();
        }

        void AddRoleButton(int buttonId, UserRole role)
        {
            var button = FindViewById<Button>(buttonId);
            // Gone rather than disabled, so a role the user lacks cannot be tapped at all.
            button.Visibility = _userService.HasRole(role) ? ViewStates.Visible : ViewStates.Gone;
            button.Click += (sender, e) => ChooseRole(role);
        }

        async void ChooseRole(UserRole role)
        {
            _chosenRole = role;
            // For example, with Use2FA false, tapping the vet button goes straight to ActAs as
            // Veterinarian.
            if (!User.Instance.Use2FA)
            {
                ActAs();
                return;
            }

            // Biometrics are used when the device offers them and they are not switched off;
            // otherwise a code is sent by e-mail.
            var methods = await TwoFactorAuthenticationHelper.GetAvailableMethods();
            if (!Settings.SkipBiometrics && methods.Contains(TwoFactorAuthenticationHelper.TwoFactorAuthenticationMethod.Fingerprint))
            {
                // A failed fingerprint check returns without showing the code container, so the
                // role buttons stay on screen for another try.
                if (await TwoFactorAuthenticationHelper.VerifyFingerprint())
                {
                    ActAs();
                }
                return;
            }

            // The roles are swapped for the code screen before the request, so the code screen
            // shows even if sending fails; the resend button calls RequestCode again.
            FindViewById(Resource.Id.rolesContainer).Visibility = ViewStates.Gone;
            FindViewById(Resource.Id.twoFactorContainer).Visibility = ViewStates.Visible;
            RequestCode();
        }

        async void RequestCode()
        {
            var result = await TwoFactorAuthenticationHelper.RequestCodeByEmailAsync();
            if (!result.Success)
            {
                // A failure with no message from the server shows the generic error text instead.
                Config_And.ShowAlertView(null, result.Message ?? "error_occurred".t(), this);
            }
        }

        async void VerifyCode()
        {
            // The typed code is trimmed of surrounding spaces; an empty field with null Text
            // passes null.
            var result = await TwoFactorAuthenticationHelper.VerifyCodeFromEmailAsync(_codeInput.Text?.Trim());
            // There are three outcomes: the request failed, it ran but the code was wrong (Result
            // false), or the code was accepted.
            if (!result.Success)
            {
                Config_And.ShowAlertView(null, result.Message ?? "error_occurred".t(), this);
            }
            else if (!result.Result)
            {
                Config_And.ShowAlertView(null, "two_factor_invalid_code".t(), this);
            }
            else
            {
                ActAs();
            }
        }

        void ActAs()
        {
            // The role is stored before the home screen is started below.
            _userService.CurrentUserRole = _chosenRole;
            RunOnUiThread(() =>
            {
                // Finishing first removes the role choice from the back stack, so Back from the
                // home screen does not return to it.
                Finish();
                StartActivity(typeof(HorseDetailsAndDocumentListActivity));
            });
        }
    }
}
