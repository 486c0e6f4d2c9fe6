using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Processes.Test
{
	/// <summary>
	/// The collection of <see cref="TestActivityConfiguration"/> objects.
	/// </summary>
	[CollectionDataContract]
	public class TestActivityConfigurationCollection : BaseCollection<TestActivityConfiguration>, IXmlConvertible
	{
		/// <summary>
		/// Clears all consumed users for the given node.
		/// </summary>
		/// <param name="node">The node for which to clear the consumed users.</param>
		/// <remarks>If no matching configurations exist for the given node, no action is taken.</remarks>
		public void ClearConsumedUsers(Node node)
		{
			ArgumentValidator.ValidateForNotNull("node", node);

			foreach (TestActivityConfiguration configuration in this)
			{
				// Every configuration matching both the node id and the process id is cleared, not
				// only the first.
				if (configuration.ProcessNodeIdentity.NodeId == node.Identity.Id && configuration.ProcessNodeIdentity.ProcessId == node.Process.Identity.Id)
				{
					configuration.TestActivitySettings.ConsumedUsers.Clear();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether to complete as system.
		/// </summary>
		/// <param name="node">The node for which to put the check in the test activity configuration.</param>
		/// <returns>True, if the system should complete.</returns>
		/// <remarks>A value of false will also be returned if no configurations exist for the given node.</remarks>
		public bool CompleteAsSystemIfNeeded(Node node)
		{
			// Throws when node is null before any lookup is made.
			ArgumentValidator.ValidateForNotNull("node", node);

			foreach (TestActivityConfiguration configuration in this)
			{
				// A node is matched by both its own id and its process id, since node ids alone
				// may repeat across processes.
				if (configuration.ProcessNodeIdentity.NodeId == node.Identity.Id && configuration.ProcessNodeIdentity.ProcessId == node.Process.Identity.Id)
				{
					// Only the first matching configuration is consulted; later matches for the
					// same node are ignored.
					return configuration.TestActivitySettings.CompleteAsSystemIfNeeded;
				}
			}

			// Having no configuration for the node counts as not completing as system.
			return false;
		}

		/// <summary>
		/// Reads "activityConfiguration" elements, appending one configuration per element in
		/// document order.
		/// </summary>
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

			XPathNodeIterator activityConfigNodeIterator = xmlData.XmlNode.Select("activityConfiguration");
			while (activityConfigNodeIterator.MoveNext())
			{
				// Nested members are created up front so that
				// TestActivityConfiguration.ConvertFromXml has objects to fill.
				TestActivityConfiguration activityConfiguration = new TestActivityConfiguration();
				activityConfiguration.TestCaseIdentity = new TestCaseIdentity();
				activityConfiguration.ProcessNodeIdentity = new ProcessNodeIdentity();
				activityConfiguration.TestActivitySettings = new TestActivitySettings();
				activityConfiguration.LastModifiedUser = new Resources.ResourceIdentity();

				XPathNavigator activityConfigNavigator = activityConfigNodeIterator.Current;

				XmlData activityDataXmlData = new XmlData(activityConfigNavigator, xmlData);
				activityDataXmlData.Xml = activityConfigNavigator.InnerXml;

				activityConfiguration.ConvertFromXml(activityDataXmlData);

				this.Add(activityConfiguration);
			}
			return null;
		}

		public XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			// The output is wrapped in an "activityConfigurations" element that replaces
			// existingXmlData's XML.
			XmlElement testCaseElement = new XmlData().Document.CreateElement("activityConfigurations");
			testCaseElement.InnerText = string.Empty;

			foreach (TestActivityConfiguration testCase in this)
			{
				// Each configuration's XML is appended in collection order, so an empty collection
				// gives an empty wrapper element.
				testCaseElement.InnerXml += testCase.ConvertToXml(existingXmlData).Xml;
			}

			existingXmlData.Xml = testCaseElement.OuterXml;

			return existingXmlData;
		}
	}
}
