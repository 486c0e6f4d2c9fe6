// Stands in for the Dynamics CRM tooling connector (Microsoft.Xrm.Tooling.Connector, package
// Microsoft.CrmSdk.XrmTooling.CoreAssembly), which no registry serves here. It cannot log on to a
// CRM server: the client is never ready and reports why, so callers refuse the request.
using System;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.WebServiceClient;

namespace Microsoft.Xrm.Tooling.Connector
{
    public class CrmServiceClient : IDisposable
    {
        public CrmServiceClient(string crmConnectionString)
        {
            this.LastCrmException = new NotSupportedException("The Dynamics CRM tooling connector is not available, so no connection was made.");
            this.LastCrmError = this.LastCrmException.Message;
        }

        public bool IsReady
        {
            get { return false; }
        }

        public string LastCrmError { get; private set; }

        public Exception LastCrmException { get; private set; }

        public OrganizationWebProxyClient OrganizationWebProxyClient
        {
            get { return null; }
        }

        public OrganizationServiceProxy OrganizationServiceProxy
        {
            get { return null; }
        }

        public void Dispose()
        {
        }
    }
}
