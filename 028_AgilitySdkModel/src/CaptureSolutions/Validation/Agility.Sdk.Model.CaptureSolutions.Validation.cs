namespace Agility.Sdk.Model.CaptureSolutions.Validation
{

    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Logging;
    using DalsaTix.Core.Model.Enumerations;

    #endregion Using directives

    /// <summary>
    /// Artefact types travel as short codes on the wire and are converted to and from the core
    /// enumeration by plain casts.
    /// </summary>
    [DataContract(Name = "CaptureSolutionValidationResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionValidationResult : IExtensibleDataObject,
                                      ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Validation.CaptureSolutionValidationResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionValidationResult"/> class.
        /// </summary>
        public CaptureSolutionValidationResult()
        {
            // A new instance reports valid until told otherwise. The data contract serializer does
            // not run this constructor, so a deserialized message that omits IsValid yields false,
            // not true.
            this.IsValid = true;
        }

        /// <summary>
        /// Gets or sets the type of the matching artefact.
        /// </summary>
        /// <value>
        /// The type of the matching artefact.
        /// </value>
        [DataMember(Name = "MatchingArtefactTypes", Order = 0, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This should be an array")]
        public short[] MatchingArtefactTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsValid", Order = 1, IsRequired = false)]
        public bool IsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Implementation of the <see cref="IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Validation.CaptureSolutionValidationResult> Members
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.CaptureSolutions.Validation.CaptureSolutionValidationResult ConvertToCoreModel()
        {
            var coreModelType = new DalsaTix.Core.Model.CaptureSolutions.Validation.CaptureSolutionValidationResult();
            coreModelType.IsValid = this.IsValid;
            // MatchingArtefactTypes is not initialized anywhere in this class; when it is not
            // assigned, conversion yields an empty type list.
            var matchingArtefactTypes = this.MatchingArtefactTypes ?? new short[0];
            coreModelType.MatchingArtefactTypes = new CaptureSolutionArtefactType[matchingArtefactTypes.Count()];
            var tempLoopValue = new List<DalsaTix.Core.Model.Enumerations.CaptureSolutionArtefactType>();
            foreach (var artefactType in matchingArtefactTypes)
            {
                // Each code is cast straight to the core enumeration, in the same order, without
                // checking that it names a defined member.
                tempLoopValue.Add((DalsaTix.Core.Model.Enumerations.CaptureSolutionArtefactType)artefactType);
            }
            coreModelType.MatchingArtefactTypes = tempLoopValue.ToArray();

            return coreModelType;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Validation.CaptureSolutionValidationResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            var tempLoopValue = new List<short>();
            // The core array is enumerated without a null check, so the core result must carry an
            // array. An empty array yields an empty short array, not null.
            foreach (var artefactType in coreModelObject.MatchingArtefactTypes)
            {
                // The value is converted back to the short codes used on the wire, and order is
                // preserved.
                tempLoopValue.Add((short)artefactType);
            }
            this.MatchingArtefactTypes = tempLoopValue.ToArray();
            // IsValid is copied as given. Nothing here derives it from whether any artefact types
            // are present.
            this.IsValid = coreModelObject.IsValid;
        }

        #endregion
    }
}
