/*
 * Shows the help page in an in-app web view. It reuses HorseWebviewActivity's setup but replaces
 * LoadData so that bundled HTML from Config.HelpViewData is rendered instead of a URL from the
 * intent. A chrome client places full-screen web content, such as video, inside a full-screen
 * dialog. The lifecycle overrides pass resume, pause, stop and destroy on to the web view after
 * the base call.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Webkit;
using DalviZo;

namespace VallaVel {
    /// <summary>
    /// Handling orientation and screen size changes itself keeps the activity, and the page already
    /// loaded, alive across rotation.
    /// </summary>
    [Activity(Label = "HelpWebview", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class HelpWebviewActivity : HorseWebviewActivity {
        public override void OnConfigurationChanged(Configuration newConfig) {
            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Never sets the base class's external-browser flag, so it stays false and http links open
        /// inside this web view. With a null base URL, relative links in the HTML have nothing to
        /// resolve against.
        /// </summary>
        protected override void LoadData() {
            var client = new MyWebChromeClient() { WebView = webView, Context = this };
            SetToolbarTitle(AndroidUtils.T("login_need_help"), null);
            webView.LoadDataWithBaseURL(null, Config.HelpViewData, "text/html", "UTF-8", null);
            webView.SetWebChromeClient(client);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.SetPluginState(WebSettings.PluginState.On);
            webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            webView.Settings.DomStorageEnabled = true;
        }

        protected override void OnResume() {
            base.OnResume();
            webView.OnResume();
        }

        protected override void OnPause() {
            base.OnPause();
            webView.OnPause();
        }

        protected override void OnStop() {
            base.OnStop();
            webView.StopLoading();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            webView.Destroy();
        }

        protected override void OnPostCreate(Android.OS.Bundle savedInstanceState) {
            base.OnPostCreate(savedInstanceState);
            webView.SaveState(savedInstanceState);
        }
    }

    public class MyWebChromeClient : WebChromeClient {
        private Dialog Dialog;

        public Android.Content.Context Context {
            get;
            set;
        }

        public WebView WebView {
            get;
            set;
        }

        /// <summary>
        /// Cancelable, so Back dismisses the dialog. The dismiss handler then tells the web view
        /// that the custom view is hidden before OnHideCustomView runs.
        /// </summary>
        public override void OnShowCustomView(Android.Views.View view, ICustomViewCallback callback) {
            Dialog = new Dialog(this.Context, Android.Resource.Style.ThemeNoTitleBarFullscreen);
            Dialog.SetContentView(view);
            Dialog.SetCancelable(true);
            Dialog.DismissEvent += (object sender, EventArgs e) => {
                callback.OnCustomViewHidden();
                OnHideCustomView();
            };

            Dialog.Show();

        }

        public override void OnHideCustomView() {
            Dialog.Dismiss();
            base.OnHideCustomView();
        }

        public override Android.Views.View VideoLoadingProgressView => base.VideoLoadingProgressView;
    }
}
