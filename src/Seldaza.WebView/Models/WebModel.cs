/*
 * Republishes browser traffic on the shared Prism event aggregator: a requested URI as
 * UriRequested and a response body as WebResponseReceived, for subscribers elsewhere in the
 * application.
 */
using Seldaza.ImageLogic.Events;
using Prism.Events;
using CommonEvents = Seldaza.ImageLogic.Events.CommonEvents;

namespace Seldaza.WebView.Models
{
	public class WebModel
	{
		protected readonly IEventAggregator _eventAggregator;

		public WebModel()
		{
			_eventAggregator = EventContainer.EventInstance.EventAggregator;
		}

		public void HandleUriRequest(string uri)
		{
			_eventAggregator.GetEvent<CommonEvents.WebEvents.UriRequested>()
				.Publish(uri);
		}

		public void HandleWebResponse(string response)
		{
			_eventAggregator.GetEvent<CommonEvents.WebEvents.WebResponseReceived>()
				.Publish(response);
		}
	}
}
