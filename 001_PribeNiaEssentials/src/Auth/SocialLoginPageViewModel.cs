/*
 * Drives a login page. The submit command fills a credential template and sends it through
 * APIService. OnLoginCommand routes a chosen provider to Google, Apple or Microsoft sign-in. Each
 * path writes its outcome into SecureStorage under shared keys such as AuthType, UserId,
 * AccessToken and RefreshToken, removes keys it has no value for, and reports a
 * NetworkAuthDataModel through the result callback. The API path reports both success and failure,
 * while the social paths report only completed sign-ins. The Apple and Microsoft paths clear the
 * stored keys on an exception.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using PribeNia.Essentials.Bases;
using PribeNia.Essentials.Bridge;
using Newtonsoft.Json;
using Plugin.GoogleClient;
using Xamarin.Essentials;
using Plugin.GoogleClient.Shared;
using System.Windows.Input;
using System.Resources;
using System.Net.Security;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PribeNia.Essentials.Auth
{
    /// <summary>
    /// All setup happens in the constructor. The readonly fields are fixed there, and the commands
    /// are built once as closures over its parameters, so apiLoginRoute, apiLoginBearer and the
    /// start and finish actions are reachable only through SubmitButtonCommand.
    /// </summary>
    public class SocialLoginPageViewModel : BaseVM
    {
        public readonly APIService ApiService;
        public readonly string CacheKey;
        public readonly string ApiUrl;
        public readonly string BaseSocialAuthUrl;
        /// <summary>
        /// Login request template. On submit, each login_to_replace and password_to_replace in it
        /// is replaced by UserLogin and UserPassword.
        /// </summary>
        public readonly string Body;
        /// <summary>
        /// Path segment appended to BaseSocialAuthUrl for the web Apple flow. For example, a base
        /// of B with the default gives B/Apple.
        /// </summary>
        public readonly string AppleScheme;
        public readonly string MicrosoftScheme;
        /// <summary>
        /// Called by the social sign-in paths. SubmitButtonCommand calls the same delegate through
        /// the captured constructor parameter.
        /// </summary>
        public readonly Action<bool, NetworkAuthDataModel> OnResultAction;

        /// <summary>
        /// Read once from CrossGoogleClient.Current at construction. LoginGoogleAsync attaches a
        /// handler to its OnLogin event and detaches it again.
        /// </summary>
        private readonly IGoogleClientManager _googleService = CrossGoogleClient.Current;

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        private string _loginPlaceholder;
        public string LoginPlaceholder
        {
            get => _loginPlaceholder;
            set => SetProperty(ref _loginPlaceholder, value);
        }

        private string _passwordPlaceholder;
        public string PasswordPlaceholder
        {
            get => _passwordPlaceholder;
            set => SetProperty(ref _passwordPlaceholder, value);
        }

        /// <summary>
        /// Read only when the submit command runs, so its value at that moment is what gets sent.
        /// </summary>
        private string _userLogin;
        public string UserLogin
        {
            get => _userLogin;
            set => SetProperty(ref _userLogin, value);
        }

        private string _userPassword;
        public string UserPassword
        {
            get => _userPassword;
            set => SetProperty(ref _userPassword, value);
        }

        private bool _hasAPILogin;
        public bool HasAPILogin
        {
            get => _hasAPILogin;
            set => SetProperty(ref _hasAPILogin, value);
        }

        private string _submitTitle;
        public string SubmitTitle
        {
            get => _submitTitle;
            set => SetProperty(ref _submitTitle, value);
        }

        private ICommand _submitButtonCommand;
        public ICommand SubmitButtonCommand
        {
            get => _submitButtonCommand;
            set => SetProperty(ref _submitButtonCommand, value);
        }

        private ICommand _loginWithGoogleButtonCommand;
        public ICommand LoginWithGoogleButtonCommand
        {
            get => _loginWithGoogleButtonCommand;
            set => SetProperty(ref _loginWithGoogleButtonCommand, value);
        }

        private ICommand _loginWithSignInWithAppleButtonCommand;
        public ICommand LoginWithSignInWithAppleButtonCommand
        {
            get => _loginWithSignInWithAppleButtonCommand;
            set => SetProperty(ref _loginWithSignInWithAppleButtonCommand, value);
        }

        private ICommand _loginWithMicrosoftButtonCommand;
        public ICommand LoginWithMicrosoftButtonCommand
        {
            get => _loginWithMicrosoftButtonCommand;
            set => SetProperty(ref _loginWithMicrosoftButtonCommand, value);
        }

        private ICommand _signoutCommand;
        public ICommand SignoutCommand
        {
            get => _signoutCommand;
            set => SetProperty(ref _signoutCommand, value);
        }

        /// <summary>
        /// Takes a BaseAuthModel whose Type picks the provider. Types other than Google, Apple and
        /// Microsoft do nothing.
        /// </summary>
        public ICommand OnLoginCommand { get; set; }

        public SocialLoginPageViewModel(
            string cacheKey,
            bool hasAPILogin,
            string apiUrl,
            string apiLoginRoute,
            string body,
            string baseSocialAuthUrl,
            string pageTitle = "Login",
            string AppleScheme = "Apple",
            string MicrosoftScheme = "Microsoft",
            string apiLoginBearer = null,
            Action<bool, NetworkAuthDataModel> onResultAction = null,
            Action onStartSubmitAction = null,
            Action onFinishSubmitAction = null,
            bool disableSSLVerification = false)
        {
            this.PageTitle = pageTitle;
            this.CacheKey = cacheKey;
            this.HasAPILogin = hasAPILogin;
            this.ApiUrl = apiUrl;
            this.BaseSocialAuthUrl = baseSocialAuthUrl;
            this.OnResultAction = onResultAction;
            this.Body = body;
            this.AppleScheme = AppleScheme;
            this.MicrosoftScheme = MicrosoftScheme;
            // This is the only use of disableSSLVerification: it is handed to APIService and not
            // kept on the view model.
            this.ApiService = new APIService(this.ApiUrl, cacheKey, disableSSLVerification);

            // The handler is async and Command does not await it, so the sign-in methods finish
            // after Execute has returned.
            OnLoginCommand = new Command<BaseAuthModel>(async (data) =>
            {
                switch (data.Type)
                {
                    case BaseAuthModel.AuthType.Google:
                        {
                            await LoginGoogleAsync(data);
                            break;
                        }
                    case BaseAuthModel.AuthType.Apple:
                        {
                            await SignInWithApple(data);
                            break;
                        }
                    case BaseAuthModel.AuthType.Microsoft:
                        {
                            await SignInWithMicrosoft(data);
                            break;
                        }
                    default:
                        break;
                }
            });

            // Every exit from this handler calls onFinishSubmitAction and then onResultAction, in
            // that order.
            SubmitButtonCommand = new Command(async () =>
            {
                try
                {
                    onStartSubmitAction?.Invoke();
                    // body
                    var bodySend = "";
                    // With Body {"u":"login_to_replace"} and UserLogin ann, bodySend becomes
                    // {"u":"ann"}. A null Body leaves bodySend null. A null UserLogin removes the
                    // placeholder, since string.Replace treats a null replacement as empty.
                    bodySend = Body?.Replace("login_to_replace", UserLogin);
                    bodySend = bodySend?.Replace("password_to_replace", UserPassword);
                    // If Login throws, control goes straight to the outer catch, which clears
                    // storage and reports a failed login.
                    Result APIResult = await ApiService?.Login(apiLoginRoute, bodySend, apiLoginBearer);
                    // Built before the success check so the failure branch can still report the
                    // raw result.
                    var APIData = new NetworkAuthDataModel()
                    {
                        APIHttpResult = APIResult,
                        Type = NetworkAuthDataModel.ConnectionType.API
                    };
                    // A null result and an unsuccessful one are handled the same way.
                    if (APIResult != null && APIResult.Success)
                    {
                        var userIDHeader = "";
                        // A header lookup that throws is only logged, and the token then comes
                        // from the response body instead.
                        try
                        {
                            userIDHeader = APIResult?.HttpResponse?.GetHeader("Authorization");
                        }
                        catch (Exception)
                        {
                            Console.WriteLine("[Auth] No authorization header found");
                        }

                        // A body that is not valid JSON throws here and lands in the outer catch,
                        // so a successful HTTP result can still end as a failed login.
                        ApiResponseModel? auth = JsonConvert.DeserializeObject<ApiResponseModel>(APIResult?.HttpResponse?.StringBody);
                        // The header wins, and the body Token is used only when Authorization is
                        // missing or blank. For example, an empty header with a body Token of t
                        // stores t as UserId.
                        if (string.IsNullOrWhiteSpace(userIDHeader) && auth != null)
                        {
                            userIDHeader = auth.Token;
                        }
                        var refreshTokenHeader = "";
                        try
                        {
                            refreshTokenHeader = APIResult?.HttpResponse?.GetHeader("RefreshToken");
                        }
                        catch (Exception)
                        {
                            Console.WriteLine("[Auth] No refresh token header found");
                        }
                        // Same fallback as the user id, using the body's RefreshToken field.
                        if (string.IsNullOrWhiteSpace(refreshTokenHeader) && auth != null)
                        {
                            refreshTokenHeader = auth.RefreshToken;
                        }

                        // Marks the stored session as an API login. The social paths write their
                        // own value under this same key.
                        await SecureStorage.SetAsync("AuthType", "API");
                        await SecureStorage.SetAsync("UserId", userIDHeader);
                        // A server that issues no refresh token leaves none stored (SetAsync refuses null).
                        if (!string.IsNullOrWhiteSpace(refreshTokenHeader))
                            await SecureStorage.SetAsync("RefreshToken", refreshTokenHeader);
                        else
                            SecureStorage.Remove("RefreshToken");
                        // The caller receives the same value that was stored as UserId.
                        APIData.IdOrJWT = userIDHeader;

                        onFinishSubmitAction?.Invoke();
                        onResultAction?.Invoke(true, APIData);
                    }
                    else
                    {
                        // Clearing on failure stops a previous session's values from surviving a
                        // failed login.
                        SecureStorage.Remove("AuthType");
                        SecureStorage.Remove("UserId");
                        SecureStorage.Remove("RefreshToken");

                        onFinishSubmitAction?.Invoke();
                        onResultAction?.Invoke(false, APIData);
                    }
                }
                catch (Exception)
                {
                    SecureStorage.Remove("AuthType");
                    SecureStorage.Remove("UserId");
                    SecureStorage.Remove("RefreshToken");

                    onFinishSubmitAction?.Invoke();
                    // A fresh model without APIHttpResult, because the exception may have happened
                    // before any result existed.
                    onResultAction?.Invoke(false, new NetworkAuthDataModel() { Type = NetworkAuthDataModel.ConnectionType.API });
                }
            });

            // Touches storage only. Nothing is reported through the callbacks.
            SignoutCommand = new Command(() =>
            {
                SecureStorage.Remove("AuthType");
                SecureStorage.Remove("UserId");
                SecureStorage.Remove("RefreshToken");
            });
        }

        private async Task LoginGoogleAsync(BaseAuthModel authNetwork)
        {
            try
            {
                // An existing Google session is logged out first, so LoginAsync starts from signed
                // out.
                if (!string.IsNullOrEmpty(this._googleService.AccessToken))
                    this._googleService.Logout();

                // Declared null first because the lambda removes itself from OnLogin and must
                // refer to its own variable.
                EventHandler<GoogleClientResultEventArgs<GoogleUser>> userLoginDelegate = null;
                // This async lambda runs as an event handler. Its awaits are not awaited by
                // LoginGoogleAsync, which returns once LoginAsync completes.
                userLoginDelegate = async (object s, GoogleClientResultEventArgs<GoogleUser> gUser) =>
                {
                    switch (gUser.Status)
                    {
                        case GoogleActionStatus.Completed:
                            {
                                String collectedInfotmaion = JsonConvert.SerializeObject(gUser.Data);
                                var socialLoginData = new NetworkAuthDataModel()
                                {
                                    IdOrJWT = gUser.Data.Id,
                                    Type = NetworkAuthDataModel.ConnectionType.Google,
                                    Logo = authNetwork.Icon,
                                    Foreground = authNetwork.Foreground,
                                    Background = authNetwork.Background,
                                    Picture = gUser.Data.Picture.AbsoluteUri,
                                    Name = gUser.Data.Name,
                                };

                                await SecureStorage.SetAsync("AuthType", "Google");
                                // A blank Google id removes UserId instead of storing it, so a
                                // previous user's id does not remain.
                                if (!string.IsNullOrWhiteSpace(socialLoginData.IdOrJWT))
                                {
                                    await SecureStorage.SetAsync("UserId", socialLoginData.IdOrJWT);
                                }
                                else
                                {
                                    SecureStorage.Remove("UserId");
                                }

                                OnResultAction?.Invoke(true, socialLoginData);
                                break;
                            }
                        case GoogleActionStatus.Canceled:
                            // Outcomes other than Completed show an alert and send nothing to
                            // OnResultAction.
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Google Authentication", "Canceled", "Ok");
                            break;
                        case GoogleActionStatus.Error:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Google Authentication", "Error", "Ok");
                            break;
                        case GoogleActionStatus.Unauthorized:
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Google Authentication", "Unauthorized", "Ok");
                            break;
                    }
                    // Runs after every status, including ones the switch does not list, so each
                    // login attempt handles one OnLogin event.
                    this._googleService.OnLogin -= userLoginDelegate;
                };

                // Attached before LoginAsync so the event raised by that call is received.
                this._googleService.OnLogin += userLoginDelegate;
                // Errors from LoginAsync are swallowed here, and the handler attached above stays
                // attached.
                try
                {
                    await _googleService.LoginAsync();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task SignInWithApple(BaseAuthModel authNetwork)
        {
            // Native Apple sign-in is used only on iOS 13 and later. Every other platform or
            // version goes through the web flow below.
            if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version.Major >= 13)
            {
                try
                {
                    var authResult = await AppleSignInAuthenticator.AuthenticateAsync(new AppleSignInAuthenticator.Options()
                    {
                        IncludeEmailScope = true,
                        IncludeFullNameScope = true
                    });

                    // The native result's user_id property becomes both UserId and IdOrJWT, and
                    // its IdToken is stored as AccessToken. A missing user_id leaves appleUserID
                    // null, so UserId is removed.
                    authResult.Properties.TryGetValue("user_id", out string? appleUserID);
                    var accessToken = authResult?.IdToken;
                    var socialLoginData = new NetworkAuthDataModel()
                    {
                        IdOrJWT = appleUserID,
                        Type = NetworkAuthDataModel.ConnectionType.Apple,
                        Logo = null,
                        Foreground = authNetwork.Foreground,
                        Background = authNetwork.Background,
                        Picture = null,
                        Name = null,
                    };

                    await SecureStorage.SetAsync("AuthType", "Apple");
                    if (!string.IsNullOrWhiteSpace(appleUserID))
                    {
                        await SecureStorage.SetAsync("UserId", appleUserID);
                    }
                    else
                    {
                        SecureStorage.Remove("UserId");
                    }
                    if (!string.IsNullOrWhiteSpace(accessToken))
                    {
                        await SecureStorage.SetAsync("AccessToken", accessToken);
                    }
                    else
                    {
                        SecureStorage.Remove("AccessToken");
                    }

                    OnResultAction?.Invoke(true, socialLoginData);
                }
                catch (Exception)
                {
                    // Any failure removes every key either Apple path can write, including
                    // TokenExpiresIn, and reports nothing to OnResultAction.
                    SecureStorage.Remove("AuthType");
                    SecureStorage.Remove("TokenExpiresIn");
                    SecureStorage.Remove("UserId");
                    SecureStorage.Remove("AccessToken");
                    SecureStorage.Remove("RefreshToken");
                }
            }
            else
            {
                // Built by plain concatenation with a slash, so a base that ends in a slash yields
                // a double slash.
                var authUrl = new Uri(BaseSocialAuthUrl + "/" + AppleScheme);
                var callbackUrl = new Uri("myapp://");

                try
                {
                    // Make sure to enter the url you registered as a redirect URI in here.
                    var authResult = await WebAuthenticator.AuthenticateAsync(authUrl, callbackUrl);
                    // The variable accessToken holds the user_id property and becomes UserId and
                    // IdOrJWT. The result's AccessToken, held in idToken, is what goes under the
                    // AccessToken key.
                    authResult.Properties.TryGetValue("user_id", out string? accessToken);
                    // The expires property is stored as TokenExpiresIn unchanged, as text.
                    authResult.Properties.TryGetValue("expires", out string? expiresIn);

                    var idToken = authResult?.AccessToken;
                    var refreshToken = authResult?.RefreshToken;
                    Console.WriteLine("[Auth] Authentification Apple completed");
                    var socialLoginData = new NetworkAuthDataModel()
                    {
                        IdOrJWT = accessToken,
                        Type = NetworkAuthDataModel.ConnectionType.Apple,
                        Logo = null,
                        Foreground = authNetwork.Foreground,
                        Background = authNetwork.Background,
                        Picture = null,
                        Name = null,
                    };

                    await SecureStorage.SetAsync("AuthType", "Apple");
                    // Each value is stored when present and its key removed when blank. That way,
                    // no value from an earlier session lingers under a key this login left empty.
                    if (!string.IsNullOrWhiteSpace(expiresIn))
                    {
                        await SecureStorage.SetAsync("TokenExpiresIn", expiresIn);
                    }
                    else
                    {
                        SecureStorage.Remove("TokenExpiresIn");
                    }
                    if (!string.IsNullOrWhiteSpace(accessToken))
                    {
                        await SecureStorage.SetAsync("UserId", accessToken);
                    }
                    else
                    {
                        SecureStorage.Remove("UserId");
                    }
                    if (!string.IsNullOrWhiteSpace(idToken))
                    {
                        await SecureStorage.SetAsync("AccessToken", idToken);
                    }
                    else
                    {
                        SecureStorage.Remove("AccessToken");
                    }
                    if (!string.IsNullOrWhiteSpace(refreshToken))
                    {
                        await SecureStorage.SetAsync("RefreshToken", refreshToken);
                    }
                    else
                    {
                        SecureStorage.Remove("RefreshToken");
                    }

                    OnResultAction?.Invoke(true, socialLoginData);
                }
                catch (Exception)
                {
                    SecureStorage.Remove("AuthType");
                    SecureStorage.Remove("TokenExpiresIn");
                    SecureStorage.Remove("UserId");
                    SecureStorage.Remove("AccessToken");
                    SecureStorage.Remove("RefreshToken");
                }
            }
        }

        private async Task SignInWithMicrosoft(BaseAuthModel authNetwork)
        {
            // Microsoft has no native branch and always uses the web flow at BaseSocialAuthUrl
            // plus a slash and MicrosoftScheme.
            var authUrl = new Uri(BaseSocialAuthUrl + "/" + MicrosoftScheme);
            var callbackUrl = new Uri("myapp://");

            try
            {
                // Make sure to enter the url you registered as a redirect URI in here.
                var authResult = await WebAuthenticator.AuthenticateAsync(authUrl, callbackUrl);
                // user_id becomes UserId and IdOrJWT, and the result's AccessToken is stored under
                // AccessToken. Unlike the Apple web flow, this path stores no refresh token or
                // expiry.
                authResult.Properties.TryGetValue("user_id", out string microsoftUserID);

                var idToken = authResult?.AccessToken;
                // Name comes from the chosen provider's BaseAuthModel, not from the sign-in
                // result.
                var socialLoginData = new NetworkAuthDataModel()
                {
                    IdOrJWT = microsoftUserID,
                    Type = NetworkAuthDataModel.ConnectionType.Microsoft,
                    Logo = null,
                    Foreground = authNetwork.Foreground,
                    Background = authNetwork.Background,
                    Picture = null,
                    Name = authNetwork.Name,
                };

                await SecureStorage.SetAsync("AuthType", "Microsoft");
                if (!string.IsNullOrWhiteSpace(microsoftUserID))
                {
                    await SecureStorage.SetAsync("UserId", microsoftUserID);
                }
                else
                {
                    SecureStorage.Remove("UserId");
                }
                if (!string.IsNullOrWhiteSpace(idToken))
                {
                    await SecureStorage.SetAsync("AccessToken", idToken);
                }
                else
                {
                    SecureStorage.Remove("AccessToken");
                }

                OnResultAction?.Invoke(true, socialLoginData);
            }
            catch (Exception)
            {
                // Clears the same five keys as the Apple failure paths and reports nothing to
                // OnResultAction.
                SecureStorage.Remove("AuthType");
                SecureStorage.Remove("TokenExpiresIn");
                SecureStorage.Remove("UserId");
                SecureStorage.Remove("AccessToken");
                SecureStorage.Remove("RefreshToken");
            }
        }
    }
}
