using Seldaza.ImageLogic.ProgressStatusCollection;
using Seldaza.Localization;

namespace Seldaza.ExportImages.Models
{
    /// <summary>
    /// The localized status lines shown while an export or share runs, given in turn; after the
    /// last one the first comes again.
    /// </summary>
    public class ExportProgressStatusCollection : IProgressStatusCollection
    {
        private static readonly string[] StatusKeys = { "status_reading_photo", "status_enhancing_photo", "status_saving_photo" };

        private readonly ILocalizator _localizator = new Localizator();
        private int _index;

        public string GetFirstStatus()
        {
            _index = 0;
            return _localizator.GetStringByKey(StatusKeys[_index]);
        }

        public string GetNextStatus()
        {
            _index = (_index + 1) % StatusKeys.Length;
            return _localizator.GetStringByKey(StatusKeys[_index]);
        }
    }
}
