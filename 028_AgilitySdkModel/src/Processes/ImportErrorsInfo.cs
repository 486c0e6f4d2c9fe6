/*
 * Holds one group of import errors for transfer: a numeric error type, a failure reason and a list
 * of message strings, serialized with the data contract serializer. ConvertToCoreModel and
 * ConvertFromCoreModel copy these values to and from the core ImportErrorsInfo. They cast the type
 * between short and the core ImportErrorType enum and copy the messages item by item into a new
 * list each time. ProcessImportError holds these objects inside an ImportErrorsInfoCollection.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ImportErrorsInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportErrorsInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ImportErrorsInfo>
    {
        #region Public properties

        /// <summary>
        /// Carried as a short on the wire. Both conversions cast it to or from the core enum
        /// without checking that the number names a defined member.
        /// </summary>
        [DataMember(Name = "ImportErrorType", Order = 1, IsRequired = false)]
        public short ImportErrorType { get; set; }
        [DataMember(Name = "FailedReason", Order = 2, IsRequired = false)]
        public string FailedReason { get; set; }
        [DataMember(Name = "Errors", Order = 3, IsRequired = false)]
        public StringCollection Errors { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        public ImportErrorsInfo()
        {
            // Only runs for objects built in code. The serializer creates instances without
            // calling constructors, so Errors is null when the message had no Errors element.
            Errors = new StringCollection();
        }

        #region ICoreModelConvertible<ImportErrorsInfo> Members

        public DalsaTix.Core.Model.Processes.ImportErrorsInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ImportErrorsInfo coreModelObject = new DalsaTix.Core.Model.Processes.ImportErrorsInfo();
            // The core list is always created here, so a null or empty Errors gives the core
            // object an empty list, never a null one.
            coreModelObject.Errors = new DalsaTix.Core.Model.StringCollection();
            if(Errors!=null)
            {
                foreach (string item in Errors)
                {
                    coreModelObject.Errors.Add(item);
                }
            }
            coreModelObject.ImportErrorType = (DalsaTix.Core.Model.Enumerations.ImportErrorType)ImportErrorType;
            coreModelObject.FailedReason = FailedReason;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ImportErrorsInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A new list replaces the old one, so messages held before the call are dropped rather
            // than merged.
            this.Errors = new StringCollection();
            if (coreModelObject.Errors != null)
            {
                foreach (string item in coreModelObject.Errors)
                {
                    this.Errors.Add(item);
                }
            }
            this.ImportErrorType = (short)coreModelObject.ImportErrorType;
            this.FailedReason = coreModelObject.FailedReason;
        }
        #endregion
    }
}
