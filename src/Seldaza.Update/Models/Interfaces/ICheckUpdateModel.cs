/*
 * Contract for the check step's model: it can only end the update.
 */
namespace Seldaza.Update.Models.Interfaces
{
    public interface ICheckUpdateModel
    {
        void FinishUpdating();
    }
}
