/*
 * Exercises VariableConverter's static conversions: text to typed values, a FormatException on
 * unreadable text, entity fields to variables, and a UTC DateTime to text through
 * ConvertToUniversalTime.
 */
using System;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class VariableConverterTests
    {
        [Fact]
        public void ValuesAreConvertedToTheVariableType()
        {
            Assert.Equal(true, VariableConverter.ConvertVariableValue("1", VariableType.Bool));
            Assert.Equal(false, VariableConverter.ConvertVariableValue("FALSE", VariableType.Bool));
            Assert.Equal(42, VariableConverter.ConvertVariableValue("42", VariableType.Long));
            // With useInvariantCulture set, 12.5 is read the same whatever decimal separator the
            // machine's culture uses.
            Assert.Equal(12.5d, VariableConverter.ConvertVariableValue("12.5", VariableType.Double, useInvariantCulture: true));
            // With useDecimalPointsToDetermineType, text without a decimal point is expected back
            // as the long 12L rather than a double, though the type asked for is Double.
            Assert.Equal(12L, VariableConverter.ConvertVariableValue("12", VariableType.Double, useInvariantCulture: true, useDecimalPointsToDetermineType: true));
        }

        [Fact]
        public void UnreadableTextFailsWithFormatExceptionWhenNoVariableIsNamed()
        {
            Assert.Throws<FormatException>(() => VariableConverter.ConvertVariableValue("twelve", VariableType.Long));
        }

        [Fact]
        public void EntityFieldValuesAndUtcDatesAreKept()
        {
            var text = new ProcessDataFieldEntity();
            text.Field.Type = ProcessDataType.SingleLineOfText;
            text.Field.Value = "abc";
            var date = new ProcessDataFieldEntity();
            date.Field.Type = ProcessDataType.DateTime;
            date.Field.Value = new DateTime(2001, 2, 3);

            Assert.Equal("abc", VariableConverter.ConvertEntityFieldToVariable(text).Value);
            Assert.Equal(new DateTime(2001, 2, 3), VariableConverter.ConvertEntityFieldToVariable(date).Value);
            // The input is already of Kind Utc, so its clock time is expected unchanged, with a
            // trailing Z and no fraction of seconds.
            Assert.Equal("2001-02-03T04:05:06Z", new DateTime(2001, 2, 3, 4, 5, 6, DateTimeKind.Utc).ConvertToUniversalTime(VariableDateFormat.UniversalDateFormatWithoutMilliseconds));
        }
    }
}
