namespace Agility.Sdk.Model.Processes
{
    #region Using

    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    #endregion Using

    /// <summary>
    /// SDK Model ExportedProcessDocument class.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ExportedProcessDocument")]
    public class ExportedProcessDocument : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ExportedProcessDocument>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportedProcessDocument"/> class.
        /// </summary>
        public ExportedProcessDocument()
        {
            // Created here so that both conversion methods can use ExportedProcesses without a
            // null check on a newly built object.
            ExportedProcesses = new ProcessIdentityCollection();
            // Starts empty instead of null, so a new, unconverted document sends an empty Xml
            // element.
            Xml = string.Empty;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Collection of ProcessIdentity objects.
        /// </summary>
        [DataMember(Name = "ExportedProcesses", Order = 1, IsRequired = false)]
        public ProcessIdentityCollection ExportedProcesses { get; set; }

        /// <summary>
        /// XML of the exported document.
        /// </summary>
        [DataMember(Name = "Xml", Order = 2, IsRequired = false)]
        public string Xml { get; set; }

        /// <summary>
        /// Gets or sets an ExtensionDataObject that will contain data, which is not recognized as belonging to the data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Properties

        #region ICoreModelConvertible<SdkType> Members

        /// <summary>
        /// Converts the object to the Core Model equivalent.
        /// </summary>
        /// <returns>
        /// Equivalent ExportedProcessDocument Core.Model object.
        /// </returns>
        public DalsaTix.Core.Model.Processes.ExportedProcessDocument ConvertToCoreModel()
        {
            // This relies on the server object's constructor creating its ExportedProcesses
            // collection, since items are copied into it.
            var exportedProcessDocument = new DalsaTix.Core.Model.Processes.ExportedProcessDocument();
            // There is no null guard. If deserialization left ExportedProcesses null because the
            // element was sent as nil, this call throws.
            ExportedProcesses.ConvertCollectionToCoreModel(exportedProcessDocument.ExportedProcesses);
            exportedProcessDocument.Xml = Xml;
            return exportedProcessDocument;
        }

        /// <summary>
        /// Converts from the Core Model equivalent.
        /// </summary>
        /// <param name="coreModelObject">
        /// The equivalent ExportedProcessDocument Core.Model object to use in the conversion.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="coreModelObject"/> is null.
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ExportedProcessDocument coreModelObject)
        {
            // Fails fast with ArgumentNullException before ExportedProcesses or Xml is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the collection this object already holds. Whatever that collection
            // already contains is handled by ConvertFromCoreModel.
            ExportedProcesses.ConvertFromCoreModel(coreModelObject.ExportedProcesses);
            // Copied as it is, so a null Xml on the server object replaces the empty-string
            // default.
            Xml = coreModelObject.Xml;
        }
        #endregion ICoreModelConvertible<SdkType> Members
    }
}
