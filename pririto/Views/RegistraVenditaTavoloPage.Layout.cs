/*
 * Builds a two-tab page in code, one tab for the menu and one for the order, whose controls bind
 * by property name to the binding context.
 */
namespace pririto.Views {
    using pririto.Controls;
    using Xamarin.CommunityToolkit.Behaviors;
    using Xamarin.CommunityToolkit.Converters;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Forms;
    
    
    public partial class RegistraVenditaTavoloPage : ContentPage {
        
        /// <summary>
        /// Categories and subcategories occupy the same grid cell, and MostraSottoCategoria decides
        /// which of the two lists is shown.
        /// </summary>
        private void InitializeComponent() {
            var tabView = new TabView();
            var menuTab = new TabViewItem();
            var menuGrid = new Grid();
            var orderTab = new TabViewItem();
            var orderGrid = new Grid();

            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = Color.FromHex("#F5F5F5");

            tabView.TabStripPlacement = TabStripPlacement.Bottom;
            tabView.IsSwipeEnabled = false;

            // Menu tab
            menuTab.Text = "MENU";
            menuTab.TextColorSelected = Color.Red;
            menuGrid.RowSpacing = 0;
            menuGrid.Padding = new Thickness(0);
            menuGrid.Margin = new Thickness(0);
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            menuGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });

            var menuHeaderGrid = new Grid();
            menuHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            menuHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var menuBackLayout = new StackLayout {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(menuBackLayout, 0);
            menuBackLayout.Children.Add(new BackButton());
            menuHeaderGrid.Children.Add(menuBackLayout);
            var menuTableLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(menuTableLayout, 1);
            menuTableLayout.Children.Add(new Image { Source = "table_black.png", HeightRequest = 32 });
            var menuTableLabel = new Label {
                TextColor = Color.White,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            menuTableLabel.SetBinding(Label.TextProperty, new Binding("Comanda.IdTavolo", stringFormat: "TAVOLO {0}"));
            menuTableLayout.Children.Add(menuTableLabel);
            menuHeaderGrid.Children.Add(menuTableLayout);
            var menuHeaderFrame = new Frame {
                Padding = new Thickness(10, 0),
                CornerRadius = 8,
                Margin = new Thickness(4),
                BorderColor = Color.FromHex("#E0E0E0"),
                BackgroundColor = Color.FromHex("#607D8B"),
                MinimumHeightRequest = 60,
                Content = menuHeaderGrid
            };
            Grid.SetRow(menuHeaderFrame, 0);
            Grid.SetColumnSpan(menuHeaderFrame, 2);
            menuGrid.Children.Add(menuHeaderFrame);

            var usciteGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(usciteGrid, 1);
            Grid.SetColumnSpan(usciteGrid, 2);
            for (int i = 0; i < 5; i++) {
                usciteGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            for (int i = 0; i < 5; i++) {
                string uscita = (i + 1).ToString();
                var uscitaButton = new Button {
                    Text = uscita,
                    CommandParameter = uscita,
                    CornerRadius = 4,
                    Margin = new Thickness(2)
                };
                Grid.SetColumn(uscitaButton, i);
                uscitaButton.SetBinding(Button.CommandProperty, new Binding("CambiaUscita"));
                var uscitaTrigger = new DataTrigger(typeof(Button)) {
                    Binding = new Binding("Uscita"),
                    Value = uscita
                };
                uscitaTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Green });
                uscitaTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
                uscitaButton.Triggers.Add(uscitaTrigger);
                usciteGrid.Children.Add(uscitaButton);
            }
            menuGrid.Children.Add(usciteGrid);

            var productsView = new CollectionView {
                Margin = new Thickness(4),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 5 }
            };
            Grid.SetRow(productsView, 3);
            productsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Prodotti"));
            productsView.ItemTemplate = new DataTemplate(CreaRigaProdotto);
            menuGrid.Children.Add(productsView);

