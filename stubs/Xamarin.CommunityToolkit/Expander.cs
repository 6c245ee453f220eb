// Stand-in for Xamarin.CommunityToolkit's Expander: a header that, tapped, shows or hides the content made from ContentTemplate.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>Whether an expander is open (HorseAppInlineButtonWithExpander keeps one).</summary>
    public enum ExpandState { Collapsed, Expanded }

    public class Expander : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander),
            propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander));

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).OnIsExpandedChanged());

        readonly StackLayout _layout = new StackLayout { Spacing = 0 };
        readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();
        View _expandedContent;

        public Expander()
        {
            _headerTap.Tapped += (s, e) => IsExpanded = !IsExpanded;
            base.Content = _layout;
        }

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        void OnHeaderChanged(View oldHeader, View newHeader)
        {
            if (oldHeader != null)
            {
                oldHeader.GestureRecognizers.Remove(_headerTap);
                _layout.Children.Remove(oldHeader);
            }
            if (newHeader != null)
            {
                newHeader.GestureRecognizers.Add(_headerTap);
                _layout.Children.Insert(0, newHeader);
            }
        }

        /// <summary>
        /// Content is added or removed at once with no animation, while the toolkit's Expander
        /// animates the change in size.
        /// </summary>
        void OnIsExpandedChanged()
        {
            if (IsExpanded)
            {
                _expandedContent ??= ContentTemplate?.CreateContent() as View;
                if (_expandedContent != null && !_layout.Children.Contains(_expandedContent))
                    _layout.Children.Add(_expandedContent);
            }
            else if (_expandedContent != null)
                _layout.Children.Remove(_expandedContent);
        }
    }
}
