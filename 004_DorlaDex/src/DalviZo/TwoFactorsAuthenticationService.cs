using System;
namespace DalviZo
{
    /// <summary>
    /// Email code check through the shared API in two steps, requesting a code and then verifying
    /// it, with results arriving by callbacks.
    /// </summary>
    public class TwoFactorsAuthenticationService
    {
        public void RequestCodeByEmail(Action onSuccess, Action<string> onError)
        {
            API.Instance.Request2FACode(onSuccess, onError);
        }

        public void VerifyCodeFromEmail(string code, Action<bool> onSuccess, Action<string> onError)
        {
            API.Instance.Verify2FACode(code, onSuccess, onError);
        }
    }
}
