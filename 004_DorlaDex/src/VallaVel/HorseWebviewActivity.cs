/*
 * Base activity for showing one web page. OnCreate inflates the layout, calls the overridable
 * LoadData to choose the content, then enables JavaScript and installs HorseAppWebViewClient. By
 * default LoadData reads the URL, an optional title and an external-browser flag from the starting
 * intent's extras. The web view client decides for each link whether it stays in the web view,
 * goes to the system browser or becomes an email intent. It also blanks the page on main-frame
 * errors.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DalviZo;

namespace VallaVel {
    [Activity(Label = "HorseWebview", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HorseWebviewActivity : BaseActivity {
        protected WebView webView;
        private bool openUrlsInExternalBrowser;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HorseWebview);

            webView = FindViewById<WebView>(Resource.Id.webview);

            // A default title, set before LoadData so that a Title extra or a subclass can replace
            // it.
            SetToolbarTitle(AndroidUtils.T("login_forgotten_password"), null);
            LoadData();
            webView.Settings.JavaScriptEnabled = true;
            // Must come after LoadData, which is where openUrlsInExternalBrowser gets its value; a
            // subclass that doesn't set the flag leaves it false.
            webView.SetWebViewClient(new HorseAppWebViewClient(this, openUrlsInExternalBrowser));
        }

        /* 
         * Redirects external url into the system web browser instead of opening them in the webviewActivity.
         * No need to repeat same logic for each webview that we open in the application
         * See https://stackoverflow.com/questions/1529380/open-link-in-browser-and-not-in-webview-android  
         */
        public class HorseAppWebViewClient : WebViewClient {
            Activity Activity;
            private bool OpenUrlsInExternalBrowser;

            public HorseAppWebViewClient(Activity activity, bool openUrlsInExternalBrowser) {
                this.Activity = activity;
                this.OpenUrlsInExternalBrowser = openUrlsInExternalBrowser;
            }

            /// <summary>
            /// Returning true means the web view does not load the URL itself. http and https links
            /// go to the system browser when the flag is set and otherwise stay in the web view.
            /// mailto links always become an email intent, and any other scheme is left to the web
            /// view.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url) {
                if (url.StartsWith("http://", StringComparison.InvariantCulture) || url.StartsWith("https://", StringComparison.InvariantCulture)) {
                    if (this.OpenUrlsInExternalBrowser) {
                        var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                        intent.AddFlags(ActivityFlags.NewTask); //Needed when starting an activity from a non-activity context
                        Activity.StartActivity(intent);
                        return true;
                    } else {
                        return false;
                    }
                } else if (url.StartsWith("mailto:", StringComparison.InvariantCulture)) {
                    // Android Intent to URI: https://stackoverflow.com/questions/11081517/android-intents-for-mailto-scheme-uris

                    url = url.Replace("mailto:", "");
                    var intent = new Intent(Intent.ActionSend);
                    intent.SetType("message/rfc822");
                    // Only the part before '?' becomes the recipient, so "mailto:ADDR?subject=Hi"
                    // gives "ADDR" and the subject is dropped.
                    intent.PutExtra(Intent.ExtraEmail, new String[] { url.Split('?')[0] });

                    try {
                        Activity.StartActivity(intent);
                    } catch (Android.Content.ActivityNotFoundException) {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, Activity.GetString(Resource.String.hosthorse_search_no_email_add_on), Android.Widget.ToastLength.Short).Show();
                        });
                    }
                    return true;
                }

                return false;
            }

            /// <summary>
            /// An HTTP error or load error on the main frame replaces the page with a blank one, so
            /// no server error page is shown.
            /// </summary>
            public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) {
                base.OnReceivedHttpError(view, request, errorResponse);
                if (request.IsForMainFrame) view.LoadUrl("about:blank");
            }

            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) {
                base.OnReceivedError(view, request, error);
                if (request.IsForMainFrame) view.LoadUrl("about:blank");
            }
        }

        /// <summary>
        /// The toolbar's home (up) button behaves like the back button.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnResume() {
            base.OnResume();
            // If SupportActionBar is null, a null screen name is tracked.
            MyGAITracker.Instance.TrackScreenName(this.SupportActionBar?.Title, null, null, HorseDocumentsOrigin.Unknown);
        }

        /// <summary>
        /// Requires extras on the starting intent, or Intent.Extras is null here. A missing flag
        /// defaults to true, so links open externally unless the caller passes false. A blank Title
        /// keeps the default title.
        /// </summary>
        protected virtual void LoadData() {
            openUrlsInExternalBrowser = Intent.Extras.GetBoolean("OpenUrlsInExternalBrowser", true);
            webView.LoadUrl(Intent.Extras.GetString("URL"));

            var title = Intent.Extras.GetString("Title");
            if (!string.IsNullOrWhiteSpace(title)) {
                SetToolbarTitle(title, null);
            }
        }
    }
}
