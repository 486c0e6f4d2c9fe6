using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using coresResources = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Class for defining activity resources used in business processes.
    /// Resources are associated with activities
    /// </summary>
    [DataContractAttribute(Name = "ActivityResources", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityResources : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<coresResources.ActivityResources>
    {
        /// <summary>
        /// Only RequiredResources and AdvanceWorkflowRules start non-null. UsableResources and
        /// SameAsResource stay null until assigned. DataContractSerializer does not run this
        /// constructor, so a deserialized instance holds only what the message carried.
        /// </summary>
        public ActivityResources()
        {
            this.RequiredResources = new ResourceIdentityCollection();
            this.AdvanceWorkflowRules = new AdvanceWorkflowRules();
        }
        /// <summary>
        /// Event for property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// List of usable resources associated with activity. These are used by the Advance resource assignment module to determine who is assigned to an activity
        /// </summary>
        [DataMemberAttribute(Name = "UsableResources", Order = 1, IsRequired = false)]
        public ActivityResourceCollection UsableResources
        {
            get; set;
        }

        /// <summary>
        /// Determines that dynamic resources from a script overwrite the ones defined in the activity. By default, dynamic resource do not overwrite static resources
        /// </summary>
        [DataMemberAttribute(Name = "DynamicResourcesOverwriteStatic", Order = 2, IsRequired = false)]
        public bool DynamicResourcesOverwriteStatic
        {
            get; set;
        }

        /// <summary>
        /// Only this property and AdvanceWorkflowRules raise PropertyChanged. The auto-properties
        /// change silently.
        /// </summary>
        ResourceIdentityCollection requiredResources;
        /// <summary>
        /// List of required resources. When a dynamic resource script is provided and the overwrite flag is true, the required resources are used to associate users if they are not defined in the resution of the script
        /// </summary>
        [DataMemberAttribute(Name = "RequiredResources", Order = 3, IsRequired = false)]
        public ResourceIdentityCollection RequiredResources
        {
            get { return requiredResources; }
            set { requiredResources = value; OnPropertyChanged("RequiredResources"); }
        }

        /// <summary>
        /// Resource that is used as a sample for resource assignment. For example a user may specify that Resource.HR should receive the same resources as John Doe. John Doe in this case might become our
        /// SameAsResource
        /// </summary>
        [DataMemberAttribute(Name = "SameAsResource", Order = 4, IsRequired = false)]
        public SameAsResource SameAsResource
        {
            get; set;
        }

        /// <summary>
        /// Notes for resource assignment
        /// </summary>
        [DataMemberAttribute(Name = "ResourceNotes", Order = 5, IsRequired = false)]
        public string ResourceNotes
        {
            get; set;
        }

        AdvanceWorkflowRules advanceWorkflowRules;
        /// <summary>
        /// Advance workflow rules for activity resource assignment
        /// </summary>
        [DataMemberAttribute(Name = "AdvanceWorkflowRules", Order = 6, IsRequired = false)]
        public AdvanceWorkflowRules AdvanceWorkflowRules
        {
            get { return advanceWorkflowRules; }
            set { advanceWorkflowRules = value; OnPropertyChanged("AdvanceWorkflowRules"); }
        }

        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        /// <summary>
        /// Builds a new core object. Null or empty collections are skipped, as are a null
        /// SameAsResource or AdvanceWorkflowRules, so the core object keeps whatever its own
        /// constructor set for them.
        /// </summary>
        public coresResources.ActivityResources ConvertToCoreModel()
        {
            coresResources.ActivityResources activityResources = new coresResources.ActivityResources();
            if (this.UsableResources != null && this.UsableResources.Count > 0)
            {
                // The collection's core conversion is cast to a sequence of core items. Each item
                // is added to the core object's collection rather than replacing that collection.
                foreach (coresResources.ActivityResource ur in (IEnumerable<coresResources.ActivityResource>)this.UsableResources.ConvertToCoreModel())
                {
                    activityResources.UsableResources.Add(ur);
                }
            }
            activityResources.DynamicResourcesOverwriteStatic = DynamicResourcesOverwriteStatic;
            if (this.RequiredResources != null && this.RequiredResources.Count > 0)
            {
                foreach (coresResources.ResourceIdentity rr in (IEnumerable<coresResources.ResourceIdentity>)this.RequiredResources.ConvertToCoreModel())
                {
                    activityResources.RequiredResources.Add(rr);
                }
            }
            if (SameAsResource != null)
                activityResources.SameAsResource = this.SameAsResource.ConvertToCoreModel();
            activityResources.ResourceNotes = ResourceNotes;
            if (AdvanceWorkflowRules != null)
                activityResources.AdvanceWorkflowRules = AdvanceWorkflowRules.ConvertToCoreModel();

            return activityResources;
        }

        /// <summary>
        /// Merges into this instance instead of rebuilding it. A null member on the core object
        /// leaves the current value here untouched, and existing child objects are filled in place.
        /// Throws for a null argument.
        /// </summary>
        public void ConvertFromCoreModel(coresResources.ActivityResources coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DynamicResourcesOverwriteStatic = coreModelObject.DynamicResourcesOverwriteStatic;
            ResourceNotes = coreModelObject.ResourceNotes;
            if (coreModelObject.RequiredResources != null)
            {
                // A new collection is created only when none exists. PropertyChanged for
                // RequiredResources therefore fires only in that case, not when an existing
                // collection is refilled.
                if (RequiredResources == null)
                    RequiredResources = new ResourceIdentityCollection();

                RequiredResources.ConvertFromCoreModel(coreModelObject.RequiredResources);
            }
            if (coreModelObject.SameAsResource != null)
            {
                if (SameAsResource == null)

                    SameAsResource = new SameAsResource();

                SameAsResource.ConvertFromCoreModel(coreModelObject.SameAsResource);
            }
            if (coreModelObject.UsableResources != null)
            {
                if (UsableResources == null)
                    UsableResources = new ActivityResourceCollection();

                UsableResources.ConvertFromCoreModel(coreModelObject.UsableResources);
            }
            if (coreModelObject.AdvanceWorkflowRules != null)
            {
                if (AdvanceWorkflowRules == null)
                    AdvanceWorkflowRules = new AdvanceWorkflowRules();

                AdvanceWorkflowRules.ConvertFromCoreModel(coreModelObject.AdvanceWorkflowRules);
            }
        }

        /// <summary>
        /// The handler is copied to a local so that an unsubscribe between the null check and the
        /// call cannot cause a NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
