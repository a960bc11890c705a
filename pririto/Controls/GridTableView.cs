/*
 * Draws a fixed 5-by-10 board of table cells and paints each cell from the TavoloViewModel at the
 * same position in ItemsSource. The constructor builds all 50 cells once through Load. After that,
 * a change of ItemsSource, a change of ItemTapped, or a CollectionChanged event from the list
 * calls Redraw. Redraw only rewrites the colours, texts and tap targets of the existing cells. It
 * finds cells by child index, so it depends on Load adding them in row-major order with three
 * labels each. Items past the fiftieth are never drawn.
 */
using pririto.Models;
using Zennebex.Cassa.Domain;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace pririto.Controls
{
    public class GridTableView
        : Grid
    {
        /// <summary>
        /// Binds two-way by default and accepts any IList, but the cells show only the elements
        /// that are TavoloViewModel.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(GridTableView), null, BindingMode.TwoWay, propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// Changing the command triggers a redraw, which gives every filled cell's tap recognizer
        /// the new command.
        /// </summary>
        public static readonly BindableProperty ItemTappedProperty =
           BindableProperty.Create
           (
               nameof(ItemTapped),
               typeof(ICommand),
               typeof(GridTableView),
               null,
               BindingMode.OneWay,
               propertyChanged: (obj, oldValue, newValue) => (obj as GridTableView).Redraw()
           );

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ICommand ItemTapped
        {
            get { return (ICommand)GetValue(ItemTappedProperty); }
            set { SetValue(ItemTappedProperty, value); }
        }

        /// <summary>
        /// Load sets PageIndex to 0 and PageSize to 50. Redraw reads PageSize cells by index, so
        /// PageSize must not exceed the number of cells Load created.
        /// </summary>
        public int PageIndex { get; private set; }
        public int PageSize { get; private set; }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old list to the new one, and redraws
        /// with the new list.
        /// </summary>
        static private void OnItemsSourceChanged(BindableObject obj, object oldValue, object newValue)
        {
            GridTableView grid = obj as GridTableView;

            if (oldValue is INotifyCollectionChanged)
                (oldValue as INotifyCollectionChanged).CollectionChanged -= grid.OnCollectionChanged;

            if (newValue is INotifyCollectionChanged)
                (newValue as INotifyCollectionChanged).CollectionChanged += grid.OnCollectionChanged;

            grid.Redraw();
        }

        /// <summary>
        /// Load runs first, so the 50 cells exist before any bound ItemsSource can trigger Redraw.
        /// </summary>
        public GridTableView()
        {
            Load();
        }

        /// <summary>
        /// Hooks ItemPropertyChanged onto added items and unhooks it from removed ones, then
        /// redraws the whole board. Every item in NewItems and OldItems must implement
        /// INotifyPropertyChanged, because the foreach casts each one. On a Reset both lists are
        /// null, so only the redraw runs.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                {
                    item.PropertyChanged += ItemPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged item in e.OldItems)
                {
                    item.PropertyChanged -= ItemPropertyChanged;
                }
            }
            Redraw();
        }

        private static void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void BuildLayout()
        {
        }

        /// <summary>
        /// Rebuilds the board from scratch: it clears the children and the definitions, then adds 5
        /// equal rows and 10 equal columns with a spacing of 2.
        /// </summary>
        private void Load()
        {
            this.Children.Clear();

            PageIndex = 0;
            // One page is the whole board: 5 rows times 10 columns gives 50 cells.
            PageSize = 5 * 10;

            this.RowSpacing = 2;
            this.ColumnSpacing = 2;
            this.RowDefinitions.Clear();
            for (int i = 0; i < 5; i++)
            {
                this.RowDefinitions.Add(new RowDefinition());
            }
            this.ColumnDefinitions.Clear();
            for (int i = 0; i < 10; i++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // The outer loop runs over rows and the inner loop over columns, so child index i sits
            // at row i / 10 and column i % 10. For example, i = 23 lands in row 2, column 3.
            for (int y = 0; y < 5; y++)
                for (int x = 0; x < 10; x++)
                {
                    // Each cell is a grid whose top row takes the remaining height and whose two
                    // lower rows size to their labels. The order in which the labels are added
                    // here is the child order Redraw reads back.
                    Grid g = new Grid()
                    {
                        BackgroundColor = Color.LightGray
                    };
                    g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                    g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // Numero Tavolo
                    var labelTavolo = new Label()
                    {
                        FontSize = 18,
                        TextColor = Color.White
                    };
                    Grid.SetRow(labelTavolo, 0);
                    g.Children.Add(labelTavolo);

                    // Sits at the bottom right of row 1 on a black background; Redraw puts the
                    // coperti text here.
                    Label labelAttivo = new Label()
                    {
                        BackgroundColor = Color.Black,
                        TextColor = Color.White,
                        FontSize = 14,
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.End
                        },
                        VerticalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.End
                        }
                    };
                    Grid.SetRow(labelAttivo, 1);
                    g.Children.Add(labelAttivo);

                    // The row 2 label, centred; Redraw puts the unito al text or IdOrario here.
                    Label labelOrario = new Label
                    {
                        TextColor = Color.White,
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Center
                        },
                        VerticalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Start
                        },
                    };
                    Grid.SetRow(labelOrario, 2);
                    g.Children.Add(labelOrario);

                    Grid.SetRow(g, y);
                    Grid.SetColumn(g, x);
                    this.Children.Add(g);
                }
        }

        /// <summary>
        /// Repaints all PageSize cells from the current ItemsSource without creating or removing
        /// any cell. Exceptions raised while painting are caught and ignored.
        /// </summary>
        private void Redraw()
        {
            try
            {
                this.BatchBegin();
                // Without a source no cell is touched; an empty one clears every cell below.
                if (ItemsSource == null)
                    return;

                for (int i = 0; i < PageSize; i++)
                {
                    // Cell i follows the row-major order built in Load, and its three labels are
                    // read by the position in which they were added.
                    Grid g = this.Children.ElementAt(i) as Grid;
                    Label tavolo = g.Children[0] as Label;
                    Label attivo = g.Children[1] as Label;
                    Label orario = g.Children[2] as Label;
                    // Positions below Count are filled and the rest are blanked in the else
                    // branch. With 12 items, cells 0 to 11 are painted and cells 12 to 49 are
                    // cleared.
                    if (ItemsSource.Count > i)
                    {

                        // OfType skips elements that are not TavoloViewModel, so i indexes only
                        // those elements, while the Count check above counts every element.
                        var item = ItemsSource
                            .OfType<TavoloViewModel>()
                            .ElementAt(i);
                        // Each listed state sets a fixed background. An unlisted state leaves
                        // whatever colour the cell had before.
                        switch (item.Stato)
                        {
                            case StatoTavolo.Libero:
                                g.BackgroundColor = Color.FromHex("#26A69A");
                                break;
                            case StatoTavolo.Occupato:
                                g.BackgroundColor = Color.FromHex("#D32F2F");
                                break;
                            case StatoTavolo.Conto:
                                g.BackgroundColor = Color.FromHex("#4FC3F7");
                                break;
                            case StatoTavolo.Unito:
                                g.BackgroundColor = Color.Navy;
                                break;
                            case StatoTavolo.Paga:
                                g.BackgroundColor = Color.FromHex("#FFC400");
                                break;
                            case StatoTavolo.Servito:
                                g.BackgroundColor = Color.FromHex("#FF8A65");
                                break;
                            default:
                                break;
                        }
                        tavolo.Text = item.Id;
                        orario.Text = "";
                        attivo.Text = "";
                        // The texts were reset just above, so at most one branch writes. Unito
                        // shows the parent id in orario, and states ordered at or after Paga in
                        // the enum show the coperti count in attivo.
                        if (item.Stato == StatoTavolo.Unito)
                        {
                            orario.Text = $"unito al {item.IdPadre}";
                        }
                        else if (item.Stato >= StatoTavolo.Paga)
                        {
                            attivo.Text = $"{item.Coperti} coperti";
                        }
                        else
                        {
                            attivo.Text = "";
                        }
                        // A non-empty IdOrario replaces orario's text, including any unito al text
                        // set above.
                        if (!string.IsNullOrEmpty(item.IdOrario))
                        {
                            orario.Text = item.IdOrario ?? "";
                        }

                        // Each cell gets one TapGestureRecognizer on its first fill, and later
                        // redraws set its command, which ItemTapped may have changed, and parameter.
                        if (g.GestureRecognizers.OfType<TapGestureRecognizer>().Count() > 0)
                        {
                            (g.GestureRecognizers[0] as TapGestureRecognizer).Command = ItemTapped;
                            (g.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter = item;
                        }
                        else
                        {
                            var tgr = new TapGestureRecognizer();
                            tgr.Command = ItemTapped;
                            g.GestureRecognizers.Add(tgr);
                            tgr.CommandParameter = item;
                        }

                    }
                    else
                    {
                        // Empty positions go back to the grey look Load gave them and drop their
                        // tap parameter. The recognizer and its command stay on the cell.
                        tavolo.Text = "";
                        attivo.Text = "";
                        orario.Text = "";
                        g.BackgroundColor = Color.LightGray;
                        if (g.GestureRecognizers.Count > 0)
                            (g.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter = null;
                    }
                    this.BatchCommit();
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
