/*
 * Carries the options for exporting process documents: which processes to export, three flags for
 * resources, group members and categories, three numeric choices for format and data, and a target
 * path. ConvertToCoreModel copies them into a new core ProcessDocumentExportOptions and casts each
 * short to its core enum. ConvertFromCoreModel copies them back and casts the enums to short. In
 * both directions the process list is written into the receiving side's existing collection rather
 * than replaced.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessDocumentExportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDocumentExportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessDocumentExportOptions>
    {
        #region Public properties

        [DataMember(Name = "ProcessesToExport", Order = 1, IsRequired = false)]
        public ProcessIdentityCollection ProcessesToExport { get; set; }
        [DataMember(Name = "ExportResources", Order = 2, IsRequired = false)]
        public bool ExportResources { get; set; }
        [DataMember(Name = "ExportGroupResourceMembers", Order = 3, IsRequired = false)]
        public bool ExportGroupResourceMembers { get; set; }
        [DataMember(Name = "ExportCategories", Order = 4, IsRequired = false)]
        public bool ExportCategories { get; set; }
        /// <summary>
        /// Format, MapData and AssociateData travel as shorts and are cast to MapDocumentFormat,
        /// ParentMapDocument and AssociatedMapDocument. The casts accept any number, so a Format of
        /// 5 becomes enum value 5 whether or not a member has it.
        /// </summary>
        [DataMember(Name = "Format", Order = 5, IsRequired = false)]
        public short Format { get; set; }
        [DataMember(Name = "MapData", Order = 6, IsRequired = false)]
        public short MapData { get; set; }
        [DataMember(Name = "AssociateData", Order = 7, IsRequired = false)]
        public short AssociateData { get; set; }
        [DataMember(Name = "Path", Order = 8, IsRequired = false)]
        public string Path { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds unknown elements from the incoming message so they are written back when this
        /// object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Gives objects built in code an empty list, which ConvertFromCoreModel needs because it
        /// uses ProcessesToExport without a null check.
        /// </summary>
        public ProcessDocumentExportOptions()
        {
            ProcessesToExport = new ProcessIdentityCollection();
        }

        #region ICoreModelConvertible<ProcessDocumentExportOptions> Members

        public DalsaTix.Core.Model.Processes.ProcessDocumentExportOptions ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ProcessDocumentExportOptions coreModelObject = new DalsaTix.Core.Model.Processes.ProcessDocumentExportOptions();
            // Writes into the core object's own collection. ProcessesToExport is null after
            // deserialization without the element, and then nothing is written.
            if (ProcessesToExport != null)
                ProcessesToExport.ConvertCollectionToCoreModel(coreModelObject.ProcessesToExport);
            coreModelObject.ExportResources = ExportResources;
            coreModelObject.ExportGroupResourceMembers = ExportGroupResourceMembers;
            coreModelObject.ExportCategories = ExportCategories;
            coreModelObject.Format = (MapDocumentFormat)Format;
            coreModelObject.MapData = (ParentMapDocument)MapData;
            coreModelObject.AssociateData = (AssociatedMapDocument)AssociateData;
            // Path is copied as is, including null, with no checks.
            coreModelObject.Path = Path;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessDocumentExportOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            ProcessesToExport.ConvertFromCoreModel(coreModelObject.ProcessesToExport);
            ExportResources = coreModelObject.ExportResources;
            ExportGroupResourceMembers = coreModelObject.ExportGroupResourceMembers;
            ExportCategories = coreModelObject.ExportCategories;
            // Casting back to short keeps the same number, so converting to the core model and
            // back preserves Format, MapData and AssociateData as long as each enum value fits in
            // a short.
            Format = (short)coreModelObject.Format;
            MapData = (short)coreModelObject.MapData;
            AssociateData = (short)coreModelObject.AssociateData;
            this.Path = coreModelObject.Path;
        }
        #endregion
    }
}
