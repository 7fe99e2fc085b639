/*
 * Keeps sign-in data for Facebook and Twitter sharing in one XML file, placed in a subfolder of
 * the user's local application-data folder that is named after the resource assembly. The static
 * constructor fixes the path once. Each save loads the file or starts a new storage root, adds or
 * updates its service element and rewrites the whole file. Each load reads the file afresh and
 * returns the first matching value. Every method swallows all exceptions, so callers see a missing
 * file, bad XML or an I/O failure only as a skipped save or a null result.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Seldaza.ExportImages.Helper
{
    public class ShareStorage
    {
        /// <summary>
        /// Element names that give the layout storage &gt; facebook &gt; token and storage &gt;
        /// twitter &gt; authorizationKey, authorizationSecret.
        /// </summary>
        private const string Facebook = "facebook";
        private const string Twitter = "twitter";
        private const string Token = "token";
        private const string AuthorizationKey = "authorizationKey";
        private const string AuthorizationSecret = "authorizationSecret";

        private static readonly string PathToFile;

        static ShareStorage()
        {
            var assemblyName = System.Windows.Application.ResourceAssembly.GetName().Name;
            var directoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\" + assemblyName + "\\";
            // Creation failures are ignored here; the path is still set, and later saves then fail
            // inside their own catch blocks.
            if (!Directory.Exists(directoryPath))
            {
                try
                {
                    Directory.CreateDirectory(directoryPath);
                }
                catch
                {
                }
            }

            PathToFile = directoryPath + "share.xml";
        }

        public static void SaveAccessTokenFacebook(string accessToken)
        {
            try
            {
                XDocument xDocument;
                if (!System.IO.File.Exists(PathToFile))
                {
                    xDocument = new XDocument(new XElement("storage"));
                }
                else
                {
                    xDocument = XDocument.Load(PathToFile);
                }

                // A fresh document replaces one with no root, discarding anything loaded, so the
                // Root access below has an element to work on.
                if (xDocument.Root == null)
                {
                    xDocument = new XDocument(new XElement("storage"));
                }

                if (xDocument.Root != null)
                {
                    var xElementFB = xDocument.Root.Elements(Facebook).FirstOrDefault();
                    if (xElementFB == null)
                    {
                        xDocument.Root.Add(new XElement(Facebook, new XElement(Token, accessToken)));
                    }
                    else
                    {
                        // SetElementValue replaces the text of an existing token child or adds
                        // one; a null accessToken removes the token element instead.
                        xElementFB.SetElementValue(Token, accessToken);
                    }
                }

                // The whole document is written back, so Twitter entries loaded from the file are
                // kept alongside the updated Facebook token.
                xDocument.Save(PathToFile);
            }
            catch
            {
            }
        }

        public static void SaveAuthenticationTokenTwitter(string authorizationKey, string authorizationSecret)
        {
            try
            {
                XDocument xDocument;
                if (!System.IO.File.Exists(PathToFile))
                {
                    xDocument = new XDocument(new XElement("storage"));
                }
                else
                {
                    xDocument = XDocument.Load(PathToFile);
                }

                if (xDocument.Root == null)
                {
                    xDocument = new XDocument(new XElement("storage"));
                }

                if (xDocument.Root != null)
                {
                    var xElementTwitter = xDocument.Root.Elements(Twitter).FirstOrDefault();
                    if (xElementTwitter == null)
                    {
                        xDocument.Root.Add(new XElement(Twitter,
                                                        new XElement(AuthorizationKey, authorizationKey),
                                                        new XElement(AuthorizationSecret, authorizationSecret)));
                    }
                    else
                    {
                        // Both values are updated independently; a null argument removes that
                        // child and leaves the other in place.
                        xElementTwitter.SetElementValue(AuthorizationKey, authorizationKey);
                        xElementTwitter.SetElementValue(AuthorizationSecret, authorizationSecret);
                    }
                }

                xDocument.Save(PathToFile);
            }
            catch
            {
            }
        }

        public static string LoadAccessTokenFacebook()
        {
            try
            {
                // A missing or unreadable file throws here and ends in a null return.
                var xDocument = XDocument.Load(PathToFile);
                var xElementFB = xDocument.Root.Elements(Facebook);
                // Returns the text of the first token found under any facebook element; an empty
                // token element yields an empty string, not null.
                foreach (var element in xElementFB)
                {
                    var xElementToken = element.Elements(Token);
                    foreach (var xElement in xElementToken)
                    {
                        return xElement.Value;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static string LoadAuthenticationKeyTwitter()
        {
            try
            {
                var xDocument = XDocument.Load(PathToFile);
                var xElementTwitter = xDocument.Root.Elements(Twitter);
                foreach (var element in xElementTwitter)
                {
                    var xElementToken = element.Elements(AuthorizationKey);
                    foreach (var xElement in xElementToken)
                    {
                        return xElement.Value;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public static string LoadAuthenticationSecretTwitter()
        {
            try
            {
                // Read independently of the key, so the key and the secret can come from different
                // twitter elements if the file holds more than one.
                var xDocument = XDocument.Load(PathToFile);
                var xElementTwitter = xDocument.Root.Elements(Twitter);
                foreach (var element in xElementTwitter)
                {
                    var xElementToken = element.Elements(AuthorizationSecret);
                    foreach (var xElement in xElementToken)
                    {
                        return xElement.Value;
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
