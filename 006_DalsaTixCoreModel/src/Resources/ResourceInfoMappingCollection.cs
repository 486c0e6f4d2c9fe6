using System.Runtime.Serialization;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>A ResourceInfoMapping collection</summary>
	/// <seealso cref="DalsaTix.Core.Model.BaseCollection{DalsaTix.Core.Model.Resources.ResourceInfoMapping}" />
	[CollectionDataContract]
	public class ResourceInfoMappingCollection: BaseCollection<ResourceInfoMapping>
	{
	}
}
