/*
 * Maps an add-in identity to the integration proxy that serves it. The add-in's Id is matched
 * against a fixed set of thirteen ids, each tied to one proxy class, and a new proxy instance is
 * created on every call, so callers never share one. Ids outside the set raise a user exception
 * with ErrorCode.IntegrationConfigurationMissing instead of returning null. The using aliases at
 * the top bind three of the proxy names to fixed namespaces, including GITIntegrationProxy, which
 * comes from the AutoStore namespace.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Web;
using DalsaTix.Core.Integration.Sharepoint;
using Agility.Common.Validation;
using DalsaTix.Core.Integration.CCM;
using DalsaTix.Core.Integration.DynamicCrm;
using DalsaTix.Core.Integration.Zenderex;
using DalsaTix.Core.Integration.Trim;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.DynamicsAx;
using DalsaTix.Core.Integration.Cmis;
using DalsaTix.Core.Integration.Exchange;
using DalsaTix.Core.Integration.Garrotix;
using DalsaTix.Core.Integration.PerceptiveContent;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.Interfaces;

using AutoStoreIntegrationProxy = DalsaTix.Core.Integration.AutoStore.AutoStoreIntegrationProxy;
using GITIntegrationProxy = DalsaTix.Core.Integration.AutoStore.GITIntegrationProxy;
using AzureStorageIntegrationProxy = DalsaTix.Core.Integration.AzureStorage.AzureStorageIntegrationProxy;

namespace DalsaTix.Core.Integration.Factories
{
    /// <summary>
    /// Factory Class for Integration Proxies.
    /// </summary>
    public static class IntegrationProxyFactory
    {
        /// <summary>
        /// Maintainability,CA1502 : IntegrationProxyFactory.CreateIntegrationProxy (TransactionModel, IntegrationServerSite): 2147483647. Evaluate
        /// the type hierarchies that has Proxies needs to be refactored.
        /// </summary>
        /// <param name="addIn">The addIn identity to create the proxy for.</param>
        /// <returns>A proxy depending upon the proxy requested in addIn identity.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok.")]
        public static IIntegrationProxy CreateIntegrationProxy(IntegrationAddInIdentity addIn)
        {
            // A null add-in is rejected here, before Id is read.
            ArgumentValidator.ValidateForNotNull("IntegrationAddInIdentity", addIn);
            IIntegrationProxy integrationProxy = null;
            // A switch on a string compares ordinally and case-sensitively, so a listed id matches
            // only when written exactly as shown: 32 uppercase hex digits with no hyphens or
            // braces. For example, the same id in lowercase reaches the default case, and so does
            // a null Id.
            switch (addIn.Id)
            {
                // AddIn guids as per the mapping in IntegrationAddIn xml file.
                case "31F6C9E4B1624B77983D8D3C136667E3": // SPO
                    integrationProxy = new SharepointProxy();
                    break;
                case "99D095FAAB2D4D29B6DC0FFB9A0D713F":
                    integrationProxy = new CRMIntegrationProxy();
                    break;
                case "9CABF9D14886442488EC9359570F0034":
                    integrationProxy = new TrimProxy();
                    break;
                case "C4D19F8FADF94857BE17748E04745A2D":
                    integrationProxy = new CmisIntegrationProxy();
                    break;
                case "A6A972607BA711E0A307CFED4824019B":
                    integrationProxy = new ExchangeProxy();
                    break;
                case "6F6921D498FE4D80B67D39BDD547084E":
                    integrationProxy = new AXIntegrationProxy();
                    break;
                case "C455AF48D8DC4B7C834437ACEE38C092":
                    integrationProxy = new KapowIntegrationProxy();
                    break;
                case "A2B41603C4D4499DABA1D5AC71C20C0C":
                    integrationProxy = new GarrotixIntegrationProxy();
                    break;
                case "6A12292D5B064DF7B498402543EE7D52":
                    integrationProxy = new CCMIntegrationProxy();
                    break;
                case "332AD071B0F9408F895ACB3EE8076701":
                    integrationProxy = new PerceptiveContentIntegrationProxy();
                    break;
                // This id is very close to the Garrotix id above; when editing either one, check
                // every character.
                case "B3B51604C4D4599DBBA1D5AC77C20C0B":
                    // Resolved through the alias at the top of the file, as are the GIT and Azure
                    // storage proxies below.
                    integrationProxy = new AutoStoreIntegrationProxy();
                    break;
                case "CF209CF8EFCB458491D3535AB640CE30":
                    integrationProxy = new GITIntegrationProxy();
                    break;
                case "1618B744CE774ECD859A0C9A24F8D33F": // ABS
                    integrationProxy = new AzureStorageIntegrationProxy();
                    break;
                // Reached for any unlisted id, so the caller gets an exception and never a null
                // proxy.
                default:
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.IntegrationConfigurationMissing,
                        null);
            }

            return integrationProxy;
        }
    }
}
