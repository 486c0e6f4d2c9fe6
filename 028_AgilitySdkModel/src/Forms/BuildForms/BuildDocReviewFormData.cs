/*
 * Carries a document-review build form's capture activities and navigation menu settings on top of
 * the shared build settings, and converts them to and from the core BuildDocReviewFormData. The
 * constructor creates an empty capture activity collection, which ConvertFromCoreModel fills in
 * place. Navigation starts null and is created when a core navigation arrives. Position and menu
 * text go to the core object only alongside a navigation identity, but they are always read back
 * from it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Model = Agility.Sdk.Model.Forms.BuildForms;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.Forms.BuildForms
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Build docReview Helper class.
    /// </summary>
    [DataContract(Name = "BuildDocReviewFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildDocReviewFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {

        #region Constructors
        /// <summary>
        /// To initialize instance without parameters
        /// </summary>
        public BuildDocReviewFormData()
        {
            // ConvertFromCoreModel calls ConvertFromCoreModel on this collection without creating
            // one, so it depends on this initial instance, or on a non-null one assigned later.
            this.CaptureActivities = new CaptureActivityNodeHelperCollection();
        }
        #endregion
        #region private Variable
        private CaptureActivityNodeHelperCollection captureActivities;
        #endregion

        /// <summary>
        /// Starts null. ConvertToCoreModel skips all navigation data while it stays null.
        /// </summary>
        private Navigation.NavigationMenuIdentity navigation;


        #region Public Properties
        /// <summary>
        /// Get or sets the capture activities.
        /// </summary>
        [DataMember(Name = "CaptureActivities", Order = 1, IsRequired = false)]
        public CaptureActivityNodeHelperCollection CaptureActivities
        {
            get
            {
                return this.captureActivities;
            }
            set
            {
                this.captureActivities = value;
                this.OnPropertyChanged("CaptureActivities");
            }
        }
        
        /// <summary>
        /// Get or sets the navigation menu item.
        /// </summary>
        [DataMember(Name = "Navigation", Order = 2, IsRequired = false)]
        public Navigation.NavigationMenuIdentity Navigation
        {
            get
            {
                return navigation;
            }
            set
            {
                navigation = value;
                OnPropertyChanged("Navigation");
            }
        }

        /// <summary>
        /// Get or sets the Navigation Menu position.
        /// </summary>
        [DataMember(Name = "NavigationPosition", Order = 3, IsRequired = false)]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Get or sets the Navigation Menu text.
        /// </summary>
        [DataMember(Name = "NavigationMenuText", Order = 4, IsRequired = false)]
        public string NavigationMenuText { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Convert to core model object.
        /// </summary>
        /// <returns>core model build docreviewformdata</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.BuildForms.BuildDocReviewFormData docReviewFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildDocReviewFormData();
            // The base overload fills the shared settings into the given instance and returns it
            // unchanged, so the cast to the doc-review type holds.
            docReviewFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildDocReviewFormData)this.ConvertToCoreModel((DalsaTix.Core.Model.Forms.BuildForms.BuildFormData)docReviewFormData);
            if (CaptureActivities != null)
            {
                foreach (var captureNodeHelper in this.CaptureActivities.ConvertToCoreModel())
                {
                    // The core collection is created lazily on the first converted node. An empty
                    // SDK collection therefore adds nothing, while two nodes create it once and
                    // add both.
                    if (docReviewFormData.CaptureActivities == null)
                    {
                        docReviewFormData.CaptureActivities = new DalsaTix.Core.Model.Forms.BuildForms.CaptureActivityNodeHelperCollection();
                    }
                    docReviewFormData.CaptureActivities.Add(captureNodeHelper);

                }
            }

            // Position and menu text are copied only inside this block. For example, with
            // Navigation null and NavigationPosition 3, the core object keeps the position it was
            // constructed with.
            if (this.Navigation != null)
            {
                docReviewFormData.Navigation = this.Navigation.ConvertToCoreModel();
                docReviewFormData.NavigationPosition = this.NavigationPosition;
                docReviewFormData.NavigationMenuText = this.NavigationMenuText;

            }


            return docReviewFormData;
        }

        /// <summary>
        /// to convert from core model.
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast result is read directly below, so callers pass a core doc-review object
            // here.
            DalsaTix.Core.Model.Forms.BuildForms.BuildDocReviewFormData coreModel = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildDocReviewFormData;
            // The shared settings are copied before the form-specific members.
            base.ConvertFromCoreModel(coreModelObject);
            CaptureActivities.ConvertFromCoreModel(coreModel.CaptureActivities);

            // A core navigation refreshes the existing identity in place, creating it first if
            // missing. A null core navigation leaves the current identity as it is.
            if (coreModel.Navigation != null)
            {
                if (this.Navigation == null)
                {
                    this.Navigation = new Navigation.NavigationMenuIdentity();
                }
                this.Navigation.ConvertFromCoreModel(coreModel.Navigation);
            }
            // Copied even when the core navigation is null.
            this.NavigationPosition = coreModel.NavigationPosition;
            this.NavigationMenuText = coreModel.NavigationMenuText;
        }
        #endregion

    }//End Class
}//End Namespace
