/*
 * Lets the user toggle extra ingredients from a list supplied by the caller and filter it by typed
 * words. Piu holds the full list as passed in and is what Seleziona changes, while Ingredienti is
 * the filtered list bound to the view. Ricerca rebuilds Ingredienti from Piu on a background task;
 * Conferma only closes the modal.
 */
using pririto.Models;
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.ViewModel
{
    public class AggiungiIngredientePageViewModel : ViewModelBase
    {
        public ObservableRangeCollection<SelectableData<Ingrediente>> Ingredienti { get; set; } = new ObservableRangeCollection<SelectableData<Ingrediente>>();

        public AggiungiIngredientePageViewModel(List<SelectableData<Ingrediente>> piu)
        {
            Piu = piu;
            Ingredienti.AddRange(piu);

            Ricerca = CommandFactory.Create(ExecuteRicerca);
        }

        public List<SelectableData<Ingrediente>> Piu { get; set; }
        public string Testo { get; set; }

        public ICommand Ricerca { get; set; }
        public void ExecuteRicerca()
        {

            Task.Factory.StartNew(() =>
            {

                var ingredienti = Piu.ToList();

                // A null Testo gives no words and so the full list. Each word narrows the list
                // with a case-insensitive substring match, so "pom ros" keeps only names
                // containing both.
                var parole = (Testo ?? "").Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                foreach (var parola in parole)
                {
                    ingredienti = ingredienti.Where(x => x.Data.Nome.ToLower().Contains(parola.ToLower())).ToList();
                }

                // Ingredienti is bound to the view, so it is refilled on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Ingredienti.Clear();

                    // Unlike the constructor's fill, search results are sorted by name.
                    Ingredienti.AddRange(ingredienti.OrderBy(x => x.Data.Nome).ToList());
                });
            });

        }


        private ICommand _seleziona;
        public ICommand Seleziona => _seleziona ?? (_seleziona = new Command<SelectableData<Ingrediente>>(ExecuteSeleziona));

        public void ExecuteSeleziona(SelectableData<Ingrediente> obj)
        {
            if(obj == null)
            {
                return;
            }
            // The match is by ingredient Id in Piu; a null argument or an Id not found there
            // changes nothing.
            var ingrediente = Piu.Where(x => x.Data.Id == obj.Data.Id).FirstOrDefault();
            if (ingrediente == null)
            {
                return;
            }
            // The new state is the opposite of the tapped item's state, so an item shown as
            // selected becomes unselected in Piu.
            ingrediente.IsSelected = !obj.IsSelected;
            
        }

        private ICommand _conferma;
        public ICommand Conferma => _conferma ?? (_conferma = new Command(ExecuteConferma));
        public async void ExecuteConferma()
        {
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
