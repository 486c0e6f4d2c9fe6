using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nlp
{
	// 
	// NlpAnnotationCollection.
	// 
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Nlp", Justification="We don't want NLP here")]
	[System.Runtime.Serialization.CollectionDataContractAttribute(Name="NlpAnnotationCollection", Namespace="http://www.vendor.example/agility/services/sdk")]
	public class NlpAnnotationCollection : Agility.Sdk.Model.BaseCollection<Agility.Sdk.Model.Nlp.NlpAnnotation, DalsaTix.Core.Model.Nlp.NlpAnnotation>
	{
	}
}
