/*
 * Carries one capture project as a ProjectInfo description plus three raw byte arrays, serializes
 * them under a data contract, and converts to and from the core project class. The constructor and
 * the OnDeserializing callback both keep ProjectInfo non-null. ConvertToCoreModel relies on that
 * when it converts ProjectInfo without a null check. The byte arrays are passed by reference in
 * both directions, never copied.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "CaptureProjectData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjectData : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureProjectData>, IExtensibleDataObject
    {
        public CaptureProjectData()
        {
            this.ProjectInfo = new ProjectInfo();
        }

        /// <summary>
        /// Gives a deserialized instance the same default ProjectInfo as the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so without this ProjectInfo would
            // be null when the stream lacks that member. When the member is present, its value
            // replaces this default after the callback.
            this.ProjectInfo = new ProjectInfo();
        }

        [DataMember(Name = "ProjectInfo", Order = 1, IsRequired = false)]
        public ProjectInfo ProjectInfo
        {
            get;
            set;
        }
        
        [DataMember(Name = "ProjectZip", Order = 2, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="required")]
        public byte[] ProjectZip
        {
            get;
            set;
        }

        [DataMember(Name = "ProjectFile", Order = 3, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification="required")]
        public byte[] ProjectFile
        {
            get;
            set;
        }

        [DataMember(Name = "TrainingSetZip", Order = 4, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Array of bytes is acceptable here")]
        public byte[] TrainingSetZip
        {
            get;
            set;
        }

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<CaptureProjectData> Members

        public DalsaTix.Core.Model.Capture.CaptureProjectData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.CaptureProjectData captureProjectData = new DalsaTix.Core.Model.Capture.CaptureProjectData();
            // Throws NullReferenceException if ProjectInfo has been set to null after
            // construction.
            captureProjectData.ProjectInfo = this.ProjectInfo.ConvertToCoreModel();
            captureProjectData.ProjectFile = ProjectFile;
            captureProjectData.TrainingSetZip = TrainingSetZip;

            // A null ProjectZip leaves the core property at its default, whereas ProjectFile and
            // TrainingSetZip are assigned even when null.
            if (this.ProjectZip != null)
            {
                captureProjectData.ProjectZip = this.ProjectZip;
            }
            return captureProjectData;
        }

        /// <summary>
        /// ProjectZip is replaced only when the core value is non-null, but ProjectFile and
        /// TrainingSetZip are always overwritten. For example, if this instance holds all three
        /// arrays and the core object has none, ProjectZip keeps its bytes while the other two
        /// become null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureProjectData coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ProjectInfo != null)
            {
                // Fills the existing ProjectInfo in place. A null core ProjectInfo leaves it
                // unchanged.
                this.ProjectInfo.ConvertFromCoreModel(coreModelObject.ProjectInfo);
            }
            if (coreModelObject.ProjectZip != null)
            {
                this.ProjectZip = coreModelObject.ProjectZip;
            }

            ProjectFile = coreModelObject.ProjectFile;
            TrainingSetZip = coreModelObject.TrainingSetZip;
        }
        #endregion
    }

    /// <summary>
    /// Declares no members of its own. The generic arguments pair each SDK project with its core
    /// counterpart for BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "CaptureProjectDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjectDataCollection : BaseCollection<CaptureProjectData, DalsaTix.Core.Model.Capture.CaptureProjectData>
    {
    }
}
