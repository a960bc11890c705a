// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// One tab of a TabView: its button's Text, the button's colour while selected, and the
    /// Content shown while selected.
    /// </summary>
    public class TabViewItem : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem), string.Empty);

        public static readonly BindableProperty TextColorSelectedProperty =
            BindableProperty.Create(nameof(TextColorSelected), typeof(Color), typeof(TabViewItem), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).ColorButton());

        private bool _selected;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColorSelected
        {
            get { return (Color)GetValue(TextColorSelectedProperty); }
            set { SetValue(TextColorSelectedProperty, value); }
        }

        /// <summary>
        /// The button that the TabView shows for this item.
        /// </summary>
        internal Button Button { get; set; }

        internal void SetSelected(bool selected)
        {
            _selected = selected;
            IsVisible = selected;
            ColorButton();
        }

        private void ColorButton()
        {
            if (Button != null)
                Button.TextColor = _selected ? TextColorSelected : Color.Default;
        }
    }
}
