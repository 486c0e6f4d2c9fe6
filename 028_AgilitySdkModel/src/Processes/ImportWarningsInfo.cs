/*
 * Holds one group of import warnings for transfer: a numeric warning type and a list of warning
 * strings. ConvertToCoreModel builds a core ImportWarningsInfo with a new list, fills it item by
 * item and casts the type to the core ImportWarningType enum. ConvertFromCoreModel does the
 * reverse and replaces Warnings with a new list. ProcessImportError keeps these objects in an
 * ImportWarningsInfoCollection.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ImportWarningsInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportWarningsInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ImportWarningsInfo>
    {
        #region Public properties

        /// <summary>
        /// Sent as a short. Casting to and from the enum neither checks nor rejects values that
        /// match no defined member, so a value such as 99 passes through as 99.
        /// </summary>
        [DataMember(Name = "ImportWarningType", Order = 1, IsRequired = false)]
        public short ImportWarningType { get; set; }
        [DataMember(Name = "Warnings", Order = 2, IsRequired = false)]
        public StringCollection Warnings { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        public ImportWarningsInfo()
        {
            // Skipped when the serializer builds the object, which is why ConvertToCoreModel tests
            // Warnings for null.
            Warnings = new StringCollection();
        }
        #region ICoreModelConvertible<ImportWarningsInfo> Members

        public DalsaTix.Core.Model.Processes.ImportWarningsInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ImportWarningsInfo coreModelObject = new DalsaTix.Core.Model.Processes.ImportWarningsInfo();
            // Created before the loop so the core object gets an empty list when Warnings is null
            // or empty.
            coreModelObject.Warnings = new DalsaTix.Core.Model.StringCollection();
            if(Warnings!=null)
            {
                foreach (string item in Warnings)
                {
                    coreModelObject.Warnings.Add(item);
                }
            }
            coreModelObject.ImportWarningType = (DalsaTix.Core.Model.Enumerations.ImportWarningType)ImportWarningType;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ImportWarningsInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Replaces rather than appends, so calling this twice leaves only the second set of
            // warnings.
            this.Warnings = new StringCollection();
            if (coreModelObject.Warnings != null)
            {
                foreach (string item in coreModelObject.Warnings)
                {
                    this.Warnings.Add(item);
                }
            }
            this.ImportWarningType = (short)coreModelObject.ImportWarningType;
        }
        #endregion
    }
}
