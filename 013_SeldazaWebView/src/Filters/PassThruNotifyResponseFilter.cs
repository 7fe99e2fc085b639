using System;
using System.IO;
using System.Text;
using CefSharp;

namespace Seldaza.WebView.Filters
{
	/// <summary>
	/// Passes the body through unchanged and hands its text to the callback.
	/// </summary>
	public class PassThruNotifyResponseFilter : IResponseFilter
	{
		private readonly Action<string> _onResponse;

		public PassThruNotifyResponseFilter(Action<string> onResponse)
		{
			_onResponse = onResponse;
		}

		bool IResponseFilter.InitFilter()
		{
			return true;
		}

		FilterStatus IResponseFilter.Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten)
		{
			if (dataIn == null)
			{
				dataInRead = 0;
				dataOutWritten = 0;

				//if data in is null, then there's no more data to read 
				return FilterStatus.Done;
			}

			dataInRead = dataIn.Length;
			dataOutWritten = Math.Min(dataInRead, dataOut.Length);

			dataIn.CopyTo(dataOut);

			// The text is always decoded as UTF-8, whatever charset the response declares.
			using (var reader = new StreamReader(dataIn, Encoding.UTF8))
			{
				// CopyTo left the position at the end, so without this rewind the reader would get
				// an empty string.
				dataIn.Position = 0;
				var response = reader.ReadToEnd();

				_onResponse?.Invoke(response);
			}

			return FilterStatus.Done;
		}

		public void Dispose()
		{
		}
	}
}
