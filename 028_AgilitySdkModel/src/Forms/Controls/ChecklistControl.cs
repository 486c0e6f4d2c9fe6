using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using ModelCoreModelControl = DalsaTix.Core.Model.Forms.Controls.ChecklistControl;

namespace Agility.Sdk.Model.Forms.Controls
{
    #region ChecklistControl

    /// <summary>
    /// Description for ChecklistControl
    /// </summary>
    [DataContract(Name = "ChecklistControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistControl : FormControl
    {

        #region private fields

        /// <summary>
        /// The checklist contents travel as one opaque string. No parsing or validation happens in
        /// this class.
        /// </summary>
        private String checklistValue;
        private String errorMessage;
        private Boolean allChecked;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ChecklistControl class
        /// </summary>
        public ChecklistControl()
        {
        }

        /// <summary>
        /// Initializes an instance of the ChecklistControl class
        /// </summary>
        /// <param name="formIdentity">The specified form identity where the control is owned by</param>
        public ChecklistControl(FormIdentity formIdentity) : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.Checklist)
        {

        }
        #endregion

        #region Data Contracts

        /// <summary>
        /// Gets or sets the checklist value
        /// </summary>
        /// <value>The check list value</value>
        [DataMember(Name = "ChecklistValue", Order = 0, IsRequired = false)]
        public String ChecklistValue
        {
            get
            {
                return this.checklistValue;
            }
            set
            {
                // String comparison is by value, so assigning an equal string raises no
                // PropertyChanged.
                if (this.checklistValue != value)
                {
                    this.checklistValue = value;
                    this.OnPropertyChanged("ChecklistValue");
                }
            }
        }

        [DataMember(Name = "AllChecked", Order = 1, IsRequired = false)]
        public Boolean AllChecked
        {
            get
            {
                return this.allChecked;
            }
            set
            {
                if (this.allChecked != value)
                {
                    this.allChecked = value;
                    this.OnPropertyChanged("AllChecked");
                }
            }
        }


        [DataMember(Name = "ErrorMessage", Order = 2, IsRequired = false)]
        public String ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                if (this.errorMessage != value)
                {
                    this.errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                }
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
            // FormIdentity must be non-null because it seeds the core control. The base overload
            // copies the shared members and returns the same instance, cast back here.
            ModelCoreModelControl checklistControl = new ModelCoreModelControl(this.FormIdentity.ConvertToCoreModel());
            checklistControl = (ModelCoreModelControl)this.ConvertToCoreModel(checklistControl);

            // The three checklist fields are copied one for one, nulls included. The two models
            // therefore round-trip without any defaults being applied.
            checklistControl.ChecklistValue = this.ChecklistValue;
            checklistControl.ErrorMessage = this.ErrorMessage;
            checklistControl.AllChecked = this.AllChecked;
            return checklistControl;
        }

        /// <summary>
        /// Converts the core model instance into an instance of SDK model class
        /// </summary>
        /// <param name="coreModelObject">Core Model instance</param>
        /// <exception cref="ArgumentValidator.ValidateForNotNull"/>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // A null argument is rejected here. A non-checklist core control still passes, because
            // 'as' returns null instead of throwing.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ModelCoreModelControl checklistControl = coreModelObject as ModelCoreModelControl;

            // Base members are restored before the checklist fields, matching the order used by
            // the other controls.
            base.ConvertFromCoreModel(coreModelObject);

            this.ChecklistValue = checklistControl.ChecklistValue;
            this.ErrorMessage = checklistControl.ErrorMessage;
            this.AllChecked = checklistControl.AllChecked;
        }
        #endregion

    }
    #endregion // ChecklistControl
}