            var categoriesView = new CollectionView {
                SelectionMode = SelectionMode.Single,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 1 }
            };
            categoriesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Categorie"));
            categoriesView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("CategoriaSelezionata"));
            categoriesView.SetBinding(VisualElement.IsVisibleProperty, new Binding("MostraSottoCategoria", converter: new InvertedBoolConverter()));
            var categoriesFrame = new Frame {
                Padding = new Thickness(0),
                Style = (Style)Application.Current.Resources["FrameHeader"],
                Content = categoriesView
            };
            Grid.SetRow(categoriesFrame, 3);
            Grid.SetColumn(categoriesFrame, 1);
            categoriesView.ItemTemplate = CreaTemplateCategoriaConSeparatore();
            menuGrid.Children.Add(categoriesFrame);

            var subCategoriesGrid = new Grid();
            subCategoriesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            subCategoriesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            var subCategoriesFrame = new Frame {
                Padding = new Thickness(0),
                Style = (Style)Application.Current.Resources["FrameHeader"],
                Content = subCategoriesGrid
            };
            Grid.SetRow(subCategoriesFrame, 3);
            Grid.SetColumn(subCategoriesFrame, 1);
            subCategoriesFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("MostraSottoCategoria"));
            var subCategoriesView = new CollectionView {
                SelectionMode = SelectionMode.Single,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 2 }
            };
            subCategoriesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SottoCategorie"));
            subCategoriesView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("CategoriaSelezionata"));
            subCategoriesView.ItemTemplate = CreaTemplateCategoria();
            subCategoriesGrid.Children.Add(subCategoriesView);
            var indietroButton = new Button { Text = "INDIETRO" };
            Grid.SetRow(indietroButton, 1);
            indietroButton.SetBinding(Button.CommandProperty, new Binding("ChiudiSottoCategoria"));
            subCategoriesGrid.Children.Add(indietroButton);
            menuGrid.Children.Add(subCategoriesFrame);

            var searchEntry = new Entry {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                Placeholder = "Ricerca un prodotto...",
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing
            };
            searchEntry.SetBinding(Entry.TextProperty, new Binding("Testo"));
            searchEntry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(8));
            var stoppedTypingBehavior = new UserStoppedTypingBehavior {
                StoppedTypingTimeThreshold = 500,
                MinimumLengthThreshold = 3,
                ShouldDismissKeyboardAutomatically = false
            };
            stoppedTypingBehavior.SetBinding(UserStoppedTypingBehavior.CommandProperty, new Binding("RicercaRapida"));
            searchEntry.Behaviors.Add(stoppedTypingBehavior);
            searchEntry.Effects.Add(new RemoveBorderEffect());
            searchEntry.Effects.Add(new SelectAllTextEffect());
            var searchFrame = new Frame {
                Padding = new Thickness(2),
                Margin = new Thickness(4, 0, 4, 4),
                HeightRequest = 40,
                Style = (Style)Application.Current.Resources["FrameContainer"],
                Content = searchEntry
            };
            Grid.SetRow(searchFrame, 2);
            Grid.SetColumn(searchFrame, 0);
            menuGrid.Children.Add(searchFrame);

            var preferitiButton = new Button {
                Text = "Preferiti",
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(preferitiButton, 2);
            Grid.SetColumn(preferitiButton, 1);
            preferitiButton.SetBinding(Button.CommandProperty, new Binding("RicercaPreferiti"));
            object preferitiBackground = Application.Current.Resources["BorderColor1"];
            preferitiButton.Background = preferitiBackground is Color preferitiColor ? new SolidColorBrush(preferitiColor) : (Brush)preferitiBackground;
            preferitiButton.TextColor = (Color)Application.Current.Resources["TextColor2"];
            menuGrid.Children.Add(preferitiButton);

            menuTab.Content = menuGrid;
            tabView.TabItems.Add(menuTab);

            // Order tab
            orderTab.Text = "ORDINE";
            orderTab.TextColorSelected = Color.Red;
            orderGrid.BackgroundColor = Color.Transparent;
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            orderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            var orderHeaderGrid = new Grid();
            orderHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            orderHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var orderBackLayout = new StackLayout {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(orderBackLayout, 0);
            orderBackLayout.Children.Add(new BackButton());
            orderHeaderGrid.Children.Add(orderBackLayout);
            var orderTableLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(orderTableLayout, 1);
            orderTableLayout.Children.Add(new Image { Source = "table_black.png", HeightRequest = 32 });
            var orderTableLabel = new Label {
                TextColor = Color.White,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            orderTableLabel.SetBinding(Label.TextProperty, new Binding("Comanda.IdTavolo", stringFormat: "TAVOLO {0}"));
            orderTableLayout.Children.Add(orderTableLabel);
            orderHeaderGrid.Children.Add(orderTableLayout);
            var orderHeaderFrame = new Frame {
                Padding = new Thickness(10, 0),
                CornerRadius = 8,
                Margin = new Thickness(4),
                BorderColor = Color.FromHex("#E0E0E0"),
                BackgroundColor = Color.FromHex("#607D8B"),
                Content = orderHeaderGrid
            };
            Grid.SetRow(orderHeaderFrame, 0);
            orderGrid.Children.Add(orderHeaderFrame);

            var detailLayout = new StackLayout();
            Grid.SetRow(detailLayout, 1);
            var detailView = new CollectionView {
                HorizontalOptions = LayoutOptions.Start,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 5 }
            };
            detailView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Comanda.Dettaglio"));
            detailView.ItemTemplate = CreaTemplateUscita();
            detailLayout.Children.Add(detailView);
            orderGrid.Children.Add(detailLayout);

            var segueUscitaGrid = new Grid();
            segueUscitaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            segueUscitaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var segueUscitaTap = new TapGestureRecognizer();
            segueUscitaTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ImpostaAttendiSegueUscita"));
            segueUscitaGrid.GestureRecognizers.Add(segueUscitaTap);
            var segueUscitaCheckBox = new CheckBox();
            segueUscitaCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("AttendiSegueUscita"));
            segueUscitaGrid.Children.Add(segueUscitaCheckBox);
            var segueUscitaLabel = new Label {
                Text = "PREPARARE  AL SEGUE USCITA",
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(segueUscitaLabel, 1);
            segueUscitaGrid.Children.Add(segueUscitaLabel);
            var segueUscitaFrame = new Frame {
                BorderColor = Color.FromHex("#616161"),
                CornerRadius = 6,
                Padding = new Thickness(2),
                BackgroundColor = Color.FromHex("#CFD8DC"),
                Margin = new Thickness(10),
                HeightRequest = 48,
                Content = segueUscitaGrid
            };
            Grid.SetRow(segueUscitaFrame, 2);
            segueUscitaFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("MostraAttendiSegueUscita"));
            orderGrid.Children.Add(segueUscitaFrame);

            var confermaGrid = new Grid { BackgroundColor = Color.White };
            Grid.SetRow(confermaGrid, 3);
            var confermaButton = new Button {
                Text = "completa ordine",
                Margin = new Thickness(10),
                CornerRadius = 6,
                FontAttributes = FontAttributes.Bold
            };
            confermaButton.SetBinding(Button.CommandProperty, new Binding("Conferma"));
            confermaGrid.Children.Add(confermaButton);
            orderGrid.Children.Add(confermaGrid);

            orderTab.Content = orderGrid;
            tabView.TabItems.Add(orderTab);

            this.Content = tabView;
        }
    }
}
