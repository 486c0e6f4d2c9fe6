using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// This class represents a patchcode.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [DataContract(Name = "Patchcode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Patchcode : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Patchcode>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Patchcode()
        {
        }

        /// <summary>
        /// Gets or sets the patch code type.
        /// </summary>
        [DataMember(Name = "PatchcodeType",
                    Order = 1,
                    IsRequired = false)]
        public Int16 PatchcodeType { get; set; }

        /// <summary>
        /// Gets or sets the index of the page on which this patch code resides.
        /// </summary>
        /// <remarks>
        /// If the patch code is being used as a document delimiter in the context
        /// of a folder, then the page index is the page of the image file on which
        /// the patch code resides.
        /// </remarks>
        [DataMember(Name = "PageIndex",
                    Order = 2,
                    IsRequired = false)]
        public Int32 PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the page on which this patch code resides.
        /// </summary>
        [DataMember(Name = "PageId",
                    Order = 3,
                    IsRequired = false)]
        public string PageId { get; set; }

        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object. 
        /// </summary>
        /// <remarks>
        /// Per .NET documentation, Implementers of this interface can choose to store additional data during serialization with this field.
        /// See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx for details.
        /// </remarks>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public Methods
        /// <summary>
        /// Converts the SDK object to a core model object that can be used
        /// by the Capture Engine.
        /// </summary>
        /// <returns>A core object that corresponds to this SDK object.</returns>
		public DalsaTix.Core.Model.Capture.Patchcode ConvertToCoreModel()
		{
            // The Int16 is cast straight to the core enum. A number with no named member still
            // casts without error and reaches the engine as that raw value.
            DalsaTix.Core.Model.Capture.Patchcode coreResult = new DalsaTix.Core.Model.Capture.Patchcode()
            {
                PatchcodeType = (DalsaTix.Core.Model.Enumerations.CapturePatchCodeType)this.PatchcodeType,
                PageIndex = this.PageIndex,
                PageId = this.PageId
            };

            return coreResult;
		}

        /// <summary>
        /// Loads the SDK object from a core model object.
        /// </summary>
        /// <param name="coreModelObject">
        /// A core capture engine patch code object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Patchcode coreModelObject)
        {
            // A null core object is rejected before any field changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The enum is cast back to Int16. This round trip keeps the value only while the
            // enum's values fit in the Int16 range.
            this.PatchcodeType = (Int16)coreModelObject.PatchcodeType;
            this.PageIndex = coreModelObject.PageIndex;
            this.PageId = coreModelObject.PageId;
        }
        #endregion
    }
}
