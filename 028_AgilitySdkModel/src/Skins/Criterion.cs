/*
 * CriterionSkin is the serializable form of a core skin criterion, and its two conversion methods
 * map it to and from that core type. Both directions copy the same three scalar fields and hand
 * the nested values object to the Values type's own conversion methods, but only when the source
 * side has one. CriterionCollection pairs CriterionSkin with the core criterion type through
 * BaseCollection and adds no members of its own.
 */
namespace Agility.Sdk.Model.Skins
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class representing data contract for Skins Criterion object
    /// </summary>
    [DataContract(Name = "CriterionSkin", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CriterionSkin : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.criterion>
    {
        /// <summary>
        /// Serialized first, under the element name "varId", and copied to the core field spelled
        /// "varid".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "var", Justification = "var is a valid for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "criterion is a proper name for us.")]
        [DataMember(Name = "varId", Order = 1, IsRequired = false)]
        public string varId { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "var", Justification = "var is a valid for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "criterion is a proper name for us.")]
        [DataMember(Name = "varType", Order = 2, IsRequired = false)]
        public short varType { get; set; }

        /// <summary>
        /// Copied through unchanged in both directions, with no check on which operators are
        /// accepted.
        /// </summary>
        [DataMember(Name = "CompareOperator", Order = 3, IsRequired = false)]
        public string CompareOperator { get; set; }

        /// <summary>
        /// Optional and serialized last. When it is null on the source side of a conversion, the
        /// nested conversion is skipped.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "values", Justification = "var is a valid for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "criterion is a proper name for us.")]
        [DataMember(Name = "values", Order = 4, IsRequired = false)]
        public Values values { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionDataObject for Criterion
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this model type into the core model equivalent.
        /// </summary>
        /// <returns>The core model equivalent of this type.</returns>
        public DalsaTix.Core.Model.Skins.criterion ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Skins.criterion();
            // The core field's casing differs ("varid"), so renaming either side means editing
            // this line and the matching one in ConvertFromCoreModel.
            coreModel.varid = this.varId;
            coreModel.varType = this.varType;
            coreModel.CompareOperator = this.CompareOperator;

            // Without this guard a criterion with no values would throw a NullReferenceException
            // here. Skipping it leaves the core values at whatever the core constructor sets.
            if (this.values != null)
            {
                coreModel.values = this.values.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// Converts the core module type into this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model instance to convert this instance from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.criterion coreModelObject)
        {
            // The null check runs before any field is assigned.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.varId = coreModelObject.varid;
            this.varType = coreModelObject.varType;
            this.CompareOperator = coreModelObject.CompareOperator;

            // If the core object has no values, this.values keeps its previous contents rather
            // than being set to null.
            if (coreModelObject.values != null)
            {
                // An existing Values instance is reused and filled in place. A new one is created
                // only when none exists.
                if (this.values == null)
                {
                    this.values = new Values();
                }

                this.values.ConvertFromCoreModel(coreModelObject.values);
            }
        }
    }

    /// <summary>
    /// Class representing list of criterion
    /// </summary>
    [CollectionDataContract(Name = "SkinsCriterionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CriterionCollection : BaseCollection<CriterionSkin, DalsaTix.Core.Model.Skins.criterion>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Agility.Sdk.Model.Skins.CriterionCollection"/> class.
        /// </summary>
        public CriterionCollection()
        {
        }
    }
}
