namespace Seldaza.Update.Models.Interfaces
{
    public interface IUpdateDescriptionModel
    {
        string GetUpdateDecription();

        string GetUpdateVersion();

        void InstallUpdate();

        void RemindLater();
    }
}
