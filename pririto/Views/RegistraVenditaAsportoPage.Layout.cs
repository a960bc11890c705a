/*
 * Builds in code a page with bottom tabs: a searchable, category-filtered product menu and the
 * current order.
 */
using pririto.Controls;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;


namespace pririto.Views
{
    public partial class RegistraVenditaAsportoPage : ContentPage
    {
        /// <summary>
        /// Bindings use string paths, so renaming a view-model property breaks them without a
        /// compile error.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.FromRgb(245, 245, 245);

            var tabView = new TabView
            {
                TabStripPlacement = TabStripPlacement.Bottom,
                IsSwipeEnabled = false
            };

            // Scheda MENU
            var tabMenu = new TabViewItem
            {
                Text = "MENU",
                TextColorSelected = Color.Red
            };

            var gridMenu = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            gridMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            gridMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            gridMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });

            var frameIntestazioneMenu = new Frame
            {
                Padding = new Thickness(10, 0),
                CornerRadius = 8,
                Margin = new Thickness(4),
                BorderColor = Color.FromRgb(224, 224, 224),
                BackgroundColor = Color.FromRgb(96, 125, 139),
                MinimumHeightRequest = 60
            };
            Grid.SetRow(frameIntestazioneMenu, 0);
            Grid.SetColumnSpan(frameIntestazioneMenu, 2);

            var gridIntestazioneMenu = new Grid();
            gridIntestazioneMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridIntestazioneMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var stackIndietroMenu = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(stackIndietroMenu, 0);
            stackIndietroMenu.Children.Add(new BackButton());
            gridIntestazioneMenu.Children.Add(stackIndietroMenu);

            var stackTitoloMenu = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(stackTitoloMenu, 1);
            stackTitoloMenu.Children.Add(new Label
            {
                Text = "NUOVO ASPORTO",
                TextColor = Color.White,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            });
            gridIntestazioneMenu.Children.Add(stackTitoloMenu);

            frameIntestazioneMenu.Content = gridIntestazioneMenu;
            gridMenu.Children.Add(frameIntestazioneMenu);

            var collectionProdotti = new CollectionView
            {
                Margin = new Thickness(4),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 5 }
            };
            Grid.SetRow(collectionProdotti, 3);
            collectionProdotti.SetBinding(ItemsView.ItemsSourceProperty, "Prodotti");
            collectionProdotti.ItemTemplate = CreaTemplateProdotto();
            gridMenu.Children.Add(collectionProdotti);

            var frameCategorie = new Frame
            {
                Padding = new Thickness(0)
            };
            Grid.SetRow(frameCategorie, 3);
            Grid.SetColumn(frameCategorie, 1);
            frameCategorie.Style = (Style)Application.Current.Resources["FrameHeader"];

            var collectionCategorie = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 1 }
            };
            collectionCategorie.SetBinding(ItemsView.ItemsSourceProperty, "Categorie");
            collectionCategorie.SetBinding(SelectableItemsView.SelectedItemProperty, "CategoriaSelezionata");
            collectionCategorie.SetBinding(VisualElement.IsVisibleProperty, new Binding("MostraSottoCategoria", converter: new InvertedBoolConverter()));
            collectionCategorie.ItemTemplate = CreaTemplateCategoriaConSeparatore();
            frameCategorie.Content = collectionCategorie;
            gridMenu.Children.Add(frameCategorie);

            var frameSottoCategorie = new Frame
            {
                Padding = new Thickness(0)
            };
            Grid.SetRow(frameSottoCategorie, 3);
            Grid.SetColumn(frameSottoCategorie, 1);
            frameSottoCategorie.SetBinding(VisualElement.IsVisibleProperty, "MostraSottoCategoria");
            frameSottoCategorie.Style = (Style)Application.Current.Resources["FrameHeader"];

            var gridSottoCategorie = new Grid();
            gridSottoCategorie.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            gridSottoCategorie.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            var collectionSottoCategorie = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 2 }
            };
            collectionSottoCategorie.SetBinding(ItemsView.ItemsSourceProperty, "SottoCategorie");
            collectionSottoCategorie.SetBinding(SelectableItemsView.SelectedItemProperty, "CategoriaSelezionata");
            collectionSottoCategorie.ItemTemplate = CreaTemplateCategoria();
            gridSottoCategorie.Children.Add(collectionSottoCategorie);

            var buttonIndietro = new Button
            {
                Text = "INDIETRO"
            };
            Grid.SetRow(buttonIndietro, 1);
            buttonIndietro.SetBinding(Button.CommandProperty, "ChiudiSottoCategoria");
            gridSottoCategorie.Children.Add(buttonIndietro);

            frameSottoCategorie.Content = gridSottoCategorie;
            gridMenu.Children.Add(frameSottoCategorie);

            var frameRicerca = new Frame
            {
                Padding = new Thickness(2),
                Margin = new Thickness(4, 0, 4, 4),
                HeightRequest = 40
            };
            Grid.SetRow(frameRicerca, 2);
            Grid.SetColumn(frameRicerca, 0);
            frameRicerca.Style = (Style)Application.Current.Resources["FrameContainer"];

            var entryRicerca = new Entry
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                Placeholder = "Ricerca un prodotto...",
                ClearButtonVisibility = ClearButtonVisibility.WhileEditing
            };
            entryRicerca.SetBinding(Entry.TextProperty, "Testo");
            entryRicerca.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(8));
            var ricercaRapida = new UserStoppedTypingBehavior
            {
                StoppedTypingTimeThreshold = 500,
                MinimumLengthThreshold = 3,
                ShouldDismissKeyboardAutomatically = false
            };
            ricercaRapida.SetBinding(UserStoppedTypingBehavior.CommandProperty, "RicercaRapida");
            entryRicerca.Behaviors.Add(ricercaRapida);
            entryRicerca.Effects.Add(new RemoveBorderEffect());
            entryRicerca.Effects.Add(new SelectAllTextEffect());
            frameRicerca.Content = entryRicerca;
            gridMenu.Children.Add(frameRicerca);

            var buttonPreferiti = new Button
            {
                Text = "Preferiti",
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(buttonPreferiti, 2);
            Grid.SetColumn(buttonPreferiti, 1);
            buttonPreferiti.SetBinding(Button.CommandProperty, "RicercaPreferiti");
            var sfondoPreferiti = Application.Current.Resources["BorderColor1"];
            buttonPreferiti.Background = sfondoPreferiti is Color coloreSfondo ? new SolidColorBrush(coloreSfondo) : (Brush)sfondoPreferiti;
            buttonPreferiti.TextColor = (Color)Application.Current.Resources["TextColor2"];
            gridMenu.Children.Add(buttonPreferiti);

            tabMenu.Content = gridMenu;
            tabView.TabItems.Add(tabMenu);

            // Scheda ORDINE
            var tabOrdine = new TabViewItem
            {
                Text = "ORDINE",
                TextColorSelected = Color.Red
            };

            var gridOrdine = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            gridOrdine.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            gridOrdine.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            gridOrdine.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridOrdine.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            var frameIntestazioneOrdine = new Frame
            {
                Padding = new Thickness(10, 0),
                CornerRadius = 8,
                Margin = new Thickness(4),
                BorderColor = Color.FromRgb(224, 224, 224),
                BackgroundColor = Color.FromRgb(96, 125, 139)
            };
            Grid.SetRow(frameIntestazioneOrdine, 0);

            var gridIntestazioneOrdine = new Grid();
            gridIntestazioneOrdine.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridIntestazioneOrdine.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var stackIndietroOrdine = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(stackIndietroOrdine, 0);
            stackIndietroOrdine.Children.Add(new BackButton());
            gridIntestazioneOrdine.Children.Add(stackIndietroOrdine);

            var stackTavolo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(stackTavolo, 1);
            stackTavolo.Children.Add(new Image
            {
                Source = ImageSource.FromFile("table_black.png"),
                HeightRequest = 32
            });
            var labelTavolo = new Label
            {
                TextColor = Color.White,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            labelTavolo.SetBinding(Label.TextProperty, new Binding("Comanda.IdTavolo", stringFormat: "TAVOLO {0}"));
            stackTavolo.Children.Add(labelTavolo);
            gridIntestazioneOrdine.Children.Add(stackTavolo);

            frameIntestazioneOrdine.Content = gridIntestazioneOrdine;
            gridOrdine.Children.Add(frameIntestazioneOrdine);

            var stackDettaglio = new StackLayout();
            Grid.SetRow(stackDettaglio, 1);
            var collectionDettaglio = new CollectionView
            {
                HorizontalOptions = LayoutOptions.Start,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 5 }
            };
            collectionDettaglio.SetBinding(ItemsView.ItemsSourceProperty, "Comanda.Dettaglio");
            collectionDettaglio.ItemTemplate = new DataTemplate(CreaUscitaView);
            stackDettaglio.Children.Add(collectionDettaglio);
            gridOrdine.Children.Add(stackDettaglio);

            var frameSegueUscita = new Frame
            {
                BorderColor = Color.FromRgb(97, 97, 97),
                CornerRadius = 6,
                Padding = new Thickness(2),
                BackgroundColor = Color.FromRgb(207, 216, 220),
                Margin = new Thickness(10),
                HeightRequest = 48
            };
            Grid.SetRow(frameSegueUscita, 2);
            frameSegueUscita.SetBinding(VisualElement.IsVisibleProperty, "MostraAttendiSegueUscita");

            var gridSegueUscita = new Grid();
            gridSegueUscita.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridSegueUscita.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var tapSegueUscita = new TapGestureRecognizer();
            tapSegueUscita.SetBinding(TapGestureRecognizer.CommandProperty, "ImpostaAttendiSegueUscita");
            gridSegueUscita.GestureRecognizers.Add(tapSegueUscita);

            var checkSegueUscita = new CheckBox();
            checkSegueUscita.SetBinding(CheckBox.IsCheckedProperty, "AttendiSegueUscita");
            gridSegueUscita.Children.Add(checkSegueUscita);

            var labelSegueUscita = new Label
            {
                Text = "PREPARARE  AL SEGUE USCITA",
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(labelSegueUscita, 1);
            gridSegueUscita.Children.Add(labelSegueUscita);

            frameSegueUscita.Content = gridSegueUscita;
            gridOrdine.Children.Add(frameSegueUscita);

            var gridConferma = new Grid
            {
                BackgroundColor = Color.White
            };
            Grid.SetRow(gridConferma, 3);
            var buttonConferma = new Button
            {
                Text = "completa ordine",
                Margin = new Thickness(10),
                CornerRadius = 6,
                FontAttributes = FontAttributes.Bold
            };
            buttonConferma.SetBinding(Button.CommandProperty, "Conferma");
            gridConferma.Children.Add(buttonConferma);
            gridOrdine.Children.Add(gridConferma);

            tabOrdine.Content = gridOrdine;
            tabView.TabItems.Add(tabOrdine);

            Content = tabView;
        }
    }
}
