using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Common.Licensing.DataModels;
using Newtonsoft.Json;

namespace Common.Licensing.Helpers
{
    /// <summary>
    /// Unix times, hashes, and the user data kept encrypted in a file of the user's.
    /// </summary>
    internal static class SettingsHelper
    {
        /// <summary>
        /// The user data file, in the user's application data folder.
        /// </summary>
        internal static string UserDataFilePath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Seldaza", "user.dat");

        /// <summary>
        /// An empty or missing value gives the Unix epoch.
        /// </summary>
        public static DateTime GetUtcDateTimeFromUnixTimeSeconds(string unixTimeSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(string.IsNullOrEmpty(unixTimeSeconds) ? 0 : Convert.ToInt64(unixTimeSeconds)).UtcDateTime;
        }

        public static string GetUtcNowUnixTimeSeconds(DateTime utcNow)
        {
            return new DateTimeOffset(utcNow).ToUnixTimeSeconds().ToString();
        }

        /// <summary>
        /// The MD5 hash of the UTF-8 text, as lower-case hex.
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public static string Utf8ToBase64(string input)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(input));
        }

        /// <summary>
        /// Fills userData from the file; false, with userData reset, when there is no file or it
        /// does not decrypt.
        /// </summary>
        public static bool LoadUserData(UserData userData, Func<string, string> decrypt)
        {
            try
            {
                var json = decrypt(File.ReadAllText(UserDataFilePath));
                userData.Reset();
                JsonConvert.PopulateObject(json, userData);
                return true;
            }
            catch (Exception)
            {
                userData.Reset();
                return false;
            }
        }

        public static bool SaveUserData(UserData userData, Func<string, string> encrypt)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(UserDataFilePath));
                File.WriteAllText(UserDataFilePath, encrypt(JsonConvert.SerializeObject(userData)));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
