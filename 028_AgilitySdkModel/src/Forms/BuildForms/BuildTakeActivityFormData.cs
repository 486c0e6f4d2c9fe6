namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Navigation;

    /// <summary>
    /// Provides data specific to dynamcally built sdk Take Activity forms.
    /// </summary>
    [DataContract(Name = "BuildTakeActivityFormData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class BuildTakeActivityFormData : BuildFormData, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// The list of Activities to include in the take activity form.
        /// </summary>
        private Collection<TakeActivityProcessActivityHelper> activities;

        /// <summary>
        /// The Navigation to use for the form.
        /// </summary>
        private NavigationMenuIdentity navigation;

        /// <summary>
        /// Whether to add the Save action button to the form.
        /// </summary>
        private bool addSaveButton;

        /// <summary>
        /// Gets or sets the list of Activities to include in the take activity form.
        /// </summary>
        [DataMember(Name = "Activities", Order = 1, IsRequired = false)]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public Collection<TakeActivityProcessActivityHelper> Activities
        {
            get
            {
                return this.activities;
            }

            set
            {
                this.activities = value;
                this.OnPropertyChanged("Activities");
            }
        }

        /// <summary>
        /// Gets or sets the Navigation to use for the form.
        /// </summary>
        [DataMember(Name = "Navigation", Order = 2, IsRequired = false)]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public NavigationMenuIdentity Navigation
        {
            get
            {
                return this.navigation;
            }

            set
            {
                this.navigation = value;
                this.OnPropertyChanged("Navigation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add the Save action button to the form.
        /// </summary>
        [DataMember(Name = "AddSaveButton", Order = 3, IsRequired = false)]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public bool AddSaveButton
        {
            get
            {
                return this.addSaveButton;
            }

            set
            {
                this.addSaveButton = value;
                this.OnPropertyChanged("AddSaveButton");
            }
        }

        /// <summary>
        /// Gets or sets the position to display the navigation action in the primary action bar.
        /// </summary>
        [DataMember(Name = "NavigationPosition", Order = 3, IsRequired = false)]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the text to display in the navigation menu in place of the standard menu item text.
        /// </summary>
        [DataMember(Name = "NavigationMenuText", Order = 4, IsRequired = false)]
        public string NavigationMenuText { get; set; }

        /// <summary>
        /// Convert this instance to a Core Model object.
        /// </summary>
        /// <returns>A Core Model instance</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            // The core object is created here and handed to the base conversion, so the base
            // fields land on the derived core type. The cast back throws InvalidCastException if
            // the base overload returns any other type.
            var buildTakeActivityFormData =
                new DalsaTix.Core.Model.Forms.BuildForms.BuildTakeActivityFormData();

            // Convert the base class
            buildTakeActivityFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildTakeActivityFormData)this.ConvertToCoreModel(buildTakeActivityFormData);
            // Activities is always a new collection, so the core object holds only the items
            // converted from this instance, in the same order.
            buildTakeActivityFormData.Activities = new ObservableCollection<DalsaTix.Core.Model.Forms.TakeActivityProcessActivityHelper>();
            foreach (var activity in this.Activities ?? new Collection<TakeActivityProcessActivityHelper>())
            {
                buildTakeActivityFormData.Activities.Add(activity.ConvertToCoreModel());
            }

            // Position and menu text are sent only with a navigation. When Navigation is null they
            // stay at their core defaults, even if they are set here.
            if (this.Navigation != null)
            {
                buildTakeActivityFormData.Navigation = this.Navigation.ConvertToCoreModel();
                buildTakeActivityFormData.NavigationPosition = this.NavigationPosition;
                buildTakeActivityFormData.NavigationMenuText = this.NavigationMenuText;
            }

            // Unlike the navigation values, the Save flag is copied whether or not a navigation is
            // set.
            buildTakeActivityFormData.AddSaveButton = this.AddSaveButton;
            return buildTakeActivityFormData;
        }

        /// <summary>
        /// Populate this instance from a Core Model object.
        /// </summary>
        /// <param name="coreModelObject">A Core Model instance</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            // Null is rejected before any property on this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The as-cast yields null when the argument is a different core form type.
            var buildTakeActivityFormData =
                coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildTakeActivityFormData;

            // Convert the base class
            base.ConvertFromCoreModel(coreModelObject);
            // Replacing the collection drops any earlier items. Collection<T> raises no change
            // events, so listeners get the Activities notification before the items below are
            // added.
            this.Activities = new Collection<TakeActivityProcessActivityHelper>();
            foreach (var activity in buildTakeActivityFormData.Activities)
            {
                var buildTakeActivityActivityHelper =
                    new TakeActivityProcessActivityHelper();
                buildTakeActivityActivityHelper.ConvertFromCoreModel(activity);
                this.Activities.Add(buildTakeActivityActivityHelper);
            }

            // An existing Navigation instance is reused, so references to it stay valid. One is
            // created only when missing, so Navigation is non-null after this call.
            if (this.Navigation == null)
            {
                this.Navigation = new NavigationMenuIdentity();
            }

            this.Navigation.ConvertFromCoreModel(buildTakeActivityFormData.Navigation);
            // This reads through the core base type, so the base class's member is used even if
            // the derived core type declares one with the same name.
            this.AddCompleteAndNextButton = ((DalsaTix.Core.Model.Forms.BuildForms.BuildFormData)buildTakeActivityFormData).AddCompleteAndNextButton;
            this.AddSaveButton = buildTakeActivityFormData.AddSaveButton;
            // Position and menu text are copied back unconditionally, even though
            // ConvertToCoreModel sends them only with a navigation.
            this.NavigationPosition = buildTakeActivityFormData.NavigationPosition;
            this.NavigationMenuText = buildTakeActivityFormData.NavigationMenuText;
        }
    }
}
