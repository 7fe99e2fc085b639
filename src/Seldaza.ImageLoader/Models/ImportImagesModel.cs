/*
 * Makes each button or drag import first call ClearSession on the shared _setAllImages before the
 * base import runs; construction calls StartOver on it.
 */
using System.Threading.Tasks;

namespace Seldaza.ImageLoader.Models
{
	public class ImportImagesModel : ImportModel
	{
		public ImportImagesModel()
		{
			Init();
		}

		#region Override

		public override async Task AddImagesOnButton(string[] fileNameList)
		{
			_setAllImages.ClearSession();

			await base.AddImagesOnButton(fileNameList);
		}

		public override async Task AddImagesOnDrag(string[] fileNameList)
		{
			_setAllImages.ClearSession();

			await base.AddImagesOnDrag(fileNameList);
		}

		#endregion Override

		#region Private

		private void Init()
		{
			_setAllImages.StartOver();
		}

		#endregion Private
	}
}
