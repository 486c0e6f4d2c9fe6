using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Xunit;

namespace Tests.DORDALIXServicesContract
{
    /// <summary>
    /// The one rule of the service contracts (059): a destination field's data type checks a value
    /// against the type, length and range, as the destination service (060) validates fields with it.
    /// </summary>
    public class DestinationFieldTypeTests
    {
        [Fact]
        public void AFieldValueIsCheckedAgainstItsTypeLengthAndRangeAlsoForATypeReadOffTheWire()
        {
            // A type that arrives in a request is a new instance: it counts as the type of its name.
            var integer = new AdminDestinationFieldType { Name = "IntegerDataType" }.GetDestinationSchemaType(new AdminDestinationFieldConstraints { Min = "1", Max = "10" });
            Assert.True(integer.IsValid("10"));
            Assert.False(integer.IsValid("11"));
            Assert.False(integer.IsValid("0"));
            Assert.False(integer.IsValid("1.5"));

            Assert.False(AdminDestinationFieldType.StringDataType.GetDestinationSchemaType(new AdminDestinationFieldConstraints { MaxLength = 3 }).IsValid("abcd"));
            Assert.IsType<DateDataType>(AdminDestinationFieldType.TimeDataType.GetDestinationSchemaType(null));
            Assert.False(AdminDestinationFieldType.DateDataType.IsValid("2020-13-40"));
            Assert.False(AdminDestinationFieldType.EmailAddressDataType.IsValid("someone@host"));
            // An empty value passes the type check; whether it may be empty is the field's own rule.
            Assert.True(AdminDestinationFieldType.DoubleDataType.IsValid(""));
        }
    }
}
