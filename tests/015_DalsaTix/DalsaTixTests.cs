/*
 * Calls static helpers of the common libraries directly, with no setup. The tests cover argument
 * validation, data type classification and conversion, duplicate-name and GUID formatting, XML
 * loading and XPath updates, and CSV quoting. Each assertion pins one input to its exact result or
 * exception.
 */
using System;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Integration.Common.Xml;
using Xunit;

namespace Tests.DalsaTixIntegration
{
    public class DalsaTixTests
    {
        [Fact]
        public void ArgumentValidationRejectsBadArguments()
        {
            // Null gives ArgumentNullException and an empty string gives ArgumentException. A
            // percentage of 101 is out of range, and an ftp URL gives UserException with
            // InvalidUrlScheme.
            Assert.Throws<ArgumentNullException>(() => ArgumentValidator.ValidateForNotNull("value", null));
            var empty = Assert.Throws<ArgumentException>(() => ArgumentValidator.ValidateStringForNotNullOrEmpty("name", string.Empty));
            Assert.StartsWith("String argument empty", empty.Message);
            Assert.Throws<ArgumentOutOfRangeException>(() => ArgumentValidator.ValidatePercentage("share", 101));
            var url = Assert.Throws<UserException>(() => ArgumentValidator.ValidateUrl("ftp://example.invalid/file"));
            Assert.Equal(ErrorCode.InvalidUrlScheme, url.ErrorCode);

            // An https URL passes without throwing.
            ArgumentValidator.ValidateUrl("https://example.invalid/service");
        }

        [Fact]
        public void DataTypesAreClassifiedAndConverted()
        {
            // The nullable int type name counts as simple; char does not.
            Assert.True(DataTypeHelper.IsSimpleType("int?"));
            Assert.False(DataTypeHelper.IsSimpleType("char"));
            Assert.Equal(1.5m, DataTypeHelper.ChangeType("1.5", typeof(decimal)));
            // Converting null to int? gives null rather than throwing.
            Assert.Null(DataTypeHelper.ChangeType(null, typeof(int?)));
        }

        [Fact]
        public void DuplicateNamesAreNumberedAndCut()
        {
            // "Copy 2 of " is 10 characters, so "Copy 2 of Report" is 16 and fits in 50. With a
            // limit of 13 it is cut to "Copy 2 of Rep".
            Assert.Equal("Copy 2 of Report", StringHelper.GetDuplicateName("Report", 2, 50));
            Assert.Equal("Copy 2 of Rep", StringHelper.GetDuplicateName("Report", 2, 13));
            // Braces and hyphens are dropped, the hex is lower-cased and "0x" is put in front.
            Assert.Equal("0x" + "0123456789ABCDEF0123456789ABCDEF".ToLowerInvariant(), StringHelper.FormatGuidForAnyFormat("{01234567-89AB-CDEF-0123-456789ABCDEF}"));
        }

        [Fact]
        public void XmlSettingIsUpdatedByXPath()
        {
            XmlDocument document = XmlHelper.GetXmlDocument("<settings><add key=\"a\" value=\"1\" /></settings>", null);
            // The XPath picks the add element with key "a", and its value attribute is set to "2".
            XmlHelper.UpdateSettingValue(document, "/settings/add[@key='a']", "2");

            Assert.Equal("2", document.SelectSingleNode("/settings/add/@value").Value);
            // Text whose DOCTYPE declares an external entity makes GetXmlDocument throw
            // UserException.
            Assert.Throws<UserException>(() => XmlHelper.GetXmlDocument("<!DOCTYPE a [<!ENTITY e SYSTEM \"file:///etc/passwd\">]><a>&e;</a>", null));
        }

        [Fact]
        public void XmlTextWithALeadingLineBreakIsParsed()
        {
            // A CRLF before the root element does not stop the parse; the root is "a".
            Assert.Equal("a", XmlHelper.GetXmlDocument("\r\n<a>1</a>", null).DocumentElement.Name);
        }

        [Fact]
        public void CsvValuesWithALineBreakAreQuoted()
        {
            // A value containing a newline is wrapped in double quotes, and the newline is kept
            // inside.
            Assert.Equal("\"line 1\nline 2\"", StringHelper.FormatValueForCSV("line 1\nline 2"));
        }
    }
}
