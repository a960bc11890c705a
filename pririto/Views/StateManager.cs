/*
 * Holds one shared, lazily created state object that records which of three named screens is
 * current, starting on SituazioneTavoli. Each boolean property is true only when Current equals
 * its matching constant, so views can bind their visibility to these properties.
 */
using Xamarin.CommunityToolkit.ObjectModel;

namespace pririto.Views
{
    public class StateManager : ObservableObject
    {
        private static StateManager instance;    

        StateManager()
        {
            Current = StateName.SituazioneTavoli;
        }

        public static StateManager Instance
        {
            get { return instance ?? (instance = new StateManager()); }
        }

        string _current;
        public string Current
        {
            get { return _current; }
            set
            {
                SetProperty(ref _current, value);
                // The constants equal the three boolean property names, so these calls refresh
                // their bindings; setting Current to SituazioneArrivi makes SituazioneArrivi true
                // and the other two false.
                OnPropertyChanged(StateName.SituazioneTavoli);
                OnPropertyChanged(StateName.SituazioneArrivi);
                OnPropertyChanged(StateName.SituazioneNotifiche);
            }
        }

        public bool SituazioneTavoli { get { return Current == StateName.SituazioneTavoli; } }
        public bool SituazioneArrivi { get { return Current == StateName.SituazioneArrivi; } }

        public bool SituazioneNotifiche { get { return Current == StateName.SituazioneNotifiche; } }


    }    

    public static class StateName
    {
        public const string SituazioneTavoli = "SituazioneTavoli";
        public const string SituazioneArrivi = "SituazioneArrivi";
        public const string SituazioneNotifiche = "SituazioneNotifiche";
        public static string Home = "";
    }
}
