using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using KCoreModel = DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// A collection of the Options to be displayed on the Activity Action panel when it is displayed
    /// </summary>
    [DataContract(Name = "ActivityActionButtonOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityActionButtonOptions : IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<KCoreModel.ActivityActionButtonOptions>
    {
        /// <summary>
        /// The empty handler keeps the event non-null for constructed instances. Deserialized
        /// instances skip field initializers, so OnPropertyChanged still has to check for null.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        ExtensionDataObject extensionDataObjectvalue;
        private Boolean showViewJob;
        private Boolean showTakeActivity;
        private Boolean showCompleteActivity;
        private Boolean showAddNote;
        private Boolean showRaisePriority;
        private Boolean showReassign;
        private Boolean showChangeDueDate;
        private Boolean showEngageSupervisor;
        private Boolean showManageDocuments;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityActionButtonOptions"/> class.
        /// </summary>
        public ActivityActionButtonOptions()
        {
            // Every option defaults to true. The chained assignment runs right to left and raises
            // one event per property. Deserialization bypasses this constructor, so members
            // missing from a payload arrive as false.
            this.ShowEngageSupervisor = this.ShowManageDocuments = this.ShowViewJob = this.ShowTakeActivity = this.ShowReassign = this.ShowRaisePriority = this.ShowCompleteActivity = this.ShowChangeDueDate = this.ShowAddNote = true;
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Specifies if the View Job option is visible.
        /// </summary>
        [DataMember(Name = "ShowViewJob", Order = 0, IsRequired = false)]
        public Boolean ShowViewJob
        {
            get
            {
                return this.showViewJob;
            }

            set
            {
                // Every setter in this class raises PropertyChanged, even when the value is
                // unchanged.
                this.showViewJob = value;
                this.OnPropertyChanged("ShowViewJob");
            }
        }

        /// <summary>
        /// Specifies if the Take Activity option is visible.
        /// </summary>
        [DataMember(Name = "ShowTakeActivity", Order = 1, IsRequired = false)]
        public Boolean ShowTakeActivity
        {
            get
            {
                return this.showTakeActivity;
            }

            set
            {
                this.showTakeActivity = value;
                this.OnPropertyChanged("ShowTakeActivity");
            }
        }

        /// <summary>
        /// Specifies if the Complete Activity option is visible.
        /// </summary>
        [DataMember(Name = "ShowCompleteActivity", Order = 2, IsRequired = false)]
        public Boolean ShowCompleteActivity
        {
            get
            {
                return this.showCompleteActivity;
            }

            set
            {
                this.showCompleteActivity = value;
                this.OnPropertyChanged("ShowCompleteActivity");
            }
        }

        /// <summary>
        /// Specifies if the Add Note option is visible.
        /// </summary>
        [DataMember(Name = "ShowAddNote", Order = 3, IsRequired = false)]
        public Boolean ShowAddNote
        {
            get
            {
                return this.showAddNote;
            }

            set
            {
                this.showAddNote = value;
                this.OnPropertyChanged("ShowAddNote");
            }
        }

        /// <summary>
        /// Specifies if the Raise Priority option is visible.
        /// </summary>
        [DataMember(Name = "ShowRaisePriority", Order = 4, IsRequired = false)]
        public Boolean ShowRaisePriority
        {
            get
            {
                return this.showRaisePriority;
            }

            set
            {
                this.showRaisePriority = value;
                this.OnPropertyChanged("ShowRaisePriority");
            }
        }

        /// <summary>
        /// Specifies if the Reassign option is visible.
        /// </summary>
        [DataMember(Name = "ShowReassign", Order = 5, IsRequired = false)]
        public Boolean ShowReassign
        {
            get
            {
                return this.showReassign;
            }

            set
            {
                this.showReassign = value;
                this.OnPropertyChanged("ShowReassign");
            }
        }

        /// <summary>
        /// Specifies if the Change Due Date option is visible.
        /// </summary>
        [DataMember(Name = "ShowChangeDueDate", Order = 6, IsRequired = false)]
        public Boolean ShowChangeDueDate
        {
            get
            {
                return this.showChangeDueDate;
            }

            set
            {
                this.showChangeDueDate = value;
                this.OnPropertyChanged("ShowChangeDueDate");
            }
        }

        /// <summary>
        /// Specifies if the Engage Supervisor option is visible.
        /// </summary>
        [DataMember(Name = "ShowEngageSupervisor", Order = 7, IsRequired = false)]
        public Boolean ShowEngageSupervisor
        {
            get
            {
                return this.showEngageSupervisor;
            }

            set
            {
                this.showEngageSupervisor = value;
                this.OnPropertyChanged("ShowEngageSupervisor");
            }
        }

        /// <summary>
        /// Specifies if the Manage Documents option is visible.
        /// </summary>
        [DataMember(Name = "ShowManageDocuments", Order = 8, IsRequired = false)]
        public Boolean ShowManageDocuments
        {
            get
            {
                return this.showManageDocuments;
            }

            set
            {
                this.showManageDocuments = value;
                this.OnPropertyChanged("ShowManageDocuments");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public KCoreModel.ActivityActionButtonOptions ConvertToCoreModel()
        {
            return new KCoreModel.ActivityActionButtonOptions()
            {
                ShowAddNote = this.ShowAddNote,
                ShowViewJob = this.ShowViewJob,
                ShowTakeActivity = this.ShowTakeActivity,
                ShowCompleteActivity = this.ShowCompleteActivity,
                ShowRaisePriority = this.ShowRaisePriority,
                ShowReassign = this.ShowReassign,
                ShowChangeDueDate = this.ShowChangeDueDate,
                ShowEngageSupervisor = this.ShowEngageSupervisor,
                ShowManageDocuments = this.ShowManageDocuments
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(KCoreModel.ActivityActionButtonOptions coreModelObject)
        {
            // A null core object is ignored rather than rejected, so the current values remain.
            // For a new instance that means all true.
            if (coreModelObject == null)
                return;
            
            // Events fire in this assignment order, which differs from the order used in
            // ConvertToCoreModel.
            this.ShowAddNote = coreModelObject.ShowAddNote;
            this.ShowTakeActivity = coreModelObject.ShowTakeActivity;
            this.ShowCompleteActivity = coreModelObject.ShowCompleteActivity;
            this.ShowRaisePriority = coreModelObject.ShowRaisePriority;
            this.ShowReassign = coreModelObject.ShowReassign;
            this.ShowChangeDueDate = coreModelObject.ShowChangeDueDate;
            this.ShowViewJob = coreModelObject.ShowViewJob;
            this.ShowEngageSupervisor = coreModelObject.ShowEngageSupervisor;
            this.ShowManageDocuments = coreModelObject.ShowManageDocuments;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy makes the null check and the invocation use the same delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
