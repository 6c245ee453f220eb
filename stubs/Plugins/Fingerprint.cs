// Stand-in for Plugin.Fingerprint: the device's fingerprint sensor, whose owner the host plays.
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        /// <summary>The device PIN may stand in for the finger.</summary>
        public bool AllowAlternativeAuthentication { get; set; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }
}

namespace Plugin.Fingerprint
{
    public partial class CrossFingerprint
    {
        public static CrossFingerprint Current { get; } = new CrossFingerprint();

        /// <summary>Whether a finger is enrolled on the device's sensor (host setting).</summary>
        public static bool FingerEnrolled { get; set; } = true;

        /// <summary>Whether the user lays an enrolled finger on the sensor when asked (host setting); false means they cancel.</summary>
        public static bool UserPresentsFinger { get; set; } = true;

        /// <summary>With allowAlternativeAuthentication the device PIN counts too, which every device here has.</summary>
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) =>
            Task.FromResult(FingerEnrolled || allowAlternativeAuthentication);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration configuration)
        {
            bool available = await IsAvailableAsync(configuration.AllowAlternativeAuthentication);
            DeviceActions.Record($"fingerprint prompt \"{configuration.Title}\": {configuration.Reason}");
            return new FingerprintAuthenticationResult { Authenticated = available && UserPresentsFinger };
        }
    }
}
