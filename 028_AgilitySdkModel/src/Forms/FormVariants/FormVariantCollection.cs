/*
 * Declares the named collection contract for FormVariant items. List behavior and conversion come
 * from BaseCollection, typed with the SDK FormVariant and its Core model counterpart.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[CollectionDataContractAttribute(Name="FormVariantCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormVariantCollection : BaseCollection<FormVariant, global::DalsaTix.Core.Model.Forms.FormVariants.FormVariant>
	{
	}
}
