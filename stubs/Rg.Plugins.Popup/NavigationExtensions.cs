// Stand-in for Rg.Plugins.Popup (not served by NuGet here): only the members pririto uses.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        /// <summary>
        /// Pushes the popup modally on this navigation and runs its Animation.
        /// </summary>
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            return PopupNavigation.PushAsync(navigation, page, animate);
        }

        /// <summary>
        /// Runs the top popup's Animation and pops it.
        /// </summary>
        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            return PopupNavigation.PopAsync(navigation, animate);
        }
    }
}
