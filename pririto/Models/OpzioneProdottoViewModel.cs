/*
 * A product option whose Id and name notify on change, plus its values wrapped in SelectableData
 * so the UI can mark them selected.
 */
using System.Collections.ObjectModel;

using Zennebex.Cassa.Domain;

using Xamarin.CommunityToolkit.ObjectModel;

namespace pririto.Models
{
    public class OpzioneProdottoViewModel : ObservableObject
    {
        private int _id;
        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private string _nome;
        public string Nome
        {
            get => _nome;
            set => SetProperty(ref _nome, value);
        }

        /// <summary>
        /// Replacing the collection itself raises no change notification.
        /// </summary>
        public ObservableCollection<SelectableData<OpzioneProdottoValore>> Valori { get; set; } = new ObservableCollection<SelectableData<OpzioneProdottoValore>>();
    }
}
