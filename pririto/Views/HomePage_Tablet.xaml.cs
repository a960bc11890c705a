using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage_Tablet : ContentPage
    {
        /// <summary>
        /// Sets no BindingContext: the login gives it a HomePageTabletViewModel.
        /// </summary>
        public HomePage_Tablet()
        {
            InitializeComponent();
        }
    }
}
