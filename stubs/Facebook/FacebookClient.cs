// Stand-in for the Facebook SDK (stubs/Facebook), a sign-in and posting service that is not
// rebuilt here. Login and logout addresses are built from the given parameters and callback
// addresses are parsed for real; the calls that would reach the service answer from what they
// were given: the access token is made from the login code, the user is this computer's user,
// and a post is kept on disk.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Web;

namespace Facebook
{
    public class FacebookOAuthResult
    {
        public string Code { get; internal set; }
    }

    public class FacebookMediaObject
    {
        private byte[] _value;

        public string FileName { get; set; }

        public string ContentType { get; set; }

        public void SetValue(byte[] value)
        {
            _value = value;
        }

        public byte[] GetValue() => _value;
    }

    public class FacebookClient
    {
        private const string LoginSuccessPath = "/connect/login_success.html";

        private readonly string _accessToken;

        public FacebookClient()
        {
        }

        public FacebookClient(string accessToken)
        {
            _accessToken = accessToken;
        }

        /// <summary>
        /// The folder where posts are kept.
        /// </summary>
        public static string PostsFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Seldaza", "FacebookPosts");

        public Uri GetLoginUrl(IDictionary<string, object> parameters) => BuildUrl("https://www.facebook.com/dialog/oauth", parameters);

        public Uri GetLogoutUrl(IDictionary<string, object> parameters) => BuildUrl("https://www.facebook.com/logout.php", parameters);

        /// <summary>
        /// True for the login redirect carrying a code; false for any other address.
        /// </summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult facebookOAuthResult)
        {
            facebookOAuthResult = null;
            if (url == null || !url.AbsolutePath.Equals(LoginSuccessPath, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var code = HttpUtility.ParseQueryString(url.Query)["code"];
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }

            facebookOAuthResult = new FacebookOAuthResult { Code = code };
            return true;
        }

        public object Get(string path, IDictionary<string, object> parameters)
        {
            dynamic result = new ExpandoObject();
            switch (path.TrimStart('/'))
            {
                case "oauth/access_token":
                    result.access_token = "code." + parameters["code"];
                    break;
                case "me":
                    RequireToken(parameters.TryGetValue("access_token", out var token) ? token as string : _accessToken);
                    result.id = Environment.UserName;
                    result.name = Environment.UserName;
                    break;
                default:
                    throw new ArgumentException($"Unknown path '{path}'.", nameof(path));
            }
            return result;
        }

        /// <summary>
        /// Keeps a photo post as the image file and its caption beside it.
        /// </summary>
        public object Post(string path, IDictionary<string, object> parameters)
        {
            RequireToken(_accessToken);
            if (path.TrimStart('/') != "me/photos" || !(parameters["file"] is FacebookMediaObject file))
            {
                throw new ArgumentException($"Unknown post '{path}'.", nameof(path));
            }

            Directory.CreateDirectory(PostsFolder);
            var id = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(Path.Combine(PostsFolder, id + "_" + file.FileName), file.GetValue());
            File.WriteAllText(Path.Combine(PostsFolder, id + ".txt"), parameters["caption"] as string ?? string.Empty);

            dynamic result = new ExpandoObject();
            result.id = id;
            return result;
        }

        private static void RequireToken(string accessToken)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new InvalidOperationException("An access token is required.");
            }
        }

        private static Uri BuildUrl(string address, IDictionary<string, object> parameters)
        {
            var query = string.Join("&", parameters.Select(parameter => parameter.Key + "=" + Uri.EscapeDataString(parameter.Value?.ToString() ?? string.Empty)));
            return new Uri(address + "?" + query);
        }
    }
}
