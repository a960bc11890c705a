/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AggiungiCopertiPage : ContentPage
    {
        public AggiungiCopertiPage()
        {
            InitializeComponent();
        }
    }
}
