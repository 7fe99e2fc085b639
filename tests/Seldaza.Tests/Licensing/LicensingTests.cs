/*
 * Tests the licensing rules and the stored account. CanUserExportImages checks a UserData whose
 * plan fields are strings against a photo count and a list of extensions. Subscription status and
 * validity come from the Status, token and email fields. SettingsHelper saves and loads the
 * account through encrypt and decrypt functions the caller supplies. The storage test sets the
 * static UserDataFilePath, which every other user of SettingsHelper in the same run shares.
 */
using System.IO;
using Common.Licensing.DataModels;
using Common.Licensing.Enums;
using Common.Licensing.Helpers;
using Xunit;

namespace Seldaza.Tests.Licensing
{
    public class LicensingTests
    {
        /// <summary>
        /// Plan fields are strings, as the account data holds them. With the defaults, the first
        /// theory row's account can export 500 jpg photos.
        /// </summary>
        private static UserData CreateUser(string status = "active", string photosLeft = "-1", string batchMaxCount = "0", string isRawAllowed = "1")
        {
            return new UserData
            {
                Email = "user@example.com",
                AuthToken = "token",
                Status = status,
                PhotosLeft = photosLeft,
                BatchMaxCount = batchMaxCount,
                IsRawAllowed = isRawAllowed
            };
        }

        [Theory]
        [InlineData("-1", "0", "1", 500, "jpg", SubscribeResultEnum.Succes)]
        [InlineData("0", "0", "1", 1, "jpg", SubscribeResultEnum.MonthLimitOutError)]
        [InlineData("10", "0", "0", 1, "NEF", SubscribeResultEnum.RawImagesError)]
        [InlineData("10", "5", "1", 6, "nef", SubscribeResultEnum.BatchCountError)]
        [InlineData("10", "50", "1", 11, "jpg", SubscribeResultEnum.ImagesCountError)]
        [InlineData("10", "10", "0", 10, "jpg", SubscribeResultEnum.Succes)]
        public void CanUserExportImages_AppliesThePlanRules(string photosLeft, string batchMaxCount, string isRawAllowed, int count, string extension, SubscribeResultEnum expected)
        {
            var user = CreateUser(photosLeft: photosLeft, batchMaxCount: batchMaxCount, isRawAllowed: isRawAllowed);

            Assert.Equal(expected, new SubscribeHelper().CanUserExportImages(user, count, new[] { "png", extension }));
        }

        [Fact]
        public void CanUserExportImages_RefusesAnInvalidAccount()
        {
            // An empty UserData has no token or email, and the result is ProcessingError rather
            // than a plan error.
            Assert.Equal(SubscribeResultEnum.ProcessingError, new SubscribeHelper().CanUserExportImages(new UserData(), 1, new[] { "jpg" }));
        }

        [Theory]
        [InlineData("active", SubscribeStatusEnum.Active, true)]
        [InlineData("trialing", SubscribeStatusEnum.Trialing, true)]
        [InlineData("past_due", SubscribeStatusEnum.PastDue, true)]
        [InlineData("deleted", SubscribeStatusEnum.Deleted, true)]
        [InlineData("paid", SubscribeStatusEnum.Undefined, false)]
        [InlineData(null, SubscribeStatusEnum.Undefined, false)]
        public void UserData_StatusAndValidity(string status, SubscribeStatusEnum expected, bool isValid)
        {
            var user = CreateUser(status);

            Assert.Equal(expected, user.GetSubscribeStatus());
            Assert.Equal(isValid, user.IsValid());
        }

        [Fact]
        public void UserData_WithoutTokenOrEmail_IsInvalid()
        {
            var user = CreateUser();
            user.AuthToken = null;
            Assert.False(user.IsValid());

            user = CreateUser();
            // Reset clears Email, and the reset account is invalid.
            user.Reset();
            Assert.False(user.IsValid());
            Assert.Null(user.Email);
        }

        [Fact]
        public void UserData_SavedAndLoadedThroughEncryption_AndAnotherKeyGivesNoData()
        {
            // The random subfolder does not exist yet, so the successful save shows that saving
            // creates the folder.
            SettingsHelper.UserDataFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "user.dat");
            var saved = CreateUser("trialing", "7");

            Assert.True(SettingsHelper.SaveUserData(saved, data => CryptHelper.Encrypt(data, "key")));
            // The file must not hold the email in plain text, which shows that the encrypt
            // function was applied.
            Assert.DoesNotContain("user@example.com", File.ReadAllText(SettingsHelper.UserDataFilePath));

            var loaded = new UserData();
            Assert.True(SettingsHelper.LoadUserData(loaded, data => CryptHelper.Decrypt(data, "key")));
            Assert.Equal("user@example.com", loaded.Email);
            Assert.Equal("7", loaded.PhotosLeft);
            Assert.Equal(SubscribeStatusEnum.Trialing, loaded.GetSubscribeStatus());

            var other = CreateUser();
            // Decrypting with another key makes LoadUserData return false, and an account that was
            // valid before the call comes back invalid.
            Assert.False(SettingsHelper.LoadUserData(other, data => CryptHelper.Decrypt(data, "other key")));
            Assert.False(other.IsValid());

            // A file that is not ciphertext also makes loading return false rather than throw.
            File.WriteAllText(SettingsHelper.UserDataFilePath, "not encrypted");
            Assert.False(SettingsHelper.LoadUserData(other, data => CryptHelper.Decrypt(data, "key")));
        }
    }
}
