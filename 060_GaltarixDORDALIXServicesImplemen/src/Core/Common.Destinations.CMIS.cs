// Stand-in for the cloud OAuth2 registration service of CMIS destinations (not here).
namespace Galtarix.Common.Destinations.CMIS
{
    using System;

    public class CmisDestination
    {
    }

    /// <summary>
    /// Stand-in for the OAuth2 registrations of CMIS destinations in a cloud (kept by the cloud
    /// service, which is not here): a site is in the cloud when its host is one of the cloud
    /// hosts; deleting a registration has nothing to remove here.
    /// </summary>
    public class CmisCloudHelper
    {
        public static readonly CmisCloudHelper Instance = new CmisCloudHelper();

        private static readonly string[] CloudHostSuffixes = { ".sharepoint.com", ".sharepoint.cn", ".sharepoint.de", ".sharepoint-mil.us" };

        public bool IsCloud(string siteUrl)
        {
            Uri uri;
            return Uri.TryCreate(siteUrl, UriKind.Absolute, out uri) &&
                   Array.Exists(CloudHostSuffixes, s => uri.Host.EndsWith(s, StringComparison.OrdinalIgnoreCase));
        }

        public void DeleteOAuth2Destination(string destinationId)
        {
        }
    }
}
