namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Process web activity summary.
    /// </summary>
    [DataContract(Name = "WebServiceActivitySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WebServiceActivitySummary : IExtensibleDataObject, ICoreModelConvertible<CoreModel.WebServiceActivitySummary>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WebServiceActivitySummary()
        {
        }

        /// <summary>
        /// Gets or sets web service id.
        /// </summary>
        [DataMember(Name = "WebServiceId", Order = 0, IsRequired = false)]
        public String WebServiceId
        {
            // Order 0 puts the web service id first on the wire.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets name of Web Service.
        /// </summary>
        [DataMember(Name = "WebServiceName", Order = 1, IsRequired = false)]
        public string WebServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets class name.
        /// </summary>
        [DataMember(Name = "ClassName", Order = 2, IsRequired = false)]
        public String ClassName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets method name.
        /// </summary>
        [DataMember(Name = "MethodName", Order = 3, IsRequired = false)]
        public String MethodName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets duplicate method no.
        /// </summary>
        [DataMember(Name = "DuplicateMethodNo", Order = 4, IsRequired = false)]
        public short DuplicateMethodNo
        {
            // This is a short on both sides and is copied unchanged in both directions.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Web Service Catalogue ID.
        /// </summary>
        [DataMember(Name = "WebServiceCatId", Order = 5, IsRequired = false)]
        public string WebServiceCatId
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets number of Params.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params", Justification = "OK")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
        [DataMember(Name = "NoOfParams", Order = 6, IsRequired = false)]
        public Int16 NoOfParams
        {
            // This count is copied as given. Nothing here checks it against the entries in
            // ParamsMappingXML.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets parameters Mapping XML.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params", Justification = "OK")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
        [DataMember(Name = "ParamsMappingXML", Order = 7, IsRequired = false)]
        public string ParamsMappingXML
        {
            // The mapping is carried as a raw string and is neither parsed nor validated in either
            // direction.
            get;
            set;
        }

        /// <summary>
        /// Holds elements unknown to this contract so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts business object to core model.
        /// </summary>
        /// <returns>Core model.</returns>
        public CoreModel.WebServiceActivitySummary ConvertToCoreModel()
        {
            // This is a flat field-by-field copy with no nested objects. A new member must be
            // added here, in ConvertFromCoreModel, and as a DataMember, or it is lost in one
            // direction.
            return new CoreModel.WebServiceActivitySummary
                {
                    WebServiceId = WebServiceId,
                    WebServiceName = WebServiceName,
                    ClassName = ClassName,
                    MethodName = MethodName,
                    DuplicateMethodNo = DuplicateMethodNo,
                    WebServiceCatId = WebServiceCatId,
                    NoOfParams = NoOfParams,
                    ParamsMappingXML = ParamsMappingXML
                };
        }

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(CoreModel.WebServiceActivitySummary coreModelObject)
        {
            // Only the argument is checked. Null strings are copied through as null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            WebServiceId = coreModelObject.WebServiceId;
            WebServiceName = coreModelObject.WebServiceName;
            ClassName = coreModelObject.ClassName;
            MethodName = coreModelObject.MethodName;
            DuplicateMethodNo = coreModelObject.DuplicateMethodNo;
            WebServiceCatId = coreModelObject.WebServiceCatId;
            NoOfParams = coreModelObject.NoOfParams;
            ParamsMappingXML = coreModelObject.ParamsMappingXML;
        }
    }
}
