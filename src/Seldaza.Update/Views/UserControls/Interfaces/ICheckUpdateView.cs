/*
 * Marker interface with no members for the check step's view.
 */
namespace Seldaza.Update.Views.UserControls.Interfaces
{
    public interface ICheckUpdateView
    {
    }
}
