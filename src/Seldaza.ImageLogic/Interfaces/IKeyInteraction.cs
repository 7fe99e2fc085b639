/*
 * Lets an implementer receive a WPF keyboard Key.
 */
using System.Windows.Input;

namespace Seldaza.ImageLogic.Interfaces
{

    public interface IKeyInteraction
    {
        void SetKeyInput(Key key);
    }
}
