namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Forms.Controls.MobileControls;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Lookups;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;


    /// <summary>
    /// Column definition of a table control as exchanged with web service clients. KnownType and
    /// XmlInclude let both DataContractSerializer and XmlSerializer accept a
    /// TouchTableControlColumn wherever this type is declared, so a derived column keeps its own
    /// type through a round trip.
    /// </summary>
    [KnownType(typeof(TouchTableControlColumn))]
    [DataContract(Name = "TableControlColumn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [XmlInclude(typeof(TouchTableControlColumn))]
    public class TableControlColumn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.TableControlColumn>
    {
        #region private members
        private ExtensionDataObject extensionDataObjectvalue;
        private String displayName;
        private String title;
        private String dataType;
        private Double width;
        private short textAlign;
        private String controlType;
        private String imagePath;
        private FormActionIdentity redirect;
        private Boolean useStaticData;
        private StaticDataItemCollection staticData;
        private StaticDataItem defaultSelection;
        private FormActionIdentity dynamicData;
        private LookupItem lookup;
        private String dataSource;
        private Boolean visible;
        private Boolean enabled;

        //start - added for Custom Dropdown feature 
        private short display;
        /// <summary>
        /// Widths of the value part and the text part of a custom dropdown, given as percentages;
        /// the constructor defaults of 25 and 75 add up to 100.
        /// </summary>
        private short valueColumnWidth;
        private short textColumnWidth;
        private Boolean showAsImage;
        private Boolean loadFromStore;
        private String alternateText;
        /// <summary>
        /// The property setter keeps this rounded and between 1 and 100. Only the field's own
        /// default of 0 can leave it at 0, and the conversions treat 0 as not set.
        /// </summary>
        private Double percentageWidth;
        private int decimalPrecision;
        private CustomActionButton customActionButtonConfiguration;
        private bool displayDateWithoutTime;
        private bool wrapText;
        private string valueWhenEmpty;
        //end - added for Custom Dropdown
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TableControlColumn"/> class.
        /// </summary>
        public TableControlColumn()
        {
            // These defaults apply to a column built in code or by XmlSerializer.
            // DataContractSerializer does not run constructors, so a deserialized column has these
            // values only where the message supplies them: a missing DecimalPrecision is 0 rather
            // than 2, and a missing Identity or collection stays null. Each new column gets a
            // freshly generated identity Id, which ConvertFromCoreModel replaces with the stored
            // one.
            this.Identity = new TableControlColumnIdentity();
            this.StaticData = new StaticDataItemCollection();
            this.DefaultSelection = new StaticDataItem();
            this.Redirect = new FormActionIdentity();
            this.DynamicData = new FormActionIdentity();
            this.Lookup = new LookupItem();
            // 25 + 75 = 100, so the value and text parts together fill the dropdown width.
            this.ValueColumnWidth = 25;
            this.TextColumnWidth = 75;
            // AlternateText starts empty rather than null. Visible stays false and PercentageWidth
            // stays 0 until they are set.
            this.AlternateText = string.Empty;
            this.Enabled = true;
            this.DecimalPrecision = 2;
        }

        #region public properties
        /// <summary>
        /// Gets or sets identity of the <see cref="TableControlColumn"/>
        /// </summary>
        [DataMember]
        public TableControlColumnIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets Title of the TableControlColumn
        /// </summary>
        [DataMember]
        public String Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        /// <summary>
        /// Gets or sets DisplayName of the TableControlColumn
        /// </summary>
        [DataMember]
        public String DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column is automatically generated.
        /// </summary>
        [DataMember]
        public Boolean AutoGenerated { get; set; }

        /// <summary>
        /// Gets or sets the control type of the TableControlColumn
        /// </summary>
        [DataMember]
        public String ControlType
        {
            get { return this.controlType; }
            set { this.controlType = value; }
        }

        /// <summary>
        /// Gets or sets Width of the TableControlColumn
        /// </summary>
        [DataMember]
        public Double Width
        {
            // Unlike PercentageWidth, Width is stored and converted exactly as given, with no
            // rounding or range check.
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets or sets TextAlign of the TableControlColumn
        /// </summary>
        [DataMember]
        public short TextAlign
        {
            get { return this.textAlign; }
            set { this.textAlign = value; }
        }

        /// <summary>
        /// Gets or sets DataType of the TableControlColumn
        /// </summary>
        [DataMember]
        public String DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }

        /// <summary>
        /// Gets or sets ImagePath of the TableControlColumn
        /// </summary>
        [DataMember]
        public String ImagePath
        {
            get { return this.imagePath; }
            set { this.imagePath = value; }
        }

        /// <summary>
        /// Gets or sets Redirect of the TableControlColumn
        /// </summary>
        [DataMember]
        public FormActionIdentity Redirect
        {
            get { return this.redirect; }
            set { this.redirect = value; }
        }

        /// <summary>
        /// Gets or sets UseStaticData of the TableControlColumn
        /// </summary>
        [DataMember]
        public Boolean UseStaticData
        {
            get { return this.useStaticData; }
            set { this.useStaticData = value; }
        }

        /// <summary>
        /// Gets or sets StaticData of the Column , List of Key &lt;=&gt; Value to populate ComboBox.
        /// </summary>
        [DataMember]
        public StaticDataItemCollection StaticData
        {
            get { return this.staticData; }
            set { this.staticData = value; }
        }

        /// <summary>
        /// Gets or sets DynamicData of the TableControlColumn
        /// </summary>
        [DataMember]
        public FormActionIdentity DynamicData
        {
            get { return this.dynamicData; }
            set { this.dynamicData = value; }
        }

        /// <summary>
        /// Gets or sets default selection.
        /// </summary>
        /// <value>
        /// The default selection.
        /// </value>
        [DataMember(Name = "DefaultSelection", IsRequired = false)]
        public StaticDataItem DefaultSelection
        {
            get
            {
                return this.defaultSelection;
            }

            set
            {
                if (this.defaultSelection != value)
                {
                    this.defaultSelection = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets Lookup of the TableControlColumn
        /// </summary>
        [DataMember]
        public LookupItem Lookup
        {
            get { return this.lookup; }
            set { this.lookup = value; }
        }

        /// <summary>
        /// Gets or sets DataSource of the TableControlColumn
        /// </summary>
        [DataMember]
        public String DataSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; }
        }

        /// <summary>
        /// Gets or sets Visible flag of the TableControlColumn
        /// </summary>
        [DataMember]
        public Boolean Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        /// <summary>
        /// Gets or sets Enabled flag of the TableControlColumn
        /// </summary>
        [DataMember]
        public Boolean Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        #region Changes Custom Column Dropdown Lookup Type

        /// <summary>
        /// Gets or sets display.
        /// </summary>
        [DataMember]
        public short Display
        {
            get
            {
                return this.display;
            }

            set
            {
                if (this.display != value)
                {
                    this.display = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets value column width percentage.
        /// </summary>
        [DataMember]
        public short ValueColumnWidth
        {
            get
            {
                return this.valueColumnWidth;
            }

            set
            {
                if (this.valueColumnWidth != value)
                {
                    this.valueColumnWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets text column width percentage.
        /// </summary>
        [DataMember]
        public short TextColumnWidth
        {
            get
            {
                return this.textColumnWidth;
            }

            set
            {
                if (this.textColumnWidth != value)
                {
                    this.textColumnWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether image should be shown.
        /// </summary>
        [DataMember]
        public bool ShowAsImage
        {
            get
            {
                return this.showAsImage;
            }

            set
            {
                if (this.showAsImage != value)
                {
                    this.showAsImage = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets alternate text. Displayed when image is not valid.
        /// </summary>
        [DataMember]
        public string AlternateText
        {
            get
            {
                return this.alternateText;
            }

            set
            {
                if (this.alternateText != value)
                {
                    this.alternateText = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to load image from Agility store or not.
        /// </summary>
        [DataMember]
        public bool LoadImageFromStore
        {
            get
            {
                return this.loadFromStore;
            }

            set
            {
                if (this.loadFromStore != value)
                {
                    this.loadFromStore = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the percentage width, rounded and kept between 1 and 100.
        /// </summary>
        [DataMember]
        public double PercentageWidth
        {
            get
            {
                return this.percentageWidth;
            }

            set
            {
                // Math.Round defaults to banker's rounding, so halves go to the even neighbour.
                // Examples: 37.6 -> 38, 2.5 -> 2, 0.4 -> 0 -> 1, 150 -> 100, -5 -> 1.
                double calculated = Math.Round(value);
                // Anything that rounds below 1 becomes 1, so this setter never stores 0 or a
                // negative width.
                if (calculated < 1)
                {
                    this.percentageWidth = 1;
                }
                else if (calculated > 100)
                {
                    this.percentageWidth = 100;
                }
                else
                {
                    this.percentageWidth = calculated;
                }
            }
        }

        /// <summary>
        /// Gets or sets decimal number precision.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int DecimalPrecision
        {
            get
            {
                return this.decimalPrecision;
            }

            set
            {
                if (this.decimalPrecision != value)
                {
                    this.decimalPrecision = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the configurations for a DataSourceActionButton.
        /// </summary>
        [DataMember(Name = "CustomActionButtonConfiguration")]
        public CustomActionButton CustomActionButtonConfiguration
        {
            get
            {
                return this.customActionButtonConfiguration;
            }

            set
            {
                this.customActionButtonConfiguration = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display date without time].
        /// </summary>
        /// <value>
        /// if <c>true</c> [display date without time]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "DisplayDateWithoutTime", IsRequired = false)]
        public bool DisplayDateWithoutTime
        {
            get 
            {
                return this.displayDateWithoutTime; 
            }

            set
            {
                if (this.displayDateWithoutTime != value)
                {
                    this.displayDateWithoutTime = value;
                } 
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [wrap text].
        /// </summary>
        /// <value>
        /// if <c>true</c> [wrap text]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "WrapText", IsRequired = false)]
        public bool WrapText
        {
            get
            {
                return this.wrapText;
            }

            set
            {
                if (this.wrapText != value)
                {
                    this.wrapText = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore server time zone conversion].
        /// </summary>
        /// <value>
        /// if <c>true</c> [ignore server time zone conversion]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IgnoreServerTimeZoneConversion", IsRequired = false)]
        public bool IgnoreServerTimeZoneConversion { get; set; }

        #region Methods - BEGIN       
        
        [DataMember(Name = "ValueWhenEmpty", IsRequired = false)]
        public string ValueWhenEmpty
        {
            get
            {
                return this.valueWhenEmpty;
            }
            set
            {
                if (this.valueWhenEmpty != value)               
                {
                    this.valueWhenEmpty = value;
                }
            }
        }

        [DataMember(Name = "CurrencyCode", IsRequired = false)]
        public string CurrencyCode 
        { 
            get; 
            set; 
        }

        #endregion Methods - END
      
        #endregion
        #endregion

        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the data object extension properties.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members from a newer contract version that this type does not know, so they
            // are written back out unchanged when the object is serialized again.
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }
        #endregion

        #region ICoreModelConvertible<TableControlColumn> Members

        /// <summary>
        /// Converts a TableControlColumn (SDK Layer version) to and instance of core version.
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Forms.Controls.TableControlColumn ConvertToCoreModel()
        {
            // Builds a fresh core column and fills it through the overload below. A derived type
            // that overrides that overload therefore changes this result too.
            var coreTableControlColumn = new DalsaTix.Core.Model.Forms.Controls.TableControlColumn();
            this.ConvertToCoreModel(
                coreTableControlColumn);
            return coreTableControlColumn;
        }

        /// <summary>
        /// Converts a TableControlColumn (SDK Layer version) to and instance of core version.
        /// </summary>
        /// <param name="coreColumn">The core model TableControlColumn object.</param>
        public virtual void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.TableControlColumn coreColumn)
        {
            ArgumentValidator.ValidateForNotNull(
                "coreColumn",
                coreColumn);

            DalsaTix.Core.Model.Forms.Controls.TableControlColumn coreTableControlColumn = coreColumn;

            // Identity is read without a null check, so it must be set before conversion; the
            // constructor sets it.
            coreTableControlColumn.Identity = this.Identity.ConvertToCoreModel();
            coreTableControlColumn.DisplayName = this.DisplayName;
            coreTableControlColumn.Title = this.Title;
            coreTableControlColumn.AutoGenerated = this.AutoGenerated;
            coreTableControlColumn.DataType = this.DataType;
            coreTableControlColumn.Width = this.Width;
            coreTableControlColumn.TextAlign = this.TextAlign;
            coreTableControlColumn.ControlType = this.ControlType;
            coreTableControlColumn.ImagePath = this.ImagePath;
            // The SDK name LoadImageFromStore maps to the core name LoadFromStore.
            coreTableControlColumn.LoadFromStore = this.LoadImageFromStore;

            // A redirect without a name counts as no redirect. The constructor creates an empty
            // FormActionIdentity, so a column whose redirect was never chosen converts to a null
            // core redirect.
            if (this.Redirect != null && !string.IsNullOrEmpty(this.Redirect.Name))
            {
                coreTableControlColumn.Redirect = this.Redirect.ConvertToCoreModel();
            }
            else
            {
                coreTableControlColumn.Redirect = null;
            }

            coreTableControlColumn.DataSource = this.DataSource;
            coreTableControlColumn.Visible = this.Visible;
            coreTableControlColumn.Enabled = this.Enabled;

            // This overload fills an existing core column. Members skipped when the SDK value is
            // null (Lookup, DynamicData, CustomActionButtonConfiguration, DefaultSelection) keep
            // whatever the core column already held.
            if (this.Lookup != null)
            {
                coreTableControlColumn.Lookup = this.Lookup.ConvertToCoreModel();
            }

            // StaticData is enumerated without a null check, so it must be set.
            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Controls.StaticDataItem> staticDataCollection = this.StaticData.ConvertToCoreModel();

            // A new collection replaces the core one, so converting into the same core column
            // twice does not duplicate the static items.
            coreTableControlColumn.StaticData = new DalsaTix.Core.Model.Forms.Controls.StaticDataItemCollection();
            foreach (DalsaTix.Core.Model.Forms.Controls.StaticDataItem staticData in staticDataCollection)
            {
                coreTableControlColumn.StaticData.Add(staticData);
            }

            if (this.DynamicData != null)
            {
                coreTableControlColumn.DynamicData = this.DynamicData.ConvertToCoreModel();
            }

            #region Custom Dropdown
            // The short is cast to the core Display enumeration without a range check, so a number
            // the enumeration does not define passes through unchanged.
            coreTableControlColumn.Display = (DalsaTix.Core.Model.Enumerations.Display)this.Display;
            coreTableControlColumn.TextColumnWidth = this.TextColumnWidth;
            coreTableControlColumn.ValueColumnWidth = this.ValueColumnWidth;
            coreTableControlColumn.ShowAsImage = this.ShowAsImage;
            coreTableControlColumn.AlternateText = this.AlternateText;

            // The setter never stores 0, so 0 here means PercentageWidth was never assigned or was
            // missing from the message. Such columns get 50, and that default is written back to
            // this object as well as to the core column.
            if (this.PercentageWidth == 0)
            {
                this.PercentageWidth = 50;
            }

            coreTableControlColumn.PercentageWidth = this.PercentageWidth;
            coreTableControlColumn.DecimalPrecision = this.DecimalPrecision;

            if (this.CustomActionButtonConfiguration != null)
            {
                // The converted value is cast to the core CustomActionButton type, so it must be
                // that type or derive from it; otherwise the cast throws InvalidCastException.
                coreTableControlColumn.CustomActionButtonConfiguration = (DalsaTix.Core.Model.Forms.Controls.CustomActionButton)this.CustomActionButtonConfiguration.ConvertToCoreModel();
            }

            coreTableControlColumn.DisplayDateWithoutTime = this.DisplayDateWithoutTime;
            if (this.DefaultSelection != null)
            {
                coreTableControlColumn.DefaultSelection = this.DefaultSelection.ConvertToCoreModel();
            }

            coreTableControlColumn.WrapText = this.WrapText;

            coreTableControlColumn.IgnoreServerTimeZoneConversion = this.IgnoreServerTimeZoneConversion;
            
            #region additions 
            coreTableControlColumn.ValueWhenEmpty = this.ValueWhenEmpty;
            coreTableControlColumn.CurrencyCode = this.CurrencyCode;
            #endregion

            #endregion
        }

        /// <summary>
        /// Converts to SDK model object from Core model object. 
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.TableControlColumn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(
                "coreModelObject",
                coreModelObject);

            // DataContractSerializer skips the constructor, so a column it created without an
            // Identity element has a null Identity; this check covers that case.
            if (this.Identity == null)
            {
                this.Identity = new TableControlColumnIdentity();
            }

            // The stored Id replaces the one generated in the constructor.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.DisplayName = coreModelObject.DisplayName;
            this.Title = coreModelObject.Title;
            this.AutoGenerated = coreModelObject.AutoGenerated;
            this.DataType = coreModelObject.DataType;
            this.Width = coreModelObject.Width;
            this.TextAlign = coreModelObject.TextAlign;
            this.ControlType = coreModelObject.ControlType;
            this.ImagePath = coreModelObject.ImagePath;
            this.LoadImageFromStore = coreModelObject.LoadFromStore;
            // Redirect, StaticData, DynamicData and Lookup are filled in place rather than
            // replaced, so they must already exist. Only Identity is recreated when it is null.
            this.Redirect.ConvertFromCoreModel(coreModelObject.Redirect);
            this.DataSource = coreModelObject.DataSource;
            this.Visible = coreModelObject.Visible;
            this.Enabled = coreModelObject.Enabled;
            this.StaticData.ConvertFromCoreModel(coreModelObject.StaticData);
            this.DynamicData.ConvertFromCoreModel(coreModelObject.DynamicData);
            this.Lookup.ConvertFromCoreModel(coreModelObject.Lookup);

            #region Custom Dropdown
            // This reverses the cast in ConvertToCoreModel: the enumeration's numeric value is
            // stored as a short.
            this.Display = (short)coreModelObject.Display;
            this.TextColumnWidth = coreModelObject.TextColumnWidth;
            this.ValueColumnWidth = coreModelObject.ValueColumnWidth;
            this.ShowAsImage = coreModelObject.ShowAsImage;
            this.AlternateText = coreModelObject.AlternateText;

            // Used for customer upgrade scenarios where this data is unavailable in the 
            // control column loaded from previous release.
            if (coreModelObject.PercentageWidth == 0)
            {
                // The default is also written into the core object, so that object no longer reads
                // 0 after this call.
                coreModelObject.PercentageWidth = 50;
            }

            // This goes through the setter, so a stored 37.6 becomes 38 and 250 becomes 100.
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.DecimalPrecision = coreModelObject.DecimalPrecision;

            // When the core has no button configuration, the current one is kept rather than
            // cleared; the same holds for DefaultSelection below.
            if (coreModelObject.CustomActionButtonConfiguration != null)
            {
                // A new instance is created on every load, so the previous configuration object is
                // left unmodified.
                this.CustomActionButtonConfiguration = new CustomActionButton();
                this.CustomActionButtonConfiguration.ConvertFromCoreModel(coreModelObject.CustomActionButtonConfiguration);
            }

            this.DisplayDateWithoutTime = coreModelObject.DisplayDateWithoutTime;

            if (coreModelObject.DefaultSelection != null)
            {
                this.DefaultSelection = new StaticDataItem();
                this.DefaultSelection.ConvertFromCoreModel(coreModelObject.DefaultSelection);
            }

            this.WrapText = coreModelObject.WrapText;

            this.IgnoreServerTimeZoneConversion = coreModelObject.IgnoreServerTimeZoneConversion;
            
            #region additions 
            this.ValueWhenEmpty = coreModelObject.ValueWhenEmpty;
            this.CurrencyCode =  coreModelObject.CurrencyCode;
            #endregion

            #endregion
        }
        #endregion
    }
}
