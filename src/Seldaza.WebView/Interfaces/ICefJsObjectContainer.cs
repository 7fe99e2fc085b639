/*
 * Supplies an object and the JavaScript name it is registered under.
 */
namespace Seldaza.WebView.Interfaces
{
	public interface ICefJsObjectContainer
	{
		string JsClassName { get; }

		object GetCefJsObject();
	}
}
