/*
 * Forwards image file names to one shared ImporterModel. Each of the three methods differs only in
 * the LoadEventEnum value it passes, naming the source as Drag, Header or Button. The methods are
 * virtual and the fields protected, so subclasses can replace or extend each import path.
 */
using System.Threading.Tasks;
using Seldaza.ImageLoader.Enums;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;

namespace Seldaza.ImageLoader.Models
{
    public class ImportModel
    {
        protected readonly ISetAllImages _setAllImages;
        protected readonly ImporterModel _importer;

        public ImportModel()
        {
            _setAllImages = AllImages.InstanceSet;

            _importer = new ImporterModel();
        }

        public virtual async Task AddImagesOnDrag(string[] fileNames)
        {
            await _importer.ImportImages(fileNames, LoadEventEnum.Drag);
        }

        public virtual async Task AddImagesOnHeader(string[] fileNames)
        {
            await _importer.ImportImages(fileNames, LoadEventEnum.Header);
        }

        public virtual async Task AddImagesOnButton(string[] fileNames)
        {
            await _importer.ImportImages(fileNames, LoadEventEnum.Button);
        }
    }
}
