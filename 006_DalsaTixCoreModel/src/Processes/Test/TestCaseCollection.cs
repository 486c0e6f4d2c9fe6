/*
 * Reads test cases from the testcase children of an XML node and writes them back inside one
 * testcases element, with each TestCase converting itself from an XmlData built around its node's
 * inner XML.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Processes.Test
{
	[CollectionDataContract]
	public class TestCaseCollection : BaseCollection<TestCase>, IXmlConvertible
	{
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

			// Matches are added after any items already present; nothing is cleared.
			XPathNodeIterator testCaseNodeIterator = xmlData.XmlNode.Select("testcase");
			while (testCaseNodeIterator.MoveNext())
			{
				TestCase testCase = new TestCase();
				// Both process identities and the last-modified user start as new objects before
				// the case parses its XML.
				testCase.TestCaseIdentity = new TestCaseIdentity();
				testCase.ProcessIdentity = new ProcessIdentity();
				testCase.CaseProcessIdentity = new ProcessIdentity();
				testCase.LastModifiedUser = new Resources.ResourceIdentity();

				XPathNavigator testCaseNavigator = testCaseNodeIterator.Current;

				XmlData testCaseXmlData = new XmlData(testCaseNavigator, xmlData);
				testCaseXmlData.Xml = testCaseNavigator.InnerXml;

				testCase.ConvertFromXml(testCaseXmlData);

				this.Add(testCase);
			}
			return null;
		}

		public XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			XmlElement testCaseElement = new XmlData().Document.CreateElement("testcases");
			testCaseElement.InnerText = string.Empty;

			foreach (TestCase testCase in this)
			{
				// Setting InnerXml reparses the whole content on each pass, so every case's output
				// must be well-formed XML.
				testCaseElement.InnerXml += testCase.ConvertToXml(existingXmlData).Xml;
			}

			existingXmlData.Xml = testCaseElement.OuterXml;

			return existingXmlData;
		}
	}
}
