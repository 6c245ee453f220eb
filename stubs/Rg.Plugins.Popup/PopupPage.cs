// Stand-in for Rg.Plugins.Popup's PopupPage and FadeAnimation: a ContentPage shown over the current screen.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>What a popup does to itself as it comes and goes.</summary>
    public interface IPopupAnimation
    {
        Task Appearing(View content, Pages.PopupPage page);
        Task Disappearing(View content, Pages.PopupPage page);
    }

    /// <summary>The popup fades in and out; the host shows no frames, so only the end states are set.</summary>
    public class FadeAnimation : IPopupAnimation
    {
        public Task Appearing(View content, Pages.PopupPage page)
        {
            page.Opacity = 1;
            return Task.CompletedTask;
        }

        public Task Disappearing(View content, Pages.PopupPage page)
        {
            page.Opacity = 0;
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        /// <summary>When true the popup keeps clear of the status bar.</summary>
        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>The user tapped outside the popup's content; true when the popup handled it.</summary>
        public bool SendBackgroundClick() => OnBackgroundClicked();

        protected virtual bool OnBackgroundClicked() => false;

        /// <summary>A popup leaves back to the popup stack, which closes it (Popup.SendBackPressed).</summary>
        protected override bool OnBackButtonPressed() => false;
    }
}
