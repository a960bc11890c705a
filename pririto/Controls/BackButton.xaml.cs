/*
 * An ImageButton whose click handler steps back through NavigationHelper.Indietro.
 * InitializeComponent loads its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pririto.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackButton : ImageButton
    {
        public BackButton()
        {
            InitializeComponent();
        }

        void BackButton_Clicked(object sender, System.EventArgs e)
        {
            NavigationHelper.Indietro();
        }
    }
}
