/*
 * Reads users, groups and organizational units from an Active Directory server over LDAP or LDAPS
 * and gathers them, together with tombstoned objects, into collections for an incremental
 * synchronization. Synchronize drives the flow: SetInput copies the settings, Initialize binds to
 * rootDSE and works out the server path, naming context and change-number window, then active and
 * deleted items are searched and the collections are handed back through the output object.
 * Search, AddObject, GetObject and the Get* readers call one another recursively, so loading an
 * organizational unit or group can pull in its children and members. These methods share the
 * instance's collections, credentials and path fields, so Initialize has to run before the
 * synchronization searches, which rely on the server path and domain it sets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using Agility.Common.Validation;
using System.DirectoryServices;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.ActiveDirectory;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.ActiveDirectory
{
    /// <summary>
    /// Disposal only releases the rootDSE entry through Uninitialize; the collections stay in place
    /// and can still be read by a caller holding references to them.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "will check later")]
    public class ActiveDirectoryWrapper: IDisposable
    {
        /// <summary>
        /// Starts as the raw input, which may be "host/filterDN"; ParseServerPath overwrites it
        /// with the host part alone.
        /// </summary>
        private string serverName = string.Empty;

        private string userName = string.Empty;

        private string password = string.Empty;
        
        /// <summary>
        /// Previous highest change number plus one. It becomes the inclusive uSNChanged lower bound
        /// in every change filter, so a stored number of 5000 makes the searches ask for
        /// uSNChanged&gt;=5001.
        /// </summary>
        private long lowerBoundSequenceNumber;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "for port")]
        private string previousInvocationId = string.Empty;

        /// <summary>
        /// Change number carried in from the input as a string, or "0" when none was given. Once a
        /// run succeeds it takes the server's current value and is returned as the latest change
        /// number.
        /// </summary>
        private string previousHighestSequenceNumber = string.Empty;

        /// <summary>
        /// highestCommittedUSN read from rootDSE during Initialize, kept as the string the helper
        /// returns.
        /// </summary>
        private string currentHighestSequenceNumber = string.Empty;

        private string serverPath = string.Empty;

        /// <summary>
        /// Filter DN taken from the part of serverName after the '/', uppercased and escaped by
        /// ReplaceSpecialCharacters. When present it is inserted between resource name or server
        /// path and the domain.
        /// </summary>
        private string serverFilterPath = string.Empty;

        /// <summary>
        /// Scratch path reused in turn for the rootDSE binding path and then for the directory
        /// service object path.
        /// </summary>
        private string path = string.Empty;

        private string resourceName = string.Empty;

        /// <summary>
        /// Built in Initialize and handed the same errors collection, so cross-domain failures end
        /// up in this instance's error list.
        /// </summary>
        private CrossDomainResourceProcessor crossDomainResource;

        private string displayNameField = string.Empty;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "for port")]
        private bool referralChasing;

        private string domain = string.Empty;

        /// <summary>
        /// Accumulated error entries. Cleared in Initialize, drained into a caller's list by
        /// ProcessErrorObject and returned as the results' Errors.
        /// </summary>
        private ActiveDirectoryContainerCollection errors = new ActiveDirectoryContainerCollection();

        /// <summary>
        /// Bound rootDSE entry. It is replaced on each InitializeConnection call and closed by
        /// Uninitialize.
        /// </summary>
        private DirectoryEntry rootDSE;

        private ActiveDirectoryContainerCollection organizationalUnits = new ActiveDirectoryContainerCollection();

        private ActiveDirectoryContainerCollection persons = new ActiveDirectoryContainerCollection();

        private ActiveDirectoryContainerCollection groups = new ActiveDirectoryContainerCollection();

        /// <summary>
        /// Lightweight containers (path, id, DN) collected when Search runs without loading.
        /// SynchronizeActiveItems later searches under each of their paths. Entries are
        /// deduplicated by id.
        /// </summary>
        private ActiveDirectoryContainerCollection toBeSearchedResources = new ActiveDirectoryContainerCollection();

        /// <summary>
        /// Tombstoned objects found by SynchronizeDeletedItems, returned to the caller as items to
        /// delete.
        /// </summary>
        private ActiveDirectoryContainerCollection deletedContainers = new ActiveDirectoryContainerCollection();

        /// <summary>
        /// objectGUIDs of groups whose members have already been enumerated. This guards the
        /// recursion in EnumMembers against nested or cyclic group membership.
        /// </summary>
        private StringCollection exploredGroups = new StringCollection();

        /// <summary>
        /// Set once the resource-name search succeeds. It switches the filters to memberOf the
        /// resource and suppresses the org unit and group sweeps.
        /// </summary>
        private bool synchronizationUsingResourceName;

        /// <summary>
        /// Secure by default; ParseServerPath switches it to Encryption when a secured connection
        /// is requested and the server name carries a filter path.
        /// </summary>
        private AuthenticationTypes authentication = AuthenticationTypes.Secure;

        private bool useSecuredConnection;

        /// <summary>
        /// Zero means "use the default", which ParseServerPath resolves to 636 for secured or 389
        /// for plain connections.
        /// </summary>
        private int port;
        
        /// <summary>
        ///     Initializes a new instance of the <see cref="ActiveDirectoryWrapper"/> class
        /// </summary>
        public ActiveDirectoryWrapper()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ActiveDirectoryWrapper"/> class
        /// </summary>
        /// <param name="input">Input parameters</param>
        public ActiveDirectoryWrapper(ActiveDirectorySynchronizationInput input)
        {
            // Binds to the server immediately, so this constructor throws if the server cannot be
            // reached. The parameterless constructor leaves everything unset until Synchronize
            // supplies input.
            this.SetInput(input);
            this.Initialize();
        }

        /// <summary>
        ///     Releases the resources being held by the object
        /// </summary>
        public void Uninitialize()
        {
            // rootDSE is null until the first InitializeConnection. Because this runs before every
            // rebind, the previous binding is released before a new one is created.
            if (rootDSE != null)
            {
                rootDSE.Close();
                rootDSE.Dispose();
            }
        }

        /// <summary>
        ///     Implementation of IDispose interface
        /// </summary>
        public void Dispose()
        {
            // Managed cleanup only; the same path is used by Uninitialize calls from Synchronize.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Synchronizes active directory and service basic
        /// </summary>
        /// <param name="input">Active directory input parameters</param>
        /// <param name="results">Active directory synchronization results</param>
        public void Synchronize(ActiveDirectorySynchronizationInput input, ActiveDirectorySynchronizationOutput results)
        {
            // Order matters. Initialize must bind and set serverPath, domain and the change window
            // before any search, and the deleted-item search reuses the lower bound that the
            // active search used.
            try
            {
                this.SetInput(input);
                this.Initialize();
                // In resource mode only groups give the run something to anchor to. If the
                // resource search found users or org units but no group, the run stops here with a
                // user error.
                if (synchronizationUsingResourceName && groups.Count == 0)
                {
                    string msg = ErrorStrings.GetErrorString(ErrorCode.NoGroupsFoundInResourceMode);
                    errors.AddError(msg, string.Empty);
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoGroupsFoundInResourceMode, null);
                }

                this.SynchronizeActiveItems();
                this.SynchronizeDeletedItems();

                // Runs only when both searches succeeded. After an exception the results keep the
                // input's change number, so the next run repeats the same window.
                previousHighestSequenceNumber = currentHighestSequenceNumber; // This way I always get all the changes every time I get all changes after the first time
                
                // Fix-ups run after all items are collected, because an item's org unit may only
                // have been added later in the search.
                this.groups.CorrectOrgUnitEntriesForResource(synchronizationUsingResourceName, organizationalUnits);
                this.persons.CorrectOrgUnitEntriesForResource(synchronizationUsingResourceName, organizationalUnits);
                this.organizationalUnits.CorrectParentOrgUnitEntriesForOrgUnit();
            }
            finally
            {
                // The finally block always fills the results, even on failure, so the caller still
                // receives the errors and whatever was gathered before the exception.
                this.Uninitialize();

                if (results != null)
                {
                    results.Groups = groups;
                    results.Users = persons;
                    results.OrganizationalUnits = organizationalUnits;
                    results.LatestSequenceChangedNumber = previousHighestSequenceNumber;
                    results.Errors = errors;
                    results.ItemsToDelete = deletedContainers;
                }
            }
        }

        /// <summary>
        ///     Returns active directory resource information for a given ADSPath.
        /// </summary>
        /// <param name="adsPath">LDAP information representing a resource in active directory</param>
        /// <param name="getMembers">Indicates if members should be processed for this resource</param>
        /// <param name="activeDirectoryNewErrorList">New list of errors</param>
        /// <returns>Resource information</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public ActiveDirectoryContainer ProcessErrorObject(string adsPath, bool getMembers, ActiveDirectoryContainerCollection activeDirectoryNewErrorList)
        {
            // Throws for a null or empty path before any directory access.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("adsPath", adsPath);
            try
            {
                // The entry is opened only to learn the schema class; GetObject opens its own
                // entry for the actual read.
                using (DirectoryEntry entry = new DirectoryEntry(adsPath, userName, password, authentication))
                {
                    return this.GetObject(entry.SchemaClassName, adsPath, getMembers);
                }
            }
            catch (System.Exception ex)
            {
                // Failures are not rethrown. The message is recorded against the path and null is
                // returned to signal it.
                this.errors.AddError(ex.Message, adsPath);
            }
            finally
            {
                // Moves every accumulated error, not only the one from this call, into the
                // caller's list and empties the internal list. With a null list the errors stay in
                // place.
                if (activeDirectoryNewErrorList != null && this.errors != null)
                {
                    activeDirectoryNewErrorList.AddRange(this.errors);
                    this.errors.Clear();
                }
            }

            return null;
        }

        /// <summary>
        ///     Search a path using filter criterias
        /// </summary>
        /// <param name="pathText"> Path to start searching</param>
        /// <param name="filter">Filter used in search</param>
        /// <param name="loadItemFromActiveDirectory">Indicates if the found items should be loaded from active directory</param>
        public void Search(string pathText, string filter, bool loadItemFromActiveDirectory)
        {
            // The base entry and searcher are disposed when the loop finishes; each result gets
            // its own entry opened with the same credentials.
            using (DirectoryEntry pathEntry = new DirectoryEntry(pathText, userName, password, authentication))
            using (DirectorySearcher searcher = new DirectorySearcher(pathEntry))
            {
                // The helper configures the searcher before the filter is applied.
                ActiveDirectoryHelper.SetSearchAttributes(searcher);
                searcher.Filter = filter;

                // Always load 1000 items 
                // by default active directory server returns only 1000 items, but we can configure the active directory server to return more items
                using (SearchResultCollection resultCollection = searcher.FindAll())
                {
                    foreach (object resultObject in resultCollection)
                    {
                        using (DirectoryEntry nextEntry = new DirectoryEntry(((SearchResult)resultObject).Path, userName, password, authentication))
                        {
                            // Loading routes through AddObject with members requested. That
                            // recurses: groups enumerate their members, and org units run their
                            // own non-loading searches that fill toBeSearchedResources.
                            if (loadItemFromActiveDirectory)
                            {
                                this.AddObject(nextEntry.SchemaClassName, nextEntry.Path, true);
                            }
                            else
                            {
                                // Non-loading mode records only path, objectGUID and DN, and adds
                                // the container only if its id is not already queued.
                                ActiveDirectoryContainer container = new ActiveDirectoryContainer();
                                container.Path = nextEntry.Path;
                                container.Id = ActiveDirectoryHelper.GetPropertyValue(nextEntry, "objectGUID");
                                container.DistinguishedName = ActiveDirectoryHelper.GetPropertyValue(nextEntry, "distinguishedName");
                                if (!toBeSearchedResources.FindObject(container.Id))
                                {
                                    toBeSearchedResources.Add(container);
                                }
                            }
                        }
                    } // end for
                } // end using
            } // end using
        }
        
        /// <summary>
        ///     Gets all organizational units in active directory
        /// </summary>
        /// <returns>Returns all organizational units</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ported code")]
        public ActiveDirectoryContainerCollection GetAllOrganizationUnits()
        {
            // Does nothing in resource-name mode, where the returned collection holds only org
            // units found earlier. The result is a new collection holding the same containers as
            // the internal list. It expects Initialize to have run.
            this.GetAllOrgUnits();
            ActiveDirectoryContainerCollection orgUnits = new ActiveDirectoryContainerCollection();
            orgUnits.AddRange(this.organizationalUnits);
            return orgUnits;
        }

        /// <summary>
        ///     Implementation of IDispose interface 
        /// </summary>
        /// <param name="disposing">Indicates if the current instance is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed disposal does work; there is no unmanaged state of its own to release.
            if (disposing)
            {
                this.Uninitialize();
            }
        }

        /// <summary>
        ///     Sets the server path using provided information
        /// </summary>
        /// <param name="isSecuredConnection">Indicates if a secure connection is requested</param>
        /// <param name="useLDAPSProtocol">Indicates if the LDAPS protocol should be used</param>
        /// <returns>Parsed server path</returns>
        private string ParseServerPath(bool isSecuredConnection, bool useLDAPSProtocol)
        {
            // LDAPS is used only when a secured connection was requested and the plain LDAP bind
            // already failed with an invalid pathname.
            string protocol = isSecuredConnection && useLDAPSProtocol ? "LDAPS://" : "LDAP://";

            if (!string.IsNullOrEmpty(serverName))
            {
                // Example: "dc1/OU=Sales,DC=corp" splits into host "dc1" and filter
                // "OU=Sales,DC=corp". Only the first two parts are used.
                string[] serverNameParts = serverName.Split('/');
                if (serverNameParts != null && serverNameParts.Length > 1)
                {
                    // The filter part is uppercased here and again inside ReplaceSpecialCharacters
                    // before escaping.
                    serverFilterPath = serverNameParts[1];
                    string upperCaseDomainPath = serverFilterPath.ToUpper(CultureInfo.InvariantCulture);
                    serverFilterPath = this.ReplaceSpecialCharacters(upperCaseDomainPath);
                    serverName = serverNameParts[0];
                    
                    // This branch reads the useSecuredConnection field rather than the
                    // isSecuredConnection argument. A port of 0 falls back to 636 or 389 and is
                    // written back to the field.
                    if (useSecuredConnection)
                    {
                        authentication = AuthenticationTypes.Encryption;
                        port = port > 0 ? port : 636;
                    }
                    else
                    {
                        authentication = AuthenticationTypes.Secure;
                        port = port > 0 ? port : 389;
                    }
                    
                    path = serverName + ":" + port.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Without a '/' the host is used as is, with no port appended and no change to
                    // authentication. A second call after serverName was trimmed takes this branch
                    // as well.
                    path = serverName;
                }
                
                protocol += path + "/";
            }
            return protocol;
        }

        /// <summary>
        ///     Sets input for the current service
        /// </summary>
        /// <param name="input">Input to use</param>
        private void SetInput(ActiveDirectorySynchronizationInput input)
        {
            // Every call overwrites all settings, so Synchronize can be called again with
            // different input on the same instance.
            this.serverName = input.ServerName;
            this.resourceName = input.ResourceName;
            this.displayNameField = input.DisplayNameField;
            this.referralChasing = input.ReferralChase;
            this.userName = input.UserName;
            this.password = input.Password;
            this.previousHighestSequenceNumber = input.LastChangeNumber;
            this.useSecuredConnection = input.UseSecuredConnection;
            this.port = input.Port;
            // An empty change number means a full sweep: "0" gives a lower bound of 1.
            if (string.IsNullOrEmpty(previousHighestSequenceNumber))
            {
                previousHighestSequenceNumber = "0";
            }

            // The attribute read for a person's display name; GetPerson still falls back to
            // displayName if the chosen attribute is empty.
            if (string.IsNullOrEmpty(displayNameField))
            {
                displayNameField = "displayName";
            }
        }

        /// <summary>
        ///     Searchs resource information if required
        /// </summary>
        private void SearchResourceIfRequired()
        {
            // Also used for error reporting, so a failure is logged against the path that was
            // being searched.
            string currentPath = this.serverPath;
            try
            {
                if (!string.IsNullOrEmpty(resourceName))
                {
                    if (!string.IsNullOrEmpty(serverFilterPath))
                    {
                        currentPath = currentPath + resourceName + "," + serverFilterPath + ",";
                    }
                    else
                    {
                        currentPath = currentPath + resourceName + ",";
                    }
                    currentPath = currentPath + domain;
                    // Searches everything named by CN below the resource and loads it, so matching
                    // groups, users and org units go into the collections.
                    this.Search(currentPath, "CN=*", true);
                    // The flag is set only after the search succeeds, so a failed search leaves it
                    // unchanged.
                    this.synchronizationUsingResourceName = true;
                    // No users or group or ous, then throw error invalid resource name
                    if (groups.Count == 0 && persons.Count == 0 && organizationalUnits.Count == 0)
                    {
                        // Resource mode with nothing found is reported as an invalid resource
                        // name.
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoUsersInResourceNameMode, null);
                    }
                }
            }
            catch (UserException ex)
            {
                // User errors keep their original error code; they are logged and rethrown
                // unchanged.
                errors.AddError(ex.Message, currentPath);
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other failure is logged and wrapped as a no-users-in-resource-mode user
                // error, keeping the original as the inner exception.
                errors.AddError(ex.Message, currentPath);
                throw ExceptionHandler.CreateUserException(ErrorCode.NoUsersInResourceNameMode, ex);
            }
        }

        /// <summary>
        ///     Initializes and Clears the lists
        /// </summary>
        private void Initialize()
        {
            // Only these four lists are reset. The queued resources, deleted items and explored
            // groups are not cleared here.
            this.errors.Clear();
            this.persons.Clear();
            this.groups.Clear();
            this.organizationalUnits.Clear();
            
            bool useLDAPSProtocol = false;

            try
            {
                // Reading the Guid inside InitializeConnection forces the bind, so connection
                // errors surface in this try block rather than later.
                InitializeConnection(false);
            }
            catch (COMException ex)
            {
                // Only that one COM error triggers the LDAPS retry; every other COM error
                // propagates. The retry reparses the server path, and serverName no longer
                // contains a '/' by then.
                if (ex.ErrorCode != unchecked((int)0x80005000))
                {   
                    // Error is not "An invalid directory pathname was passed"
                    throw;
                }
                // if we get this error the try using LDAPS protocol
                this.InitializeConnection(true);
                useLDAPSProtocol = true;
            }
            
            if (string.Compare(ActiveDirectoryHelper.GetPropertyValue(rootDSE, "DnsHostName"), path, StringComparison.OrdinalIgnoreCase) != 0)
            {
                if (useLDAPSProtocol)
                {
                    serverPath = "LDAPS://" + serverName + ":" + port.ToString(CultureInfo.InvariantCulture) + "/";
                }
                else
                {
                    serverPath = "LDAP://" + serverName + ":" + port.ToString(CultureInfo.InvariantCulture) + "/";
                }
            }
            
            // dsServiceName is the DN of the server's directory service object; binding to it
            // gives the invocation id.
            path = serverPath + ActiveDirectoryHelper.GetPropertyValue(rootDSE, "dsServiceName");
            using (
                DirectoryEntry nDSAObject = new DirectoryEntry(path, userName, password, authentication))
            {
                previousInvocationId = ActiveDirectoryHelper.GetPropertyValue(nDSAObject, "invocationID");
            }

            // Throws if the stored change number is not a valid integer. For example, "0" gives 1
            // and "12345" gives 12346.
            lowerBoundSequenceNumber = Convert.ToInt64(this.previousHighestSequenceNumber, CultureInfo.InvariantCulture) + 1;

            currentHighestSequenceNumber = ActiveDirectoryHelper.GetPropertyValue(this.rootDSE, "highestCommittedUSN");
            
            // The default naming context becomes the base DN for every domain-wide search.
            domain = ActiveDirectoryHelper.GetPropertyValue(this.rootDSE, "defaultNamingContext");
            this.crossDomainResource = new CrossDomainResourceProcessor(referralChasing, serverName, userName, password, authentication, port, errors);

            // Must come last, because the resource search uses serverPath, domain and
            // crossDomainResource set above.
            this.SearchResourceIfRequired();
        }

        /// <summary>
        ///     Iterate using IADs interface and load members which are groups and users
        /// </summary>
        /// <param name="entry"> Group</param>
        private void EnumMembers(DirectoryEntry entry, ActiveDirectoryContainer parent)
        {
            // Each member is wrapped in a new entry and given this instance's credentials before
            // any property is read.
            string className;

            // "members" is the ADSI group method; it returns COM objects rather than paths.
            foreach (object member in (System.Collections.IEnumerable)entry.Invoke("members", null))
            {
                using (DirectoryEntry m = new DirectoryEntry(member))
                {
                    m.Username = userName;
                    m.Password = password;
                    m.AuthenticationType = authentication;

                    // Without referral chasing, members in another domain are skipped unless that
                    // domain is a child domain.
                    if (!referralChasing)
                    {
                        CrossDomainInfo di = crossDomainResource.IsCrossDomainResource(m.Path, entry.Path, domain);
                        if (di.CrossDomain && !di.ChildDomain)
                        {
                            continue;
                        }
                    }

                    className = m.SchemaClassName;
                    switch (className.ToLower(CultureInfo.CurrentCulture))
                    {
                        // exploredGroups is marked before AddObject. AddObject recurses into
                        // GetGroup and EnumMembers for the nested group, so a cycle such as A in B
                        // in A stops at the second visit instead of recursing forever.
                        case "group":
                            string objectGUIDGroup = ActiveDirectoryHelper.GetPropertyValue(m, "objectGUID");
                            if (!exploredGroups.Contains(objectGUIDGroup))
                            {
                                exploredGroups.Add(objectGUIDGroup);
                                if (!groups.FindObject(objectGUIDGroup))
                                {
                                    this.AddObject(m.SchemaClassName, m.Path, true);
                                }
                            }
                            // Membership is recorded even when the group was already explored, so
                            // every parent that contains the group lists it.
                            this.AddMembers(parent, objectGUIDGroup, ResourceType.Group);
                            break;
                        case "user":
                            string objectGUIDUser = ActiveDirectoryHelper.GetPropertyValue(m, "objectGUID");
                            // Users are loaded once; later memberships reuse the existing
                            // container.
                            if (!persons.FindObject(objectGUIDUser))
                            {
                                this.AddObject(m.SchemaClassName, m.Path, true);
                            }
                            this.AddMembers(parent, objectGUIDUser, ResourceType.User);
                            break;
                        // Org units found among members are added to the collection but never
                        // recorded as group members.
                        case "organizationalunit":
                            string objectGUIDOrgUnit = ActiveDirectoryHelper.GetPropertyValue(m, "objectGUID");

                            if (organizationalUnits.FindObject(objectGUIDOrgUnit))
                            {
                                break;
                            }

                            this.AddObject(m.SchemaClassName, m.Path, true);
                            break;
                        case "foreignsecurityprincipal":

                            // Resolved through the cross-domain processor inside GetObject. If it
                            // cannot find a matching container, the member is not recorded.
                            ActiveDirectoryContainer foreignMember = this.AddObject(m.SchemaClassName, m.Path, true);

                            if (foreignMember != null)
                            {
                                if (foreignMember.ResourceType == ActiveDirectoryObjectType.Group)
                                {
                                    AddMembers(parent, foreignMember.Id, ResourceType.Group);
                                }
                                else
                                {
                                    AddMembers(parent, foreignMember.Id, ResourceType.User);
                                }
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        ///     Synchronizes active directory and service basic
        /// </summary>
        private void SynchronizeActiveItems()
        {
            string fullPath = this.serverPath;
            if (!string.IsNullOrEmpty(serverFilterPath))
            {
                fullPath = fullPath + serverFilterPath + ",";
            }
            fullPath = fullPath + domain;
            
            // In normal mode this loads every org unit, and loading them fills
            // toBeSearchedResources through their non-loading member searches.
            this.GetAllOrgUnits();

            string filter = string.Empty;

            foreach (ActiveDirectoryContainer orgUnitContainer in toBeSearchedResources)
            {
                // Resource mode restricts people to members of the resource group. Example with
                // lower bound 1:
                // "(&(objectCategory=person)(memberOf=CN=Staff,OU=SALES,DC=corp)(uSNChanged>=1))".
                if (synchronizationUsingResourceName)
                {
                    if (string.IsNullOrEmpty(serverFilterPath))
                    {
                        filter = string.Format(CultureInfo.InvariantCulture, "(&(objectCategory=person)(memberOf={0},{1})(uSNChanged>={2}))", resourceName, domain, lowerBoundSequenceNumber);
                    }
                    else
                    {
                        filter = string.Format(CultureInfo.InvariantCulture, "(&(objectCategory=person)(memberOf={0},{1},{2})(uSNChanged>={3}))", resourceName, serverFilterPath, domain, lowerBoundSequenceNumber);
                    }
                }
                else
                {
                    filter = string.Format(CultureInfo.InvariantCulture, "(&(objectCategory=person)(uSNChanged>={0}))", lowerBoundSequenceNumber);
                }

                // Every filter carries the uSNChanged lower bound, so only items changed since the
                // last run are loaded.
                this.Search(orgUnitContainer.Path, filter, true);
                // Groups are searched by change number only in normal mode; in resource mode
                // groups come from the resource search alone.
                if (!synchronizationUsingResourceName)
                {
                    filter = string.Format(CultureInfo.InvariantCulture, "(&(uSNChanged>={0})(objectCategory=group))", lowerBoundSequenceNumber);
                    this.Search(orgUnitContainer.Path, filter, true);
                }
            } // end foreach

            // After the per-item searches, the same filters are run once more across the whole
            // domain or filter path.
            if (synchronizationUsingResourceName)
            {
                if (string.IsNullOrEmpty(serverFilterPath))
                {
                    filter = string.Format(CultureInfo.InvariantCulture, "(&(uSNChanged>={0})(objectCategory=Person)(memberOf={1},{2}))", lowerBoundSequenceNumber, resourceName, domain);
                }
                else
                {
                    filter = string.Format(CultureInfo.InvariantCulture, "(&(uSNChanged>={0})(objectCategory=Person)(memberOf={1},{2},{3}))", lowerBoundSequenceNumber, resourceName, serverFilterPath, domain);
                }
            }
            else
            {
                filter = string.Format(CultureInfo.InvariantCulture, "(&(uSNChanged>={0})(objectCategory=Person))", lowerBoundSequenceNumber);
            }
            this.Search(fullPath, filter, true);

            if (!synchronizationUsingResourceName)
            {
                filter = string.Format(CultureInfo.InvariantCulture, "(&(uSNChanged>={0})(objectCategory=group))", lowerBoundSequenceNumber);
                this.Search(fullPath, filter, true);
            }
        }
        
        /// <summary>
        ///     Synchronizes the deleted items in active directory with the services basic
        /// </summary>
        private void SynchronizeDeletedItems()
        {
            try
            {
                // This local path hides the field of the same name, so the deleted-item search
                // leaves the field untouched.
                string distinguishedNameDomain = ActiveDirectoryHelper.GetPropertyValue(rootDSE, "defaultNamingContext");
                // Builds a well-known-GUID binding of the form prefix<WKGUID=guid,domainDN> from a
                // fixed GUID and the domain DN.
                string path = string.Format(CultureInfo.InvariantCulture, "{0}<WKGUID={1},{2}>", this.serverPath, "18e2ea80684f11d2b9aa00c04f79f805", distinguishedNameDomain);
                using (DirectoryEntry dirEntry = new DirectoryEntry(path,
                            userName,
                            password,
                            authentication | AuthenticationTypes.FastBind))
                {
                    // FastBind is added for this bind only; the other binds use the plain
                    // authentication setting.
                    using (DirectorySearcher searcher = new DirectorySearcher(dirEntry))
                    {
                        ActiveDirectoryHelper.SetSearchAttributes(searcher);
                        // Tombstone must be on, or deleted objects would not be returned.
                        searcher.Tombstone = true;

                        // Uses the same lower bound as the active search, so both cover the same
                        // change window.
                        searcher.Filter = string.Format(CultureInfo.InvariantCulture, "(&(isDeleted=TRUE)(uSNChanged>={0}))", lowerBoundSequenceNumber);

                        using (SearchResultCollection results = searcher.FindAll())
                        {
                            if (results != null)
                            {
                                foreach (SearchResult result in results)
                                {
                                    ActiveDirectoryContainer item = new ActiveDirectoryContainer();

                                    // The helper overload reads the GUID directly from the search
                                    // result, at index 0 of the property values.
                                    item.Id = ActiveDirectoryHelper.GetPropertyValue(result, "objectGUID", 0);
                                    item.Path = result.Path;
                                    item.Deleted = true;

                                    // Added without a duplicate check.
                                    deletedContainers.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch (DirectoryServicesCOMException ex)
            {
                // This one COM error ends the method with no deleted items added; any other
                // directory error is rethrown.
                if (ex.ErrorCode == unchecked((int)0x80072030))
                {
                    return;
                }
                throw;
            }
        }

        /// <summary>
        ///     Adds an object to the list of containers which will be passed to agility service basic
        /// </summary>
        /// <param name="className">class name of the resource found in active directory</param>
        /// <param name="pathText">Path of the resource</param>
        /// <param name="getMembers">Indicates if members of the resource should be loaded</param>
        /// <returns>Container corresponding to the new object</returns>
        private ActiveDirectoryContainer AddObject(string className, string pathText, bool getMembers)
        {
            // The Get* reader may already have added nested members, so the collections can grow
            // during this call.
            ActiveDirectoryContainer container = this.GetObject(className, pathText, getMembers);

            if (container != null)
            {
                // Foreign security principals are not added here; GetObject returns an existing
                // container for them. Any class not handled yields null from GetObject and nothing
                // is added.
                switch (className.ToLower(CultureInfo.CurrentCulture))
                {
                    case "group":
                        groups.AddObject(container);
                        break;
                    case "user":
                        persons.AddObject(container);
                        break;
                    case "organizationalunit":
                        organizationalUnits.AddObject(container);
                        break;
                }
            }
            return container;
        }

        /// <summary>
        ///     Gets an object from active directory populating an agility service basic container object
        /// </summary>
        /// <param name="className">Resource className information</param>
        /// <param name="pathText">Resource path</param>
        /// <param name="getMembers">Indicates if we should get the members using ADSI</param>
        /// <returns>active directory container</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private ActiveDirectoryContainer GetObject(string className, string pathText, bool getMembers)
        {
            ActiveDirectoryContainer container = null;
            try
            {
                // Class names are compared in lower case, so "Group" and "group" take the same
                // branch.
                switch (className.ToLower(CultureInfo.CurrentCulture))
                {
                    case "group":
                        container = this.GetGroup(pathText, getMembers);
                        break;
                    case "user":
                        container = this.GetPerson(pathText);
                        break;
                    case "organizationalunit":
                        container = this.GetOrganizationalUnit(pathText, getMembers);
                        break;
                    case "foreignsecurityprincipal":
                        {
                            // The processor receives this wrapper; the container is then looked up
                            // by the resolved path in groups or persons. The result is null if
                            // that path is not found.
                            CrossDomainEnumerationResult result = crossDomainResource.EnumerateCrossDomainMembers(pathText, this);

                            if (result.GroupResource)
                            {
                                container = this.groups.FindObjectUsingPath(result.NewPath);
                            }
                            else
                            {
                                container = this.persons.FindObjectUsingPath(result.NewPath);
                            }
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged with whatever container exists so far, often null, and then
                // rethrown, so callers see the failure too.
                errors.AddError(ex.Message, pathText, container);
                throw;
            }
            return container;
        }

        /// <summary>
        ///     Gets a person from active directory populating an agility service basic ActiveDirectoryContainer object
        /// </summary>
        /// <param name="adsPath">path for the person</param>
        /// <returns>active directory container</returns>
        private ActiveDirectoryContainer GetPerson(string adsPath)
        {
            // A new entry is opened per person; all reads happen before it is disposed at the end
            // of the using block.
            ActiveDirectoryContainer container = new ActiveDirectoryContainer();
            using (DirectoryEntry entry = new DirectoryEntry(adsPath, userName, password, authentication))
            {
                container.Path = adsPath;
                container.EmailAddress = ActiveDirectoryHelper.GetPropertyValue(entry, "mail");
                container.Id = ActiveDirectoryHelper.GetPropertyValue(entry, "objectGUID");
                container.Name = ActiveDirectoryHelper.GetPropertyValue(entry, displayNameField);

                // Name falls back in two steps: the configured attribute, then displayName, then
                // the translated user name. For example, with an empty cn and empty displayName,
                // the user name becomes the name.
                if (string.IsNullOrEmpty(container.Name))
                {
                    container.Name = ActiveDirectoryHelper.GetPropertyValue(entry, "displayName");
                }

                container.DistinguishedName = ActiveDirectoryHelper.GetPropertyValue(entry, "distinguishedName");
                string userPrincipalName = ActiveDirectoryHelper.GetPropertyValue(entry, "userPrincipalName");
                string samAccountName = ActiveDirectoryHelper.GetPropertyValue(entry, "samAccountName");
                object sidObject = ActiveDirectoryHelper.GetPropertyValueWithoutConversion(entry, "objectSid");
                // The translated user name is derived from the DN, UPN, sAMAccountName and raw SID
                // read above.
                container.UserName = ActiveDirectoryHelper.TranslateName(container.DistinguishedName, userPrincipalName, samAccountName, sidObject);

                if (string.IsNullOrEmpty(container.Name))
                {
                    container.Name = container.UserName;
                }

                container.ResourceType = ActiveDirectoryObjectType.Person;
                // This may add the person's parent org unit to the collection as a side effect.
                this.SetOrganizationalUnit(container, entry);
            }

            return container;
        }

        /// <summary>
        ///     Sets the organizational unit given a particular entry
        /// </summary>
        /// <param name="directoryObject">Directory object to be populated with organizational unit information</param>
        /// <param name="entry">Entry used to acquire organizational unit information</param>
        private void SetOrganizationalUnit(ActiveDirectoryContainer directoryObject, DirectoryEntry entry)
        {
            // Both arguments must be non-null, or nothing is set.
            if (directoryObject != null && entry != null)
            {
                // The parent entry is disposed when the if/else chain below ends.
                using (DirectoryEntry parent = entry.Parent)
                if (entry.SchemaClassName.ToLower(CultureInfo.CurrentCulture) == "organizationalunit")
                {
                    // In case we are retrieving organizational unit we need to get it's parent
                    if (parent != null && parent.SchemaClassName.ToLower(CultureInfo.CurrentCulture) == "organizationalunit")
                    {
                        // For an org unit, only a parent org unit is recorded; the parent is not
                        // loaded into the collection.
                        directoryObject.ParentOrganizationalUnitId = ActiveDirectoryHelper.GetPropertyValue(parent, "objectGUID");
                    }
                }
                else 
                    // Now resources dont have the OU directly, it's parent is the OU
                    if (parent != null && parent.SchemaClassName.ToLower(CultureInfo.CurrentCulture) == "organizationalunit")
                    {
                        // For users and groups, the direct parent org unit becomes the item's org
                        // unit. The parent is loaded without members if it is missing, so each
                        // referenced org unit appears in the output.
                        directoryObject.OrganizationalUnitId = ActiveDirectoryHelper.GetPropertyValue(parent, "objectGUID");
                        if (!organizationalUnits.FindObject(directoryObject.OrganizationalUnitId))
                        {
                            this.AddObject(parent.SchemaClassName, parent.Path, false);
                        }
                    }
                    else 
                        // User can be located in the root of another domain
                        if (crossDomainResource.IsCrossDomainResource(directoryObject.Path, entry.Path, domain).CrossDomain)
                        {
                            // An item outside any org unit that sits in another domain gets this
                            // fixed org unit id. Items that match neither case keep no org unit
                            // id.
                            directoryObject.OrganizationalUnitId = "201F370CA5164F76ADDD8EEEFF666AF7";
                        }
            }
        }

        /// <summary>
        ///     Gets an organization unit from active directory populating an agility service basic container object
        /// </summary>
        /// <param name="adsPath">path for the person</param>
        /// <param name="getMembers">Indicates if the members for the resource should be retrieved</param>
        /// <returns>active directory container</returns>
        private ActiveDirectoryContainer GetOrganizationalUnit(string adsPath, bool getMembers)
        {
            ActiveDirectoryContainer container = new ActiveDirectoryContainer();
            using (DirectoryEntry entry = new DirectoryEntry(adsPath, userName, password, authentication))
            {
                container.Path = adsPath;
                // Org units use the plain name attribute, not the configured display name field.
                container.Name = ActiveDirectoryHelper.GetPropertyValue(entry, "name");
                container.Id = ActiveDirectoryHelper.GetPropertyValue(entry, "objectGUID");
                container.Description = ActiveDirectoryHelper.GetPropertyValue(entry, "Description");
                container.DistinguishedName = ActiveDirectoryHelper.GetPropertyValue(entry, "distinguishedName");
                container.ResourceType = ActiveDirectoryObjectType.OrganizationalUnit;
                // Records the parent org unit id if the parent is itself an org unit.
                this.SetOrganizationalUnit(container, entry);

                // The member searches use uSNChanged>=0, so everything under the org unit is
                // queued regardless of the change window. The searches do not load items: they
                // only fill toBeSearchedResources for SynchronizeActiveItems.
                if (getMembers)
                {
                    string filter;
                    filter = "(&(objectCategory=person)(uSNChanged>=0))";
                    Search(container.Path, filter, false);
                    filter = "(&(objectCategory=group)(uSNChanged>=0))";
                    Search(container.Path, filter, false);
                }
                return container;
            }
        }

        /// <summary>
        ///     Gets a group from active directory populating an agility service basic container object
        /// </summary>
        /// <param name="adsPath">path for the person</param>
        /// <param name="getMembers">A value indicatinbg wheter to retrieve the members of the group</param>
        /// <returns>active directory container</returns>
        private ActiveDirectoryContainer GetGroup(string adsPath, bool getMembers)
        {
            // Groups read mail and description in addition to name and ids.
            ActiveDirectoryContainer container = new ActiveDirectoryContainer();
            using (DirectoryEntry entry = new DirectoryEntry(adsPath, userName, password, authentication))
            {
                container.Path = adsPath;
                container.EmailAddress = ActiveDirectoryHelper.GetPropertyValue(entry, "mail");
                container.Id = ActiveDirectoryHelper.GetPropertyValue(entry, "objectGUID");
                container.Name = ActiveDirectoryHelper.GetPropertyValue(entry, "name");
                container.DistinguishedName = ActiveDirectoryHelper.GetPropertyValue(entry, "distinguishedName");
                container.Description = ActiveDirectoryHelper.GetPropertyValue(entry, "Description");
                container.ResourceType = ActiveDirectoryObjectType.Group;
                this.SetOrganizationalUnit(container, entry);

                // Members are enumerated while the entry is still open, because EnumMembers
                // invokes methods on it.
                if (getMembers)
                {
                    this.EnumMembers(entry, container);
                }

                return container;
            }            
        }
        
        /// <summary>
        ///     Gets all the organization units in active directory
        /// </summary>
        private void GetAllOrgUnits()
        {
            // In resource mode this does nothing; org units then come only from the resource
            // search and from parents added by SetOrganizationalUnit.
            if (!synchronizationUsingResourceName)
            {
                string fullPath = serverPath;
                if (!string.IsNullOrEmpty(serverFilterPath))
                {
                    fullPath = fullPath + serverFilterPath + ",";
                }
                fullPath = fullPath + domain;
                // "OU=*" loads every org unit, with members, under the domain or filter path.
                Search(fullPath, "OU=*", true);
            }
        }
        
        /// <summary>
        ///     Adds a member to the parent's list of members - different types
        /// </summary>
        /// <param name="parent">Parent container object (group)</param>
        /// <param name="id">resource id being added</param>
        /// <param name="resType">resource type</param>
        private void AddMembers(ActiveDirectoryContainer parent, string id, ResourceType resType)
        {
            // Membership is recorded only for ids already known. The name comes from the
            // collection lookup and stays empty when only exploredGroups matched.
            bool process = false;
            string name = string.Empty;
            switch (resType)
            {
                case ResourceType.User:
                    if (persons.FindObject(id, out name))
                    {
                        process = true;
                    }
                    break;
                case ResourceType.Group:
                    // exploredGroups covers a group whose GetGroup call is still running higher up
                    // the recursion and is not yet in groups. That happens when a cycle leads back
                    // to it.
                    if (groups.FindObject(id, out name) || exploredGroups.Contains(id))
                    {
                        process = true;
                    }
                    break;
            }

            if (process)
            {
                Model.Resources.ResourceIdentity rI = new Model.Resources.ResourceIdentity();
                rI.Id = id;
                rI.Name = name;
                rI.ResourceType = resType;
                parent.AssociatedMembers.Add(rI);
            }
        }

        /// <summary>
        ///     Replaces specials character with the proper character "\"
        /// </summary>
        /// <param name="unprocessedValue">Value to be processed</param>
        /// <returns>returned processed value</returns>
        private string ReplaceSpecialCharacters(string unprocessedValue)
        {
            // Splits the DN into RDNs on the positions of OU=, DC= or CN= and escapes each value.
            // Example: "OU=A,B,DC=X" becomes "OU=A\,B,DC=X": only the comma before the next RDN is
            // treated as a separator.
            string upperCaseDomainPath = unprocessedValue.ToUpper(CultureInfo.InvariantCulture);
            string result = string.Empty;
            bool processContinue = true;
            string temp = string.Empty;
            int currentPosition = 0;
            int nextPosition = -1;
            // Parsing assumes the text starts with a three-character prefix such as "OU=" once
            // leading spaces are removed.
            upperCaseDomainPath = upperCaseDomainPath.TrimStart();
            
            while (processContinue)
            {
                // Copies the three-character prefix unchanged and starts the value after it.
                temp = upperCaseDomainPath.Substring(currentPosition, 3);
                currentPosition = currentPosition + 3;
                // Only nextPosition is used; the returned type is ignored.
                this.FindNextPosition(upperCaseDomainPath, currentPosition, ref nextPosition);
                result = result + temp;
                string tt = null;
                if (nextPosition > -1)
                {
                    // Takes the text up to the next prefix, trims trailing spaces and drops the
                    // final separator comma. Example: "SALES," becomes "SALES".
                    tt = upperCaseDomainPath.Substring(currentPosition, (nextPosition - currentPosition));
                    tt = tt.TrimEnd();
                    tt = tt.Substring(0, tt.Length - 1);
                }
                else
                {
                    // With no further prefix, the rest of the string is the last value and the
                    // loop ends.
                    tt = upperCaseDomainPath.Substring(currentPosition);
                    processContinue = false;
                }
                result = result + this.EscapeCharacters(tt);
                if (nextPosition > -1)
                {
                    result = result + ",";
                }
                currentPosition = nextPosition;
                nextPosition = -1;
            }
            
            return result;
        }

        /// <summary>
        ///     Gets the parent needed to acquire the next ADS Object
        /// </summary>
        /// <param name="nextObject">Next AD Object</param>
        /// <returns>Next object name in string format</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Ok")]
        private string GetObjectName(NextADObject nextObject)
        {
            // Maps each NextADObject to its RDN prefix; any other value gives an empty string.
            switch (nextObject)
            {
                case NextADObject.CommonName:
                    return "CN=";
                case NextADObject.DomainComponent:
                    return "DC=";
                case NextADObject.OrganizationalUnit:
                    return "OU=";
            }
            return string.Empty;
        }

        /// <summary>
        ///     Finds the next ADS object in the given value starting on the given position
        /// </summary>
        /// <param name="value">Value to be parsed</param>
        /// <param name="currentPosition">Current position to start the search in the value string</param>
        /// <param name="nextPosition">Next position found</param>
        /// <returns>Returns the type of the next-AD object</returns>
        private NextADObject FindNextPosition(string value, int currentPosition, ref int nextPosition)
        {
            // -1 from IndexOf means "not found", so each position starts at that value.
            int ouPosition = -1;
            int dcPosition = -1;
            int cnPosition = -1;

            // find next entry position
            ouPosition = value.IndexOf("OU=", currentPosition, StringComparison.OrdinalIgnoreCase); 
            dcPosition = value.IndexOf("DC=", currentPosition, StringComparison.OrdinalIgnoreCase);
            cnPosition = value.IndexOf("CN=", currentPosition, StringComparison.OrdinalIgnoreCase);

            // With none of the three prefixes found, nextPosition becomes -1, which
            // ReplaceSpecialCharacters treats as the last value.
            if (ouPosition == -1 && dcPosition == -1 && cnPosition == -1)
            {
                nextPosition = -1;
                return NextADObject.None;
            }

            // Missing prefixes become Int32.MaxValue so Math.Min picks the nearest prefix that is
            // present. Example: OU= at 9, DC= at 20 and no CN= give 9 and OrganizationalUnit.
            if (ouPosition == -1)
            {
                ouPosition = Int32.MaxValue;
            }

            if (dcPosition == -1)
            {
                dcPosition = Int32.MaxValue;
            }

            if (cnPosition == -1)
            {
                cnPosition = Int32.MaxValue;
            }

            int min = Math.Min(Math.Min(ouPosition, dcPosition), cnPosition);

            // The positions found are distinct, so exactly one of these checks matches.
            if (cnPosition == min)
            {
                nextPosition = cnPosition;
                return NextADObject.CommonName;
            }

            if (dcPosition == min)
            {
                nextPosition = dcPosition;
                return NextADObject.DomainComponent;
            }

            if (ouPosition == min)
            {
                nextPosition = ouPosition;
                return NextADObject.OrganizationalUnit;
            }

            return NextADObject.None;
        }

        /// <summary>
        ///     Escapes characters which are reserved or that needs to be processed due to their reserved characteristic
        /// </summary>
        /// <param name="value">value to be processed</param>
        /// <returns>Returns the processed value</returns>
        private string EscapeCharacters(string value)
        {
            // \ Backslash character (ASCII 0x5c). (Note that in Lightweight Directory Access Protocol (v3) (LDAP v3) strings,
            // the backslash character can be used as an escape character only for the
            // characters shown in the Description column of this table. For all other
            // characters, a backslash is treated as a normal character.)
            // , Comma
            // + Plus sign
            // " Quotation mark
            // < Left angle bracket (less than)
            // > Right angle bracket (greater than)
            // ; Semicolon
            // # Hash sign
            // = Equal sign
            // Leading or trailing spaces
            //     Leading or trailing spaces in a string must be escaped with a
            //     backslash character ("\ "). Intervening spaces in a string can be
            //     left unescaped.
            string returnValue = value;
            // Backslash is first so that backslashes added for later characters are not escaped
            // again. Example: "A\B+C" becomes "A\\B\+C".
            char[] valueCharacters = new char[]{'\\', ',', '+', '"', '<', '>', ';', '#', '='};

            for (int i = 0; i < valueCharacters.Length; i++)
            {
                // The IndexOf check only skips Replace when the character is absent; the result is
                // the same without it.
                if (returnValue.IndexOf(valueCharacters[i]) != -1)
                {
                    string oneCharacterString = new string(valueCharacters[i], 1);
                    returnValue = returnValue.Replace(oneCharacterString, "\\" + valueCharacters[i]);
                }
            }

            // A leading space gets a backslash in front of it.
            if (returnValue[0] == ' ')
            {
                returnValue = @"\" + returnValue;
            }

            int valueLength = returnValue.Length;
            // A trailing space is replaced by "\ ". Spaces inside the value are left as they are.
            if (returnValue[valueLength - 1] == ' ')
            {
                returnValue = returnValue.Substring(0, valueLength - 1) + @"\ ";
            }

            return returnValue;
        }

        /// <summary>
        ///     Initialize connection to ADSI and returns the object guid
        /// </summary>
        /// <returns>Object guid</returns>
        private Guid InitializeConnection(bool useLDAPSProtocol)
        {
            // Sets path and serverPath together. serverPath keeps the bare prefix, and path gets
            // "rootDSE" appended for the bind.
            path = serverPath = this.ParseServerPath(useSecuredConnection, useLDAPSProtocol);
            path += "rootDSE";
            // Releases any previous rootDSE before it is replaced, so the LDAPS retry does not
            // leave the failed entry open.
            this.Uninitialize();
            rootDSE = new DirectoryEntry(path, userName, password, authentication);
            // Reading Guid forces the bind; the returned value itself is not used by Initialize.
            return rootDSE.Guid;
        }
    }
}
