namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents <see cref="BuildStandardFormData"/>
    /// </summary>
    [DataContract(Name = "BuildStandardFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildStandardFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData>
    {
        /// <summary>
        /// The form layout.
        /// </summary>
        private short formLayout;

        /// <summary>
        /// The actual width.
        /// </summary>
        private double actualWidth;

        /// <summary>
        /// The percentage width.
        /// </summary>
        private double percentageWidth;

        /// <summary>
        /// The primary form.
        /// </summary>
        private short primaryForm;

        /// <summary>
        /// The use horizontal navigation.
        /// </summary>
        private bool? useHorizontalNavigation;

        /// <summary>
        /// The horizontal navigation.
        /// </summary>
        private Agility.Sdk.Model.Navigation.NavigationMenuIdentity horizontalNavigation;

        /// <summary>
        /// The use vertical navigation.
        /// </summary>
        private bool? useVerticalNavigation;

        /// <summary>
        /// The vertical navigation.
        /// </summary>
        private Agility.Sdk.Model.Navigation.NavigationMenuIdentity verticalNavigation;

        /// <summary>
        /// The use header.
        /// </summary>
        private bool? useHeader;

        /// <summary>
        /// The header form identity.
        /// </summary>
        private FormIdentity headerForm;

        /// <summary>
        /// The use template layout.
        /// </summary>
        private bool useTemplateLayout;

        /// <summary>
        /// The layout type.
        /// </summary>
        private short layoutType;

        /// <summary>
        /// The number of rows.
        /// </summary>
        private short numberOfRows;

        /// <summary>
        /// The number of columns.
        /// </summary>
        private short numberOfColumns;

        /// <summary>
        /// The design height.
        /// </summary>
        private double designHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildStandardFormData" /> class.
        /// </summary>
        public BuildStandardFormData()
        {
        }

        /// <summary>
        /// Gets or sets the FormLayout.
        /// Values : Standard = 1, AdvancedForm = 2
        /// </summary>
        /// <value>
        /// The form layout.
        /// </value>
        [DataMember(Name = "FormLayout", Order = 0, IsRequired = false)]
        public short FormLayout
        {
            get
            {
                return this.formLayout;
            }

            set
            {
                this.formLayout = value;
                // Raised on every set, even when the value is unchanged.
                this.OnPropertyChanged("FormLayout");
            }
        }

        /// <summary>
        /// Gets or sets the actual width.
        /// </summary>
        /// <value>
        /// The actual width.
        /// </value>
        [DataMember(Name = "ActualWidth", Order = 1, IsRequired = false)]
        public double ActualWidth
        {
            get
            {
                return this.actualWidth;
            }

            set
            {
                this.actualWidth = value;
                this.OnPropertyChanged("ActualWidth");
            }
        }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        /// <value>
        /// The percentage width.
        /// </value>
        [DataMember(Name = "PercentageWidth", Order = 2, IsRequired = false)]
        public double PercentageWidth
        {
            get
            {
                return this.percentageWidth;
            }

            set
            {
                this.percentageWidth = value;
                this.OnPropertyChanged("PercentageWidth");
            }
        }

        /// <summary>
        /// Gets or sets the design height.
        /// </summary>
        /// <value>
        /// The design height.
        /// </value>
        [DataMember(Name = "DesignHeight", Order = 3, IsRequired = false)]
        public double DesignHeight
        {
            get
            {
                return this.designHeight;
            }

            set
            {
                this.designHeight = value;
                this.OnPropertyChanged("DesignHeight");
            }
        }

        /// <summary>
        /// Gets or sets the primary form.
        /// Values : Desktop = 1, Mfp = 2
        /// </summary>
        /// <value>
        /// The primary form.
        /// </value>
        [DataMember(Name = "PrimaryForm", Order = 4, IsRequired = false)]
        public short PrimaryForm
        {
            get
            {
                return this.primaryForm;
            }

            set
            {
                this.primaryForm = value;
                this.OnPropertyChanged("PrimaryForm");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [UseHorizontalNavigation].
        /// Values : True or False
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use horizontal navigation]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseHorizontalNavigation", Order = 5, IsRequired = false)]
        public bool? UseHorizontalNavigation
        {
            get
            {
                return this.useHorizontalNavigation;
            }
            set
            {
                // Clears the navigation only when the flag was true and the new value differs.
                // Going from true to false or null drops HorizontalNavigation. Going from true to
                // true keeps it. Going from null or false to true leaves any navigation already
                // set untouched.
                if (this.useHorizontalNavigation.HasValue && this.useHorizontalNavigation.Value)
                {
                    if (!(useHorizontalNavigation == value))
                    {
                        this.HorizontalNavigation = null;
                    }
                }

                this.useHorizontalNavigation = value;
                this.OnPropertyChanged("UseHorizontalNavigation");
            }
        }

        /// <summary>
        /// Gets or sets the horizontal navigation.
        /// </summary>
        /// <value>
        /// The horizontal navigation.
        /// </value>
        [DataMember(Name = "HorizontalNavigation", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity HorizontalNavigation
        {
            get
            {
                return this.horizontalNavigation;
            }
            set
            {
                this.horizontalNavigation = value;
                this.OnPropertyChanged("HorizontalNavigation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [UseVerticalNavigation].
        /// Values : True or False
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use vertical navigation]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseVerticalNavigation", Order = 7, IsRequired = false)]
        public bool? UseVerticalNavigation
        {
            get
            {
                return this.useVerticalNavigation;
            }

            set
            {
                // Same rule as the horizontal flag. Leaving true, to false or null, drops
                // VerticalNavigation, and every other transition keeps it.
                if (this.useVerticalNavigation.HasValue && this.useVerticalNavigation.Value)
                {
                    if (!(useVerticalNavigation == value))
                    {
                        this.VerticalNavigation = null;
                    }
                }

                this.useVerticalNavigation = value;
                this.OnPropertyChanged("UseVerticalNavigation");
            }
        }

        /// <summary>
        /// Gets or sets the vertical navigation.
        /// </summary>
        /// <value>
        /// The vertical navigation.
        /// </value>
        [DataMember(Name = "VerticalNavigation", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Navigation.NavigationMenuIdentity VerticalNavigation
        {
            get
            {
                return this.verticalNavigation;
            }
            set
            {
                this.verticalNavigation = value;
                this.OnPropertyChanged("VerticalNavigation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use header].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use header]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseHeader", Order = 9, IsRequired = false)]
        public bool? UseHeader
        {
            get
            {
                return this.useHeader;
            }
            set
            {
                // Leaving true, to false or null, drops HeaderForm. Every other transition keeps
                // it.
                if (this.useHeader.HasValue && this.useHeader.Value)
                {
                    if (!(this.useHeader == value))
                    {
                        this.HeaderForm = null;
                    }
                }

                this.useHeader = value;
                this.OnPropertyChanged("UseHeader");
            }
        }

        /// <summary>
        /// Gets or sets the header form.
        /// </summary>
        /// <value>
        /// The header form.
        /// </value>
        [DataMember(Name = "HeaderForm", Order = 10, IsRequired = false)]
        public FormIdentity HeaderForm
        {
            get
            {
                return this.headerForm;
            }
            set
            {
                this.headerForm = value;
                this.OnPropertyChanged("HeaderForm");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use template layout].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use template layout]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseTemplateLayout", Order = 11, IsRequired = false)]
        public bool UseTemplateLayout
        {
            get
            {
                return this.useTemplateLayout;
            }

            set
            {
                this.useTemplateLayout = value;
                this.OnPropertyChanged("UseTemplateLayout");
            }
        }

        /// <summary>
        /// Gets or sets the type of the layout.
        /// </summary>
        /// <value>
        /// The type of the layout.
        /// </value>
        [DataMember(Name = "LayoutType", Order = 12, IsRequired = false)]
        public short LayoutType
        {
            get
            {
                return this.layoutType;
            }

            set
            {
                this.layoutType = value;
                this.OnPropertyChanged("LayoutType");
            }
        }

        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        /// <value>
        /// The number of rows.
        /// </value>
        [DataMember(Name = "NumberOfRows", Order = 13, IsRequired = false)]
        public short NumberOfRows
        {
            get
            {
                return this.numberOfRows;
            }

            set
            {
                this.numberOfRows = value;
                this.OnPropertyChanged("NumberOfRows");
            }
        }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        /// <value>
        /// The number of columns.
        /// </value>
        [DataMember(Name = "NumberOfColumns", Order = 14, IsRequired = false)]
        public short NumberOfColumns
        {
            get
            {
                return this.numberOfColumns;
            }

            set
            {
                this.numberOfColumns = value;
                this.OnPropertyChanged("NumberOfColumns");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of BuildStandardFormData.
        /// </returns>
        public DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData ConvertToCoreModel()
        {
            // Returns the standard-form core type directly, matching the ICoreModelConvertible
            // type this class declares. The other form data classes return the general
            // BuildFormData.
            DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData baseFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData();
            // The cast holds only if the base overload returns the same object it was given.
            baseFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData)this.ConvertToCoreModel(baseFormData);
            // Each nested object is converted only when present. A null leaves the matching core
            // member at its default.
            if (this.CategoryIdentity != null)
            {
                baseFormData.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }

            if (this.HorizontalNavigation != null)
            {
                baseFormData.HorizontalNavigation = this.HorizontalNavigation.ConvertToCoreModel();
            }

            if (this.VerticalNavigation != null)
            {
                baseFormData.VerticalNavigation = this.VerticalNavigation.ConvertToCoreModel();
            }

            if (this.HeaderForm != null)
            {
                baseFormData.HeaderForm = this.HeaderForm.ConvertToCoreModel();
            }

            // Both FormIdentity objects must already exist, and only the name is copied here.
            baseFormData.FormIdentity.Name = this.FormIdentity.Name;
            // These enum casts do no range check. The documented values are 1 and 2 for both
            // FormLayout and PrimaryForm, and the default 0 matches neither.
            baseFormData.FormLayout = (FormLayout)this.FormLayout;
            baseFormData.ActualWidth = this.ActualWidth;
            baseFormData.PercentageWidth = this.PercentageWidth;
            baseFormData.DesignHeight = this.DesignHeight;
            baseFormData.PrimaryForm = (DalsaTix.Common.FormTargetDevice)this.PrimaryForm;
            // The nullable flags pass through as is, so null stays distinct from false on the core
            // side.
            baseFormData.UseHorizontalNavigation = this.UseHorizontalNavigation;
            baseFormData.UseVerticalNavigation = this.UseVerticalNavigation;
            baseFormData.UseHeader = this.UseHeader;
            baseFormData.UseTemplateLayout = this.UseTemplateLayout;
            // Reads the backing field, which holds the same value as the LayoutType property.
            baseFormData.LayoutType = (FormLayoutTemplateType)this.layoutType;
            baseFormData.NumberOfRows = this.NumberOfRows;
            baseFormData.NumberOfColumns = this.NumberOfColumns;

            return baseFormData;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The parameter already has the standard-form type, so no cast is needed here.
            DalsaTix.Core.Model.Forms.BuildForms.BuildStandardFormData baseFormData = coreModelObject;
            // Base fields are copied before anything specific to the standard form.
            base.ConvertFromCoreModel(coreModelObject);
            // Each nested object is converted into the instance already on this object, which is
            // created first when missing.
            if (baseFormData.CategoryIdentity != null)
            {
                this.CategoryIdentity.ConvertFromCoreModel(baseFormData.CategoryIdentity);
            }

            if (baseFormData.HorizontalNavigation != null)
            {
                if (this.HorizontalNavigation == null)
                {
                    this.HorizontalNavigation = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
                }

                this.HorizontalNavigation.ConvertFromCoreModel(baseFormData.HorizontalNavigation);
            }

            if (baseFormData.VerticalNavigation != null)
            {
                if (this.VerticalNavigation == null)
                {
                    this.VerticalNavigation = new Agility.Sdk.Model.Navigation.NavigationMenuIdentity();
                }

                this.VerticalNavigation.ConvertFromCoreModel(baseFormData.VerticalNavigation);
            }

            if (baseFormData.HeaderForm != null)
            {
                if (this.HeaderForm == null)
                {
                    this.HeaderForm = new FormIdentity();
                }

                this.HeaderForm.ConvertFromCoreModel(baseFormData.HeaderForm);
            }

            this.FormIdentity.Name = baseFormData.FormIdentity.Name;
            this.FormLayout = (short)baseFormData.FormLayout;
            this.ActualWidth = baseFormData.ActualWidth;
            this.PercentageWidth = baseFormData.PercentageWidth;
            this.DesignHeight = baseFormData.DesignHeight;
            this.PrimaryForm = (short)baseFormData.PrimaryForm;
            // The flag setters run after the navigation and header objects were converted above. A
            // flag that is true here and receives a different value from the core object therefore
            // clears the object just converted. For example, if UseHeader is true locally and
            // false on the core object, HeaderForm ends up null.
            this.UseHorizontalNavigation = baseFormData.UseHorizontalNavigation;
            this.UseVerticalNavigation = baseFormData.UseVerticalNavigation;
            this.UseHeader = baseFormData.UseHeader;
            this.UseTemplateLayout = baseFormData.UseTemplateLayout;
            // Writes through the property, so a LayoutType change notification is raised, like
            // for the other members.
            this.LayoutType = (short)baseFormData.LayoutType;
            this.NumberOfRows = baseFormData.NumberOfRows;
            this.NumberOfColumns = baseFormData.NumberOfColumns;
        }
    }
}
