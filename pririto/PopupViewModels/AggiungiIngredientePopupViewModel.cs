/*
 * View model exposing one bindable Titolo string; SetProperty raises change notification only when
 * the value actually changes.
 */
using Xamarin.CommunityToolkit.ObjectModel;

namespace pririto.PopupViewModels
{
	public class AggiungiIngredientePopupViewModel:ObservableObject
	{
		string _titolo;
		public string Titolo
		{
			get { return _titolo; }
			set { SetProperty(ref _titolo, value); }
		}
	}
}
