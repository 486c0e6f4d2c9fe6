/*
 * Runs entity definitions and instances from the SDK's client, through the SDK's entity service
 * and the core's server service, into a store of rows. It also has direct server-service tests and
 * a fault case. Most tests hand their body to Run, which opens a recording database over the
 * store, hosts both listeners, grants Ann her ACL rows and then gives the body a client on a
 * BasicHttpBinding. The event-process test instead fakes the server repository and captures the
 * BPM trace. The constructor resets injected repositories, makes every validated session's
 * resource id equal its session id and caches the server settings that Dispose removes.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Processes;
using DalsaTix.Common.Caching;
using Galtarix.TA.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using EntityFilter = Agility.Sdk.Model.Entities.EntityFilter;

namespace Tests.CoreServices
{
    /// <summary>
    /// Entity definitions and instances through the SDK client (084 -> 002 -> 007 over the tests' listeners) on 017's server
    /// repository over the recording database, whose ENTITY_DEFINITION, ENTITY_INSTANCE and ACCESS_CONTROL_ENTRY rows
    /// <see cref="JobLifecycleTests.Store"/> keeps as SQL Server does; the user Ann saves and administers them (her ACL rows,
    /// written through 007's security service). A session's id is its resource's id here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class EntityTests : IDisposable
    {
        /// <summary>
        /// Used as the session for AddACLData and as the cached SystemSessionId. Because the faked
        /// ValidateSession echoes the session id as the resource id, this session resolves to a
        /// resource of the same value.
        /// </summary>
        private const string SystemResource = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// Passed as the session id on every call. The faked session makes her resource id the same
        /// string, so the ACL tokens naming this id match the caller.
        /// </summary>
        private const string Ann = "1A1B2C3D4E5F60718293A4B5C6D7E893";
        /// <summary>
        /// Definition gives every definition this category id, and the first test checks that it
        /// survives an update and a read.
        /// </summary>
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";
        /// <summary>
        /// Holds the rows of the three named tables for one test. Run's recording database sends
        /// commands on these tables here; reads of any other table get an empty table, and writes
        /// to them report one changed row.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("ENTITY_DEFINITION", "ENTITY_INSTANCE", "ACCESS_CONTROL_ENTRY");

        public EntityTests()
        {
            // Drops the registrations a previous test left, before this class registers its own.
            DependencyInjector.Uninitialize();
            // The summary's session id becomes both SessionId and ResourceId of the session
            // returned, whatever id is asked for.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = SystemResource, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
            // Sets the store's joined RESOURCE_NAME value to "ann" for the rows it reads.
            this.store.Joined["RESOURCE_NAME"] = "ann";
        }

        /// <summary>
        /// Undoes the cache entry and the injected repositories, so the next test in the
        /// "Repositories" collection, which shares these statics, starts without them.
        /// </summary>
        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void TwoDefinitionsAreListedReadUpdatedAndReadBackAndAnInstanceIsAddedListedAndDeleted()
        {
            this.Run(client =>
            {
                // The two definition ids differ only in their last digit, so each definition is
                // stored as a separate row.
                client.AddEntityDefinition(Ann, Definition("5B1C2D3E4F5061728394A5B6C7D8E901", "Customer", "Number"));
                client.AddEntityDefinition(Ann, Definition("5B1C2D3E4F5061728394A5B6C7D8E902", "Supplier", "Name"));

                // An empty filter lists all stored definitions, and the assertion expects them in
                // the order Customer, Supplier.
                var listed = client.GetEntityDefinitions(Ann, new EntityFilter());
                Assert.Equal(new[] { "Customer", "Supplier" }, listed.Select(d => d.Name));
                foreach (EntityDefinitionIdentity identity in listed)
                {
                    // The third argument is left null for every read in this test.
                    EntityDefinition read = client.GetEntityDefinition(Ann, identity, null);
                    read.Description = read.EntityDefinitionIdentity.Name + " records";
                    client.UpdateEntityDefinition(Ann, read, true);
                    // Description and category id are joined into one string so that a single
                    // assertion checks both, for example "Customer records " followed by Category.
                    Assert.Equal(identity.Name + " records " + Category, client.GetEntityDefinition(Ann, identity, null).Description + " " + read.Category.Id);
                }

                // This is Customer, because the assertion above fixed the listing order.
                var customer = listed.First();
                // The key field is addressed by the Id that Definition gave it, and its value is
                // sent as text.
                var key = new EntityInstanceFieldCollection { new EntityInstanceField { Id = "Number", Value = "17" } };
                // Only the Id of the returned identity is kept; it is compared with the listed
                // instance and used for the deletion.
                string instance = client.AddEntityInstance2(Ann, customer, key, null).Id;
                // An empty instance identity in the filter selects every instance of the customer
                // definition, and the test expects only the one just added.
                var filter = new EntityInstanceFilter { EntityDefinitionIdentity = customer, EntityInstanceIdentity = new EntityInstanceIdentity() };
                // The expected text is the instance id, a space, and 17 as the first key field.
                Assert.Equal(instance + " 17", string.Join(" ", client.GetEntityInstances(Ann, filter).Select(i => i.Identity.Id + " " + i.KeyField1)));
                client.DeleteEntityInstance(Ann, new EntityInstanceIdentity { Id = instance });
                // After the deletion the same filter finds no instance.
                Assert.Empty(client.GetEntityInstances(Ann, filter));
            });
        }

        /// <summary>
        /// The designer's text, date and yes/no fields (the first commit's SingleLineOfText, DateTime, YesNo) keep the values
        /// AddEntityInstance2 is given: 025 ServerReader.EnsureDataTypeCompatibility converts them under its own names.
        /// </summary>
        [Fact]
        public void AnInstanceWithATextKeyADateAndAYesNoFieldKeepsItsValues()
        {
            this.Run(client =>
            {
                // The key field is text here instead of Definition's default Number.
                EntityDefinition definition = Definition("5B1C2D3E4F5061728394A5B6C7D8E903", "Vendor", "Code", ProcessDataType.SingleLineOfText);
                definition.Entity.DataFieldsEntity.Fields.Add(new ProcessDataField { Field = new DataField { Id = "Since", Name = "Since", DataType = (short)ProcessDataType.DateTime } });
                definition.Entity.DataFieldsEntity.Fields.Add(new ProcessDataField { Field = new DataField { Id = "Active", Name = "Active", DataType = (short)ProcessDataType.YesNo } });
                // The identity the server returns is used as the definition for the instance and
                // for the filter.
                EntityDefinitionIdentity vendor = client.AddEntityDefinition(Ann, definition);

                // All three values are sent as strings; the date is in year-month-day form and the
                // yes/no value is "true".
                client.AddEntityInstance2(Ann, vendor, new EntityInstanceFieldCollection { new EntityInstanceField { Id = "Code", Value = "ACME" }, new EntityInstanceField { Id = "Since", Value = "2020-01-31" }, new EntityInstanceField { Id = "Active", Value = "true" } }, null);
                // Single also checks that exactly one instance was stored.
                EntityInstance read = client.GetEntityInstances(Ann, new EntityInstanceFilter { EntityDefinitionIdentity = vendor, EntityInstanceIdentity = new EntityInstanceIdentity() }).Single();
                Assert.Equal("ACME", read.KeyField1);
                // The values read back are typed in field order: the key as a string, then a
                // DateTime and a bool parsed from the strings sent.
                Assert.Equal(new object[] { "ACME", new DateTime(2020, 1, 31), true }, read.Entity.DataFieldsEntity.Fields.Select(f => f.Field.Value));
            });
        }

        /// <summary>
        /// Customer and Supplier added through 007's AddTAEntityDefinition are answered as stored and read back with their key
        /// fields; exported, and imported back into a server that lacks them, they read back the same.
        /// </summary>
        [Fact]
        public void TwoDefinitionsAddedThroughAddTAEntityDefinitionAreReadBackExportedAndImported()
        {
            // The client is not used, but Run still supplies the recording database and Ann's ACL
            // rows.
            this.Run(_ =>
            {
                var server = new ServerService();
                var identities = new SPPEntityDefinitionIdentityCollection();
                foreach (string name in new[] { "Customer", "Supplier" })
                {
                    // The id is the 30-character prefix plus Count + 10, read before the add,
                    // giving ...E910 for Customer and ...E911 for Supplier. Each key field is
                    // named after its definition plus "No".
                    identities.Add(server.AddTAEntityDefinition(Ann, Definition("5B1C2D3E4F5061728394A5B6C7D8E9" + (identities.Count + 10), name, name + "No").ConvertToCoreModel()).Identity);
                }

                // Reads each added definition back in Xml form as "name firstFieldId"; the first
                // field is the key field that Definition added.
                Func<string[]> read = () => identities.Cast<SPPEntityDefinitionIdentity>().Select(i => server.GetEntityDefinition(Ann, i, DataFormat.Xml, null)).Select(d => d.Identity.Name + " " + d.Entity.DataFieldsEntity.Fields[0].Field.ID).ToArray();
                Assert.Equal(new[] { "Customer CustomerNo", "Supplier SupplierNo" }, read());
                ArrayList exported = server.ExportEntities(Ann, identities, null, null);
                // Emptying the store's definition table leaves a server that lacks both
                // definitions before the import.
                this.store["ENTITY_DEFINITION"].Clear();
                // The test expects the import to return an empty list.
                Assert.Empty(server.ImportEntities(Ann, exported, null, null));
                Assert.Equal(new[] { "Customer CustomerNo", "Supplier SupplierNo" }, read());
            });
        }

        /// <summary>The export of an entity definition that isn't stored is refused.</summary>
        [Fact]
        public void TheExportOfAnUnknownDefinitionIsRefused()
        {
            this.Run(_ =>
            {
                var unknown = new SPPEntityDefinitionIdentity { ID = "5B1C2D3E4F5061728394A5B6C7D8E9FF", Name = "Nobody" };
                // ThrowsAny also accepts the generic FaultException<T> subclasses.
                Assert.ThrowsAny<FaultException>(() => new ServerService().ExportEntities(Ann, new SPPEntityDefinitionIdentityCollection { unknown }, null, null));
            });
        }

        /// <summary>
        /// An instance of a definition with an event process is deleted: the event process is started, and the log names the
        /// change a deletion.
        /// </summary>
        [Fact]
        public void TheEventProcessOfADeletedInstanceIsLoggedAsStartedForADeletion()
        {
            // This test bypasses Run; it fakes the server repository instead of using the store.
            var definition = new SPPEntityDefinitionIdentity { ID = "5B1C2D3E4F5061728394A5B6C7D8E901", Name = "Customer" };
            // The faked instance points at Customer, and the faked definition gives Customer an
            // event process, so the deletion finds a process to start.
            Repositories.Register<IServerRepository>()
                .On("GetEntityInstance", a => new SPPEntityInstance { EntityDefinitionIdentity = definition })
                .On("GetEntityDefinition", a => new SPPEntityDefinition { EventProcess = new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = "6C2D3E4F5061728394A5B6C7D8E9F012", Name = "Customer events" } });
            // The BPM source's level is saved and raised to Information so that the message is
            // written to the captured writer.
            TraceSource source = TraceLogSources.GetSource("BPM");
            SourceLevels level = source.Switch.Level;
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            source.Switch.Level = SourceLevels.Information;
            source.Listeners.Add(listener);
            try
            {
                // The job service is hosted only while the deletion runs, and the event process is
                // started during the deletion.
                using (new CoreServiceListener().Host<IJobService>("JobService"))
                {
                    new ServerService().DeleteEntityInstance(Ann, new SPPEntityInstanceIdentity { Id = "7D3E4F5061728394A5B6C7D8E9F01223" });
                }

                // Flushes the listener so that the writer holds the full trace before it is read.
                listener.Flush();
            }
            finally
            {
                // Removes the listener and restores the level even when the deletion throws,
                // because the trace source is shared with other tests.
                source.Listeners.Remove(listener);
                source.Switch.Level = level;
            }

            // The log line must carry the event process id from the faked definition.
            Assert.Contains("Entity DeleteInstance: starting event process 6C2D3E4F5061728394A5B6C7D8E9F012", writer.ToString());
        }

        /// <summary>Runs <paramref name="job"/> with the SDK client on 002 and 007 over the listeners, as Ann with her ACL rows.</summary>
        private void Run(Action<TaldeRo.Sdk.EntityService> job)
        {
            // This instance answers the SDK listener's operations, and each operation casts its
            // arguments in the contract's order.
            var sdk = new Agility.Sdk.Services.EntityService();
            var server = new ServerService();
            // Store tables are read and written through the store, while any other command reads
            // as empty and reports one changed row. All three disposables stay open until the job
            // returns.
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IEntityService>("EntityService")
                .On("AddEntityDefinition", a => sdk.AddEntityDefinition((string)a[0], (EntityDefinition)a[1]))
                .On("GetEntityDefinitions", a => sdk.GetEntityDefinitions((string)a[0], (EntityFilter)a[1]))
                .On("GetEntityDefinition", a => sdk.GetEntityDefinition((string)a[0], (EntityDefinitionIdentity)a[1], (string)a[2]))
                .On("UpdateEntityDefinition", a => { sdk.UpdateEntityDefinition((string)a[0], (EntityDefinition)a[1], (bool)a[2]); return null; })
                .On("AddEntityInstance2", a => sdk.AddEntityInstance2((string)a[0], (EntityDefinitionIdentity)a[1], (EntityInstanceFieldCollection)a[2], (string)a[3]))
                .On("GetEntityInstances", a => sdk.GetEntityInstances((string)a[0], (EntityInstanceFilter)a[1]))
                .On("DeleteEntityInstance", a => { sdk.DeleteEntityInstance((string)a[0], (EntityInstanceIdentity)a[1]); return null; }))
            using (new CoreServiceListener().Host<IServerService>("ServerService")
                .On("AddEntityDefinition", a => server.AddEntityDefinition((string)a[0], (SPPEntityDefinition)a[1], (DataFormat)a[2]))
                .On("GetEntityDefinitions", a => server.GetEntityDefinitions((string)a[0], (DalsaTix.Core.Model.Entities.EntityFilter)a[1]))
                .On("GetEntityDefinition", a => server.GetEntityDefinition((string)a[0], (SPPEntityDefinitionIdentity)a[1], (DataFormat)a[2], (string)a[3]))
                .On("UpdateEntityDefinition", a => { server.UpdateEntityDefinition((string)a[0], (SPPEntityDefinition)a[1], (bool)a[2], (bool)a[3]); return null; })
                .On("AddEntityInstance2", a => server.AddEntityInstance2((string)a[0], (SPPEntityDefinitionIdentity)a[1], (EntityFieldMappingCollection)a[2], (DataFormat)a[3], (string)a[4]))
                .On("GetEntityInstances", a => server.GetEntityInstances((string)a[0], (SPPEntityInstancesIdentity)a[1], (DataFormat)a[2]))
                .On("DeleteEntityInstance", a => { server.DeleteEntityInstance((string)a[0], (SPPEntityInstanceIdentity)a[1]); return null; }))
            {
                // Grants Ann FullControl under three ACL types, each written through the security
                // service with the system session, before the job's first call.
                foreach (AclType acl in new[] { AclType.SystemCategory, AclType.Admin, AclType.System })
                {
                    new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = PermissionType.FullControl } }, (short)acl);
                }

                // The client reaches the SDK listener over a plain BasicHttpBinding.
                job(new TaldeRo.Sdk.EntityService(new BasicHttpBinding()));
            }
        }

        /// <summary>A definition of the default category with one key field (numeric unless given), as the designer saves it.</summary>
        private static EntityDefinition Definition(string id, string name, string keyField, ProcessDataType keyType = ProcessDataType.Number)
        {
            var definition = new EntityDefinition { Name = name };
            // The identity's id and name are set separately from the definition's Name, and both
            // names are the same value.
            definition.EntityDefinitionIdentity.EntityDefinitionId = id;
            definition.EntityDefinitionIdentity.Name = name;
            definition.Category.Id = Category;
            // The single key field is unique and allows at most 40 characters.
            var field = new DataField { Id = keyField, Name = keyField, DataType = (short)keyType, Constraints = new FieldConstraint { IsKeyField = true, IsUnique = true, MaxLength = 40 } };
            // Because this is the first field added, callers such as the export test read it as
            // Fields[0].
            definition.Entity.DataFieldsEntity.Fields.Add(new ProcessDataField { Field = field });
            return definition;
        }
    }
}
