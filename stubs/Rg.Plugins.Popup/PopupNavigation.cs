// Stand-in for Rg.Plugins.Popup (not served by NuGet here): only the members pririto uses.
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Shows popups through Xamarin.Forms modal navigation, running their Animation.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>
        /// Pushes the popup over the application's main page.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return PushAsync(MainNavigation, page, animate);
        }

        /// <summary>
        /// Removes the popup on top of the application's main page.
        /// </summary>
        public Task PopAsync(bool animate = true)
        {
            return PopAsync(MainNavigation, animate);
        }

        internal static async Task PushAsync(INavigation navigation, PopupPage page, bool animate)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            await navigation.PushModalAsync(page, false);
            if (animate && page.Animation != null)
                await page.Animation.Appearing(page.Content, page);
        }

        internal static async Task PopAsync(INavigation navigation, bool animate)
        {
            if (!(navigation.ModalStack.LastOrDefault() is PopupPage page))
                throw new InvalidOperationException("No popup is open.");
            if (animate && page.Animation != null)
                await page.Animation.Disappearing(page.Content, page);
            await navigation.PopModalAsync(false);
        }

        private static INavigation MainNavigation =>
            Application.Current?.MainPage?.Navigation ?? throw new InvalidOperationException("The application has no main page.");
    }
}
