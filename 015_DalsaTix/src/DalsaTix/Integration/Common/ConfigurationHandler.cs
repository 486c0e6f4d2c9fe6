/*
 * Holds the connection settings for a server: its URL, a user name, a password and a domain. All
 * four are plain settable strings, and a parameterless constructor creates the instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common;
using DalsaTix.Common;

namespace DalsaTix.Integration.Common
{
    public class ConfigurationHandler
    {
        public ConfigurationHandler()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Uri property cannot be serialized by XmlSerializer.")]
        public string ServerUrl { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }
    }
}
