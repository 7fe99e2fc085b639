using Seldaza.ImageLogic.Enums;

namespace Seldaza.ImageLogic.ImageLogics
{
    /// <summary>
    /// The application's current mode, shared by every part.
    /// </summary>
    public class ApplicationState
    {
        public static ApplicationState Instance { get; } = new ApplicationState();

        public ApplicationModesEnum CurrentMode { get; set; }
    }
}
