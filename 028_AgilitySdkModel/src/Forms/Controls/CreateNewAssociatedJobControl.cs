/*
 * Holds the settings of a control that creates associated jobs: colours, border, font, visibility,
 * mapped case and session values, and a category. It converts them to and from the core
 * CreateNewAssociatedJobControl. Both constructors call Initialize, which creates the font, the
 * category and two mapped items and turns AllowCreateBusinessProcess on, while SessionId starts as
 * null. ConvertToCoreModel builds a core control, lets the base class fill the shared data and
 * copies each member, converting nested objects that are present. ConvertFromCoreModel fills the
 * font, case members and category in place into those existing objects but gives SessionId a new
 * MappedItem.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using ModelCoreModelControl = DalsaTix.Core.Model.Forms.Controls.CreateNewAssociatedJobControl;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Controls
{
    #region CreateNewAssociatedJobControl

    /// <summary>
    /// Description for CreateNewAssociatedJobControl
    /// </summary>
    /// <remarks>Used to optimize the process of creating other Jobs.</remarks>
    [DataContract(Name = "CreateNewAssociatedJobControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CreateNewAssociatedJobControl : FormControl
    {

        #region private fields

        /// <summary>
        /// Colours are kept as plain strings and the border style as an Int16 holding a core
        /// BorderStyle value; none of them is validated here.
        /// </summary>
        private String foreColor;
        private String backColor;
        private String borderColor;
        private Int16 borderWidth;
        private FontInfo font;
        private Int16 borderStyle;
        private Boolean visible;
        private MappedItem caseReference;
        private MappedItem caseJobId;
        /// <summary>
        /// sessionId is the only nested member Initialize does not create, so it stays null until
        /// it is set or converted.
        /// </summary>
        private MappedItem sessionId;
        private Boolean allowCreateBusinessProcess;
        private CategoryIdentity category;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CreateNewAssociatedJobControl class
        /// </summary>
        public CreateNewAssociatedJobControl()
        {
            // Initialize runs in both constructors so that the nested objects ConvertFromCoreModel
            // fills in place exist. A DataContractSerializer does not run constructors, so
            // deserialized instances have only what the payload supplies.
            this.Initialize();
            
        }

        /// <summary>
        /// Initializes an instance of the CreateNewAssociatedJobControl class
        /// </summary>
        /// <param name="formIdentity">The specified form identity where the control is owned by</param>
        public CreateNewAssociatedJobControl(FormIdentity formIdentity) 
        	: base(formIdentity, (short)FormControlType.CreateNewAssociatedJobControl)
        {
            // The base constructor receives the form identity and the
            // CreateNewAssociatedJobControl type before Initialize sets the defaults.
            this.Initialize();
        }

        #endregion

        #region Data Contracts

        /// <summary>
        /// Gets or sets the ForeColor
        /// </summary>
        [DataMember(Name = "ForeColor", Order = 1, IsRequired = false)]
        public String ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                if (this.foreColor != value)
                {
                    this.foreColor = value;
                    this.OnPropertyChanged("ForeColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the BackColor
        /// </summary>
        [DataMember(Name = "BackColor", Order = 2, IsRequired = false)]
        public String BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.OnPropertyChanged("BackColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the BorderColor
        /// </summary>
        [DataMember(Name = "BorderColor", Order = 3, IsRequired = false)]
        public String BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the BorderWidth
        /// </summary>
        [DataMember(Name = "BorderWidth", Order = 4, IsRequired = false)]
        public Int16 BorderWidth
        {
            get
            {
                return this.borderWidth;
            }
            set
            {
                if (this.borderWidth != value)
                {
                    this.borderWidth = value;
                    this.OnPropertyChanged("BorderWidth");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Font
        /// </summary>
        [DataMember(Name = "Font", Order = 5, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }
            set
            {
                // Reference-type setters compare with !=, which is reference identity unless the
                // type overloads the operator, so a different object with the same content still
                // notifies.
                if (this.font != value)
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Gets or sets the BorderStyle
        /// </summary>
        [DataMember(Name = "BorderStyle", Order = 6, IsRequired = false)]
        public Int16 BorderStyle
        {
            get
            {
                return this.borderStyle;
            }
            set
            {
                if (this.borderStyle != value)
                {
                    this.borderStyle = value;
                    this.OnPropertyChanged("BorderStyle");
                }
            }
        }

        /// <summary>
        /// Gets or sets Visible
        /// </summary>
        [DataMember(Name = "Visible", Order = 8, IsRequired = false)]
        public Boolean Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CaseReference
        /// </summary>
        [DataMember(Name = "CaseReference", Order = 9, IsRequired = false)]
        public MappedItem CaseReference
        {
            get
            {
                return this.caseReference;
            }
            set
            {
                if (this.caseReference != value)
                {
                    this.caseReference = value;
                    this.OnPropertyChanged("CaseReference");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CaseJobId
        /// </summary>
        [DataMember(Name = "CaseJobId", Order = 10, IsRequired = false)]
        public MappedItem CaseJobId
        {
            get
            {
                return this.caseJobId;
            }
            set
            {
                if (this.caseJobId != value)
                {
                    this.caseJobId = value;
                    this.OnPropertyChanged("CaseJobId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the AllowCreateBusinessProcess
        /// </summary>
        [DataMember(Name = "AllowCreateBusinessProcess", Order = 11, IsRequired = false)]
        public Boolean AllowCreateBusinessProcess
        {
            get
            {
                return this.allowCreateBusinessProcess;
            }
            set
            {
                if (this.allowCreateBusinessProcess != value)
                {
                    this.allowCreateBusinessProcess = value;
                    this.OnPropertyChanged("AllowCreateBusinessProcess");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CategoryIdentity
        /// </summary>
        [DataMember(Name = "Category", Order = 12, IsRequired = false)]
        public CategoryIdentity Category
        {
            get
            {
                return this.category;
            }
            set
            {
                if (this.category != value)
                {
                    this.category = value;
                    this.OnPropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SessionId
        /// </summary>
        [DataMember(Name = "SessionId", Order = 13, IsRequired = false)]
        public MappedItem SessionId
        {
            get
            {
                return this.sessionId;
            }
            set
            {
                // Unlike the other properties, SessionId notifies on every assignment.
                this.sessionId = value;
                this.OnPropertyChanged("SessionId");
            }
        }

        #endregion

        #region ICoreModelConvertible<FormControl> Members

        /// <summary>
        /// Converts this SDK model instance to a core model instance
        /// </summary>
        /// <returns>Core Model instance</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // Built from the converted form identity; the base overload fills the common control
            // members and its FormControl result is cast back.
            ModelCoreModelControl createNewAssociatedJobControl = new ModelCoreModelControl(this.FormIdentity.ConvertToCoreModel());
            createNewAssociatedJobControl = (ModelCoreModelControl)this.ConvertToCoreModel(createNewAssociatedJobControl);

            createNewAssociatedJobControl.ForeColor = this.ForeColor;
            createNewAssociatedJobControl.BackColor = this.BackColor;
            createNewAssociatedJobControl.BorderColor = this.BorderColor;
            createNewAssociatedJobControl.BorderWidth = this.BorderWidth;
            // Font is converted without a null check, so it must be non-null here. Initialize
            // supplies one, but setting Font to null makes this call throw NullReferenceException.
            createNewAssociatedJobControl.Font = this.Font.ConvertToCoreModel();
            // The Int16 is cast to the core BorderStyle enumeration without a range check, so a
            // value with no named member still passes through.
            createNewAssociatedJobControl.BorderStyle = (BorderStyle)this.BorderStyle;
            createNewAssociatedJobControl.Visible = this.Visible;
            // The mapped items, category and session are converted only when present; when one is
            // null, the matching core property is left unassigned.
            if (this.CaseReference != null)
            {
                createNewAssociatedJobControl.CaseReference = this.CaseReference.ConvertToCoreModel();
            }
            if (this.CaseJobId != null)
            {
                createNewAssociatedJobControl.CaseJobId = this.CaseJobId.ConvertToCoreModel();
            }
            createNewAssociatedJobControl.AllowCreateBusinessProcess = this.AllowCreateBusinessProcess;
            if (this.Category != null)
            {
                createNewAssociatedJobControl.Category = this.Category.ConvertToCoreModel();
            }
            if (this.SessionId != null)
            {
                createNewAssociatedJobControl.SessionId = this.SessionId.ConvertToCoreModel();
            }
            return createNewAssociatedJobControl;
        }

        /// <summary>
        /// Converts the core model instance into an instance of SDK model class
        /// </summary>
        /// <param name="coreModelObject">Core Model instance</param>
        /// <exception cref="ArgumentValidator.ValidateForNotNull"/>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Throws through ArgumentValidator on null before anything is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A core control of another type gives null here; the base conversion still runs, and
            // the first member read below throws NullReferenceException.
            ModelCoreModelControl createNewAssociatedJobControl = coreModelObject as ModelCoreModelControl;

            base.ConvertFromCoreModel(coreModelObject);

            this.ForeColor = createNewAssociatedJobControl.ForeColor;
            this.BackColor = createNewAssociatedJobControl.BackColor;
            this.BorderColor = createNewAssociatedJobControl.BorderColor;
            this.BorderWidth = createNewAssociatedJobControl.BorderWidth;
            // The font is filled into the existing FontInfo rather than replaced, so no
            // PropertyChanged is raised for Font, and this.Font must be non-null.
            this.Font.ConvertFromCoreModel(createNewAssociatedJobControl.Font);
            this.BorderStyle = (Int16)createNewAssociatedJobControl.BorderStyle;
            this.Visible = createNewAssociatedJobControl.Visible;
            // CaseReference, CaseJobId and Category are also converted in place into the objects
            // Initialize created. A null core member leaves the current SDK object unchanged, for
            // example the empty MappedItem from the constructor.
            if (createNewAssociatedJobControl.CaseReference != null)
            {
                this.CaseReference.ConvertFromCoreModel(createNewAssociatedJobControl.CaseReference);
            }
            if (createNewAssociatedJobControl.CaseJobId != null)
            {
                this.CaseJobId.ConvertFromCoreModel(createNewAssociatedJobControl.CaseJobId);
            }
            this.AllowCreateBusinessProcess = createNewAssociatedJobControl.AllowCreateBusinessProcess;
            if (createNewAssociatedJobControl.Category != null)
            {
                this.Category.ConvertFromCoreModel(createNewAssociatedJobControl.Category);
            }
            // SessionId starts as null, so it needs a fresh MappedItem before conversion;
            // assigning it always notifies.
            if (createNewAssociatedJobControl.SessionId != null)
            {
                this.SessionId = new MappedItem();
                this.SessionId.ConvertFromCoreModel(createNewAssociatedJobControl.SessionId);
            }
        }

        /// <summary>
        /// Sets the defaults shared by both constructors. AllowCreateBusinessProcess goes from
        /// false to true and each nested member from null to a new object, so each change-checking
        /// setter raises PropertyChanged during construction.
        /// </summary>
        private void Initialize()
        {
            this.CaseJobId = new MappedItem();
            this.CaseReference = new MappedItem();
            this.Category = new CategoryIdentity();
            this.Font = new FontInfo();
            this.AllowCreateBusinessProcess = true;
        }
        #endregion

    }
    #endregion // CreateNewAssociatedJobControl
}
