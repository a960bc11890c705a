/*
 * Wraps a value of any type with a selection flag. SetProperty raises change notifications for
 * Data and IsSelected only when the new value differs from the old one.
 */
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace pririto.Models
{
    public class SelectableData<T> : ObservableObject, ISelectable
    {
        public SelectableData()
        {
        }

        public SelectableData(T data)
        {
            Data = data;
        }
        private T _data;
        public T Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
        

        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same Command,
        /// which flips IsSelected.
        /// </summary>
        private ICommand _seleziona;
        public ICommand Seleziona
        {
            get
            {
                return _seleziona ?? (_seleziona = new Command(ExecuteSeleziona));
            }
        }

        private void ExecuteSeleziona()
        {
            this.IsSelected = !this.IsSelected;
        }
    }
}
