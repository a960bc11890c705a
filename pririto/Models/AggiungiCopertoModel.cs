/*
 * Holds one item that can be added to an order, with name, price, tax rate, department and course.
 * Only Quantita raises change notifications, so bound views refresh on quantity edits alone.
 */
using Xamarin.CommunityToolkit.ObjectModel;

namespace pririto.Models
{
    public class AggiungiCopertoModel : ObservableObject
    {
        private decimal _quantita;

        public decimal Quantita
        {
            get => _quantita;
            set => SetProperty(ref _quantita, value);
        }

        public string Nome { get; set; }
        public string Id { get; set; }
        public decimal Prezzo { get; set; }
        public decimal Aliquota { get; set; }
        public int Reparto { get; set; }
        public int Uscita { get; set; } = 1;
        public string IdProdotto { get; set; }
    }
}
