/*
 * One course of an order: its course number, which notifies on change, and its sale rows in an
 * observable list, so the UI sees rows added or removed.
 */
using System.Collections.ObjectModel;

using Zennebex.Cassa.Domain;

using Xamarin.CommunityToolkit.ObjectModel;

namespace pririto.Models
{
    public class UscitaVenditaViewModel : ObservableObject
    {
        private int _uscita;

        public int Uscita
        {
            get => _uscita;
            set => SetProperty(ref _uscita, value);
        }
        public ObservableCollection<RigaVendita> Righe { get; set; } = new ObservableCollection<RigaVendita>();
    }
}
