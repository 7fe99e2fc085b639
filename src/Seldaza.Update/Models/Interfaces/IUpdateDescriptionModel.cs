/*
 * Contract for the newer-version step: its number, its text, install, remind later.
 */
namespace Seldaza.Update.Models.Interfaces
{
    public interface IUpdateDescriptionModel
    {
        string GetUpdateDescription();

        string GetUpdateVersion();

        void InstallUpdate();

        void RemindLater();
    }
}
