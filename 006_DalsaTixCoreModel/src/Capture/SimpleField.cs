namespace DalsaTix.Core.Model.Capture
{
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Scripting;

    /// <summary>
    /// Represents the definition of a simple capture field.
    /// A simple capture field accepts single values only.
    /// </summary>
    [DataContract]
    [DebuggerDisplay( "Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}" )]
    public class SimpleField : CaptureField
    {
        #region Constructors
        public SimpleField()
        {
            this.Initialize();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not run Initialize, so
        /// ChoiceItemsSource and Lookup keep their property defaults (null) and FieldType comes
        /// from the base constructor.
        /// </summary>
        public SimpleField( string id, string name )
            : base( id, name )
        {
        }

        /// <summary>
        /// Initialize is not run here either; FieldType is taken from the argument instead of
        /// defaulting to Text.
        /// </summary>
        public SimpleField( string id, string name, CaptureFieldType fieldType )
            : base( id, name, fieldType )
        {
        }
        #endregion

        #region Properties
        [DataMember]
        public object DefaultValue { get; set; }

        [DataMember]
        public ChoiceDataSourceEntityCollection ChoiceItemsSource { get; set; }

        [DataMember]
        public LookupIdentity Lookup { get; set; }

        /// <summary>
        /// Indicates if batch class capture field has overridden the default value.
        /// </summary>
        [DataMember]
        public bool IsDefaultValueOverridden { get; set; }

        /// <summary>
        /// Indicates whether a value entered into a validation field should be validated against the full list of choice values
        /// </summary>
        [DataMember]
        public bool ValidateValueAgainstChoiceValues { get; set; }
        #endregion

        #region Methods
        private void Initialize()
        {
            this.DefaultValue = null;
            this.FieldType = CaptureFieldType.Text;
            this.ChoiceItemsSource = new ChoiceDataSourceEntityCollection();
            this.Lookup = new LookupIdentity();
            this.ValidateValueAgainstChoiceValues = false;
        }

		/// <summary>
		/// DataContractSerializer does not call constructors; this runs before members are read, so
		/// members absent from the payload get the Initialize defaults instead of null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing( StreamingContext context )
		{
			this.Initialize();
		}
        #endregion
    }
}
