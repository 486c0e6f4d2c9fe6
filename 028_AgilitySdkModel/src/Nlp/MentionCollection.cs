using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nlp
{
	// 
	// MentionCollection.
	// 
	[System.Runtime.Serialization.CollectionDataContractAttribute(Name="MentionCollection", Namespace="http://www.vendor.example/agility/services/sdk")]
	public class MentionCollection : Agility.Sdk.Model.BaseCollection<Agility.Sdk.Model.Nlp.Mention, DalsaTix.Core.Model.Nlp.Mention>
	{
	}
}
