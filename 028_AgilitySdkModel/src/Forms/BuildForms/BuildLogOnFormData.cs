namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the log on build form data.
    /// </summary>
    [DataContract(Name = "BuildLogOnFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildLogOnFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// The use system account.
        /// </summary>
        private bool useSystemAccount;

        /// <summary>
        /// The use password.
        /// </summary>
        private bool usePassword;

        /// <summary>
        /// The log on form type.
        /// </summary>
        private short logOnFormType;
        
        /// <summary>
        /// Gets or sets a value indicating whether [use system account].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use system account]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseSystemAccount", Order = 1, IsRequired = false)]
        public bool UseSystemAccount
        {
            get
            {
                return this.useSystemAccount;
            }

            set
            {
                this.useSystemAccount = value;
                // Raised on every set, even when the new value equals the old one.
                this.OnPropertyChanged("UseSystemAccount");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use password].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use password]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UsePassword", Order = 2, IsRequired = false)]
        public bool UsePassword
        {
            get
            {
                return this.usePassword;
            }

            set
            {
                this.usePassword = value;
                this.OnPropertyChanged("UsePassword");
            }
        }

        /// <summary>
        /// Gets or sets the log on form type.
        /// 1: == LoggingFormType.Standard,
        /// 2: == LoggingFormType.Submitonly,
        /// 3: == LoggingFormType.ShortSubmit,
        /// 4: == LoggingFormType.AdministrativeForm.
        /// </summary>
        /// <value>
        /// The log on form type.
        /// </value>
        [DataMember(Name = "LogOnFormType", Order = 3, IsRequired = false)]
        public short LogOnFormType
        {
            get
            {
                return this.logOnFormType;
            }

            set
            {
                this.logOnFormType = value;
                this.OnPropertyChanged("LogOnFormType");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of BuildLogOnFormData.
        /// </returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            // Starts from the log-on core subtype so that the base overload can fill the shared
            // fields into it.
            DalsaTix.Core.Model.Forms.BuildForms.BuildLogOnFormData baseFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildLogOnFormData();
            // The cast holds only if the base overload returns an object of the type it was given.
            baseFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildLogOnFormData)this.ConvertToCoreModel(baseFormData);
            baseFormData.UsePassword = this.UsePassword;
            baseFormData.UseSystemAccount = this.UseSystemAccount;
            // The cast does no range check. The documented values are 1 to 4, and the default 0
            // matches none of them.
            baseFormData.LogOnFormType = (LogOnFormType)this.LogOnFormType;
            return baseFormData;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core object is expected to be the log-on subtype. The log-on fields below are
            // read from this cast result.
            DalsaTix.Core.Model.Forms.BuildForms.BuildLogOnFormData baseFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildLogOnFormData;
            // Base fields are copied first, then the log-on fields.
            base.ConvertFromCoreModel(coreModelObject);
            this.UsePassword = baseFormData.UsePassword;
            this.UseSystemAccount = baseFormData.UseSystemAccount;
            this.LogOnFormType = (short)baseFormData.LogOnFormType;
        }
    }
}
