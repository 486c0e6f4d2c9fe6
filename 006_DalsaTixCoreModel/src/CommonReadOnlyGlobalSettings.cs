using System;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Win32;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Integration.Common.Utilities;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// ReadOnlyGlobalSettings accessible to both client and engine is cached at the time of initialization.
    /// </summary>
    public static class CommonReadOnlyGlobalSettings
    {
        /// <summary>
        /// Static initializers run in textual order, yet these two use const fields declared below
        /// them; that works only because consts are compile-time values and not runtime fields.
        /// </summary>
        private static string builderInstallLocation = GetString(BuilderRegInstallLocation, BuilderRegName);
        private static string xmlSchemaPath = GetXmlSchemaPath();
        private const string BuilderRegInstallLocation = @"Software\Singularity\Builder\Install Location";
        private const string XmlSchemaLocation = @"SOFTWARE\ActiveWorkFlow\Server\Awf Engine\XML Schemas";
        private const string BuilderRegName = "Name";
        private const string SchemaRegName = "Path";


        /// <summary>
        /// Gets the builder install location.
        /// </summary>
        /// <returns>Builder install location</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1024:UsePropertiesWhereAppropriate",
                Justification = "This should be a method not a property")]
        public static string GetBuilderInstallLocation()
        {
            // An empty or missing registry value is reported as the builder not being installed,
            // instead of handing back an empty path.
            if (string.IsNullOrEmpty(builderInstallLocation))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BuilderNotInstalled, null);
            }
            else
            {
                return builderInstallLocation;
            }
        }

        /// <summary>
        /// Get the XmlSchemaPath
        /// </summary>
        /// <returns>return the XmlSchemaPath</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1024:UsePropertiesWhereAppropriate",
                Justification = "This should be a method not a property")]
        public static string GetXmlSchemasPath()
        {
            // A missing schema path raises the same BuilderNotInstalled error code as the install
            // location, so callers cannot tell the two causes apart by code.
            if (string.IsNullOrEmpty(xmlSchemaPath))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.BuilderNotInstalled, null);
            }
            else
            {
                return xmlSchemaPath;
            }
        }

        /// <summary>
        /// Get the string location and name 
        /// </summary>
        /// <param name="location">registry location passed as an argument</param>
        /// <param name="name">name to be found from registry</param>
        /// <returns>location along with its name</returns>
        public static string GetString(string location, string name)
        {
            // Reads from HKEY_LOCAL_MACHINE only; per-user registry settings are never consulted.
            String value = RegistryAccessor.ReadFromRegistry(Registry.LocalMachine, location, name);
            return value;
        }

        /// <summary>
        /// This function will automatically change the xmlSchemaPath value in AWGlobalSettings
        /// when the schema path location is changed in Builder Settings tab.
        /// </summary>
        /// <returns>XmlSchemaLocation</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
                "Microsoft.Design",
                "CA1024:UsePropertiesWhereAppropriate",
                Justification = "Need a method")]
        public static string GetXmlSchemaPath()
        {
            // The path comes from XmlValidation and not from the SchemaRegName registry value, so
            // that value is not read here.
            XmlValidation myXmlValidation = new XmlValidation();
            return myXmlValidation.GetXmlDirectory();
        }
    }
}
