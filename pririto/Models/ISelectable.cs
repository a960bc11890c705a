/*
 * Exposes a read-write selection flag shared by selectable list items.
 */
namespace pririto.Models
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
