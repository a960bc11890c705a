/*
 * Holds the label, command and background colour of one action button, with no logic of its own.
 */
using Xamarin.Forms;
using System.Windows.Input;

namespace pririto.ViewModel
{
    public class ButtonAction
    {
        public string Nome { get; set; }
        public ICommand Command { get; set; }
        public Color BackgroundColor { get; set; }
    }
}
