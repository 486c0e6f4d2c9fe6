namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Linq;

    using Agility.Common.Validation;

    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Query;

    /// <summary>
    /// Looks up plug-in types on a CRM server.
    /// </summary>
    public class PluginHelper
    {
        /// <summary>
        /// Finds the plug-in type registered under the given type name.
        /// </summary>
        public XrmItem GetRegistrationPluginId(string typeName, XrmServerDetails serverDetails)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("typeName", typeName);
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);

            using (XrmService service = CreateService(serverDetails))
            {
                QueryExpression query = new QueryExpression("plugintype") { ColumnSet = new ColumnSet("plugintypeid") };
                query.Criteria.AddCondition("typename", ConditionOperator.Equal, typeName);
                Entity pluginType = service.RetrieveMultiple(query).Entities.FirstOrDefault();
                return pluginType == null ? new XrmItem { ItemId = Guid.Empty, Exists = false } : new XrmItem { ItemId = pluginType.Id, Exists = true };
            }
        }

        /// <summary>
        /// Opens the organization service of the server details with their login.
        /// </summary>
        internal static XrmService CreateService(XrmServerDetails serverDetails)
        {
            XrmCredentials credentials = serverDetails.XrmCredentials ?? new XrmCredentials();
            return new XrmService(serverDetails.ServerAddress, serverDetails.OrganizationName, credentials.Domain, credentials.UserName, credentials.Password);
        }
    }

    /// <summary>
    /// Kept by RegistrationHelper for assembly registration; the event handler assemblies are
    /// registered on the CRM server beforehand, so no assembly is uploaded from here.
    /// </summary>
    public class AssemblyHelper
    {
    }
}
