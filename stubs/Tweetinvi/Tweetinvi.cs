// Stand-in for the Tweetinvi library (stubs/Tweetinvi), a sign-in and posting service that is
// not rebuilt here. The authorization address is built from the given credentials and callback;
// the calls that would reach the service answer from what they were given: the access token is
// made from the verifier code, the user is this computer's user, and a tweet is kept on disk.
using System;
using System.IO;
using Tweetinvi.Models;

namespace Tweetinvi.Models
{
    public class ConsumerCredentials
    {
        public ConsumerCredentials(string consumerKey, string consumerSecret)
        {
            ConsumerKey = consumerKey;
            ConsumerSecret = consumerSecret;
        }

        public string ConsumerKey { get; }

        public string ConsumerSecret { get; }
    }

    public interface IAuthenticationContext
    {
        string AuthorizationURL { get; }
    }

    public interface ITwitterCredentials
    {
        string AccessToken { get; }

        string AccessTokenSecret { get; }
    }

    public interface IAuthenticatedUser
    {
        string Name { get; }
    }

    internal class AuthenticationContext : IAuthenticationContext
    {
        public string RequestToken { get; set; }

        public string AuthorizationURL { get; set; }
    }

    internal class TwitterCredentials : ITwitterCredentials
    {
        public string AccessToken { get; set; }

        public string AccessTokenSecret { get; set; }
    }

    internal class AuthenticatedUser : IAuthenticatedUser
    {
        public string Name { get; set; }
    }
}

namespace Tweetinvi
{
    public static class AuthFlow
    {
        public static IAuthenticationContext InitAuthentication(ConsumerCredentials appCredentials, string callbackUrl)
        {
            var requestToken = Guid.NewGuid().ToString("N");
            return new AuthenticationContext
            {
                RequestToken = requestToken,
                AuthorizationURL = $"https://api.twitter.com/oauth/authorize?oauth_token={requestToken}&oauth_callback={Uri.EscapeDataString(callbackUrl)}&consumer_key={Uri.EscapeDataString(appCredentials.ConsumerKey)}"
            };
        }

        public static ITwitterCredentials CreateCredentialsFromVerifierCode(string verifierCode, IAuthenticationContext authContext)
        {
            if (string.IsNullOrEmpty(verifierCode) || !(authContext is AuthenticationContext context))
            {
                throw new ArgumentException("A verifier code from a started authentication is required.");
            }

            return new TwitterCredentials { AccessToken = context.RequestToken + "-" + verifierCode, AccessTokenSecret = verifierCode };
        }
    }

    public static class Auth
    {
        internal static ITwitterCredentials Credentials { get; private set; }

        public static ITwitterCredentials SetUserCredentials(string consumerKey, string consumerSecret, string userAccessToken, string userAccessSecret)
        {
            var credentials = new TwitterCredentials { AccessToken = userAccessToken, AccessTokenSecret = userAccessSecret };
            SetCredentials(credentials);
            return credentials;
        }

        public static void SetCredentials(ITwitterCredentials credentials)
        {
            Credentials = credentials;
        }
    }

    public static class User
    {
        public static IAuthenticatedUser GetAuthenticatedUser(ITwitterCredentials credentials)
        {
            if (string.IsNullOrEmpty(credentials?.AccessToken))
            {
                throw new InvalidOperationException("Credentials are required.");
            }

            return new AuthenticatedUser { Name = Environment.UserName };
        }
    }

    public static class Tweet
    {
        /// <summary>
        /// The folder where tweets are kept.
        /// </summary>
        public static string TweetsFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Seldaza", "Tweets");

        /// <summary>
        /// Keeps the tweet as its image and its text beside it; returns the tweet's id.
        /// </summary>
        public static string PublishTweetWithImage(string text, byte[] image)
        {
            if (string.IsNullOrEmpty(Auth.Credentials?.AccessToken))
            {
                throw new InvalidOperationException("Credentials are required.");
            }

            Directory.CreateDirectory(TweetsFolder);
            var id = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(Path.Combine(TweetsFolder, id + ".jpg"), image);
            File.WriteAllText(Path.Combine(TweetsFolder, id + ".txt"), text);
            return id;
        }
    }
}
