/*
 * Base view model that pages bind to, supplying change notification through SetProperty and
 * OnPropertyChanged, a shared refresh flow and a mail launcher. Callers invoke
 * RefreshPageShowingLoaderAsync or RefreshPageCommand, both of which await the overridable
 * RefreshPageAsync; the first wraps it in the native loader, and the second clears IsRefreshing
 * once the refresh completes. Platform services are looked up through DependencyService, while the
 * data services are created per instance. The popup and nav bar delegates are public fields that
 * another object must assign before they are invoked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Services;
using DorlaDex;
using DorlaDex.Interfaces;
using DorlaDex.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Expression-bodied, so DependencyService.Get runs on every access rather than once; the
        /// implementation must be registered before the first call.
        /// </summary>
        protected INativeNavigationService _nativeNavigationService => DependencyService.Get<INativeNavigationService>();
        protected INativeFeaturesService _nativeFeaturesService => DependencyService.Get<INativeFeaturesService>();
        protected IScanHorseService _scanHorseService => DependencyService.Get<IScanHorseService>();

        /// <summary>
        /// Each view model instance constructs its own service objects, so no service state is
        /// shared between view models through these fields.
        /// </summary>
        public readonly UserService UserService = new UserService();
        /// <summary>
        /// Null until assigned from outside; callers must set it before invoking it.
        /// </summary>
        public Func<PopupPage, Task> PushPopupFunction;
        public Func<Task> ClosePopupFunction;
        public Func<Task> ClosePopupAndPopPageFunction;
        protected readonly VetExaminationService _vetExaminationService = new VetExaminationService();
        protected readonly SelfCertificationService _selfCertificationService = new SelfCertificationService();
        protected readonly TemperatureCheckService _temperatureCheckService = new TemperatureCheckService();
        protected readonly AccountService _accountService = new AccountService(new AccountRepository());
        protected readonly HorseService _horseService = new HorseService(new HorseRepository());
        protected bool _showLoaderWhenBusy;
        bool _isRefreshing;
        bool _canExecuteAsyncCommand = true;
        public bool EnablePlaceholderView = true;

        public Action UpdateNavBar;
        public bool NavBarMyHorseIndicatorIsVisible = false;

        public BaseViewModel()
        {
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                // SetProperty raises the event only for IsRefreshing itself.
                SetProperty(ref _isRefreshing, value);
                // IsNotRefreshing has no backing field, so bindings on it learn of changes only
                // through this explicit notification, which is raised even when the value did not
                // change.
                OnPropertyChanged(nameof(IsNotRefreshing));
            }
        }

        public bool IsNotRefreshing => !IsRefreshing;

        public bool CanExecuteAsyncCommand
        {
            get => _canExecuteAsyncCommand;
            set
            {
                SetProperty(ref _canExecuteAsyncCommand, value);
            }
        }

        /// <summary>
        /// A new Command is built on each get; IsRefreshing is cleared only after the awaited
        /// refresh finishes, which ends the pull-to-refresh indicator.
        /// </summary>
        public ICommand RefreshPageCommand => new Command(async () =>
        {
            await RefreshPageAsync();
            IsRefreshing = false;
        });

        public int IconImageRotationY => 0;

        /// <summary>
        /// This function is used to refresh the page, while the loading indicator is visible.
        /// It will be used when switching application tab, for example. Not whenever we have to refresh the page,
        /// for example with pull to refresh on search horse page. (where _showLoaderWhenBusy is used)
        /// </summary>
        public async Task RefreshPageShowingLoaderAsync()
        {
            // The loader is shown before the refresh starts so it is visible for the whole await.
            ShowLoaderOnMainThread();
            try
            {
                await RefreshPageAsync();
            }
            finally
            {
                // Being in finally, the loader is hidden even if RefreshPageAsync throws, and the
                // exception still propagates.
                HideLoaderOnMainThread();
            }
        }

        /// <summary>
        /// Will be defined in child classes
        /// </summary>
        public virtual Task RefreshPageAsync()
        {
            // Default is an already completed task, so pages that do not override it refresh
            // instantly with no effect.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Both cancel arguments are optional and are passed unchanged to the native service.
        /// </summary>
        public void ShowLoaderOnMainThread(string cancelActionTitle = null, Action cancelAction = null) =>
            _nativeFeaturesService.ShowLoaderOnMainThread(cancelActionTitle, cancelAction);

        public void HideLoaderOnMainThread() =>
            _nativeFeaturesService.HideLoaderOnMainThread();

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
                                      [CallerMemberName] string propertyName = "",
                                      Action onChanged = null)
        {
            // Example: setting IsRefreshing to true while it is already true returns false here,
            // skipping onChanged and the event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // onChanged runs before the event, so handlers of PropertyChanged observe its side
            // effects.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

        #region Colors used for custom items
        /// <summary>
        /// Instance properties forward the static colors so XAML bindings against the view model
        /// can reach them.
        /// </summary>
        public Color HorseAppPurple => CustomColors.HorseAppPurple;
        public Color HorseAppBlue => CustomColors.HorseAppBlue;
        public Color HorseAppSkyBlue => CustomColors.HorseAppSkyBlue;
        public Color HorseAppGrey => CustomColors.HorseAppGrey;
        public Color HorseAppGreen => CustomColors.HorseAppGreen;
        public Color HorseAppValidatedGreen => CustomColors.HorseAppValidatedGreen;
        public Color HorseAppRefusedRed => CustomColors.HorseAppRefusedRed;
        public Color HorseAppOrangeRendario => CustomColors.HorseAppOrangeRendario;
        public Color HorseAppDarkGreen => CustomColors.HorseAppDarkGreen;
        public Color HorseAppRed => CustomColors.HorseAppRed;
        public Color HorseAppOrange => CustomColors.HorseAppOrange;
        public Color HorseAppLightGrey => CustomColors.HorseAppLightGrey;
        public Color HorseAppValidate => CustomColors.HorseAppValidate;

        public Color HorseAppTextColor => CustomColors.HorseAppTextColor;
        public Color HorseAppTextColorGrey => CustomColors.HorseAppTextColorGrey;
        public Color HorseAppTomatoRed => CustomColors.HorseAppTomatoRed;
        public Color HorseAppCancelGrey => CustomColors.HorseAppCancelGrey;
        public Color HorseAppConnected => CustomColors.HorseAppConnected;
        public Color HorseAppNotConnected => CustomColors.HorseAppNotConnected;
        public Color HorseAppNotConnectedButton => CustomColors.HorseAppNotConnectedButton;
        #endregion

        /// <summary>
        /// Used for contact email action in app. Will open the mail app and fill the contact email recipient.
        /// </summary>
        protected async Task OpenMailAppWithContactInformation(string contactEmail)
        {
            try
            {
                // The address is appended to the mailto scheme without escaping.
                Uri uri = new Uri("mailto:" + contactEmail);
                await Launcher.OpenAsync(uri);
            }
            catch (Exception)
            {
                // Any failure, whether building the Uri or launching, ends here; the alert is
                // marshalled to the main thread because the exception may arrive off it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // DisplayAlert is not awaited, so the method returns before the alert is
                    // dismissed; the strings are keys passed through t.
                    Application.Current.MainPage.DisplayAlert(string.Empty, "no_mail_app_installed".t(), "ok".t());
                });
            }
        }
    }
}
