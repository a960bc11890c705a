// Stand-in for Acr.UserDialogs (not served by NuGet here): only the members pririto calls.
namespace Acr.UserDialogs
{
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        /// <summary>
        /// True when the user confirmed.
        /// </summary>
        public bool Ok { get; }

        /// <summary>
        /// The text entered.
        /// </summary>
        public string Text { get; }

        public string Value => Text;
    }

    /// <summary>
    /// The kind of text a prompt asks for.
    /// </summary>
    public enum InputType
    {
        Default,
        DecimalNumber
    }
}
