#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// This class has all the constraints information and manageing variables.
	/// </summary>
	[DataContract]
	public class FieldConstraintEntity
	{
		#region Private Declarations

		private bool isMaxLengthSet;
		private bool hasConstraint;
		private bool isRequired;
		private bool isMinLengthSet;
		private bool isMaxValueSet;
		private bool isMinValueSet;
		private long maxLength;
		private long minLength;
		private double maxValue;
		private double minValue;
		private bool isChoiceEmptySelectionMessageSet;
		private string choiceEmptySelectionMessage;
		private bool isAggregate;
		private int mask;
		private bool isKeyField;
		private bool isUnique;
        private bool isMaxHeightSet;
        private long maxHeight;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor of FieldConstraintEntity class
        /// </summary>
        public FieldConstraintEntity()
		{
			Initialize();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Check whether entity has any constraint on it..
		/// </summary>
		[DataMember]
		public bool HasConstraintsDeclared
		{
			// This is stored on its own. It is not derived from the other flags or limits.
			get { return this.hasConstraint; }
			set { this.hasConstraint = value; }
		}

		/// <summary>
		/// Checks whether field is required or not..
		/// </summary>
		[DataMember]
		public bool IsRequired
		{
			get { return this.isRequired; }
			set { this.isRequired = value; }
		}

		/// <summary>
		/// Check whether max length is set and defined in the XML.
		/// </summary>
		public bool IsMaxLengthSet
		{
			// The Is*Set flags are not data members. After deserialization they are rebuilt only
			// through the property setters.
			get { return this.isMaxLengthSet; }
        }

        /// <summary>
        /// Check whether max Height is set and defined in the XML.
        /// </summary>
        public bool IsMaxHeightSet
        {
            get { return this.isMaxHeightSet; }
        }

        /// <summary>
        /// Check whether min length is set and defined in the XML.
        /// </summary>
        public bool IsMinLengthSet
		{
			get { return this.isMinLengthSet; }
		}
		
		/// <summary>
		/// Checks whether entity has max value constraint
		/// </summary>
		public bool IsMaxValueSet
		{
			get { return isMaxValueSet; }
		}

		/// <summary>
		/// Check whether entity has min value constraint
		/// </summary>
		public bool IsMinValueSet
		{
			get { return this.isMinValueSet; }
		}

		/// <summary>
		/// Gets or sets the max length for entity.
		/// </summary>
		[DataMember]
		public long MaxLength
		{
			get { return this.maxLength; }
			set
			{
				this.maxLength = value;
				// The flag only ever turns on. Setting MaxLength back to 0 keeps IsMaxLengthSet
				// true, and a limit of exactly 0 cannot be recorded as set. A negative value does
				// set it.
				if (maxLength != 0)
					this.isMaxLengthSet = true;
			}
		}

		/// <summary>
		/// Gets or sets min length for entity.
		/// </summary>
		[DataMember]
		public long MinLength
		{
			get { return this.minLength; }
			set
			{
				this.minLength = value;
				// Same rule as MaxLength: 0 means "not set", and the flag is never cleared.
				if (minLength != 0)
					this.isMinLengthSet = true;
            }
        }


        /// <summary>
        /// Gets or sets max height for entity.
        /// </summary>
        [DataMember]
        public long MaxHeight
        {
            get { return this.maxHeight; }
            set
            {
                this.maxHeight = value;
                // Same rule as MaxLength: 0 leaves the flag as it was, and any other value sets it
                // for good.
                if (this.maxHeight != 0)
                    this.isMaxHeightSet = true;
            }
        }

        /// <summary>
        /// Checks whether entity has defined any empty selection message
        /// </summary>
        public bool IsChoiceEmptySelectionMessageSet
		{
			get { return this.isChoiceEmptySelectionMessageSet; }
		}

		/// <summary>
		/// Gets or sets the Choice Empty Selection String
		/// </summary>
		[DataMember]
		public string ChoiceEmptySelectionString
		{
			get { return this.choiceEmptySelectionMessage; }
			set
			{
				this.choiceEmptySelectionMessage = value;
				// Null or empty leaves the flag untouched. Null is still stored, so the getter can
				// return null rather than string.Empty.
				if (!string.IsNullOrEmpty(this.choiceEmptySelectionMessage))
					this.isChoiceEmptySelectionMessageSet = true;
			}
		}

		/// <summary>
		/// Gets or sets max numeric value constaint
		/// </summary>
		[DataMember]
		public double MaxValue
		{
			get { return this.maxValue; }
			set
			{
				this.maxValue = value;
				// Zero cannot be a recorded bound. For example, MaxValue = -1 sets IsMaxValueSet,
				// but MaxValue = 0 does not, and resetting to 0 keeps an earlier true.
				if (maxValue != 0)
					this.isMaxValueSet = true;
			}
		}

		/// <summary>
		/// Gets or sets min numeric value constaint
		/// </summary>
		[DataMember]
		public double MinValue
		{
			get { return this.minValue; }
			set
			{
				this.minValue = value;
				// Same rule as MaxValue: MinValue = 0 never marks the bound as set.
				if (minValue != 0)
					this.isMinValueSet = true;
			}
		}

		/// <summary>
		/// Get or set whether the field needs to be added.
		/// </summary>
		[DataMember]
		public bool IsAggregate
		{
			get { return this.isAggregate; }
			set { this.isAggregate = value; }
		}

		/// <summary>
		/// Get or set the mask of the field
		/// </summary>
		[DataMember]
		public int Mask
		{
			get { return this.mask; }
			set { this.mask = value; }
		}

		/// <summary>
		/// Get or set whether the field is a key field
		/// </summary>
		[DataMember]
		public bool IsKeyField
		{
			get { return this.isKeyField; }
			set { this.isKeyField = value; }
        }

        /// <summary>
        /// Get or set whether the field is unique
        /// </summary>
        [DataMember]
        public bool IsUnique
        {
            get { return this.isUnique; }
            set { this.isUnique = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialization logic goes here.
        /// </summary>
        private void Initialize()
		{
			this.minLength = 0;
			this.maxLength = 0;
			this.minValue = 0;
            this.maxValue = 0;
            this.maxHeight = 0;

			this.isMinValueSet = false;
			this.isMaxValueSet = false;
			this.isMinLengthSet = false;
			this.isMaxLengthSet = false;
			this.isChoiceEmptySelectionMessageSet = false;
			this.isRequired = false;
			this.hasConstraint = false;
			// This starts as string.Empty, not null, so the getter returns "" until a value is
			// assigned.
			this.choiceEmptySelectionMessage = string.Empty;
			this.isAggregate = false;
			this.isKeyField = false;
            this.isUnique = false;
            this.isMaxHeightSet = false;
        }

        /// <summary>
        /// Method to initialize the entity properties for the
        /// deserialization.
        /// </summary>
        [OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The data contract serializer does not run the constructor, so this resets every
			// field before members are read. The setters that run next can then raise the Is*Set
			// flags from the incoming values.
			Initialize();
		}

        #endregion
    }
}
