/*
 * Finds the one class element anywhere under the project whose guid attribute matches the given
 * GUID by Compare.CompareGuids, and wraps it in a ClassNode.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Utilities;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
	internal static class ClassNodeSearch
	{
		internal static ClassNode Search(XElement projectElement, string classGuid)
		{
            // A null or empty GUID returns null. A GUID with no match throws, and two matching
            // elements make SingleOrDefault throw InvalidOperationException.
            if (String.IsNullOrEmpty(classGuid))
            {
                return null;
            }

			var classElement = projectElement.Descendants("class")
				.Select(c => new { c, guid = c.Attribute("guid") })
				.Where(a => a.guid != null && Compare.CompareGuids(a.guid.Value, classGuid))
				.Select(a => a.c)
				.SingleOrDefault();

			if (classElement == null)
			{
				throw new InvalidProjectXmlException($"ProjectManager: Could not find the class node with GUID '{classGuid}'.");
			}

			return new ClassNode(classElement);
		}
	}
}
