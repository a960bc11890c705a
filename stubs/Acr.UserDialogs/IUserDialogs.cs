// Stand-in for Acr.UserDialogs (not served by NuGet here): only the members pririto calls.
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// The dialogs the app shows. The platform (here the device stand-in) implements them and sets
    /// UserDialogs.Instance.
    /// </summary>
    public interface IUserDialogs
    {
        /// <summary>
        /// Shows a busy indicator with an optional title until HideLoading.
        /// </summary>
        void ShowLoading(string title = null);

        void HideLoading();

        /// <summary>
        /// Shows a message; ends when the user dismisses it.
        /// </summary>
        Task AlertAsync(string message, string title = null, string okText = null);

        /// <summary>
        /// Asks a yes/no question; true when the user chooses okText.
        /// </summary>
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        /// <summary>
        /// Offers the buttons and returns the text of the one chosen (or cancel's or destructive's
        /// text; null or empty ones are not offered). A cancelled token ends it with cancel's text.
        /// </summary>
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);

        /// <summary>
        /// Asks for a text; Ok is false when the user chooses cancelText.
        /// </summary>
        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default);
    }
}
