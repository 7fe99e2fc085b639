/*
 * Contract for the step after updating: application version and ending the update.
 */
namespace Seldaza.Update.Models.Interfaces
{
    public interface IUpdatedModel
    {
        string GetApplicationVersion();

        void FinishUpdating();
    }
}
