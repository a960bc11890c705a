/*
 * Xamarin.Forms page code-behind; its XAML is compiled at build time.
 */
namespace pririto.Views;

[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class AggiungiDiNuovoPage : Xamarin.Forms.ContentPage
{
    public AggiungiDiNuovoPage()
    {
        // Builds the XAML-declared controls; they are unavailable before this call.
        InitializeComponent();
    }
}
