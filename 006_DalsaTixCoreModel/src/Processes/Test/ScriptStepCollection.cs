/*
 * Converts a list of script steps to and from XML: reading wraps each scriptstep child node in its
 * own XmlData and lets ScriptStep parse it, and writing joins each step's XML inside one
 * scriptsteps element.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Processes.Test
{
	[CollectionDataContract]
	public class ScriptStepCollection : BaseCollection<ScriptStep>, IXmlConvertible
	{
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

			// Only direct scriptstep children are selected, and they are added after any steps
			// already held, since nothing is cleared first.
			XPathNodeIterator scriptStepNodeIterator = xmlData.XmlNode.Select("scriptstep");
			while (scriptStepNodeIterator.MoveNext())
			{
				ScriptStep scriptStep = new ScriptStep();
				scriptStep.TestCaseIdentity = new TestCaseIdentity();
				scriptStep.ScriptStepIdentity = new ScriptStepIdentity();
				scriptStep.ActionData = new ScriptAction();

				XPathNavigator testCaseNavigator = scriptStepNodeIterator.Current;

				XmlData testCaseXmlData = new XmlData(testCaseNavigator, xmlData);
				testCaseXmlData.Xml = testCaseNavigator.InnerXml;

				scriptStep.ConvertFromXml(testCaseXmlData);

				this.Add(scriptStep);
			}
			// The result is always null; the parsed steps end up in this collection.
			return null;
		}

		public XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			XmlElement scriptStpesElement = new XmlData().Document.CreateElement("scriptsteps");
			scriptStpesElement.InnerText = string.Empty;

			foreach (ScriptStep scriptStep in this)
			{
				scriptStpesElement.InnerXml += scriptStep.ConvertToXml(existingXmlData).Xml;
			}

			// The passed XmlData is overwritten with the wrapped result and returned as the same
			// instance.
			existingXmlData.Xml = scriptStpesElement.OuterXml;

			return existingXmlData;
		}
	}
}
