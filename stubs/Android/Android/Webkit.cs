// Stand-in for Android.Webkit: a web view that holds the page it was asked to show (URL or inline HTML), its settings and clients.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        /// <summary>The inline HTML given to LoadDataWithBaseURL.</summary>
        public string Data { get; private set; }
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }

        /// <summary>
        /// Only the URL is recorded: nothing is fetched and no WebViewClient callback runs, whereas
        /// Android loads the page and reports its progress to the client.
        /// </summary>
        public void LoadUrl(string url) { Url = url; Data = null; }
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Url = baseUrl; Data = data; }
        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        /// <summary>The user follows a link: the client may take it, else the view loads it.</summary>
        public void FollowLink(string url) { if (WebViewClient?.ShouldOverrideUrlLoading(this, url) != true) LoadUrl(url); }

        /// <summary>
        /// These four are empty here, whereas Android resumes, pauses, stops or frees the page's
        /// loading and scripts.
        /// </summary>
        public void OnResume() { }
        public void OnPause() { }
        public void StopLoading() { }
        public void Destroy() { }
        public WebBackForwardList SaveState(Bundle outState) => null;
    }

    public class WebBackForwardList : Java.Lang.Object { }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool DomStorageEnabled { get; set; }
        public void SetPluginState(PluginState state) { }
        public enum PluginState { On = 0, Off = 2 }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback) { }
        public virtual void OnHideCustomView() { }
        public virtual View VideoLoadingProgressView => null;
        public interface ICustomViewCallback : IJavaObject { void OnCustomViewHidden(); }
    }

    public interface IWebResourceRequest : IJavaObject { bool IsForMainFrame { get; } }
    public class WebResourceResponse : Java.Lang.Object { }
    public class WebResourceError : Java.Lang.Object { }
}
