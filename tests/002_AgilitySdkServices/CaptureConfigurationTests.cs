/*
 * Tests that the SDK's capture configuration and capture solution services reach the core services
 * hosted on a listener. A recording database sends every read and write either to an in-memory
 * store holding formatter, validator and ACL rows, or to canned answers for the server settings,
 * the administrator's account and sessions. The constructor's order matters: settings and ACL rows
 * are seeded, services hosted and the database created before the administrator logs on, and each
 * test uses that one session. Logging on inserts a session row, which Write records in the
 * sessions map, and Read answers later session checks only for ids found there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using static Tests.Common.RecordingDatabase;
using Sdk = Agility.Sdk.Model.Capture;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// The SDK's capture configuration and capture solution services as their clients call them, handing on to 007's services
    /// at the listener (where the SDK's core channels call them), with the administrator logged on through 007's UserService
    /// and holding the ACL entries of capture configuration; field formatters and validators in their tables, kept by
    /// <see cref="JobLifecycleTests.Store"/> as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class CaptureConfigurationTests : IDisposable
    {
        private const string Admin = "2F2E3D4C5B6A79880706F5E4D3C2B1A0";
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        private const string StoredSettings = "<ServerSettingsServerEntity><ServerSettingsServerEntity><UseSecurityKeyForResourcePasswords>true</UseSecurityKeyForResourcePasswords><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>";

        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("FIELD_FORMATTER", "FIELD_VALIDATOR", "ACCESS_CONTROL_ENTRY");
        /// <summary>
        /// Maps each logged-on session id, as a hex string, to the logon protocol its insert
        /// carried; Read uses it to decide whether a session is open.
        /// </summary>
        private readonly Dictionary<string, short> sessions = new Dictionary<string, short>();
        private readonly RecordingDatabase database;
        private readonly CoreServiceListener services;
        private readonly string password;
        private readonly string session;

        public CaptureConfigurationTests()
        {
            DependencyInjector.Uninitialize();
            // The cached settings carry the same security key as StoredSettings, so both the cache
            // and a query against the database give the same key.
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerEntity = new ServerSettingsServerEntity { UseSecurityKeyForResourcePasswords = true, SecurityKey = Key }, CaptureSettings = "<CEBPM_Settings/>" });
            foreach (AclType acl in new[] { AclType.All, AclType.Write, AclType.ControlAcl })
            {
                // Seeds one full-control entry for Admin for each of the three ACL types.
                Add("ACCESS_CONTROL_ENTRY", "ACL_TYPE", (short)acl, "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Admin), "ACCESS_PERMISSION", (short)PermissionType.FullControl);
            }

            services = new CoreServiceListener()
                .Host<ICaptureConfigurationService>("CaptureConfigurationService", new CaptureConfigurationService())
                .Host<ICaptureSolutionService>("CaptureSolutionService", new CaptureSolutionService());
            // Read is asked first, so its canned answers win even for tables the store owns. When
            // Read returns null, a store table is read from the store and any other query gets an
            // empty table. Writes to store tables go to the store, and all other writes go to
            // Write.
            database = new RecordingDatabase { Rows = c => Read(c) ?? (store.TableOf(c) != null ? store.Read(c) : new DataTable()), Changed = c => store.TableOf(c) != null ? store.Write(c) : Write(c) };
            // Read hands back this hash as the account's stored password, so logging on with
            // "secret" below matches it.
            password = new SecurityReader().HashPassword("secret", Admin);
            // This has to run last, because logging on reads and writes through the database and
            // the settings set up above.
            session = new UserService().LogOnWithPassword(new UserIdentityWithPassword { UserId = "admin", Password = "secret" }).SessionId;
        }

        public void Dispose()
        {
            // Disposal clears the settings cache and the dependency injector, so the next test in
            // the collection starts from nothing.
            services.Dispose();
            database.Dispose();
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        /// <summary>
        /// A date and an amount formatter read through the SDK with their settings; the date formatter's output format changed
        /// and stored through the SDK reads back changed.
        /// </summary>
        [Fact]
        public void FormattersAreReadBackWithTheirSettingsAndOneChanged()
        {
            string date = Formatter(FieldFormatterType.Date, new DateFormatter { OutputDateFormat = "ddMMyyyy", MinYear = 1900, MaxYear = 2100 });
            string amount = Formatter(FieldFormatterType.Amount, new AmountFormatter { DecimalSymbol = 1, NoOfDecimalPlaces = 3 });
            var sdk = new Agility.Sdk.Services.CaptureConfigurationService();

            Sdk.Formatting.FieldFormatter read = sdk.GetFieldFormatter(session, new Sdk.Formatting.FormatterIdentity { Id = date });
            ((Sdk.Formatting.DateFormatter)read.Formatter).OutputDateFormat = "yyyyMMdd";
            sdk.UpdateFieldFormatter(session, read, true);

            // Checks that the changed output format was stored and that MinYear kept its 1900
            // through the update.
            Assert.Equal("yyyyMMdd 1900", ((Sdk.Formatting.DateFormatter)sdk.GetFieldFormatter(session, new Sdk.Formatting.FormatterIdentity { Id = date }).Formatter) is var d ? d.OutputDateFormat + " " + d.MinYear : null);
            // The amount formatter was not updated, so it should still read back with its 3
            // decimal places.
            Assert.Equal(3, ((Sdk.Formatting.AmountFormatter)sdk.GetFieldFormatter(session, new Sdk.Formatting.FormatterIdentity { Id = amount }).Formatter).NoOfDecimalPlaces);
        }

        /// <summary>
        /// A date and a standard validator, as the capture solution writer stores them, read through the SDK with their settings;
        /// the standard validator's character set changed and stored through the SDK reads back changed.
        /// </summary>
        [Fact]
        public void ValidatorsAreReadBackWithTheirSettingsAndOneChanged()
        {
            string date = Validator(new DateValidator { FieldValidatorType = FieldValidatorType.Date, NoOfDaysBeforeReferenceDate = 30 });
            string standard = Validator(new StandardValidator { FieldValidatorType = FieldValidatorType.Standard, RestrictAllowedCharacterSet = true, AllowedCharacterSet = "0-9" });
            var sdk = new Agility.Sdk.Services.CaptureConfigurationService();

            Sdk.Validation.GlobalFieldValidator read = sdk.GetFieldValidator(session, new Sdk.Validation.ValidatorIdentity { Id = standard });
            ((Sdk.Validation.StandardValidator)read.Validator).AllowedCharacterSet = "A-Z";
            sdk.UpdateFieldValidator(session, read, true);

            Assert.Equal(30, ((Sdk.Validation.DateValidator)sdk.GetFieldValidator(session, new Sdk.Validation.ValidatorIdentity { Id = date }).Validator).NoOfDaysBeforeReferenceDate);
            // The date validator keeps its 30 days, and the standard validator reads back its new
            // character set.
            Assert.Equal("A-Z", ((Sdk.Validation.StandardValidator)sdk.GetFieldValidator(session, new Sdk.Validation.ValidatorIdentity { Id = standard }).Validator).AllowedCharacterSet);
        }

        /// <summary>
        /// A name that no capture solution, process, form, classification or extraction group has is valid for a new capture
        /// solution, which is saved under it.
        /// </summary>
        [Fact]
        public void ANewCaptureSolutionIsNamedAndSaved()
        {
            var sdk = new Agility.Sdk.Services.CaptureSolutionService();
            var result = sdk.ValidateCaptureSolutionName(session, "Sol1", "5C1A0000000000000000000000000001", new Sdk.ClassificationGroupIdentity());

            Agility.Sdk.Model.CaptureSolutions.CaptureSolutionSummary saved = sdk.SaveCaptureSolution(session, new Agility.Sdk.Model.CaptureSolutions.CaptureSolution { Name = "Sol1" });

            Assert.True(result.IsValid);
            // Both the returned summary and the @Name parameter of the recorded insert must read
            // "Sol1", which shows the save reached the database.
            Assert.Equal("Sol1 Sol1", saved.Id.Name + " " + database.Parameter("INSERT INTO CAPTURE_SOLUTION", "@Name"));
        }

        private string Formatter(FieldFormatterType type, Formatter formatter)
        {
            // The id is 32 upper-case hex digits, the form BinaryConverter turns into the row's
            // byte ID and that the SDK identity is given.
            string id = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Add("FIELD_FORMATTER", "ID", BinaryConverter.ConvertStringToByte(id), "NAME", type.ToString(), "DATA_XML", XmlConverter.ConvertToXml(formatter), "CATEGORY_ID", BinaryConverter.ConvertStringToByte(Category), "FORMATTER_TYPE", (short)type, "LAST_MODIFIED_DATE", DateTime.Now, "LAST_MODIFIED_USER", BinaryConverter.ConvertStringToByte(Admin));
            return id;
        }

        /// <summary>A validator's row as 025's capture solution writer stores it: its type's number and its own XML.</summary>
        private string Validator(FieldValidator validator)
        {
            string id = Guid.NewGuid().ToString("N").ToUpperInvariant();
            Add("FIELD_VALIDATOR", "ID", BinaryConverter.ConvertStringToByte(id), "NAME", validator.FieldValidatorType.ToString(), "DATA_XML", XmlConverter.ConvertToXml(validator), "CATEGORY_ID", BinaryConverter.ConvertStringToByte(Category), "VALIDATOR_TYPE", (short)validator.FieldValidatorType, "LAST_MODIFIED_DATE", DateTime.Now, "LAST_MODIFIED_USER", BinaryConverter.ConvertStringToByte(Admin));
            return id;
        }

        private void Add(string table, params object[] columns)
        {
            // Pairs the arguments as name, value, name, value. With integer halving, an odd-length
            // list drops its last element. Column names compare case-insensitively, and a repeated
            // name makes ToDictionary throw.
            store[table].Add(Enumerable.Range(0, columns.Length / 2).ToDictionary(i => (string)columns[2 * i], i => columns[2 * i + 1], StringComparer.OrdinalIgnoreCase));
        }

        private int Write(DbCommand command)
        {
            if (command.CommandText.Contains("INSERT INTO AW_LOGGEDON_USER"))
            {
                // Only a logon's session insert is recorded, keyed by the hex of its @SessionId
                // bytes, so that Read can answer for it later.
                sessions[BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value)] = Convert.ToInt16(command.Parameters["@LogonProtocol"].Value);
            }

            // Every other write reports one affected row and changes nothing.
            return 1;
        }

        /// <summary>What the store leaves to SQL Server: the server's settings; the administrator's account and sessions, in no group.</summary>
        private DataTable Read(DbCommand command)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            byte[] admin = BinaryConverter.ConvertStringToByte(Admin);
            // Only commands that carry @SessionId can be matched to a session; a session is open
            // only if Write recorded its id.
            string id = command.Parameters.Contains("@SessionId") ? BinaryConverter.ConvertByteToString((byte[])command.Parameters["@SessionId"].Value) : null;
            bool open = id != null && sessions.ContainsKey(id);
            // The tests run in order and the first match answers, while null hands the command
            // back to the store or an empty table. For example, a WORKING_CATEGORY_ID query whose
            // @ResourceId equals Admin's bytes gets Category and "Capture", and any other resource
            // gets no rows. Session queries for ids that were never recorded get no rows, the
            // account query always returns the administrator with the hashed password, and
            // GROUP_MEMBERS is empty, so the administrator belongs to no group.
            return sql.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? Row(BinaryConverter.ConvertStringToByte("0123456789ABCDEF0123456789ABCDEF"), StoredSettings)
                : sql.Contains("OUTPUT INSERTED") && sql.Contains("AW_LOGGEDON_USER") ? (open ? Row(admin, sessions[id], (short)LogonStateType.LoggedOn, "admin") : new DataTable())
                : sql.Contains("SELECT RESOURCE_ID, STATE FROM AW_LOGGEDON_USER") ? (open ? Row(admin, (short)LogonStateType.LoggedOn) : new DataTable())
                : sql.Contains("SELECT WORKING_CATEGORY_ID") ? (((byte[])command.Parameters["@ResourceId"].Value).SequenceEqual(admin) ? Row(BinaryConverter.ConvertStringToByte(Category), "Capture") : new DataTable())
                : sql.Contains("FROM AW_RESOURCE,") ? Row(admin, "admin", password, (short)ResourceType.User, false, (short)0, DBNull.Value, DBNull.Value, DBNull.Value, false, DBNull.Value)
                : sql.Contains("GROUP_MEMBERS") ? new DataTable()
                : null;
        }
    }
}
