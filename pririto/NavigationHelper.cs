/*
 * Page changes are all queued onto the main UI thread: going back pops the current stack, going
 * home replaces the app root with a new navigation stack, and going to login pushes onto the
 * existing stack.
 */
using System;
using pririto.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using pririto.ViewModel;

namespace pririto
{
    public static class NavigationHelper
    {
        public static void Indietro()
        {
            // The call returns at once, so callers cannot await or observe when the pop completes.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });
        }

        public static void VaiAHome() 
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                HomePageViewModel viewModel = new HomePageViewModel();
                HomePage page = new HomePage();
                page.BindingContext = viewModel;
                // Replacing MainPage discards the previous navigation stack, so Indietro cannot
                // return to earlier pages afterwards.
                Application.Current.MainPage = new NavigationPage(page);
            });
        }
        public static void VaiAllaLogin()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                LoginPageViewModel viewModel = new LoginPageViewModel();
                LoginPage loginPage = new LoginPage();
                loginPage.BindingContext = viewModel;
                // This assumes MainPage hosts a navigation stack, such as the NavigationPage that
                // VaiAHome installs.
                await Application.Current.MainPage.Navigation.PushAsync(loginPage);
            });
        }

    }
}
