namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class that holds Process or Form information to import
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportPackageParameter :  ICoreModelConvertible<DalsaTix.Core.Model.Package.ImportPackageParameter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPackageParameter" /> class.
        /// </summary>
        public ImportPackageParameter()
        {
        }

        /// <summary>
        /// Gets or sets the Stream Data.
        /// </summary>
        /// <value>The Stream Data.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Not required")]
        [DataMember]
        public byte[] StreamData { get; set; }
        
        /// <summary>
        /// Gets or sets the Session Id.
        /// </summary>
        /// <value>The Session Id.</value>
        [DataMember]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the Package Import Options.
        /// </summary>
        /// <value>The Package Import Options.</value>
        [DataMember]
        public PackageImportOptions PackageImportOptions { get; set; }

        /// <summary>
        /// Conversion to Core Object
        /// </summary>
        /// <returns>
        /// Core model Representation of object.
        /// It is a one line summary of the method.
        /// </returns>
        public virtual DalsaTix.Core.Model.Package.ImportPackageParameter ConvertToCoreModel()
        {
            // PackageImportOptions is optional; when it is not set, the core object gets no
            // import options. The StreamData array reference is passed on as is, so the core
            // object shares the same bytes.
            return new DalsaTix.Core.Model.Package.ImportPackageParameter()
            {
                SessionId = this.SessionId,
                StreamData = this.StreamData,
                PackageImportOptions = this.PackageImportOptions == null ? null : this.PackageImportOptions.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Converts from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Package.ImportPackageParameter coreModelObject)
        {
            // Only the argument is checked; no values are copied back, so this object's properties
            // stay as they were.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);            
        }
    }
}
