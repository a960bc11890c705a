/*
 * Code-behind for a popup page built on the Rg.Plugins.Popup PopupPage; the constructor only loads
 * the component tree defined in its XAML.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace pririto.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AggiungiIngredientePopup : PopupPage
	{
		public AggiungiIngredientePopup()
		{
			InitializeComponent();
		}



	}

}
