using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


using CoreEnums = DalsaTix.Core.Model.Enumerations;
using CoreModel = DalsaTix.Core.Model.Activities;
using SdkModel = Agility.Sdk.Model;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents a collection of activities.
    /// </summary>
    [DataContract(Name = "ActivityList", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityList : IExtensibleDataObject,
                                       ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivities>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ActivityList class.
        /// </summary>
        public ActivityList()
        {            
            // The collections and Workload are created up front because ConvertFromCoreModel fills
            // these existing instances rather than assigning new ones.
            this.Activities = new JobActivitySummaryCollection();
            
            this.Jobs = new Jobs.JobIdentityCollection();

            this.Workload = new TimePeriod();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a count of the activities contained in the query.
        /// </summary>
        [DataMember(Name = "Activities", IsRequired = false, Order = 1)]
        public JobActivitySummaryCollection Activities { get; set; }

        /// <summary>
        /// Gets an overview of all the jobs that are represented by this activity.
        /// </summary>
        [DataMember(Name = "Jobs", IsRequired = false, Order = 2)]
        public Jobs.JobIdentityCollection Jobs { get; set; }

        /// <summary>
        /// Gets the total expected duration of work for all of the fetched activities.
        /// </summary>
        [DataMember(Name = "Workload", IsRequired = false, Order = 3)]
        public TimePeriod Workload { get; set; }

        /// <summary>
        /// Set by ConvertFromCoreModel from the number of converted activities, not supplied by the
        /// core model.
        /// </summary>
        [DataMember(Name = "ActivityCount", IsRequired = false, Order = 4)]
        public int ActivityCount { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityList> Members


        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Activities.JobActivities ConvertToCoreModel()
        {
            // This is intentional. Currently the only place that this object is created is in the live
            // activity service and the sdk model shouldn't exist on the server side. If that changes
            // then we will likely need to implement this method.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivities coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each part is optional on the core side. A null part leaves the empty default from
            // the constructor in place, so clients never see null here after a conversion.
            if (coreModelObject.Workload != null)
            {
                this.Workload.ConvertFromCoreModel(coreModelObject.Workload);
            }

            if (coreModelObject.JobActivitySummaryCollection != null)
            {
                this.Activities.ConvertFromCoreModel(coreModelObject.JobActivitySummaryCollection);
            }

            if (coreModelObject.JobIdentityCollection != null)
            {
                this.Jobs.ConvertFromCoreModel(coreModelObject.JobIdentityCollection);
            }

            // Counted after the conversion, so it matches the activities actually held, and is 0
            // when the core model had none.
            ActivityCount = this.Activities.Count;
        }

        #endregion
    }
}
