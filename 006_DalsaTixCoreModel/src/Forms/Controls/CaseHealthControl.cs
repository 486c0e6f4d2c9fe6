/*
 * Serializable model of a case health form control. It holds title, session, job, refresh and
 * appearance settings. Its only logic reports the session variable the control depends on, and it
 * looks only at JobId. Built with a FormIdentity, the control passes its type to the base. Built
 * without one, or deserialized, it runs Initialize, which sets nothing yet.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract()]
    public class CaseHealthControl : FormControl
    {
        #region constructors
        public CaseHealthControl()
        {
            Initialize();
        }

        /// <summary>
        /// Only this constructor passes FormControlType.CaseHealth to the base, and it skips
        /// Initialize, so any default added there reaches only the parameterless and deserialized
        /// paths.
        /// </summary>
        public CaseHealthControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CaseHealth)
        {
        }
        #endregion

        #region public properties
        [DataMember()]
        public string TitleText { get; set; }

        [DataMember()]
        public string SessionId { get; set; }

        [DataMember()]
        public MappedItem JobId { get; set; }

        [DataMember()]
        public int RefreshInterval { get; set; }

        [DataMember()]
        public string BorderColor { get; set; }

        [DataMember()]
        public short BorderWidth { get; set; }

        [DataMember]
        public BorderStyle BorderStyle { get; set; }

        [DataMember()]
        public FontInfo Font { get; set; }

        [DataMember()]
        public bool Visible { get; set; }

        [DataMember()]
        public ClientIdMode ClientIdMode { get; set; }

        [DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
        public bool EnableTheming { get; set; }

        [DataMember()]
        public bool EnableViewState { get; set; }

        [DataMember()]
        public ViewStateMode ViewStateMode { get; set; }

        [DataMember()]
        public string BackColor { get; set; }
        #endregion

        /// <summary>
        /// Get the session variables used in this object 
        /// </summary>
        /// <param name="sessionVariables">Collection of session variables</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The collection passed in must be non-null even though its contents are never read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            StringCollection localSessionVariables = new StringCollection();


            // Example: a JobId with Source Session and Name "x" gives a one-entry collection
            // holding "x"; a null JobId, any other source or a null name gives an empty
            // collection.
            if (this.JobId != null && this.JobId.Source == ParameterSource.Session && this.JobId.Name != null)
            {
                localSessionVariables.Add(this.JobId.Name);
            }

            // The caller's reference is replaced, not added to, so entries it held before the call
            // are not in the result.
            sessionVariables = localSessionVariables;
        }

        #region methods
        #region deserialization
        private void Initialize()
        {
        }

        /// <summary>
        /// DataContractSerializer does not run constructors; this hook runs before member values
        /// are assigned, so serialized values overwrite whatever Initialize sets.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #endregion
    }
}
