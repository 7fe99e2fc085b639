/*
 * Serves each request as the embedded resource named by its URL path. ProcessRequest opens the
 * stream, then a background task stores it with a MIME type taken from the file extension and
 * tells the engine to continue. GetResponseHeaders then reports OK with the stream length, and
 * ReadResponse copies it out in chunks. A missing resource makes ProcessRequest return false.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.Structs;
using ResourceHandler = CefSharp.ResourceHandler;

namespace Seldaza.WebView.Helpers
{
	internal class EmbeddedResourceSchemeHandler : IResourceHandler
	{
		private readonly EmbeddedResourceHandler _embeddedResourceHandler;
		private string _mimeType;
		private Stream _stream;

		public EmbeddedResourceSchemeHandler()
		{
			_embeddedResourceHandler = new EmbeddedResourceHandler();
		}

		bool IResourceHandler.ProcessRequest(IRequest request, ICallback callback)
		{
			var uri = new Uri(request.Url);
			var fileName = uri.AbsolutePath;
			var stream = _embeddedResourceHandler.GetResourceStream(fileName);

			if (stream != null)
			{
				Task.Run(() =>
				{
					using (callback)
					{
						_stream = stream;
						var fileExtension = Path.GetExtension(fileName);
						_mimeType = ResourceHandler.GetMimeType(fileExtension);
						callback.Continue();
					}
				});

				return true;
			}

			callback.Dispose();
			return false;
		}

		void IResourceHandler.GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl)
		{
			responseLength = _stream?.Length ?? 0;
			redirectUrl = null;

			response.StatusCode = (int) System.Net.HttpStatusCode.OK;
			response.StatusText = "OK";
			response.MimeType = _mimeType;
		}

		bool IResourceHandler.ReadResponse(Stream dataOut, out int bytesRead, ICallback callback)
		{
			callback.Dispose();

			if (_stream == null)
			{
				bytesRead = 0;
				return false;
			}

			var buffer = new byte[dataOut.Length];
			bytesRead = _stream.Read(buffer, 0, buffer.Length);

			dataOut.Write(buffer, 0, buffer.Length);

			// Returning false once Read yields zero bytes ends the response.
			return bytesRead > 0;
		}

		bool IResourceHandler.CanGetCookie(Cookie cookie)
		{
			return true;
		}

		bool IResourceHandler.CanSetCookie(Cookie cookie)
		{
			return true;
		}

		void IResourceHandler.Cancel()
		{
		}

		void IDisposable.Dispose()
		{
			_stream?.Dispose();
		}
	}
}
