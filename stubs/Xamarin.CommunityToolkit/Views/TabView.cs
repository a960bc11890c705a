// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// Where the strip of tabs goes.
    /// </summary>
    public enum TabStripPlacement
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Shows a strip of buttons, one per item in TabItems, and the content of the selected item
    /// (the others are kept, hidden); tapping a button selects its item.
    /// </summary>
    [ContentProperty(nameof(TabItems))]
    public class TabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((TabView)bindable).ShowSelected());

        public static readonly BindableProperty TabStripPlacementProperty =
            BindableProperty.Create(nameof(TabStripPlacement), typeof(TabStripPlacement), typeof(TabView), TabStripPlacement.Top,
                propertyChanged: (bindable, oldValue, newValue) => ((TabView)bindable).PlaceStrip());

        public static readonly BindableProperty IsSwipeEnabledProperty =
            BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(TabView), true);

        private readonly Grid _items = new Grid();
        private readonly StackLayout _strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

        public TabView()
        {
            var root = new Grid { RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.Children.Add(_items);
            root.Children.Add(_strip);
            Content = root;
            PlaceStrip();
            TabItems.CollectionChanged += OnTabItemsChanged;
        }

        public ObservableCollection<TabViewItem> TabItems { get; } = new ObservableCollection<TabViewItem>();

        /// <summary>
        /// The index in TabItems of the item shown; none is shown when it is out of range.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public TabStripPlacement TabStripPlacement
        {
            get { return (TabStripPlacement)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        /// <summary>
        /// Whether a swipe may change tab. This view changes tab only by its buttons, so it has
        /// no effect here.
        /// </summary>
        public bool IsSwipeEnabled
        {
            get { return (bool)GetValue(IsSwipeEnabledProperty); }
            set { SetValue(IsSwipeEnabledProperty, value); }
        }

        private void PlaceStrip()
        {
            var bottom = TabStripPlacement == TabStripPlacement.Bottom;
            var root = (Grid)Content;
            root.RowDefinitions[0].Height = bottom ? GridLength.Star : GridLength.Auto;
            root.RowDefinitions[1].Height = bottom ? GridLength.Auto : GridLength.Star;
            Grid.SetRow(_items, bottom ? 0 : 1);
            Grid.SetRow(_strip, bottom ? 1 : 0);
        }

        private void OnTabItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _items.Children.Clear();
            _strip.Children.Clear();
            foreach (var item in TabItems)
            {
                var button = new Button { HorizontalOptions = LayoutOptions.FillAndExpand };
                button.SetBinding(Button.TextProperty, new Binding(nameof(TabViewItem.Text), source: item));
                button.Clicked += (s, a) => SelectedIndex = TabItems.IndexOf(item);
                item.Button = button;
                _items.Children.Add(item);
                _strip.Children.Add(button);
            }
            ShowSelected();
        }

        private void ShowSelected()
        {
            for (var i = 0; i < TabItems.Count; i++)
                TabItems[i].SetSelected(i == SelectedIndex);
        }
    }
}
