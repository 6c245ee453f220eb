/*
 * Defines empty Xamarin.Forms ContentView and Button subclasses for login views.
 */
using Xamarin.Forms;

namespace PribeNia.Essentials.Auth;

public class BaseLoginContentView : ContentView
{
    public BaseLoginContentView() {}

}

public class SocialButton : Button {
    public SocialButton() {}
}
