/*
 * Code-behind for a XAML content view whose constructor only loads its compiled layout through
 * InitializeComponent.
 */
using pririto.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SituazioneTavoliView : ContentView
    {
        public SituazioneTavoliView()
        {
            InitializeComponent();

        }
    }
}
