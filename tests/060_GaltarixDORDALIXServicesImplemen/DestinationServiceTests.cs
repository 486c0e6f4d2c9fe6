using System.Collections.Generic;
using System.Linq;
using Galtarix.Common.Destinations;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.Services.Implementation;
using Galtarix.DORDALIX.Services.Implementation.Administrative;
using Xunit;

namespace Tests.GaltarixDORDALIXServicesImplementation
{
    public class DestinationServiceTests
    {
        [Fact]
        public void InvalidIntegerGetsTheTypeMessageWithTheFieldName()
        {
            var field = new AdminDestinationField { Name = "Copies", FieldType = AdminDestinationFieldType.IntegerDataType, Value = new AdminDestinationFieldValue("12x") };

            var response = new DestinationService().ValidateField(new FieldValidationRequest { Field = field });

            Assert.False(response.Valid);
            Assert.Equal("The value of Copies is not valid for the type of the field.", response.ValidationMessage);
        }

        [Fact]
        public void DestinationTypesListTheLoadedFactories()
        {
            var types = new AdminDestinationService().GetDestinationTypes().AdminObjects;

            Assert.Contains(types, t => t.UniqueName == "Tests.TestDestination");
        }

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
