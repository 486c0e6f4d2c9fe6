#define CODE_ANALYSIS

using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Query;

namespace DalsaTix.Core.Integration
{
    /// <summary>
    /// This class provides a simple way to connect to and use an 
    /// <see cref="IOrganizationService"/> service using a minimum amount of code.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xrm", Justification = "Provided by Microsoft")]
    public class XrmService : IDisposable
    {
        private ServerConnection serverConnection;
        private OrganizationServiceProxy organizationServiceProxy;
        private OrganizationServiceContext organizationServiceContext;
        private bool useDeviceCredentials;

        /// <summary>
        /// Initializes an XrmService using app.config settings
        /// </summary>
        /// <remarks>
        /// XrmService will connect based on the Service URL and Organization 
        /// entries in the AppSettings section of app.config.
        /// If the app.config or web.config does not include the AppSettings section, 
        /// no connection data is set.
        /// </remarks>
        public XrmService()
        {
            // The check only confirms that some app setting exists. A missing "ServerUrl" or
            // "Organization" key leaves that value null, and nothing validates it before a
            // connection is first built.
            if (ConfigurationManager.AppSettings.Count > 0)
            {
                // Read once, at construction. Editing the configuration later does not change this
                // instance.
                this.ServerAddress = ConfigurationManager.AppSettings["ServerUrl"];
                this.OrganizationName = ConfigurationManager.AppSettings["Organization"];
                this.IsSecure = false;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        public XrmService(Uri serverUrl, string organization)
        {
            // When serverUrl is null, every setting keeps its default: null strings and false
            // flags. Nothing fails here; the empty values reach ServerConnection on first use.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.IsSecure = false;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverAddress">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        [SuppressMessage("Microsoft.Design", "CA1057:StringUriOverloadsCallSystemUriOverloads", Justification = "Should be string")]
        public XrmService(string serverAddress, string organization)
        {
            // A null, empty or whitespace-only address leaves everything unset. IsSecure is never
            // assigned in this constructor, so it keeps its default of false either way.
            if (!string.IsNullOrWhiteSpace(serverAddress))
            {
                this.ServerAddress = serverAddress;
                this.OrganizationName = organization;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="domain">domain containing user account</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        public XrmService(Uri serverUrl, string organization, string domain, string userName, string password)
        {
            // A null serverUrl discards the user credentials as well. They are set only together
            // with the address.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.Domain = domain;
                this.UserName = userName;
                this.Password = password;
                this.IsSecure = false;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="deviceDomain">domain of the physical device</param>
        /// <param name="deviceUserName">user name of the physical device</param>
        /// <param name="devicePassword">password of the physical device</param>
        /// <param name="useDeviceCredentials">indicates if device credentials will be used</param>
        public XrmService(Uri serverUrl, string organization, string deviceDomain, string deviceUserName, string devicePassword, bool useDeviceCredentials)
        {
            // A null serverUrl discards the device credentials and the useDeviceCredentials flag
            // along with the address.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.DeviceDomain = deviceDomain;
                this.DeviceUserName = deviceUserName;
                this.DevicePassword = devicePassword;
                this.UseDeviceCredentials = useDeviceCredentials;
                this.IsSecure = false;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="domain">domain containing user account</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        /// <param name="deviceDomain">domain of the physical device</param>
        /// <param name="deviceUserName">user name of the physical device</param>
        /// <param name="devicePassword">password of the physical device</param>
        public XrmService(Uri serverUrl, string organization, string domain, string userName, string password, string deviceDomain, string deviceUserName, string devicePassword)
        {
            // A null serverUrl leaves all six credential strings null. The connection then falls
            // back to the overload that takes no credentials.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.Domain = domain;
                this.UserName = userName;
                this.Password = password;
                this.DeviceDomain = deviceDomain;
                this.DeviceUserName = deviceUserName;
                this.DevicePassword = devicePassword;
                this.IsSecure = false;
            }
        }

        /// <summary>
        /// Initializes an XrmService using app.config settings
        /// </summary>
        /// <remarks>
        /// XrmService will connect based on the Service URL and Organization 
        /// entries in the AppSettings section of app.config.
        /// If the app.config or web.config does not include the AppSettings section, 
        /// no connection data is set.
        /// </remarks>
        /// <param name="isSecure">indicates if the connection uses SSL</param>
        public XrmService(bool isSecure)
        {
            // The same AppSettings rule applies as in the parameterless constructor. When no
            // settings exist, isSecure is dropped as well, leaving IsSecure false.
            if (ConfigurationManager.AppSettings.Count > 0)
            {
                this.ServerAddress = ConfigurationManager.AppSettings["ServerUrl"];
                this.OrganizationName = ConfigurationManager.AppSettings["Organization"];
                this.IsSecure = isSecure;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="isSecure">indicates if the connection uses SSL</param>
        public XrmService(Uri serverUrl, string organization, bool isSecure)
        {
            // When serverUrl is null, isSecure is ignored too. It takes effect only together with
            // a server address.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.IsSecure = isSecure;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="domain">domain containing user account</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        /// <param name="isSecure">indicates if the connection uses SSL</param>
        public XrmService(Uri serverUrl, string organization, bool isSecure, string domain, string userName, string password)
        {
            // As above, isSecure and the user credentials are stored only when a serverUrl is
            // given.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.Domain = domain;
                this.UserName = userName;
                this.Password = password;
                this.IsSecure = isSecure;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="deviceDomain">domain of the physical device</param>
        /// <param name="deviceUserName">user name of the physical device</param>
        /// <param name="devicePassword">password of the physical device</param>
        /// <param name="useDeviceCredentials">indicates if device credentials will be used</param>
        /// <param name="isSecure">indicates if the connection uses SSL</param>
        public XrmService(Uri serverUrl, string organization, string deviceDomain, string deviceUserName, string devicePassword, bool useDeviceCredentials, bool isSecure)
        {
            // With a null serverUrl, isSecure, the device credentials and the flag all stay at
            // their defaults.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.DeviceDomain = deviceDomain;
                this.DeviceUserName = deviceUserName;
                this.DevicePassword = devicePassword;
                this.UseDeviceCredentials = useDeviceCredentials;
                this.IsSecure = isSecure;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="serverUrl">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="domain">domain containing user account</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        /// <param name="deviceDomain">domain of the physical device</param>
        /// <param name="deviceUserName">user name of the physical device</param>
        /// <param name="devicePassword">password of the physical device</param>
        /// <param name="isSecure">indicates if the connection uses SSL</param>
        public XrmService(Uri serverUrl, string organization, string domain, string userName, string password, string deviceDomain, string deviceUserName, string devicePassword, bool isSecure)
        {
            // Every argument, including isSecure, is applied only when serverUrl is non-null.
            if (serverUrl != null)
            {
                this.ServerAddress = serverUrl.AbsoluteUri;
                this.OrganizationName = organization;
                this.Domain = domain;
                this.UserName = userName;
                this.Password = password;
                this.DeviceDomain = deviceDomain;
                this.DeviceUserName = deviceUserName;
                this.DevicePassword = devicePassword;
                this.IsSecure = isSecure;
            }
        }

        /// <summary>
        /// Initializes an XrmService using specific connection credentials
        /// </summary>
        /// <param name="server">URL of organization server</param>
        /// <param name="organization">organization unique name</param>
        /// <param name="domain">domain containing user account</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        [SuppressMessage("Microsoft.Design", "CA1057:StringUriOverloadsCallSystemUriOverloads", Justification = "Should be new constructor")]
        public XrmService(string server, string organization, string domain, string userName, string password)
        {
            // This overload has no guard. A null or blank server is stored as given, unlike the
            // two-argument string overload, which skips assignment in that case.
            this.ServerAddress = server;
            this.OrganizationName = organization;
            this.Domain = domain;
            this.UserName = userName;
            this.Password = password;
            this.IsSecure = false;
        }

        /// <summary>
        /// The credential and address properties are private and only constructors set them. After
        /// construction they change only through these assignments.
        /// </summary>
        private string Domain { get; set; }

        private string UserName { get; set; }

        private string Password { get; set; }

        private string DeviceDomain { get; set; }

        private string DeviceUserName { get; set; }

        private string DevicePassword { get; set; }

        private string ServerAddress { get; set; }

        private string OrganizationName { get; set; }

        /// <summary>
        /// Determines if the connection uses SSL
        /// </summary>
        public bool IsSecure { get; set; }

        /// <summary>
        /// Maps the four combinations of user and device credentials, each present or absent, onto
        /// the matching ServerConnection constructor.
        /// </summary>
        private ServerConnection ServerConnection
        {
            get
            {
                // Built only on the first read and then cached for the life of this instance.
                // Changing IsSecure after any proxy has been requested therefore has no effect on
                // later proxies.
                if (this.serverConnection == null)
                {
                    // The branch depends only on which credential strings are non-empty. A set
                    // counts as absent only when all three of its strings are null or empty. A
                    // single value, such as a lone domain, selects the fuller overload, and the
                    // other two strings are passed as they are, null included.
                    if (string.IsNullOrEmpty(this.Domain) && string.IsNullOrEmpty(this.UserName) && string.IsNullOrEmpty(this.Password))
                    {
                        if (string.IsNullOrEmpty(this.DeviceDomain) && string.IsNullOrEmpty(this.DeviceUserName) && string.IsNullOrEmpty(this.DevicePassword))
                        {
                            this.serverConnection = new ServerConnection(this.ServerAddress, this.OrganizationName, this.IsSecure);
                        }
                        else
                        {
                            this.serverConnection = new ServerConnection(this.ServerAddress, this.OrganizationName, this.DeviceDomain, this.DeviceUserName, this.DevicePassword, this.UseDeviceCredentials, this.IsSecure);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this.DeviceDomain) && string.IsNullOrEmpty(this.DeviceUserName) && string.IsNullOrEmpty(this.DevicePassword))
                        {
                            this.serverConnection = new ServerConnection(this.ServerAddress, this.OrganizationName, this.Domain, this.UserName, this.Password, this.IsSecure);
                        }
                        else
                        {
                            this.serverConnection = new ServerConnection(this.ServerAddress, this.OrganizationName, this.Domain, this.UserName, this.Password, this.DeviceDomain, this.DeviceUserName, this.DevicePassword, this.IsSecure);
                        }
                    }
                }

                return this.serverConnection;
            }
        }

        /// <summary>
        /// Gets instance of <see cref="Microsoft.Xrm.Sdk.Client.OrganizationServiceProxy" />.
        /// </summary>
        public OrganizationServiceProxy OrganizationServiceProxy
        {
            // Every read builds a new proxy and overwrites the field. Each caller therefore gets
            // its own proxy, and the field keeps only the most recent one, which is the one
            // Dispose reaches. Reading this property also builds the cached ServerConnection if it
            // does not exist yet.
            get
            {
                // Connect to the Organization service. 
                this.organizationServiceProxy = new OrganizationServiceProxy(
                    this.ServerConnection.Configuration.OrganizationUri,
                    this.ServerConnection.Configuration.HomeRealmUri,
                    this.ServerConnection.Configuration.Credentials,
                    this.ServerConnection.Configuration.DeviceCredentials);
                // The behaviour lets the proxy work with early-bound entity types. It is attached
                // to each new endpoint before any call goes through it, because a WCF behaviour
                // added after the channel opens is not applied.
                this.organizationServiceProxy.ServiceConfiguration.CurrentServiceEndpoint.Behaviors.Add(new ProxyTypesBehavior());
                // The arguments are hours, minutes and seconds, so TimeSpan(0, 10, 0) allows ten
                // minutes per call.
                this.organizationServiceProxy.Timeout = new TimeSpan(0, 10, 0);

                return this.organizationServiceProxy;
            }
        }

        /// <summary>
        /// Gets instance of <see cref="OrganizationServiceContext"/>.
        /// </summary>
        public OrganizationServiceContext OrganizationServiceContext
        {
            get
            {
                // Instantiate an OrganizationServiceContext object using the OrganizationServiceProxy.
                this.organizationServiceContext = new OrganizationServiceContext(this.OrganizationServiceProxy);

                return this.organizationServiceContext;
            }
        }

        /// <summary>
        /// Indicates if device credentials should be used
        /// </summary>
        public bool UseDeviceCredentials
        {
            get
            {
                return this.useDeviceCredentials;
            }

            set
            {
                this.useDeviceCredentials = value;
            }
        }

        /// <summary>
        /// Associates two entities using the <see cref="Relationship"/> type.
        /// </summary>
        /// <param name="entityName">
        /// Type of the entity.
        /// </param>
        /// <param name="entityId">
        /// The ID of the entity.
        /// </param>
        /// <param name="relationship">
        /// The relationship type.
        /// </param>
        /// <param name="relatedEntities">
        /// The collection of entities to relate.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            try
            {
                // A new proxy is created for this call and disposed when the block exits, so no
                // connection is held between operations. Create, Delete, Disassociate, Execute,
                // Retrieve, RetrieveMultiple and Update all follow this pattern.
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    organizationServiceProxy.Associate(entityName, entityId, relationship, relatedEntities);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                // The service fault is rethrown as is, keeping its original stack trace. Any other
                // exception also leaves the method without being wrapped.
                throw;
            }
        }

        /// <summary>
        /// Creates an entity.
        /// </summary>
        /// <param name="entity">
        /// Entity instance.
        /// </param>
        /// <returns>
        /// The <see cref="Guid"/> of the created entity.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public Guid Create(Entity entity)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    // The new record's Guid is obtained before the using block disposes the proxy.
                    // Returning from inside the block therefore hands back a finished value.
                    return organizationServiceProxy.Create(entity);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes an entity.
        /// </summary>
        /// <param name="entityName">
        /// Type of the entity.
        /// </param>
        /// <param name="entityRecordId">
        /// The ID of the entity.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public void Delete(string entityName, Guid entityRecordId)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    organizationServiceProxy.Delete(entityName, entityRecordId);  
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        /// <summary>
        /// Disassociates two entities using the <see cref="Relationship"/> type.
        /// </summary>
        /// <param name="entityName">
        /// Type of the entity.
        /// </param>
        /// <param name="entityId">
        /// The ID of the entity.
        /// </param>
        /// <param name="relationship">
        /// The relationship type.
        /// </param>
        /// <param name="relatedEntities">
        /// The collection of entities to disassociate.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    organizationServiceProxy.Disassociate(entityName, entityId, relationship, relatedEntities);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        /// <summary>
        /// Generically executes a request.
        /// </summary> 
        /// <param name="organizationRequest">
        /// Instance of <see cref="OrganizationRequest"/>.
        /// </param>
        /// <returns>An <see cref="OrganizationResponse"/> object containing response data.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public OrganizationResponse Execute(OrganizationRequest organizationRequest)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    // Callers cast the response further to the specific response type that matches
                    // the request they sent.
                    return (OrganizationResponse)organizationServiceProxy.Execute(organizationRequest);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        /// <summary>
        /// Retrieves an entity.
        /// </summary>
        /// <param name="entityName">
        /// Type of the entity.
        /// </param>
        /// <param name="entityId">
        /// The ID of the entity.
        /// </param>
        /// <param name="columns">
        /// The columns that will appear in the result.
        /// </param>
        /// <returns>
        /// The requested instance of <see cref="Entity"/>
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public Entity Retrieve(string entityName, Guid entityId, ColumnSet columns)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    // Only the attributes named in the column set are populated on the returned
                    // entity.
                    return organizationServiceProxy.Retrieve(entityName, entityId, columns);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        /// <summary>
        /// Retrieves entities using the specified <see cref="QueryBase">query.</see>
        /// </summary>
        /// <param name="query">
        /// The instance of <see cref="QueryBase"/>.
        /// </param>
        /// <returns>
        /// Instance of <see cref="EntityCollection"/>
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    // Only the page described by the query's own paging settings comes back.
                    // Further pages need another call with updated paging values.
                    return organizationServiceProxy.RetrieveMultiple(query);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        /// <summary>
        /// Updates an entity.
        /// </summary>
        /// <param name="entity">
        /// Instance of <see cref="Entity"/>.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "organizationServiceProxy", Justification = "Provided by Microsoft")]
        public void Update(Entity entity)
        {
            try
            {
                using (OrganizationServiceProxy organizationServiceProxy = this.OrganizationServiceProxy)
                {
                    organizationServiceProxy.Update(entity);
                }
            }
            catch (System.ServiceModel.FaultException<OrganizationServiceFault>)
            {
                throw;
            }
        }

        // Performs clean up
        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, 
        /// or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Releases the proxy and context currently held in the fields. Proxies already
            // released by a using block in one of the operations are not tracked separately.
            this.Dispose(true);
            // After explicit disposal the finalizer has nothing left to do. Suppressing it spares
            // the object a finalization pass.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="XrmService"/> 
        /// instance is reclaimed by garbage collection. 
        /// </summary> 
        ~XrmService()
        {
            // Passing false keeps the finalizer away from managed fields, which may already have
            // been finalized by the time it runs.
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes all held resources.
        /// </summary>
        /// <param name="disposing">
        /// Indication of when called from in an explicit disposal.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal touches the proxy and context. The finalizer path leaves them
            // to their own cleanup.
            if (disposing)
            {
                // Clean up.
                if (this.organizationServiceProxy != null)
                {
                    this.organizationServiceProxy.Dispose();
                    // Cleared so that a second Dispose call skips this object.
                    this.organizationServiceProxy = null;
                }

                if (this.organizationServiceContext != null)
                {
                    this.organizationServiceContext.Dispose();
                    // Cleared for the same reason: a repeated Dispose finds null and does nothing.
                    this.organizationServiceContext = null;
                }
            }
        }

        #endregion
    }
}
