namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Controls;
    using Agility.Sdk.Model.WorkQueueDefinitions;

    /// <summary>
    /// Provides data specific to dynamcally built sdk work queue forms.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Entity", Justification = "This is OK")]
    [DataContract(Name = "BuildWorkQueueFormData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class BuildWorkQueueFormData : BuildFormData
    {
        /// <summary>
        /// The list of columns to use in work queue form.
        /// </summary>
        private WorkQueueColumnIdentityCollection workQueueColumns;

        /// <summary>
        /// The work type in the Work Queue form.
        /// </summary>
        private WorkQueueDefinitionIdentity workType;

        /// <summary>
        /// Gets or sets the list of columns to use in work queue form.
        /// </summary>
        [DataMember(Name = "WorkQueueColumns", Order = 1, IsRequired = false)]
        public WorkQueueColumnIdentityCollection WorkQueueColumns
        {
            get
            {
                return this.workQueueColumns;
            }

            set
            {
                this.workQueueColumns = value;
                this.OnPropertyChanged("WorkQueueColumns");
            }
        }

        /// <summary>
        /// Gets or sets the work type in the Work Queue form.
        /// </summary>
        [DataMember(Name = "WorkType", Order = 2, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkType
        {
            get
            {
                return this.workType;
            }

            set
            {
                this.workType = value;
                this.OnPropertyChanged("WorkType");
            }
        }

        /// <summary>
        /// Convert this instance to a Core Model object.
        /// </summary>
        /// <returns>A Core Model instance</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            // Base fields are converted first onto this new core object, then the work queue
            // fields are added to it.
            var buildWorkQueueFormData =
                new DalsaTix.Core.Model.Forms.BuildForms.BuildWorkQueueFormData();

            // Convert the base class
            buildWorkQueueFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildWorkQueueFormData)this.ConvertToCoreModel(buildWorkQueueFormData);
            // Columns are appended to whatever the base conversion left on the core object. The
            // core collection is created only if it is still null.
            if (this.WorkQueueColumns != null)
            {
                var columns = this.WorkQueueColumns.ConvertToCoreModel();
                // Unlike the node collections, this runs even for an empty list, so a non-null
                // empty WorkQueueColumns yields a non-null empty core list.
                if (buildWorkQueueFormData.WorkQueueColumns == null)
                {
                    buildWorkQueueFormData.WorkQueueColumns = new DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentityCollection();
                }

                foreach (var column in columns)
                {
                    buildWorkQueueFormData.WorkQueueColumns.Add(column);
                }
            }

            // A null WorkType leaves the core WorkType unset.
            if (this.WorkType != null)
            {
                buildWorkQueueFormData.WorkType = this.WorkType.ConvertToCoreModel();
            }

            return buildWorkQueueFormData;
        }

        /// <summary>
        /// Populate this instance from a Core Model object.
        /// </summary>
        /// <param name="coreModelObject">A Core Model instance</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This is null when the argument is a different core form type.
            var buildWorkQueueFormData =
                coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildWorkQueueFormData;

            // Convert the base class
            base.ConvertFromCoreModel(coreModelObject);
            // Existing instances are reused so references to them stay valid. Each is created only
            // when missing, so both properties are non-null afterwards.
            if (this.WorkQueueColumns == null)
            {
                this.WorkQueueColumns = new WorkQueueColumnIdentityCollection();
            }

            // Columns are converted into the existing collection rather than replacing it.
            this.WorkQueueColumns.ConvertFromCoreModel(buildWorkQueueFormData.WorkQueueColumns);
            if (this.WorkType == null)
            {
                this.WorkType = new WorkQueueDefinitionIdentity();
            }

            this.WorkType.ConvertFromCoreModel(buildWorkQueueFormData.WorkType);
        }
    }
}
