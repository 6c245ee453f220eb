using Xamarin.Forms.Xaml;

// The library's XAML pages and views are compiled at build time (XamlC).
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
