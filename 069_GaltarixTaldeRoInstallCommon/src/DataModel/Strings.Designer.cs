namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galtarix.TaldeRo.Install.Common.DataModel.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        internal static string APPLICATIONSERVER
        {
            get
            {
                return ResourceManager.GetString("APPLICATIONSERVER", resourceCulture);
            }
        }

        internal static string AZURE_ACTIVE_DIRECTORY_PASSWORD
        {
            get
            {
                return ResourceManager.GetString("AZURE_ACTIVE_DIRECTORY_PASSWORD", resourceCulture);
            }
        }

        internal static string AZURE_MANAGED_IDENTITY_SYSTEM_ASSIGNED
        {
            get
            {
                return ResourceManager.GetString("AZURE_MANAGED_IDENTITY_SYSTEM_ASSIGNED", resourceCulture);
            }
        }

        internal static string AZURE_MANAGED_IDENTITY_USER_ASSIGNED
        {
            get
            {
                return ResourceManager.GetString("AZURE_MANAGED_IDENTITY_USER_ASSIGNED", resourceCulture);
            }
        }

        internal static string DATA_BASE_CREATION_PERMISSONS
        {
            get
            {
                return ResourceManager.GetString("DATA_BASE_CREATION_PERMISSONS", resourceCulture);
            }
        }

        internal static string DATABASEONLY
        {
            get
            {
                return ResourceManager.GetString("DATABASEONLY", resourceCulture);
            }
        }

        internal static string DATACENTERNAME
        {
            get
            {
                return ResourceManager.GetString("DATACENTERNAME", resourceCulture);
            }
        }

        internal static string DOT_NET_FRAMEWORK
        {
            get
            {
                return ResourceManager.GetString("DOT_NET_FRAMEWORK", resourceCulture);
            }
        }

        internal static string IIS
        {
            get
            {
                return ResourceManager.GetString("IIS", resourceCulture);
            }
        }

        internal static string INTEGRATIONSERVER
        {
            get
            {
                return ResourceManager.GetString("INTEGRATIONSERVER", resourceCulture);
            }
        }

        internal static string LICENSESERVER
        {
            get
            {
                return ResourceManager.GetString("LICENSESERVER", resourceCulture);
            }
        }

        internal static string LOG_ON_SERVICE
        {
            get
            {
                return ResourceManager.GetString("LOG_ON_SERVICE", resourceCulture);
            }
        }

        internal static string OPMTAPPSERVER
        {
            get
            {
                return ResourceManager.GetString("OPMTAPPSERVER", resourceCulture);
            }
        }

        internal static string OPMTBOTH
        {
            get
            {
                return ResourceManager.GetString("OPMTBOTH", resourceCulture);
            }
        }

        internal static string PREREQUISITE_WINDOWS
        {
            get
            {
                return ResourceManager.GetString("PREREQUISITE_WINDOWS", resourceCulture);
            }
        }

        internal static string REPORTINGSERVER
        {
            get
            {
                return ResourceManager.GetString("REPORTINGSERVER", resourceCulture);
            }
        }

        internal static string RTTS
        {
            get
            {
                return ResourceManager.GetString("RTTS", resourceCulture);
            }
        }

        internal static string SQL_AZURE
        {
            get
            {
                return ResourceManager.GetString("SQL_AZURE", resourceCulture);
            }
        }

        internal static string SQL_COMMAND_UTILITIES
        {
            get
            {
                return ResourceManager.GetString("SQL_COMMAND_UTILITIES", resourceCulture);
            }
        }

        internal static string SQL_SERVER_AUTHENTICATION
        {
            get
            {
                return ResourceManager.GetString("SQL_SERVER_AUTHENTICATION", resourceCulture);
            }
        }

        internal static string SQL_SERVER_MIXED_MODE
        {
            get
            {
                return ResourceManager.GetString("SQL_SERVER_MIXED_MODE", resourceCulture);
            }
        }

        internal static string SQL_SERVER_NONSSL
        {
            get
            {
                return ResourceManager.GetString("SQL_SERVER_NONSSL", resourceCulture);
            }
        }

        internal static string TRANSFORMATIONSERVER
        {
            get
            {
                return ResourceManager.GetString("TRANSFORMATIONSERVER", resourceCulture);
            }
        }

        internal static string UPGRADEDATABASESONLY
        {
            get
            {
                return ResourceManager.GetString("UPGRADEDATABASESONLY", resourceCulture);
            }
        }

        internal static string VISUAL_PLUS_FOR_VISUALSTUDIO
        {
            get
            {
                return ResourceManager.GetString("VISUAL_PLUS_FOR_VISUALSTUDIO", resourceCulture);
            }
        }

        internal static string WCF_HTTP_ACTIVATION
        {
            get
            {
                return ResourceManager.GetString("WCF_HTTP_ACTIVATION", resourceCulture);
            }
        }

        internal static string WEBAPPLICATIONSERVER
        {
            get
            {
                return ResourceManager.GetString("WEBAPPLICATIONSERVER", resourceCulture);
            }
        }

        internal static string WEBSERVERRTTS
        {
            get
            {
                return ResourceManager.GetString("WEBSERVERRTTS", resourceCulture);
            }
        }

        internal static string WINDOWS_AUTHENTICATION
        {
            get
            {
                return ResourceManager.GetString("WINDOWS_AUTHENTICATION", resourceCulture);
            }
        }
    }
}
