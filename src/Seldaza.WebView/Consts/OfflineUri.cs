/*
 * Holds the resource-scheme addresses of the embedded offline pages: onboarding, trial state,
 * export, quit and past due.
 */
namespace Seldaza.WebView.Consts
{
	public class OfflineUri
	{
		public const string Tutorial = "resource://res/onboarding.html";
		public const string TrialState = "resource://res/trial.html";
		public const string TrialExport = "resource://res/export.html";
		public const string TrialQuit = "resource://res/quit.html";
		public const string PastDue = "resource://res/past_due.html";
	}
}
