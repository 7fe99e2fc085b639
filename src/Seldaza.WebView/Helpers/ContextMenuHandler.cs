using CefSharp;

namespace Seldaza.WebView.Helpers
{
	/// <summary>
	/// The pages get no context menu: every item is removed before it opens.
	/// </summary>
	public class ContextMenuHandler : IContextMenuHandler
	{
		public void OnBeforeContextMenu(IBrowser browser, IFrame frame, IMenuModel model)
		{
			model.Clear();
		}
	}
}
