using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    ///   Represents the information needed to return an error generated when a
    ///   process is precompiled.
    /// </summary>
    [DataContract (Name = "PrecompileProcessError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PrecompileResults : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.PrecompileResults>
    {
        #region Constructors
        /// <summary>
        /// Instantiates an instance of the Precomplie Results object.
        /// </summary>
        public PrecompileResults ()
        {}
        #endregion

        #region Public Properties
        /// <summary>
        ///   Indicates whether the precompilation of the Process was successful.
        /// </summary>
        [DataMember ()]
        // Necessary to provide default indication that the precompile failed when an exception occurs.
        public Boolean Succeeded { get; set; }

        /// <summary>
        ///   Gets the error details obtained when attempting to Compile a process.
        /// </summary>
        [DataMember ()]
        public CompilationErrorCollection CompilerErrors { get; set; }

        /// <summary>
        ///   Represents the structure of data added by future versions of the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region ICoreModelConvertible<T> Members
        /// <summary>
        ///   Converts the Sdk Object to a core model object.
        /// </summary>
        /// <returns>
        ///   <see cref="PrecompileResults" />
        /// </returns>
        public DalsaTix.Core.Model.Processes.PrecompileResults ConvertToCoreModel ()
        {
            // The core object is created before the null check so a missing error collection still
            // yields a result carrying only the success flag.
            var coreModel = new DalsaTix.Core.Model.Processes.PrecompileResults ();

            coreModel.Succeeded = Succeeded;
            if (CompilerErrors != null)
            {
                // Errors are copied into the collection the core object already holds rather than
                // assigned, so that collection is expected to exist after construction.
                CompilerErrors.ConvertCollectionToCoreModel (coreModel.CompilerErrors);
            }
            return (coreModel);
        }

        /// <summary>
        ///   Converts the core model object to the Sdk object.
        /// </summary>
        /// <param name="coreModelObject">
        ///   <see cref="PrecompileResults" />
        /// </param>
        /// <exception cref="WebFaultException&lt;ExceptionDetails&gt;">
        ///   with error code
        ///   <see cref="DalsaTixErrorCodes.NullArgumentForField" />. Raised if
        ///   the foundation object is null.
        /// </exception>
        public void ConvertFromCoreModel (DalsaTix.Core.Model.Processes.PrecompileResults coreModelObject)
        {
            // A null argument is rejected here before any property is read, so nothing on this
            // object changes on failure.
            ArgumentValidator.ValidateForNotNull ("coreModelObject", coreModelObject);

            Succeeded = coreModelObject.Succeeded;
            // When the core object has no errors, CompilerErrors keeps whatever value this object
            // already had instead of being cleared.
            if (coreModelObject.CompilerErrors != null)
            {
                CompilerErrors = new CompilationErrorCollection ();
                CompilerErrors.ConvertFromCoreModel (coreModelObject.CompilerErrors);
            }
        }

        #endregion
    }
}
