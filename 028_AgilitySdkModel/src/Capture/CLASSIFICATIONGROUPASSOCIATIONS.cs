using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

using CoreModel = DalsaTix.Core.Model;
using CoreModelObject = DalsaTix.Core.Model.Capture.ClassificationGroupAssociations;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Contains classification group associated with either processes or skin templates
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ClassificationGroupAssociations")]
    public class ClassificationGroupAssociations : ICoreModelConvertible<CoreModelObject>
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClassificationGroupAssociations()
        {
            // Both collections start empty so ConvertFromCoreModel can fill them in place; a core
            // model with null lists leaves them empty rather than null.
            this.AssociatedProcesses = new ProcessIdentityCollection();
            this.AssociatedSkinTemplates = new ProcessIdentityCollection();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Optional on the wire, so a payload without this member leaves the empty collection from
        /// the constructor.
        /// </summary>
        [DataMember(Name = "AssociatedProcesses", Order = 0, IsRequired = false)]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Skin templates are also held as process identities, in the same collection type as the
        /// processes.
        /// </summary>
        [DataMember(Name = "AssociatedSkinTemplates", Order = 1, IsRequired = false)]
        public ProcessIdentityCollection AssociatedSkinTemplates { get; set; }
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the current SDK instance of ClassificationGroupAssociations to its Core Model equivalent.
        /// </summary>
        /// <returns>Core Model instance of ClassificationGroupAssociations</returns>
        public CoreModelObject ConvertToCoreModel()
        {
            // It is not required to convert these properties
            return null;
        }

        /// <summary>
        /// Converts the given Core Model ClassificationGroupAssociations to its SDK equivalent.
        /// </summary>
        /// <param name="coreModelObject">Core Model ClassificationGroupAssociations instance</param>
        public void ConvertFromCoreModel(CoreModelObject coreModelObject)
        {
            // Throws when the core model is null, before either collection is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core list is skipped, so the SDK collection stays as it was instead of being
            // cleared or set to null.
            if (coreModelObject.AssociatedProcesses != null)
            {
                this.AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }
            // Same null guard as for processes; each list is converted independently.
            if (coreModelObject.AssociatedSkinTemplates != null)
            {
                this.AssociatedSkinTemplates.ConvertFromCoreModel(coreModelObject.AssociatedSkinTemplates);
            }
        }

        #endregion
    }
}
