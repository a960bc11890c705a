/*
 * Pairs a Nome with a Tavoli collection that starts empty instead of null.
 */
using System.Collections.ObjectModel;

namespace pririto.Models
{
    public class SalaTavoloViewModel
    {
        public string Nome { get; set; }

        public ObservableCollection<TavoloViewModel> Tavoli { get; set; }
            = new ObservableCollection<TavoloViewModel>();
    }
}
