/*
 * Serializable pair of a document type id and a boolean result, each exposed through a property
 * backed by a private field.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobDocumentTypeRuleResult
	{
		private string documentTypeId;
		private Boolean result;

		[DataMember]
        public String DocumentTypeId
		{
			get { return documentTypeId; }
			set { documentTypeId = value; }
		}

		[DataMember]
        public Boolean Result
		{
			get { return result; }
			set { result = value; }
		}
	}
}
