/*
 * Xamarin.Forms page with no code logic; its whole layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RistampaPage : ContentPage
    {
        public RistampaPage()
        {
            // Builds the controls declared in XAML; named elements are unset until it runs.
            InitializeComponent();
        }
    }
}
