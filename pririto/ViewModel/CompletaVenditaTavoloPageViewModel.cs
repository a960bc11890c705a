/*
 * Holds a table id given at construction and two change-notifying flags, AttendiSegueUscita and
 * ChiediCopertoInAggiunta, for a bound page.
 */
namespace pririto.ViewModel
{
    public class CompletaVenditaTavoloPageViewModel : ViewModelBase
    {
        private bool _attendiSegueUscita;

        private bool _chiediCopertoInAggiunta;

        /// <summary>
        /// Private, so outside code must use the constructor that takes a table id.
        /// </summary>
        private CompletaVenditaTavoloPageViewModel()
        {

        }
        public CompletaVenditaTavoloPageViewModel(string idtavolo, string idvendita)
        {
            IdTavolo = idtavolo;
        }

        public bool AttendiSegueUscita { get => _attendiSegueUscita; set => SetProperty(ref _attendiSegueUscita, value); }
        public bool ChiediCopertoInAggiunta { get => _chiediCopertoInAggiunta; set => SetProperty(ref _chiediCopertoInAggiunta, value); }
        public string IdTavolo { get; set; }
    }
}
