// Stand-in for Rg.Plugins.Popup (not served by NuGet here): only the members pririto uses.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Animates a popup's content once it is shown and before it is removed.
    /// </summary>
    public interface IPopupAnimation
    {
        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }
}
