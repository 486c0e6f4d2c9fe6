/*
 * Connects this server to Dynamics AX entity web services. It generates client proxy assemblies
 * for those services at run time and stores each one, with its XSD schema, under a file name taken
 * from a per-entity GUID. It then uses reflection over the generated types to delete records, run
 * find queries and fill entity objects. Site calls get credentials either from site settings or
 * from external secure storage. Change records raised by AX become integration events sent to the
 * core event service. Each public entity call first loads or generates the proxy assembly into the
 * instance fields, and the reflection helpers later read those fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Server;

namespace DalsaTix.Core.Integration.DynamicsAx
{
    /// <summary>
    /// Every public call overwrites the private fields below. Within one call, the helpers read
    /// whatever that call stored just before them.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All classes are needed")]
    public class DaxProcessor
    {
        /// <summary>
        /// Holds the proxy factory whose ProxyAssembly is read by BuildEntityKey and
        /// SetFieldValues. Callers replace it with a parameterless factory wrapping
        /// daxServiceAssembly before invoking those helpers. GenerateServiceAssemblyAndXsd sets it
        /// back to null once it has finished.
        /// </summary>
        private DynamicProxyFactory proxyFactory;
        /// <summary>
        /// Holds the client proxy built by DeleteDaxEntity or Search. CallMethod is then invoked on
        /// it to run the "delete" or "find" service operation.
        /// </summary>
        private DynamicProxy proxyService;
        /// <summary>
        /// Holds the generated proxy assembly for the current entity, either loaded from disk or
        /// produced by GenerateServiceAssemblyAndXsd. Type lookups by simple name, such as the
        /// client class, EntityKey and QueryCriteria, are resolved against it.
        /// </summary>
        private Assembly daxServiceAssembly;
        /// <summary>
        /// Holds the text of the schema last downloaded by EstablishConnectionToSiteAndService.
        /// Each connection overwrites it.
        /// </summary>
        private string xsdSchema = string.Empty;

        public DaxProcessor()
        {
        }

        /// <summary>
        /// Generates a proxy assembly for one entity service and downloads the entity's XSD. Both
        /// files are saved under a fresh GUID, and the entity is filled with names read from the
        /// schema. The same entity object is returned, now carrying a new Guid, EntityName,
        /// ComplexTypeName and ClassName.
        /// </summary>
        public DaxEntity EstablishConnectionToSiteAndService(IntegrationSite site, DaxEntity entity)
        {
            ArgumentValidator.ValidateForNotNull("entity", entity);
            ArgumentValidator.ValidateForNotNull("site", site);

            try
            {
                var connectionString = site.WebServiceUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? "{0}{1}" : "http://{0}{1}";

                string serviceUrl = string.Format(CultureInfo.InvariantCulture, connectionString, site.WebServiceUrl, entity.ServiceFileName);
                string xsdSchemaUrl = string.Format(CultureInfo.InvariantCulture, connectionString, site.WebServiceUrl, entity.XsdName);
                // The entity folder is the assemblies output folder plus "DaxEntities".
                // RetrieveComplexTypeElements looks for cached schemas in the same folder.
                string entityServices = FileAccessor.GetAssembliesOutputFolder + "\\DaxEntities\\";

                if (!Directory.Exists(entityServices))
                {

                    Directory.CreateDirectory(entityServices);
                }

                // Credentials come from the site settings. They may be read from secure storage or
                // decrypted with the site id as the salt source; see GetCredentials.
                var credentials = this.GetCredentials(site.IntegrationSiteSettings, site.Identity.Id);

                // The factory compiles a proxy assembly for the service URL and reports where it
                // was written. Only that location is kept here.
                var daxServiceAssemblyPath = new DynamicProxyFactory(serviceUrl, credentials.UserName, credentials.Password, credentials.Domain, entityServices, xsdSchemaUrl).ProxyAssembly.Location;

                // A new GUID is assigned on every call, so reconnecting an entity always produces
                // new file names. The previous files stay on disk under the old GUID.
                entity.Guid = Guid.NewGuid().ToString();

                // The generated assembly is renamed to "<guid>.dll". Because the GUID was just
                // created, the target name does not collide with an earlier file.
                File.Move(daxServiceAssemblyPath, entityServices + "/" + entity.Guid + ".dll");

                using (WebClient webClient = new WebClient())
                {
                    webClient.Credentials = new NetworkCredential(credentials.UserName, credentials.Password, credentials.Domain);
                    byte[] xsdSchemaBytes = webClient.DownloadData(xsdSchemaUrl);
                    // The downloaded bytes are decoded as UTF-16 little-endian text. The exact
                    // byte-order-mark-plus-declaration prefix is then removed before parsing. If
                    // the server sends any other prefix, nothing is removed.
                    this.xsdSchema = Encoding.Unicode.GetString(xsdSchemaBytes);
                    this.xsdSchema = this.xsdSchema.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);

                    XDocument xdoc = XDocument.Parse(this.xsdSchema);

                    // All three names are found by scanning the schema root in document order for
                    // type attributes that begin with the Axd prefixes. Any of them stays empty
                    // when no match exists.
                    entity.EntityName = this.GetElementTypeFromXSDSchema(xdoc.Root);
                    entity.ComplexTypeName = this.GetComplexTypeNameFromXSDSchema(xdoc.Root);
                    entity.ClassName = this.GetClassNameFromXSDSchema(xdoc.Root);

                    // The parsed schema is saved beside the assembly as "<guid>.xsd".
                    // RetrieveComplexTypeElements later opens this file by the entity's Guid.
                    xdoc.Save(entityServices + "/" + entity.Guid + ".xsd");
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, whether a download, compile, file move or parse error, reaches the
                // caller as an ArgumentException that carries only the original message.
                throw new ArgumentException(ex.Message);
            }

            return entity;
        }

        /// <summary>
        /// Builds the attribute tree for an entity from its cached "&lt;guid&gt;.xsd". When the
        /// folder or the file is missing, it first reconnects to the site to regenerate them.
        /// </summary>
        public DaxAttributeCollection RetrieveComplexTypeElements(IntegrationSite site, DaxEntity entity)
        {
            ArgumentValidator.ValidateForNotNull("entity", entity);
            ArgumentValidator.ValidateForNotNull("site", site);

            DaxAttributeCollection attributeCollection = new DaxAttributeCollection();

            try
            {
                string daxEntityFolder = FileAccessor.GetAssembliesOutputFolder + "\\DaxEntities\\";
                string xsdSchema = string.Format(CultureInfo.InvariantCulture, "{0}.xsd", entity.Guid);
                // The complex type name is read before any reconnect, so the lookup uses the name
                // the entity had on entry. The reconnect may assign the entity a new
                // ComplexTypeName.
                string complexTypeName = entity.ComplexTypeName;

                // If Dax Entities Folder does not exist, make the connection to the site
                if (!Directory.Exists(daxEntityFolder))
                {
                    Directory.CreateDirectory(daxEntityFolder);
                    // Connecting assigns the entity a new Guid and writes the schema under it.
                    // That is why the file name is rebuilt on the next line; the old name would
                    // point at a file that was never written.
                    this.EstablishConnectionToSiteAndService(site, entity);
                    xsdSchema = string.Format(CultureInfo.InvariantCulture, "{0}.xsd", entity.Guid);
                }
                else

                // If Dax Entities folder does exists, but the entity xsd schema does not exist, make the connection to the site
                if (!File.Exists(daxEntityFolder + "/" + xsdSchema))
                {
                    // This is the same reconnect as above, for when the folder exists but this
                    // entity's schema file does not, such as a new entity or a deleted cache.
                    this.EstablishConnectionToSiteAndService(site, entity);
                    xsdSchema = string.Format(CultureInfo.InvariantCulture, "{0}.xsd", entity.Guid);
                }

                // FileShare.None opens the schema exclusively. A concurrent open of the same file
                // fails while this read is in progress.
                using (FileStream fileStream = File.Open(daxEntityFolder + "/" + xsdSchema, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    XDocument xDocument = XDocument.Load(fileStream, LoadOptions.None);

                    // Fills attributeCollection in place. The collection starts with a synthetic
                    // "Ax Instance Id" entry, followed by one entry per element of the complex
                    // type.
                    this.GetAttributesForComplexTypes(xDocument, complexTypeName, attributeCollection);
                }
            }
            catch (System.Exception ex)
            {
                // Every failure here, including a failed reconnect or a malformed schema, is
                // reported as a FileNotFoundException with the original message.
                throw new FileNotFoundException(ex.Message);
            }

            return attributeCollection;
        }

        /// <summary>
        /// Reconnects every entity in turn, so each one gets a new GUID, assembly, schema and
        /// names. The collection is updated in place and then returned. An exception on one entity
        /// stops the loop, and the entities before it keep their new values.
        /// </summary>
        public DaxEntityCollection UpdateAllEntities(IntegrationSite site, DaxEntityCollection entities)
        {
            ArgumentValidator.ValidateForNotNull("entities", entities);
            ArgumentValidator.ValidateForNotNull("site", site);

            foreach (var entity in entities)
            {
                this.EstablishConnectionToSiteAndService(site, entity);
            }

            return entities;
        }

        /// <summary>
        /// Asks the site's communicator service to validate the stored credentials, company and
        /// location, and returns its answer. Some HTTP error responses are also treated as proof
        /// that the site is reachable.
        /// </summary>
        public bool ConnectToSite(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            bool result = false;
            try
            {
                // Credentials are resolved before the URL checks. Any failure in GetCredentials
                // propagates, because only WebException is caught below.
                var credentials = this.GetCredentials(site.IntegrationSiteSettings, site.Identity.Id);

                if (!string.IsNullOrEmpty(site.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
                }

                var connectionString = site.WebServiceUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? "{0}" : "http://{0}";

                // The communicator service sits at a fixed path under the site URL. The channel
                // factory is disposed when the using block ends.
                using (var service = DynamicsAxServiceCommunicator.CreateDynamicsAxServiceChannelFactory(string.Format(CultureInfo.InvariantCulture, connectionString, site.WebServiceUrl + "/DaxCommunicatorService/DynamicsAxCommunicatorService.svc")))
                {
                    result = service.CreateChannel().ValidateSite(credentials.UserName, credentials.Password, credentials.Domain, credentials.Company, site.Identity.Location);
                }
            }
            catch (WebException webException)
            {
                // A WebException without a response, for example one caused by a DNS or connection
                // failure, means the site could not be reached, so false is returned.
                if (webException.Response == null)
                {
                    return false;
                }

                HttpWebResponse webResponse = (HttpWebResponse)webException.Response;

                // A 403 or 200 status shows that a server answered at the address, and result
                // becomes true. Any other status is rethrown as a WebException with a localized
                // message that includes the site URL and keeps the original as the inner
                // exception.
                if (webResponse.StatusCode != HttpStatusCode.Forbidden && webResponse.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException(string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.DaxValidateSiteErrorMessage), site.WebServiceUrl), webException);
                }

                result = true;
            }

            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This has to be a method")]
        public bool RaiseDaxEvent(RaiseDaxEventData eventData)
        {
            ArgumentValidator.ValidateForNotNull("eventData", eventData);

            IntegrationEvent daxEvent = new IntegrationEvent();

            daxEvent.Name = eventData.ActionType;
            // The add-in id is a fixed identifier assigned to every event raised from AX.
            daxEvent.Identity.IntegrationSiteIdentity.AddInId.Id = "6F6921D498FE4D80B67D39BDD547084E";
            daxEvent.Identity.RuntimeName = daxEvent.Name;
            daxEvent.Identity.IntegrationSiteIdentity.Location = eventData.DaxInstanceName;
            daxEvent.EventSource = new IntegrationEventSource();
            // The event source is identified by the AX table name, and the instance location is
            // the AX instance name.
            daxEvent.EventSource.Identity.EventSourceId = eventData.TableName;

            // Create and Delete events read the original record; every other action type reads the
            // updated record.
            var element = this.GetElementFromRecord(eventData);

            daxEvent.RuntimeData = this.GetMetadata(element, eventData);

            char[] delimiters = { ',' };
            // The changed fields arrive as one comma-separated string, and empty entries are
            // dropped. For example, "Name,,City," yields Name and City, each of which becomes an
            // entry in EventMiscData. A null FieldsChanged throws here.
            var fieldsChanged = eventData.FieldsChanged.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);

            daxEvent.EventSource.EventMiscData = new IntegrationDataCollection();

            foreach (var field in fieldsChanged)
            {
                daxEvent.EventSource.EventMiscData.Add(new IntegrationData() { Name = field, RuntimeName = field });
            }

            using (var service = CoreServicesCommunicator.CreateCoreIntegrationEventServiceChannelFactory())
            {
                service.CreateChannel().HandleIntegrationEvent(daxEvent);
            }

            return true;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "This is ok")]
        public object CreateDaxEntity(DynamicsAxAction daxAction)
        {
            ArgumentValidator.ValidateForNotNull("daxAction", daxAction);

            string outputValue = string.Empty;

            try
            {
                // The GUID is checked before it becomes part of a file name. Only text that parses
                // as a GUID reaches the assembly path.
                ValidateEntityGuid(daxAction.EntityGuid);
                string daxServiceAssemblyPath = FileAccessor.GetOutputFolder + "\\Generated Assemblies\\\\DaxEntities\\\\" + daxAction.EntityGuid + ".dll";

                if (File.Exists(daxServiceAssemblyPath))
                {
                    this.daxServiceAssembly = Assembly.LoadFrom(daxServiceAssemblyPath);
                }
                else
                {
                    // When no cached assembly exists, GenerateServiceAssemblyAndXsd compiles one,
                    // moves it to daxServiceAssemblyPath and loads it into daxServiceAssembly.
                    this.GenerateServiceAssemblyAndXsd(daxAction, daxServiceAssemblyPath);
                }

                // A parameterless factory wraps the loaded assembly so that SetFieldValues can
                // resolve the entity type from proxyFactory.ProxyAssembly.
                this.proxyFactory = new DynamicProxyFactory();
                this.proxyFactory.ProxyAssembly = this.daxServiceAssembly;

                // GetType takes the class name as given; ClassName, as read from the schema, may
                // carry a "tns:" prefix. If no such type exists, GetType returns null and
                // CreateInstance throws.
                object daxEntity = Activator.CreateInstance(this.proxyFactory.ProxyAssembly.GetType(daxAction.ClassName));

                SetFieldValues(daxAction.DaxFields, daxEntity, daxAction.LogicalEntityName);
            }
            catch (System.Exception)
            {
                throw;
            }

            return outputValue;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        public object DeleteDaxEntity(DynamicsAxAction daxAction)
        {
            if (daxAction == null)
            {
                return new DaxNodeResults();
            }

            try
            {
                // Builds the service URL in the same way as EstablishConnectionToSiteAndService,
                // from the site URL and the entity service name.
                string serviceUrlFormat = daxAction.SiteUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? "{0}{1}" : "http://{0}{1}";
                string serviceUrl = string.Format(CultureInfo.InvariantCulture, serviceUrlFormat, daxAction.SiteUrl, daxAction.EntityServiceName);
                string aesSalt = PasswordEncryption.GetAesSaltValue(daxAction.SiteId);
                // The stored password is decrypted with a salt derived from the site id and the
                // global security key.
                string decryptPassword = PasswordEncryption.DecryptPassword(daxAction.Password, aesSalt, GlobalSettings.SecurityKey);
                ValidateEntityGuid(daxAction.EntityGuid);
                string daxServiceAssemblyPath = FileAccessor.GetOutputFolder + "\\Generated Assemblies\\\\DaxEntities\\\\" + daxAction.EntityGuid + ".dll";

                if (File.Exists(daxServiceAssemblyPath))
                {
                    this.daxServiceAssembly = Assembly.LoadFrom(daxServiceAssemblyPath);
                }
                else
                {
                    try
                    {
                        string serviceURI = daxAction.SiteUrl + "\\" + daxAction.EntityServiceName;
                        string entityServices = FileAccessor.GetOutputFolder + "\\Generated Assemblies\\\\DaxEntities\\\\";

                        // Unlike EstablishConnectionToSiteAndService, the sixth factory argument
                        // here is the site URL joined to the service name with a backslash.
                        this.proxyFactory = new DynamicProxyFactory(serviceUrl, daxAction.UserName, decryptPassword, daxAction.Domain, entityServices, serviceURI);

                        var daxServiceAssemblyPathTwo = this.proxyFactory.ProxyAssembly.Location;

                        // Create the directory if it doesn't exists
                        if (!Directory.Exists(entityServices))
                        {
                            Directory.CreateDirectory(entityServices);
                        }

                        // Make the proper directory for the assembly
                        File.Move(daxServiceAssemblyPathTwo, entityServices + @"\" + daxAction.EntityGuid + ".dll");
                        // The move target uses the same output folder and GUID as
                        // daxServiceAssemblyPath, so LoadFrom reads the assembly just moved.
                        this.daxServiceAssembly = Assembly.LoadFrom(daxServiceAssemblyPath);

                        // The generating factory is dropped. A parameterless factory wrapping the
                        // loaded assembly replaces it just below.
                        this.proxyFactory = null;
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }

                this.proxyFactory = new DynamicProxyFactory();
                this.proxyFactory.ProxyAssembly = this.daxServiceAssembly;

                // The client class name is derived from the service name. For example,
                // "CustTableService.svc" becomes "CustTableServiceClient", and the comparison
                // ignores case. If no type matches, First throws, and the outer catch returns
                // empty results.
                string baseClassName = daxAction.EntityServiceName.Replace(".svc", string.Empty) + "Client";

                var type = this.daxServiceAssembly.GetTypes().Where(assemblyType => assemblyType.Name.ToUpperInvariant() == baseClassName.ToUpperInvariant()).First();

                if (type == null)
                {
                    // Takes the first type whose name ends with "ServiceClient", then looks it up
                    // again by that simple name.
                    foreach (Type t in this.daxServiceAssembly.GetTypes())
                    {
                        if (t.Name.EndsWith("ServiceClient", StringComparison.OrdinalIgnoreCase))
                        {
                            type = this.daxServiceAssembly.GetType(t.Name);
                            break;
                        }
                    }

                    if (type == null)
                    {
                        return new DaxNodeResults();
                    }
                }

                var endpointAddress = new EndpointAddress(serviceUrl);

                var binding = new BasicHttpBinding();
                // TransportCredentialOnly with Windows credentials authenticates the caller at the
                // HTTP transport level without message security, so a plain http endpoint is
                // accepted.
                binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;

                this.proxyService = new DynamicProxy(type, binding, endpointAddress);
                ((ClientCredentials)this.proxyService.ProxyType.GetProperty("ClientCredentials").GetValue(this.proxyService.ObjectInstance, null)).Windows.ClientCredential = new System.Net.NetworkCredential(daxAction.Domain + "\\" + daxAction.UserName, decryptPassword);

                if (this.proxyService == null)
                {
                    return new DaxNodeResults();
                }

                try
                {
                    DaxEntityKeyPair daxKeyPairElement = new DaxEntityKeyPair();

                    if (daxAction != null && !string.IsNullOrEmpty(daxAction.InstanceId))
                    {
                        // InstanceId is expected in the form "field|value". For example,
                        // "RecId|5637144576" sets Field to RecId and Value to 5637144576. Text
                        // without a '|' throws when index 1 is read, and the outer catch turns
                        // that into empty results.
                        string[] instanceId = daxAction.InstanceId.Split('|');
                        daxKeyPairElement.Field = instanceId[0];
                        daxKeyPairElement.Value = instanceId[1];
                    }

                    // Only one key pair is ever sent. When InstanceId is empty, the pair keeps its
                    // default Field and Value.
                    var daxKeyPairs = new List<DaxEntityKeyPair>();
                    daxKeyPairs.Add(daxKeyPairElement);

                    // BuildEntityKey resolves EntityKey and KeyField through proxyFactory, which
                    // must already wrap this entity's assembly (set just above).
                    var entityKey = this.BuildEntityKey(daxKeyPairs);

                    // Calls the proxy's "delete" operation with an EntityKey array and returns its
                    // result unchanged.
                    return this.proxyService.CallMethod("delete", new[] { entityKey });
                }
                catch (System.Exception)
                {
                    throw;
                }
            }
            catch (System.Exception)
            {
                // Every failure, from decryption through the service call, is swallowed here and
                // reported as an empty DaxNodeResults.
                return new DaxNodeResults();
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok")]
        public DaxNodeResults Search(DynamicsAxAction daxAction)
        {
            DaxNodeResults daxNodeResults = null;

            if (daxAction == null)
            {
                return new DaxNodeResults();
            }

            try
            {
                string serviceUrlFormat = daxAction.SiteUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? "{0}{1}" : "http://{0}{1}";
                string serviceUrl = string.Format(CultureInfo.InvariantCulture, serviceUrlFormat, daxAction.SiteUrl, daxAction.EntityServiceName);
                var aesSalt = PasswordEncryption.GetAesSaltValue(daxAction.SiteId);
                var decryptPassword = PasswordEncryption.DecryptPassword(daxAction.Password, aesSalt, GlobalSettings.SecurityKey);
                ValidateEntityGuid(daxAction.EntityGuid);
                var daxServiceAssemblyPath = FileAccessor.GetOutputFolder + "\\Generated Assemblies\\\\DaxEntities\\\\" + daxAction.EntityGuid + ".dll";

                if (File.Exists(daxServiceAssemblyPath))
                {
                    this.daxServiceAssembly = Assembly.LoadFrom(daxServiceAssemblyPath);
                }
                else
                {
                    try
                    {
                        // Compiles and loads the proxy assembly when no cached file exists; see
                        // GenerateServiceAssemblyAndXsd.
                        this.GenerateServiceAssemblyAndXsd(daxAction, daxServiceAssemblyPath);
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }

                this.proxyFactory = new DynamicProxyFactory();
                this.proxyFactory.ProxyAssembly = this.daxServiceAssembly;

                string baseClassName = daxAction.EntityServiceName.Replace(".svc", string.Empty) + "Client";

                // Service names that include a path keep only the last segment. For example,
                // "Services/CustTableService.svc" becomes "Services/CustTableServiceClient" and
                // then "CustTableServiceClient".
                if (baseClassName.Contains("\\") || baseClassName.Contains("/"))
                {
                    string[] delimiters = { "\\", "/" };
                    var split = baseClassName.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
                    var size = split.Count();
                    baseClassName = split[size - 1];
                }

                // The type is matched ignoring case. If no type matches, First throws and the
                // outer catch returns the fallback results.
                var type = this.daxServiceAssembly.GetTypes().Where(assemblyType => assemblyType.Name.ToUpperInvariant() == baseClassName.ToUpperInvariant()).First();

                if (type == null)
                {
                    foreach (Type t in this.daxServiceAssembly.GetTypes())
                    {
                        if (t.Name.EndsWith("ServiceClient", StringComparison.OrdinalIgnoreCase))
                        {
                            type = this.daxServiceAssembly.GetType(t.Name);
                            break;
                        }
                    }

                    if (type == null)
                    {
                        return new DaxNodeResults();
                    }
                }

                var endpointAddress = new EndpointAddress(serviceUrl);

                var binding = new BasicHttpBinding();
                binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                // Both limits are raised to int.MaxValue so that large find responses are not
                // rejected by the default WCF message size limits.
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.MaxBufferSize = int.MaxValue;

                this.proxyService = new DynamicProxy(type, binding, endpointAddress);
                ((ClientCredentials)this.proxyService.ProxyType.GetProperty("ClientCredentials").GetValue(this.proxyService.ObjectInstance, null)).Windows.ClientCredential = new System.Net.NetworkCredential(daxAction.Domain + "\\" + daxAction.UserName, decryptPassword);

                if (this.proxyService == null)
                {
                    return new DaxNodeResults();
                }

                // The query criteria object is built from types in the same generated assembly.
                // Each criterion targets daxAction.EntityTableName as its data source.
                object queryCriteria = BuildCriteriaQuery(daxAction.SearchDetails.SearchCriteria, this.daxServiceAssembly, daxAction.EntityTableName);

                object entities = this.proxyService.CallMethod("find", new object[] { queryCriteria });

                if (entities != null)
                {
                    // ExtractFieldsFromEntity replaces daxNodeResults through the ref parameter.
                    // If find returns null, daxNodeResults stays null and null is returned.
                    ExtractFieldsFromEntity(entities, daxAction.SearchDetails.ColumnsToReturn, daxAction.SearchDetails.SingleInstance, daxAction.EntityTableName, daxAction.CompanyName, ref daxNodeResults);
                }

                return daxNodeResults;
            }
            catch (System.Exception)
            {
                return new DaxNodeResults()
                {
                    ResultFields = new DaxFieldValueCollection(),
                    ResultsArray = new object[1, 1]
                };
            }
        }

        /// <summary>
        /// Chooses which record XML to parse from the action type. Create and Delete carry the
        /// record in OriginalRecord, while other actions use UpdatedRecord. Malformed or missing
        /// XML makes the parse throw.
        /// </summary>
        private XElement GetElementFromRecord(RaiseDaxEventData eventData)
        {
            XElement element = null;

            if (eventData.ActionType == "Create" || eventData.ActionType == "Delete")
            {
                element = XElement.Parse(eventData.OriginalRecord);
            }
            else
            {
                element = XElement.Parse(eventData.UpdatedRecord);
            }

            return element;
        }

        /// <summary>
        /// Each direct child of the record becomes one IntegrationData item, with its "name"
        /// attribute as both Name and RuntimeName, its text as Value, and an empty Type. A
        /// synthetic "Ax Instance Id" entry is then added at the end.
        /// </summary>
        private IntegrationDataCollection GetMetadata(XElement element, RaiseDaxEventData eventData)
        {
            var result = new IntegrationDataCollection();
            IntegrationData data = new IntegrationData();

            string name = string.Empty;
            string value = string.Empty;

            var elements = element.Elements().Select(elem => elem); // IEnumerable<XElement>

            foreach (XElement ele in elements)
            {
                data = new IntegrationData();
                // Every child element must have a "name" attribute; if one does not, Attribute
                // returns null and reading Value throws.
                name = ele.Attribute("name").Value;
                value = ele.Value;
                string type = string.Empty;

                data.Name = name;
                data.RuntimeName = name;
                data.Type = type;
                data.Value = value;

                result.Add(data);
            }

            // The instance id joins the DataAreaId value and the record id. For example, "usmf"
            // and 22565 give "usmf-22565". The ?. applies only to Value, so the record must
            // contain a DataAreaId child; otherwise axInstance is null and the access throws.
            var axInstance = result.Where(integrationData => integrationData.Name.Equals("DataAreaId", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            var axRecordId = new IntegrationData(); ;
            axRecordId.Name = "Ax Instance Id";
            axRecordId.RuntimeName = "Ax Instance Id";
            axRecordId.Type = "String";
            axRecordId.Value = axInstance.Value?.ToString() + "-" + eventData.RecordId.ToString();
            result.Add(axRecordId);

            return result;
        }

        /// <summary>
        /// Recursive method to build the Dax Entity Attribute Collection from the xsd.
        /// </summary>
        /// <param name="xsdFile">Xml node from parsed xsd file.</param>
        /// <param name="complexTypeName">Complex type name to find on the xml node.</param>
        /// <param name="attributeCollection">Collection keeps track of the elements that come back from the method call.</param>
        private void GetAttributesForComplexTypes(XDocument xsdFile, string complexTypeName, DaxAttributeCollection attributeCollection)
        {
            // All lookups use the W3C XML Schema namespace, because the XSD elements are qualified
            // with it.
            var xs = XNamespace.Get("http://www.w3.org/2001/XMLSchema");

            var complexElements = xsdFile.Descendants(xs + "complexType");
            var simpleElements = xsdFile.Descendants(xs + "simpleType");

            // The synthetic "Ax Instance Id" attribute is added first on every call. Recursive
            // calls therefore also begin each ChildElements collection with one. This matches the
            // column that ExtractFieldsFromEntity computes from RecId.
            DaxAttribute axInstanceAttribute = new DaxAttribute();
            axInstanceAttribute.AttributeName = "Ax Instance Id";
            axInstanceAttribute.AttributeDisplayName = "Ax Instance Id";
            axInstanceAttribute.EntityTypeName = "Ax Instance Id";
            axInstanceAttribute.AttributeType = "String";
            axInstanceAttribute.HasChild = false;
            attributeCollection.Add(axInstanceAttribute);

            foreach (XElement complexElement in complexElements)
            {
                // Only the first complexType whose name equals complexTypeName is read (see the
                // break below). Every complexType checked must have a name attribute, or the
                // comparison throws.
                if (complexTypeName == complexElement.Attribute("name").Value)
                {
                    // Re-parsing the complex type as its own document confines the element search
                    // to that type. Its descendants include elements in any nested sequences.
                    var childElements = XDocument.Parse(complexElement.ToString()).Descendants(xs + "element");

                    foreach (XElement childElement in childElements)
                    {
                        DaxAttribute daxAttribute = new DaxAttribute();
                        daxAttribute.AttributeName = childElement.Attribute("name").Value;
                        daxAttribute.AttributeDisplayName = daxAttribute.AttributeName;
                        daxAttribute.EntityTypeName = childElement.Attribute("type").Value;

                        // minOccurs "0" makes an attribute optional and "1" makes it mandatory;
                        // any other value leaves IsMandatory at its default. An element with no
                        // minOccurs attribute throws here.
                        switch (childElement.Attribute("minOccurs").Value)
                        {
                            case "0":
                                daxAttribute.IsMandatory = false;
                                break;
                            case "1":
                                daxAttribute.IsMandatory = true;
                                break;
                        }

                        // Types named AxdEntity_ are nested entities. Their own complex type is
                        // expanded recursively into ChildElements, and each level adds its own
                        // synthetic entry.
                        if (daxAttribute.EntityTypeName.StartsWith("AxdEntity_", StringComparison.OrdinalIgnoreCase))
                        {
                            daxAttribute.HasChild = true;
                            this.GetAttributesForComplexTypes(xsdFile, daxAttribute.EntityTypeName, daxAttribute.ChildElements);
                        }

                        // Axd types, including the AxdEntity_ types above, are resolved through
                        // the schema's simple types to a base XML type. Other types only lose
                        // their "xs:" prefix; for example, "xs:string" becomes "string".
                        if (daxAttribute.EntityTypeName.StartsWith("Axd", StringComparison.OrdinalIgnoreCase))
                        {
                            daxAttribute.AttributeType = this.GetAttributeDataType(simpleElements, daxAttribute.EntityTypeName, xs.NamespaceName);
                        }
                        else
                        {
                            daxAttribute.AttributeType = daxAttribute.EntityTypeName.Replace("xs:", string.Empty);
                        }

                        // Enumeration values are collected for any simple type with this name, so
                        // Axd enum types gain their allowed values.
                        this.GetAttributeEnumValues(daxAttribute, simpleElements, xs.NamespaceName);

                        attributeCollection.Add(daxAttribute);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Returns the name of the first element, in document order, whose type starts with
        /// "AxdEntity_" or "tns:AxdEntity_". It returns an empty string when there is none. The
        /// recursion searches each subtree before later siblings, so the match found is the
        /// earliest in document order.
        /// </summary>
        private string GetElementTypeFromXSDSchema(XElement xml)
        {
            string typeName = string.Empty;

            foreach (XElement node in xml.Descendants())
            {
                if (node.Attribute("type") != null)
                {
                    if (node.Attribute("type").Value.StartsWith("AxdEntity_", StringComparison.OrdinalIgnoreCase) || node.Attribute("type").Value.StartsWith("tns:AxdEntity_", StringComparison.OrdinalIgnoreCase))
                    {
                        // The name attribute is assumed to exist on the matching element; if it is
                        // missing, reading its Value throws.
                        return node.Attribute("name").Value;
                    }
                }

                if (node.HasElements)
                {
                    typeName = this.GetElementTypeFromXSDSchema(node);

                    if (!string.IsNullOrEmpty(typeName))
                    {
                        break;
                    }
                }
            }

            return typeName;
        }

        /// <summary>
        /// Uses the same document-order search as GetElementTypeFromXSDSchema, but returns the
        /// matching type itself with "tns:" removed. For example, "tns:AxdEntity_CustTable" gives
        /// "AxdEntity_CustTable", which is the complexType name that GetAttributesForComplexTypes
        /// looks up.
        /// </summary>
        private string GetComplexTypeNameFromXSDSchema(XElement xml)
        {
            string typeName = string.Empty;

            foreach (XElement node in xml.Descendants())
            {
                if (node.Attribute("type") != null)
                {
                    if (node.Attribute("type").Value.StartsWith("AxdEntity_", StringComparison.OrdinalIgnoreCase) || node.Attribute("type").Value.StartsWith("tns:AxdEntity_", StringComparison.OrdinalIgnoreCase))
                    {
                        return node.Attribute("type").Value.Replace("tns:", string.Empty);
                    }
                }

                if (node.HasElements)
                {
                    typeName = this.GetComplexTypeNameFromXSDSchema(node);

                    if (!string.IsNullOrEmpty(typeName))
                    {
                        break;
                    }
                }
            }

            return typeName;
        }

        /// <summary>
        /// Returns the first type value, in document order, that starts with "Axd" or "tns:Axd",
        /// with any prefix kept. AxdEntity_ types also match, so whichever Axd-prefixed type
        /// appears first is returned. An empty string is returned when nothing matches.
        /// </summary>
        private string GetClassNameFromXSDSchema(XElement xml)
        {
            string typeName = string.Empty;

            foreach (XElement node in xml.Descendants())
            {
                if (node.Attribute("type") != null)
                {
                    if (node.Attribute("type").Value.StartsWith("Axd", StringComparison.OrdinalIgnoreCase) || node.Attribute("type").Value.StartsWith("tns:Axd", StringComparison.OrdinalIgnoreCase))
                    {
                        return node.Attribute("type").Value;
                    }
                }
            }

            return typeName;
        }

        /// <summary>
        /// For every simpleType whose name equals the attribute's type, each enumeration value
        /// under its restriction is appended to EnumValues. There is no break, so same-named simple
        /// types would each add their values. The namespace arrives as a string and is converted
        /// implicitly to XNamespace.
        /// </summary>
        private void GetAttributeEnumValues(DaxAttribute attribute, IEnumerable<XElement> simpleElements, XNamespace nameSpace)
        {
            foreach (XElement simpleElement in simpleElements)
            {
                if (attribute.EntityTypeName == simpleElement.Attribute("name").Value)
                {
                    var enumElements = XDocument.Parse(simpleElement.ToString()).Descendants(nameSpace + "restriction");

                    foreach (XElement enumElement in enumElements)
                    {
                        var enumChildElements = enumElement.Descendants(nameSpace + "enumeration");

                        foreach (XElement enumChildElement in enumChildElements)
                        {
                            attribute.EnumValues.Add(enumChildElement.Attribute("value").Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows a simple type down to its built-in XML type and returns that type without the
        /// "xs:" prefix. It returns an empty string when no simple type has the given name.
        /// </summary>
        private string GetAttributeDataType(IEnumerable<XElement> simpleElements, string attributeTypeName, XNamespace nameSpace)
        {
            string attributeDataType = string.Empty;

            foreach (XElement simpleElement in simpleElements)
            {
                if (attributeTypeName == simpleElement.Attribute("name").Value)
                {
                    // For a union, only the first member type listed is followed. For example,
                    // memberTypes "AxdEnum_X xs:int" resolves AxdEnum_X recursively.
                    if (attributeTypeName.StartsWith("AxdUnion_", StringComparison.OrdinalIgnoreCase))
                    {
                        var enumElements = XDocument.Parse(simpleElement.ToString()).Descendants(nameSpace + "union");

                        foreach (XElement enumElement in enumElements)
                        {
                            var memberTypesAttribute = enumElement.Attribute("memberTypes").Value;
                            string[] delimiters = { " " };
                            string memberType = memberTypesAttribute.Split(delimiters, StringSplitOptions.None)[0];

                            attributeDataType = this.GetAttributeDataType(simpleElements, memberType, nameSpace);
                            attributeDataType = attributeDataType.Replace("xs:", string.Empty);
                        }

                        // Once a union has been resolved, the method leaves the loop without
                        // reading any restriction.
                        break;
                    }

                    var enumElementsTwo = XDocument.Parse(simpleElement.ToString()).Descendants(nameSpace + "restriction");

                    foreach (XElement enumElement in enumElementsTwo)
                    {
                        // A restriction base outside "xs:" names another simple type, which is
                        // resolved recursively. For example, A based on B, and B based on xs:int,
                        // gives "int".
                        attributeDataType = enumElement.Attribute("base").Value;

                        if (!attributeDataType.StartsWith("xs:", StringComparison.OrdinalIgnoreCase))
                        {
                            attributeDataType = this.GetAttributeDataType(simpleElements, attributeDataType, nameSpace);
                        }

                        attributeDataType = attributeDataType.Replace("xs:", string.Empty);
                    }

                    break;
                }
            }

            return attributeDataType;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required now")]
        private IntegrationCredentials GetCredentials(IntegrationSiteSettingCollection settings, string siteId)
        {
            var credentials = new IntegrationCredentials();
            bool retrievedFromSecureStorage = false;

            if (settings.Count > 0)
            {
                if (settings.Find(x => x.Name == "PasswordSecret") != null)
                {
                    if (!string.IsNullOrEmpty(settings.Find(x => x.Name == "PasswordSecret").Value))
                    {
                        // The secure-storage path also needs a UserNameSecret setting; without
                        // one, Find returns null and the call throws. The helper returns the user
                        // name at index 0 and the password at index 1.
                        StringCollection credentialsToRetrieve = new Model.SecureStorage.RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(settings.Find(x => x.Name == "UserNameSecret").Value.ToString(), settings.Find(x => x.Name == "PasswordSecret").Value.ToString());

                        if (settings.Find(x => x.Name == "EncryptedPassword") != null)
                        {
                            // Renames the caller's EncryptedPassword setting to Password. This
                            // changes the settings collection that was passed in.
                            settings.Find(x => x.Name == "EncryptedPassword").Name = "Password";
                        }

                        credentials.Password = credentialsToRetrieve[1];

                        if (credentialsToRetrieve[0].Split('\\').Length == 2)
                        {
                            credentials.UserName = credentialsToRetrieve[0].Split('\\')[1];
                            credentials.Domain = credentialsToRetrieve[0].Split('\\')[0];
                        }
                        else
                        {
                            credentials.UserName = credentialsToRetrieve[0];
                        }

                        retrievedFromSecureStorage = true;
                    }
                }
            }

            if (!retrievedFromSecureStorage)
            {
                // An EncryptedPassword setting takes precedence and is decrypted with the site's
                // salt and the global key. Only when it is absent is the plain Password setting
                // used as it is.
                credentials.Password = settings.Where(setting => setting.Name == "EncryptedPassword").Select(setting => setting.Value).FirstOrDefault();

                if (credentials.Password == null)
                {
                    credentials.Password = settings.Where(setting => setting.Name == "Password").Select(setting => setting.Value).FirstOrDefault();
                }
                else
                {
                    string aesSalt = PasswordEncryption.GetAesSaltValue(siteId);
                    string decryptPassword = PasswordEncryption.DecryptPassword(credentials.Password, aesSalt, GlobalSettings.SecurityKey);
                    credentials.Password = decryptPassword;
                }

                credentials.UserName = settings.Where(setting => setting.Name == "Username").Select(setting => setting.Value).FirstOrDefault();
                credentials.Domain = settings.Where(setting => setting.Name == "Domain").Select(setting => setting.Value).FirstOrDefault();
            }

            credentials.Company = settings.Where(setting => setting.Name == "Company").Select(setting => setting.Value).FirstOrDefault();
            return credentials;
        }

        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Needs Fixed")]
        private object BuildEntityKey(List<DaxEntityKeyPair> entityKeyPairs)
        {
            int keyCount = 0;
            object keyData = null;

            try
            {
                Type entityKeyType = this.proxyFactory.ProxyAssembly.GetType("EntityKey");
                object entityObject = Activator.CreateInstance(entityKeyType);

                Type keyFieldType = this.proxyFactory.ProxyAssembly.GetType("KeyField");
                Array entityKeyArray = Array.CreateInstance(entityKeyType, 1);
                Array fieldsArray = Array.CreateInstance(keyFieldType, entityKeyPairs.Count);

                foreach (var pair in entityKeyPairs)
                {
                    keyData = Activator.CreateInstance(keyFieldType);
                    keyFieldType.GetProperty("Field").SetValue(keyData, pair.Field, null);
                    keyFieldType.GetProperty("Value").SetValue(keyData, pair.Value, null);
                    fieldsArray.SetValue(keyData, keyCount++);
                }

                // The KeyData setter is invoked by its accessor name, set_KeyData, because the
                // property only exists on the generated type.
                entityKeyType.GetMethod("set_KeyData").Invoke(entityObject, new[] { fieldsArray });
                entityKeyArray.SetValue(entityObject, 0);

                return entityKeyArray;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creating the Search Criteria for the find query.
        /// </summary>
        /// <param name="criteriaElement">Actions Search Criteria.</param>
        /// <param name="assembly">Assembly to find the class type.</param>
        /// <param name="tableName">Table Name.</param>
        /// <returns>Returns the filled out QueryCriteria.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Ok")]
        private object BuildCriteriaQuery(DaxSearchCriteriaCollection criteriaElement, Assembly assembly, string tableName)
        {
            try
            {
                object queryCriteria = null;
                int arrayIndex = 0;

                Type classType = assembly.GetType("QueryCriteria");
                queryCriteria = Activator.CreateInstance(classType);

                Type criteriaElementType = assembly.GetType("CriteriaElement");
                Array criteriaElementArray = Array.CreateInstance(criteriaElementType, criteriaElement.Count);

                foreach (var daxSearchCriteria in criteriaElement)
                {
                    object criteriaElementInstance = Activator.CreateInstance(criteriaElementType);

                    criteriaElementType.GetProperty("DataSourceName").SetValue(criteriaElementInstance, tableName, null);
                    criteriaElementType.GetProperty("FieldName").SetValue(criteriaElementInstance, daxSearchCriteria.FieldName, null);
                    criteriaElementType.GetProperty("Operator").SetValue(criteriaElementInstance, daxSearchCriteria.Operator, null);
                    criteriaElementType.GetProperty("Value1").SetValue(criteriaElementInstance, daxSearchCriteria.Value1, null);

                    // Value2 is copied only when Operator equals 6. For every other operator, only
                    // Value1 is sent.
                    if (daxSearchCriteria.Operator == 6)
                    {
                        criteriaElementType.GetProperty("Value2").SetValue(criteriaElementInstance, daxSearchCriteria.Value2, null);
                    }

                    criteriaElementArray.SetValue(criteriaElementInstance, arrayIndex++);
                }

                // The criteria array is assigned through the generated set_CriteriaElement
                // accessor.
                classType.GetMethod("set_CriteriaElement").Invoke(queryCriteria, new[] { criteriaElementArray });
                return queryCriteria;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "type", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.IO.StringWriter.#ctor", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Xml.Linq.XDocument.Parse(System.String)", Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "xsdSchema", Justification = "Ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "occured", Justification = "Ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ereturned", Justification = "Ok")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Ok")]
        private bool ValidateXml(string xsdSchema, object salesOrderInstance)
        {
            var xsdSchemaParsed = XDocument.Parse(xsdSchema);
            string startNodeName = string.Empty;
            string entityNodeName = string.Empty;

            // The schema root must carry an xmlns attribute, and its first node must be an element
            // with type and name attributes; otherwise the casts or attribute reads throw.
            string nameSpace = xsdSchemaParsed.Root.Attribute("xmlns").Value;
            string startNodeType = ((XElement)xsdSchemaParsed.Root.FirstNode).Attribute("type").Value;
            startNodeName = ((XElement)xsdSchemaParsed.Root.FirstNode).Attribute("name").Value;

            XmlSerializer xmlSerializer = new XmlSerializer(salesOrderInstance.GetType());
            string stringWriter = string.Empty;

            using (StringWriter writer = new StringWriter())
            {
                xmlSerializer.Serialize(writer, salesOrderInstance);
                stringWriter = writer.ToString();
            }

            string rootNodeName = XDocument.Parse(stringWriter).Root.Name.LocalName;

            // The serializer's root tag is renamed by plain text replacement to the schema's first
            // element name. The schema namespace is added as the default namespace so that the
            // document matches the schema's root declaration.
            stringWriter = stringWriter.Replace("<" + rootNodeName, "<" + startNodeName + " xmlns=\"" + nameSpace + "\"").Replace("</" + rootNodeName + ">", "</" + startNodeName + ">");

            var xmlDocument = XDocument.Parse(stringWriter);

            var schema = new XmlSchemaSet();
            schema.Add(null, XmlReader.Create(new StringReader(xsdSchema)));
            bool errors = false;

            // Validation errors are not thrown. Each one sets the flag, so all errors are counted
            // but only their existence is reported.
            xmlDocument.Validate(schema, (o, e) =>
            {
                errors = true;
            });

            return errors;
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Ok")]
        private void ExtractFieldsFromEntity(object findResults, DaxColumnCollection daxColumns, bool singleInstance, string tableName, string companyName, ref DaxNodeResults daxNodeResults)
        {
            int rowCount = 0;
            int columnCount = 0;
            string[,] dataTable = null;

            try
            {
                // The caller's reference is replaced first, so it receives a new DaxNodeResults
                // even if the table getter returns null.
                daxNodeResults = new DaxNodeResults();

                object[] arrayOfData = (object[])findResults.GetType().GetMethod("get_" + tableName).Invoke(findResults, new object[] { });

                if (arrayOfData != null)
                {
                    if (singleInstance)
                    {
                        // Single-instance mode always reads arrayOfData[0]. An empty result array
                        // throws here, and the exception reaches Search, which returns its
                        // fallback results.
                        dataTable = new string[1, daxColumns.Count];
                        daxNodeResults.ResultFields = new DaxFieldValueCollection();

                        columnCount = 0;
                        foreach (DaxColumn column in daxColumns)
                        {
                            object cellValue = null;

                            // "Ax Instance Id" is not a property of the record. It is computed
                            // from the company name and the record's RecId.
                            if (column.ColumnName == "Ax Instance Id")
                            {
                                cellValue = this.CreateAxInstanceId(arrayOfData, companyName);
                            }
                            else
                            {
                                // Each other column is read through its get_ accessor. A column
                                // name with no such accessor makes GetMethod return null, and the
                                // Invoke throws.
                                cellValue = arrayOfData[0].GetType().GetMethod("get_" + column.ColumnName).Invoke(arrayOfData[0], new object[] { });
                            }

                            if (cellValue != null)
                            {
                                dataTable[rowCount, columnCount] = cellValue.ToString();
                            }

                            columnCount++;
                        }

                        // A second pass turns the single row into name/value pairs, in column
                        // order.
                        columnCount = 0;
                        foreach (DaxColumn column in daxColumns)
                        {
                            DaxFieldValue daxFieldValue = new DaxFieldValue();
                            daxFieldValue.Name = column.ColumnName;
                            daxFieldValue.Value = dataTable[0, columnCount];
                            daxNodeResults.ResultFields.Add(daxFieldValue);
                            columnCount++;
                        }

                        return;
                    }

                    // The table has one row per record and one column per requested column, filled
                    // in the order the collections enumerate.
                    dataTable = new string[arrayOfData.Count(), daxColumns.Count];
                    daxNodeResults.ResultsArray = new object();
                    foreach (var data in arrayOfData)
                    {
                        columnCount = 0;

                        foreach (DaxColumn column in daxColumns)
                        {
                            object cellValue = null;

                            if (column.ColumnName == "Ax Instance Id")
                            {
                                // The current record is wrapped in a one-element array because
                                // CreateAxInstanceId always reads index 0.
                                cellValue = this.CreateAxInstanceId(new[] { data }, companyName);
                            }
                            else
                            {
                                cellValue = data.GetType().GetMethod("get_" + column.ColumnName).Invoke(data, new object[] { });
                            }

                            if (cellValue != null)
                            {
                                dataTable[rowCount, columnCount] = cellValue.ToString();
                            }

                            columnCount++;
                        }

                        rowCount++;
                    }

                    daxNodeResults.ResultsArray = dataTable;
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Throws ArgumentException unless the text parses as a GUID; null and empty input are
        /// rejected. It runs before each entity GUID is joined into an assembly file path.
        /// </summary>
        private static void ValidateEntityGuid(string entityGuid)
        {
            Guid parsedGuid;
            if (!Guid.TryParse(entityGuid, out parsedGuid))
            {
                throw new ArgumentException("The entity identifier is not a valid GUID.", "entityGuid");
            }
        }

        private string CreateAxInstanceId(object[] arrayOfData, string companyName)
        {
            // The RecId is read through the record's generated accessor and joined to the company
            // name. For example, "usmf" and 5637144576 give "usmf-5637144576".
            var data = arrayOfData[0].GetType().GetMethod("get_RecId").Invoke(arrayOfData[0], new object[] { });
            return companyName + "-" + data;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "instance", Justification = "ok")]
        private void SetFieldValues(DaxFieldCollection fields, object instance, string logicalEntityName)
        {
            Type valueType = this.proxyFactory.ProxyAssembly.GetType(logicalEntityName);

            object daxEntityInstance = Activator.CreateInstance(valueType);

            foreach (DaxField field in fields)
            {
                valueType.GetProperty(field.AttributeName).SetValue(daxEntityInstance, field.AttributeValue, null);
            }

            Array daxEntityType = Array.CreateInstance(valueType, 1);
            daxEntityType.SetValue(daxEntityInstance, 0);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        private void GenerateServiceAssemblyAndXsd(DynamicsAxAction daxAction, string daxServiceAssemblyPath)
        {
            string serviceUrlFormat = daxAction.SiteUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? "{0}{1}" : "http://{0}{1}";
            string serviceUrl = string.Format(CultureInfo.InvariantCulture, serviceUrlFormat, daxAction.SiteUrl, daxAction.EntityServiceName);
            string aesSalt = PasswordEncryption.GetAesSaltValue(daxAction.SiteId);
            // The stored password is decrypted with a salt derived from the site id and the global
            // security key. The decrypted password is passed to the proxy factory below.
            string decryptPassword = PasswordEncryption.DecryptPassword(daxAction.Password, aesSalt, DalsaTix.Core.Model.GlobalSettings.SecurityKey);
            ValidateEntityGuid(daxAction.EntityGuid);
            try
            {
                string serviceURI = daxAction.SiteUrl + "\\" + daxAction.EntityServiceName;
                string entityServices = FileAccessor.GetOutputFolder + "\\Generated Assemblies\\\\DaxEntities\\\\";

                this.proxyFactory = new DynamicProxyFactory(serviceUrl, daxAction.UserName, decryptPassword, daxAction.Domain, entityServices, serviceURI);

                var daxServiceAssemblyPathTwo = this.proxyFactory.ProxyAssembly.Location;

                // Create the directory if it doesn't exists
                if (!Directory.Exists(entityServices))
                {
                    // The folder is created after the factory has run, so it exists before the
                    // move.
                    Directory.CreateDirectory(entityServices);
                }

                // Make the proper directory for the assembly
                File.Move(daxServiceAssemblyPathTwo, entityServices + @"\" + daxAction.EntityGuid + ".dll");
                // The move target uses the same folder and GUID as daxServiceAssemblyPath, so this
                // load reads the assembly just generated.
                this.daxServiceAssembly = Assembly.LoadFrom(daxServiceAssemblyPath);

                this.proxyFactory = null;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
