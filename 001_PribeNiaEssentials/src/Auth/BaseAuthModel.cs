/*
 * Describes sign-in provider buttons. Each subclass fills BaseAuthModel's shared display fields
 * with a fixed provider type, label, embedded icon, and a pair of hex colours for foreground and
 * background.
 */
using System;
using Xamarin.Forms;

namespace PribeNia.Essentials.Auth
{
    public class AppleAuthModel : BaseAuthModel
    {
        public AppleAuthModel()
        {
            Type = AuthType.Apple;
            Name = "Sign in with Apple";

            // The icon is read from an embedded resource by its full manifest name, so renaming or
            // moving the image file breaks this lookup.
            Icon = ImageSource.FromResource("PribeNia.Essentials.Auth.Images.apple.shared.png");
            Foreground = "#FFFFFF";
            Background = "#000000";
        }
    }

    public class BaseAuthModel
    {
        /// <summary>
        /// The values are set explicitly, so code that stores or casts the number keeps working if
        /// the members are reordered.
        /// </summary>
        public enum AuthType { Apple = 100, Google = 200, Microsoft = 300 };

        public AuthType Type { get; set; }
        public string Name { get; set; }
        public ImageSource Icon { get; set; }
        public string Background { get; set; }
        public string Foreground { get; set; }
    }
    
    public class GoogleAuthModel : BaseAuthModel
    {
        public GoogleAuthModel()
        {
            Type = AuthType.Google;
            Name = "Sign in with Google";

            Icon = ImageSource.FromResource("PribeNia.Essentials.Auth.Images.google.shared.png");
            Foreground = "#444444";
            Background = "#FFFFFF";
        }
    }

    public class MicrosoftAuthModel : BaseAuthModel
    {
        public MicrosoftAuthModel()
        {
            Type = AuthType.Microsoft;
            Name = "Sign in with Microsoft";

            Icon = ImageSource.FromResource("PribeNia.Essentials.Auth.Images.microsoft.shared.png");
            Foreground = "#444444";
            Background = "#FFFFFF";
        }
    }
}
