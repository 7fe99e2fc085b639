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

			// Only what fits in the output is read; the engine passes the rest in again.
			dataInRead = Math.Min(dataIn.Length, dataOut.Length);
			dataOutWritten = dataInRead;
			var status = dataInRead < dataIn.Length ? FilterStatus.NeedMoreData : FilterStatus.Done;

			var buffer = new byte[dataOutWritten];
			dataIn.Read(buffer, 0, buffer.Length);
			dataOut.Write(buffer, 0, buffer.Length);

			// The text is always decoded as UTF-8, whatever charset the response declares.
			using (var reader = new StreamReader(dataIn, Encoding.UTF8))
			{
				// The copy moved the position, so without this rewind the reader would miss what it
				// copied.
				dataIn.Position = 0;
				var response = reader.ReadToEnd();

				_onResponse?.Invoke(response);
			}

			return status;
		}

		public void Dispose()
		{
		}
	}
}
