using Xamarin.Forms.Xaml;

// Every XAML file of the app is compiled, including the few whose code-behind does not ask for it.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
