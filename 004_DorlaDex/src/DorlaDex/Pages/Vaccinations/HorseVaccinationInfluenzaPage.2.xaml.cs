/*
 * Builds, in code, the view for one item: a row with an order label, a preview image and a name, a
 * minus icon beside it, and a thin separator line below. Bindings with no source read from the
 * item itself. Bindings with source: this reach through the page to its BindingContext, so taps on
 * the row or the icon call page-level commands with the item as the parameter. GetStaticResource
 * supplies the shared font size, looking in page resources first and then in application
 * resources.
 */
using Xamarin.Forms;

using DorlaDex.Pages.Base;
namespace DorlaDex.Pages.Vaccinations {
    public partial class HorseVaccinationInfluenzaPage : BasePage {

        /// <summary>
        /// Each call returns a new, independent tree, so every item gets its own controls and
        /// gesture recognizers rather than sharing instances.
        /// </summary>
        private object LoadDataTemplate() {
            var imageLabel = new Label {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                FontSize = GetStaticResource<double>("FontSizeDefault"),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
            };
            // Whether the order label shows at all depends on the item's OrderLabelIsVisible flag,
            // not on any page-level setting.
            imageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("OrderLabelIsVisible"));
            imageLabel.SetBinding(Label.TextProperty, new Binding("IndexLabelText"));
            imageLabel.SetBinding(Label.TextColorProperty, new Binding("HorseAppTextColor"));

            var previewImage = new Image {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 50d,
                WidthRequest = 50d,
            };
            previewImage.SetBinding(Image.SourceProperty, new Binding("Preview"));
            previewImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("PreviewImageIsVisible"));

            var nameLabel = new Label {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 50d,
                FontSize = GetStaticResource<double>("FontSizeDefault"),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("HorseAppTextColor"));

            var imageTap = new TapGestureRecognizer();
            // Binding through the page reaches ImageClickedCommand on the page's BindingContext,
            // which the item does not carry, while "." passes the tapped item itself as the
            // command parameter.
            imageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ImageClickedCommand", source: this));
            imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var itemLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
            };
            // The recognizer sits on itemLayout, so tapping the order label, the preview or the
            // name fires it; the minus icon lies outside itemLayout, in rowLayout, and does not.
            itemLayout.GestureRecognizers.Add(imageTap);
            itemLayout.Children.Add(imageLabel);
            itemLayout.Children.Add(previewImage);
            itemLayout.Children.Add(nameLabel);

            var removeImage = new Image {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30d,
                WidthRequest = 30d,
                BackgroundColor = Color.Transparent,
            };
            // Visibility comes from one page-level flag, so the minus icon shows or hides on every
            // item together.
            removeImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.RemovePictureImageIsVisible", source: this));
            // The icon source is a fixed name, not a binding, so it is the same for every item.
            removeImage.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("ico_minus");

            var removeTap = new TapGestureRecognizer();
            removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemovePictureCommand", source: this));
            removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            removeImage.GestureRecognizers.Add(removeTap);

            var rowLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0),
            };
            rowLayout.Children.Add(itemLayout);
            rowLayout.Children.Add(removeImage);

            var separator = new BoxView {
                HeightRequest = 1d,
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
            };
            // This colour is read from the page's BindingContext, while both labels bind
            // HorseAppTextColor on the item, so the two values can differ.
            separator.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.HorseAppTextColor", source: this));

            var rootLayout = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
            };
            rootLayout.Children.Add(rowLayout);
            rootLayout.Children.Add(separator);
            return rootLayout;
        }

        /// <summary>
        /// Page Resources are checked first and can override an application entry with the same
        /// key; the stored object is cast straight to T, so a value boxed as another type (an int
        /// when T is double) throws.
        /// </summary>
        private T GetStaticResource<T>(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // Used only when the page has no such key; the dictionary indexer throws if the
            // application resources lack it too.
            return (T)global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
