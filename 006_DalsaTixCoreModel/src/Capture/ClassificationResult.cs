using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;
using Kapi = Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Represents a classification result.
	/// </summary>
	[DataContract]
	[ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
	public class ClassificationResult
	{
		public ClassificationResult()
		{

		}

		/// <summary>
		/// Initializes a new instance of ClassificationResult from a Kapi.ClassificationResult.
		/// </summary>
		public ClassificationResult(Kapi.ClassificationResult classificationResult)
		{
			// A null source leaves defaults: confidence 0, null type id and result type 0.
			if (classificationResult != null)
			{
				Confidence = classificationResult.Confidence;
				DocumentTypeId = classificationResult.DocumentTypeId;
				ResultType = classificationResult.ResultType;
			}
		}
		/// <summary>
		/// Confidence in the classification.
		/// </summary>
		[DataMember]
		public double Confidence { get; set; }
		/// <summary>
		/// The Id of the matching document type learnt instance.
		/// </summary>
		[DataMember]
		public string DocumentTypeId { get; set; }
		/// <summary>
		/// This indicates the type of the result.
		/// </summary>
		[DataMember]
		public int ResultType { get; set; }

		/// <summary>
		/// Name of the matching document type learnt instance.
		/// </summary>
		[DataMember]
		public string DocumentTypeName {get; set;}
	}
}
