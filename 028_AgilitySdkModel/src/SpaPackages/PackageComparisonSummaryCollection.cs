/*
 * A plain list of PackageComparisonSummary items, serialized as a collection contract whose name
 * takes {0} from TIdentityClass.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SpaPackages;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.SpaPackages
{
	[CollectionDataContract(Name = "PackageComparisonSummaryCollection{0}", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class PackageComparisonSummaryCollection<TIdentityClass> : List<PackageComparisonSummary<TIdentityClass>>
	{
		public PackageComparisonSummaryCollection()
		{
		}
	}
}
