/*
 * Code-behind for a XAML-defined popup page; the constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RistampaPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public RistampaPopup()
        {
            InitializeComponent();
        }
    }
}
