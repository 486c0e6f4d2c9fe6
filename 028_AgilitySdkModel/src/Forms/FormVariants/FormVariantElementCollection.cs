/*
 * Declares the named collection contract for FormVariantElement items. All list and conversion
 * behavior is inherited from BaseCollection, typed with the SDK element and its Core model
 * counterpart.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Forms.FormVariants
{
	[CollectionDataContractAttribute(Name="FormVariantElementCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class FormVariantElementCollection : BaseCollection<FormVariantElement, global::DalsaTix.Core.Model.Forms.FormVariants.FormVariantElement>
	{
	}
}
