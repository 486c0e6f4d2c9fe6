/*
 * Tests destination field validation, a notification update, culture conversion of number and date
 * field values, and the listing of destination types. Each test builds its inputs directly. It
 * checks the service response, or reads the stored object back through
 * DAOClassFactory.DefaultClassFactory, so the tests depend on that factory's default storage. The
 * date step changes the thread culture and restores it in a finally block, so tests that run later
 * on the same thread keep their culture. TestDestinationFactory is the factory that the
 * destination-type listing is expected to report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Galtarix.Common.Destinations;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Services.Implementation.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    public class DestinationServiceTests
    {
        [Fact]
        public void InvalidIntegerGetsTheTypeMessageWithTheFieldName()
        {
            // "12x" cannot be parsed as an integer, so validation fails on type. The expected
            // message embeds the field's Name, so renaming the field changes the expected text.
            var field = new AdminDestinationField { Name = "Copies", FieldType = AdminDestinationFieldType.IntegerDataType, Value = new AdminDestinationFieldValue("12x") };

            var response = new DestinationService().ValidateField(new FieldValidationRequest { Field = field });

            Assert.False(response.Valid);
            Assert.Equal("The value of Copies is not valid for the type of the field.", response.ValidationMessage);
        }

        [Fact]
        public void RequiredFieldWithAValueIsValid()
        {
            // A required field with a non-empty string value passes both the required check and
            // the type check.
            var field = new AdminDestinationField { Name = "Title", IsRequired = true, FieldType = AdminDestinationFieldType.StringDataType, Value = new AdminDestinationFieldValue("Report") };

            Assert.True(new DestinationService().ValidateField(new FieldValidationRequest { Field = field }).Valid);
        }

        [Fact]
        public void NotificationUpdateIsKept()
        {
            var service = new AdminNotificationService();
            // Create returns the stored object with its assigned ID. The update below reuses that
            // ID, so it changes this notification instead of adding a new one.
            var created = service.Create(new AdminNotificationUpdateRequest { AdminObject = new AdminNotification { Name = "before", Enabled = true } }).AdminObject;

            service.Update(new AdminNotificationUpdateRequest { AdminObject = new AdminNotification { ID = created.ID, Name = "after", Enabled = true } });

            // The name is read back through the DAO rather than taken from the Update response, so
            // the check proves the change was persisted; the string ID is parsed to the Guid key
            // the DAO expects.
            Assert.Equal("after", DAOClassFactory.DefaultClassFactory.GetNotificationDAO().Get(Guid.Parse(created.ID)).Name);
        }

        [Fact]
        public void ThinClientNumbersAndDatesFollowTheUsersCultureAndFormat()
        {
            var number = new AdminDestinationField { FieldType = AdminDestinationFieldType.IntegerDataType, Value = new AdminDestinationFieldValue("1234") };
            var flag = new AdminDestinationField { FieldType = AdminDestinationFieldType.IntegerDataType, Value = new AdminDestinationFieldValue("1") };
            // Both fields are converted in place from invariant text to fi-FI. 1234 gains that
            // culture's thousands separator, while 1 has no digit group to separate and stays "1".
            NumberHelper.FromInvariant(CultureInfo.GetCultureInfo("fi-FI"), new List<AdminDestinationField> { number, flag });
            Assert.Equal("1 234", number.Value.Value);
            Assert.Equal("1", flag.Value.Value);

            var date = new AdminDestinationField { FieldType = AdminDestinationFieldType.DateDataType, Value = new AdminDestinationFieldValue("2020-12-31") };
            // The current culture is saved so the finally block can put it back even if the
            // conversion throws.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                // de-DE is set as the thread culture, yet the expected output follows the explicit
                // "dd/mm/yyyy" pattern: the pattern decides the result, not the thread culture.
                DateHelper.ToUserFormat("dd/mm/yyyy", new List<AdminDestinationField> { date });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The invariant "2020-12-31" is rewritten in place as "31/12/2020".
            Assert.Equal("31/12/2020", date.Value.Value);
        }

        [Fact]
        public void DestinationTypesListTheLoadedFactories()
        {
            // The listing is built from the destination factories that are loaded, which includes
            // the nested test factory below.
            var types = new AdminDestinationService().GetDestinationTypes().AdminObjects;

            Assert.Contains(types, t => t.UniqueName == "Tests.TestDestination");
        }

        /// <summary>
        /// A minimal factory whose UniqueName matches the assertion above. InstantiateDestination
        /// returns null because the listing test never creates a destination.
        /// </summary>
        public class TestDestinationFactory : IDestinationFactory
        {
            public string Name { get { return "Test destination"; } }
            public string UniqueName { get { return "Tests.TestDestination"; } }
            public bool AllowSetupCredentials { get { return false; } }
            public bool SupportEDoc { get { return false; } }
            public IDestination2 InstantiateDestination(object context) { return null; }
            public void LocalizeDestinationFields(IEnumerable<DestinationField> fields) { }
        }
    }
}
