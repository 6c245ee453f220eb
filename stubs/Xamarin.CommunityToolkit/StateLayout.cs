// Stand-in for Xamarin.CommunityToolkit's StateLayout and StateView: a layout swaps its children for the views of its current state.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum LayoutState { None, Loading, Empty, Custom }

    /// <summary>What a layout shows in one state: its own content, or RepeatCount copies of Template.</summary>
    public class StateView : ContentView
    {
        public static readonly BindableProperty StateKeyProperty =
            BindableProperty.Create(nameof(StateKey), typeof(LayoutState), typeof(StateView), LayoutState.None);

        public static readonly BindableProperty CustomStateKeyProperty =
            BindableProperty.Create(nameof(CustomStateKey), typeof(string), typeof(StateView));

        public static readonly BindableProperty RepeatCountProperty =
            BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(StateView), 1);

        public static readonly BindableProperty TemplateProperty =
            BindableProperty.Create(nameof(Template), typeof(DataTemplate), typeof(StateView));

        public LayoutState StateKey { get => (LayoutState)GetValue(StateKeyProperty); set => SetValue(StateKeyProperty, value); }
        public string CustomStateKey { get => (string)GetValue(CustomStateKeyProperty); set => SetValue(CustomStateKeyProperty, value); }
        public int RepeatCount { get => (int)GetValue(RepeatCountProperty); set => SetValue(RepeatCountProperty, value); }
        public DataTemplate Template { get => (DataTemplate)GetValue(TemplateProperty); set => SetValue(TemplateProperty, value); }

        /// <summary>The views to show for this state.</summary>
        internal IEnumerable<View> CreateViews()
        {
            if (Template == null)
                return new View[] { this };
            return Enumerable.Range(0, System.Math.Max(1, RepeatCount)).Select(_ =>
            {
                var content = Template.CreateContent();
                return content as View ?? (content as ViewCell)?.View;
            }).Where(view => view != null).ToList();
        }
    }

    public static class StateLayout
    {
        /// <summary>The layout's own children while it shows a state, and the views it shows for that state.</summary>
        class Shown
        {
            public List<View> Content;
            public List<View> StateViews;
        }

        static readonly ConditionalWeakTable<BindableObject, Shown> ShownByLayout = new ConditionalWeakTable<BindableObject, Shown>();

        public static readonly BindableProperty StateViewsProperty = BindableProperty.CreateAttached("StateViews",
            typeof(IList<StateView>), typeof(StateLayout), null, defaultValueCreator: layout =>
            {
                var views = new ObservableCollection<StateView>();
                views.CollectionChanged += (s, e) => Update(layout);
                return views;
            });

        public static readonly BindableProperty CurrentStateProperty = BindableProperty.CreateAttached("CurrentState",
            typeof(LayoutState), typeof(StateLayout), LayoutState.None, propertyChanged: (layout, o, n) => Update(layout));

        public static readonly BindableProperty CurrentCustomStateKeyProperty = BindableProperty.CreateAttached("CurrentCustomStateKey",
            typeof(string), typeof(StateLayout), null, propertyChanged: (layout, o, n) => Update(layout));

        /// <summary>Kept for the XAML; the host shows no frames, so state changes are never animated.</summary>
        public static readonly BindableProperty AnimateStateChangesProperty = BindableProperty.CreateAttached("AnimateStateChanges",
            typeof(bool), typeof(StateLayout), true);

        public static IList<StateView> GetStateViews(BindableObject b) => (IList<StateView>)b.GetValue(StateViewsProperty);
        public static LayoutState GetCurrentState(BindableObject b) => (LayoutState)b.GetValue(CurrentStateProperty);
        public static string GetCurrentCustomStateKey(BindableObject b) => (string)b.GetValue(CurrentCustomStateKeyProperty);
        public static bool GetAnimateStateChanges(BindableObject b) => (bool)b.GetValue(AnimateStateChangesProperty);
        public static void SetAnimateStateChanges(BindableObject b, bool value) => b.SetValue(AnimateStateChangesProperty, value);

        /// <summary>Puts back the layout's own children, then, unless the state is None, swaps them for the matching state views.
        /// A state without a state view leaves the children as they are.</summary>
        static void Update(BindableObject bindable)
        {
            if (!(bindable is Layout<View> layout))
                return;

            if (ShownByLayout.TryGetValue(layout, out var shown))
            {
                // Children the app added while a state was shown stay, after the layout's own.
                var added = layout.Children.Except(shown.StateViews).ToList();
                layout.Children.Clear();
                foreach (var view in shown.Content.Concat(added))
                    layout.Children.Add(view);
                ShownByLayout.Remove(layout);
            }

            var state = GetCurrentState(layout);
            if (state == LayoutState.None)
                return;
            var customKey = GetCurrentCustomStateKey(layout);
            var stateViews = GetStateViews(layout)
                .Where(v => v.StateKey == state && (state != LayoutState.Custom || v.CustomStateKey == customKey))
                .SelectMany(v => v.CreateViews())
                .ToList();
            if (stateViews.Count == 0)
                return;

            ShownByLayout.Add(layout, new Shown { Content = layout.Children.ToList(), StateViews = stateViews });
            layout.Children.Clear();
            foreach (var view in stateViews)
                layout.Children.Add(view);
        }
    }
}
