/*
 * Builds the three item templates the page uses for its lists: a selectable row, a highlighted row
 * and a group of values. Each template's factory runs once per displayed item and binds to that
 * item's context. Row templates expect an item with Data.Nome, IsSelected and a Seleziona command.
 * Group templates expect Nome and a Valori collection, whose entries are drawn by
 * CreateValoreView. FindStyle resolves the group header style from page or application resources.
 */
using Xamarin.Forms;

namespace pririto.Views
{
	public partial class RegistaRigaVenditaPage : ContentPage
	{
		/// <summary>
		/// Plain row: white, 48 units high, item name on the left and a checkbox on the right.
		/// </summary>
		DataTemplate CreateVoceSelezionabileTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					BackgroundColor = Color.White,
					HeightRequest = 48d,
					Margin = new Thickness(0d),
					Padding = new Thickness(0d)
				};

				var tap = new TapGestureRecognizer();
				// Tapping anywhere on the row runs the item's Seleziona command, not only the
				// checkbox.
				tap.SetBinding(TapGestureRecognizer.CommandProperty, "Seleziona");
				grid.GestureRecognizers.Add(tap);

				// The star column gives the label all width left after the auto column sizes
				// itself to the checkbox.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var label = new Label { VerticalTextAlignment = TextAlignment.Center };
				label.SetBinding(Label.TextProperty, "Data.Nome");
				grid.Children.Add(label);

				var check = new CheckBox();
				Grid.SetColumn(check, 1);
				check.SetBinding(CheckBox.IsCheckedProperty, "IsSelected");
				check.Margin = new Thickness(4d);
				grid.Children.Add(check);

				return grid;
			});
		}

		/// <summary>
		/// Same layout as the plain row, but 40 high with no background, and the label's look
		/// changes with selection.
		/// </summary>
		DataTemplate CreateVoceEvidenziataTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					HeightRequest = 40d,
					Margin = new Thickness(0d),
					Padding = new Thickness(0d)
				};

				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, "Seleziona");
				grid.GestureRecognizers.Add(tap);

				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var label = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					Padding = new Thickness(8d, 0d)
				};
				label.SetBinding(Label.TextProperty, "Data.Nome");

				// While IsSelected is true the label turns red and bold; when it turns false the
				// trigger's setters are undone and the default look returns.
				var selezionato = new DataTrigger(typeof(Label))
				{
					Binding = new Binding("IsSelected"),
					Value = true
				};
				selezionato.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Red });
				selezionato.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
				label.Triggers.Add(selezionato);
				grid.Children.Add(label);

				var check = new CheckBox();
				Grid.SetColumn(check, 1);
				check.SetBinding(CheckBox.IsCheckedProperty, "IsSelected");
				check.Margin = new Thickness(4d);
				grid.Children.Add(check);

				return grid;
			});
		}

		/// <summary>
		/// Group block: an auto-height header row with the group name above a row holding its
		/// values.
		/// </summary>
		DataTemplate CreateGruppoValoriTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					Padding = new Thickness(0d),
					Margin = new Thickness(0d),
					RowSpacing = 0d,
					BackgroundColor = Color.Transparent
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var header = new Label();
				Grid.SetRow(header, 0);
				header.SetBinding(Label.TextProperty, "Nome");
				header.FontAttributes = FontAttributes.Italic | FontAttributes.Bold;
				header.HeightRequest = 32d;
				// Explicit local values take precedence over style setters, so this style cannot
				// override the italic-bold set above; a null result leaves the label unstyled.
				header.Style = FindStyle("LabelHeader1");
				header.Padding = new Thickness(2d);
				grid.Children.Add(header);

				var valori = new StackLayout();
				Grid.SetRow(valori, 1);
				// BindableLayout adds one child per item in Valori, each built by
				// CreateValoreView.
				valori.SetBinding(BindableLayout.ItemsSourceProperty, "Valori");
				BindableLayout.SetItemTemplate(valori, new DataTemplate(CreateValoreView));
				grid.Children.Add(valori);

				return grid;
			});
		}

		/// <summary>
		/// Looks in the page's resources first, then the application's; returns null when neither
		/// has the key or the value found is not a Style.
		/// </summary>
		Style FindStyle(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			return null;
		}
    }
}
