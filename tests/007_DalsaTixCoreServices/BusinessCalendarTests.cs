/*
 * Writes a resource's business calendar for one year from JSON and reads it back as JSON through
 * BusinessCalendarService. The constructor clears dependency injection, stubs session validation
 * so a session id is its resource id, and caches server settings; Dispose undoes both. The test
 * seeds the store with Ann's resource row and a System Modify ACL entry, then routes SQL through a
 * RecordingDatabase. Update must run before the read, both inside the using block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Newtonsoft.Json.Linq;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A resource's business calendar through 007's BusinessCalendarService as 002 calls it from a JSON endpoint (DataFormat.Json),
    /// on 017's repository over the recording database; the calendar's CALENDAR_NONWORKDAY rows and the user's ACL entry are kept
    /// by JobLifecycleTests' store. A session's id is its resource's id here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class BusinessCalendarTests : IDisposable
    {
        /// <summary>
        /// Used both as Ann's session and as her resource id.
        /// </summary>
        private const string Ann = "1A1B2C3D4E5F60718293A4B5C6D7E886";

        public BusinessCalendarTests()
        {
            DependencyInjector.Uninitialize();
            // Any session validates, with its resource id equal to the session id.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = "7DF43CCDF24611D2804B00104B71BD10", ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void ACalendarUpdatedInJsonIsStoredAndReadBackInJson()
        {
            // A local store; it holds the resource, its ACL entries and the non-working days the
            // update writes.
            var store = new JobLifecycleTests.Store("AW_RESOURCE", "ACCESS_CONTROL_ENTRY", "CALENDAR_NONWORKDAY");
            store["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte("DF6F07856D1D47BBB68F35901162EAD1") });
            // Ann may modify the system settings (the calendars).
            store["ACCESS_CONTROL_ENTRY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["ACL_TYPE"] = (short)AclType.System, ["ACCESS_PERMISSION"] = (short)PermissionType.Modify });
            var ann = new ResourceIdentity { Id = Ann };
            string read;
            // Reads outside the store's tables get an empty table, and writes outside them report
            // one row.
            using (new RecordingDatabase { Rows = c => store.TableOf(c) != null ? store.Read(c) : new DataTable(), Changed = c => store.TableOf(c) != null ? store.Write(c) : 1 })
            {
                // The JSON gives "nwd" as a single object, not an array; the assertion reads it
                // back in the same shape.
                new BusinessCalendarService().UpdateBusinessCalendarDataFromXmlForResource(Ann, ann, 2027, true, DateTime.Now, "{\"businesscalendar\":{\"nonworkingdays\":{\"nwd\":{\"nwdd\":\"2027-12-24T00:00:00\",\"comment\":\"Closed\"}}}}", DataFormat.Json);
                // Read inside the using block so the recording database still answers its queries.
                read = new BusinessCalendarService().GetBusinessCalendarDataAsXmlForResource(Ann, ann, 2027, DataFormat.Json);
            }

            // Indexing "nwd" by name throws if the answer comes back as a JSON array, so the test
            // also fixes that shape.
            Assert.Equal("Closed", (string)JObject.Parse(read)["businesscalendar"]["nonworkingdays"]["nwd"]["comment"]);
        }
    }
}
