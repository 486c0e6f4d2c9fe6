using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Unlike the other validators here, its setters raise no change notifications.
    /// </summary>
    [ DataContractAttribute( Name="DocumentStandardValidator" , Namespace="http://www.galtarix.com/agility/services/sdk" )]
    /// <summary> This class validates the document type for standard validations like number of pages
    /// and coverage of all the required fields.</summary>
    public class DocumentStandardValidator : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<global::DalsaTix.Core.Model.Capture.Validation.DocumentStandardValidator>
    {
		private string failureMessage ;
		private int numberOfPages ;
		/// <summary>
		/// Holds a core PageCountLevel enum value as a short for the wire.
		/// </summary>
		private short pageCountLevel ;

		/// <summary>
		/// A new instance expects one page, with PageCountLevel 0. These defaults are not applied
		/// when the serializer creates the object.
		/// </summary>
		public DocumentStandardValidator()
		{
			FailureMessage = string.Empty;
			NumberOfPages = 1;
		}

		/// <summary> FailureMessage tells about the message that appears if the validator has failed</summary>
        [ DataMember( Name="FailureMessage" , Order=1 , IsRequired=false )]
		public string FailureMessage
		{
			get
			{
				return failureMessage ;
			}
			set
			{
				failureMessage = value;
			}
		}

		/// <summary> Number of pages that the document should have. </summary>
        [ DataMember( Name="NumberOfPages" , Order=2 , IsRequired=false )]
		public int NumberOfPages
		{
			get
			{
				return numberOfPages ;
			}
			set
			{
				numberOfPages = value;
			}
		}

		/// <summary> Page Count which needs to be validated with the Number of Pages for this doctype </summary>
        [ DataMember( Name="PageCountLevel" , Order=3 , IsRequired=false )]
		public short PageCountLevel
		{
			get
			{
				return pageCountLevel ;
			}
			set
			{
				pageCountLevel = value;
			}
		}

		public global::DalsaTix.Core.Model.Capture.Validation.DocumentStandardValidator ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.Capture.Validation.DocumentStandardValidator coreDocumentStandardValidator =
                new global::DalsaTix.Core.Model.Capture.Validation.DocumentStandardValidator();

            coreDocumentStandardValidator.FailureMessage = this.FailureMessage;
            coreDocumentStandardValidator.NumberOfPages = this.NumberOfPages;
            // An unchecked enum cast: any short passes, including values with no named
            // PageCountLevel member.
            coreDocumentStandardValidator.PageCountLevel = (global::DalsaTix.Core.Model.Enumerations.PageCountLevel)this.PageCountLevel;

            return coreDocumentStandardValidator;
        }

		public void ConvertFromCoreModel(
            global::DalsaTix.Core.Model.Capture.Validation.DocumentStandardValidator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Values are copied without range checks, so a NumberOfPages of zero or less passes
            // through.
            this.FailureMessage = coreModelObject.FailureMessage;
            this.NumberOfPages = coreModelObject.NumberOfPages;
            this.PageCountLevel = (short)coreModelObject.PageCountLevel;
        }
    }
}
