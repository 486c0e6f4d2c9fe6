/*
 * Extends ImportSource with an optional import connection identity and carries it through the core
 * model conversion. Each conversion runs the ImportSource version first and then handles the extra
 * identity, so the base fields and the identity travel together.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Import
{
    using Agility.Common.Validation;

    using Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class represents the ImportSourceLog
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportSourceLog : ImportSource, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSource>
    {
        public ImportSourceLog() 
        { 
        }

        [DataMember(Name = "ImportConnectionIdentity", Order = 0, IsRequired = false)]
        public ImportConnectionIdentity ImportConnectionIdentity { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSource> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public new DalsaTix.Core.Model.Capture.Import.ImportSource ConvertToCoreModel()
        {
            // The base class builds the core ImportSource, and this method adds only the
            // connection identity on top of it. Because the interface is listed again on this
            // class, interface calls on an ImportSourceLog reach these new methods. Calls made
            // through an ImportSource-typed variable still reach the hidden base methods.
            DalsaTix.Core.Model.Capture.Import.ImportSource importSource = base.ConvertToCoreModel();

            if (this.ImportConnectionIdentity != null)
                importSource.ImportConnectionIdentity = this.ImportConnectionIdentity.ConvertToCoreModel();

            return importSource;
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSource coreModelObject)
        {
            // The argument is checked before the base class loads anything.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Base fields are loaded first. The identity below is rebuilt only when the core
            // object has one, so a null core identity keeps the current value.
            base.ConvertFromCoreModel(coreModelObject);

            if (coreModelObject.ImportConnectionIdentity != null)
            {
                this.ImportConnectionIdentity = new ImportConnectionIdentity();
                this.ImportConnectionIdentity.ConvertFromCoreModel(coreModelObject.ImportConnectionIdentity);
            }
        }
        #endregion
    }
}
