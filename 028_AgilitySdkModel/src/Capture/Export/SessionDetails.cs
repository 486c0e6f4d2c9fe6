/*
 * Keeps one client session and product version in static properties that every caller shares.
 */
using Agility.Sdk.Model.Users;

namespace Agility.Sdk.Model.Capture.Export
{
    public static class SessionDetails
    {
        public static Session ClientSession { get; set; }
        public static string ProductVersion { get; set; }
    }
}
