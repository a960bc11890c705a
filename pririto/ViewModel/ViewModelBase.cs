/*
 * Base view model that adds a bindable IsRefreshing flag; SetProperty raises a change notification
 * only when the value actually changes.
 */
namespace pririto.ViewModel
{
    using Xamarin.CommunityToolkit.ObjectModel;

    public class ViewModelBase : ObservableObject
    {
        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                SetProperty(ref _isRefreshing, value, nameof(IsRefreshing));
            }
        }
    }
}
