// Stand-in for Rg.Plugins.Popup (not served by NuGet here): only the members pririto uses.
namespace Rg.Plugins.Popup.Enums
{
    /// <summary>
    /// The side a popup's content comes from or leaves to.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
