/*
 * Holds fixed URI lists that sort web navigation targets, built once in the static constructor.
 * The notify-on-request list is derived by merging the external-open, close-on-request and service
 * lists, so those three must be filled before the merge runs.
 */
using System.Collections.Generic;
using System.Linq;

namespace Common.Licensing.Consts {
    static internal class NavigationSettings {
        static internal List<string> UriListToExternalOpen;
        static internal List<string> UriListToCloseOnRequest;
        static internal List<string> UriListToNotifyOnRequest;
        static internal List<string> UriListToNotifyOnResponse;
        static internal List<string> UriListService;

        static NavigationSettings() {
            UriListToExternalOpen = new List<string>() {
                "https://seldaza.example/rd/register",
                "https://seldaza.example/rd/inapp_forgot_pass",
                "https://seldaza.example/rd/inapp_profile"
            };

            UriListToCloseOnRequest = new List<string>() {
                "https://api.seldaza.example/get-started",
                "https://api.seldaza.example/continue-trial",
                "https://api.seldaza.example/quit"
            };

            UriListService = new List<string>() {
                "https://api.seldaza.example/logout",
            };

            var mergeList = new List<string>();
            mergeList.AddRange(UriListToExternalOpen);
            mergeList.AddRange(UriListToCloseOnRequest);
            mergeList.AddRange(UriListService);

            // Distinct drops any URI that appears in more than one group; the current 3 + 3 + 1
            // entries are all different, so this yields 7 items.
            UriListToNotifyOnRequest = mergeList.Distinct().ToList();

            UriListToNotifyOnResponse = new List<string>() {
                OnlineUri.GetUserRequest
            };
        }
    }
}
