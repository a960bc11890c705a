/*
 * Builds a fixed-height row of an option's name beside a checkbox, with both bound to whatever
 * context the returned grid receives.
 */
using Xamarin.Forms;

namespace pririto.Views
{
    public partial class RegistaRigaVenditaPage : ContentPage
    {
        /// <summary>
        /// The context must expose Data.Nome, Seleziona and IsSelected, or those bindings stay
        /// empty.
        /// </summary>
        private object CreateValoreView()
        {
            var grid = new Grid
            {
                HeightRequest = 40d
            };
            // Star gives the label all width left after the Auto column sizes to the checkbox.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var nameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(8d)
            };
            nameLabel.SetBinding(Label.TextProperty, new Binding("Data.Nome"));

            var tapGesture = new TapGestureRecognizer();
            // Tapping the name runs the context's Seleziona command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Seleziona"));
            nameLabel.GestureRecognizers.Add(tapGesture);
            grid.Children.Add(nameLabel);

            var selectedCheckBox = new CheckBox();
            Grid.SetColumn(selectedCheckBox, 1);
            // Column 1 puts the checkbox in the Auto column.
            selectedCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));
            grid.Children.Add(selectedCheckBox);

            return grid;
        }
    }
}
