/*
 * Records the verdict of checking whether a variable's value may be replaced: two flags (update
 * allowed, compatible) and a resulting variable type. Each Validate method tests one pair of old
 * and new VariableType values, and ValidateForArrayType also looks at the new Variable itself.
 * When a method's case matches, it sets the flags, sometimes sets NewVariableType, and returns
 * true. Every false return leaves the state unchanged, so the methods can be tried one after
 * another and the first true result decides. Both flags start false on construction and again
 * before data contract deserialization, while NewVariableType is left as it was.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// VariableCompatibility is used while updating the variable value from the UI
    /// It explains whether value of the variable can be updated or not
    /// </summary>
    [DataContract]
    public class VariableCompatibility
    {
        #region Constructors

        /// <summary>
        /// Both flags start false, so an instance that no Validate method matched reports neither
        /// an allowed update nor compatibility.
        /// </summary>
        public VariableCompatibility()
        {
            this.allowUpdate = false;
            this.compatible = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This property shows whether the variable value can be updated
        /// </summary>
        [DataMember]
        public bool AllowUpdateVariable
        {
            get
            {
                return this.allowUpdate;
            }

            set
            {
                this.allowUpdate = value;
            }
        }

        /// <summary>
        /// This property shows the compatibility of the variable
        /// </summary>
        [DataMember]
        public bool VariableCompatible
        {
            get
            {
                return this.compatible;
            }

            set
            {
                this.compatible = value;
            }
        }

        /// <summary>
        /// This property contains new variable type for the variable
        /// </summary>
        [DataMember]
        public VariableType NewVariableType
        {
            // Only the Nullable, Xml, Entity, Document, Folder, Checklist, XmlExpression and
            // System methods assign this; the other methods leave the previous or default value in
            // place.
            get
            {
                return this.newVarType;
            }

            set
            {
                this.newVarType = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs only when the old type is Complex and either the new type or the supplied
        /// variable's own VariableType is Complex. It then accepts three cases: a null value, a
        /// value whose TypeOfValue is Complex, or a null or empty string, which is stored back as
        /// null. For example, old Complex, new String, variable type Complex and Value "" enters
        /// the branch, takes the third case, nulls Value and returns true.
        /// </summary>
        public bool ValidateForArrayType(VariableType oldValueType, VariableType newValueType, Variable newVariableValue)
        {
            // Check if oldValueType is Complex type and newValueType is Complex type
            if ((oldValueType == VariableType.Complex && newValueType == VariableType.Complex)
                || (oldValueType == VariableType.Complex && newVariableValue != null && newVariableValue.VariableType == VariableType.Complex))
            {
                // In the first condition nothing guarantees the variable is non-null, so it is
                // checked before Value is read.
                ArgumentValidator.ValidateForNotNull("variableValue", newVariableValue);

                if (newVariableValue.Value == null)
                {
                    this.AllowUpdateVariable = true;
                    this.VariableCompatible = true;

                    newVariableValue.Value = null;
                    return true;
                }

                if (newVariableValue.TypeOfValue == VariableType.Complex)
                {
                    this.AllowUpdateVariable = true;
                    this.VariableCompatible = true;
                    return true;
                }

                // This is reached only for a non-null value that is not Complex. The cast assumes
                // a string, so a value of another runtime type raises InvalidCastException instead
                // of returning false.
                if (string.IsNullOrEmpty((string)newVariableValue.Value))
                {
                    this.AllowUpdateVariable = true;
                    this.VariableCompatible = true;

                    // value is not changed. However, since value cannot be empty, set it is null
                    newVariableValue.Value = null;
                    return true;
                }
            }

            // Returned both when the Complex branch is not entered and when the value is a
            // non-empty, non-Complex string such as "abc".
            return false;
        }

        /// <summary>
        /// Accepts an old Reference or Dispatch type when the new type is Unknown or System.
        /// NewVariableType is not touched, so it keeps whatever value it had before.
        /// </summary>
        public bool ValidateForObjectInstanceType(VariableType oldValueType, VariableType newValueType)
        {
            if (newValueType == VariableType.Unknown)
            {
                if (oldValueType == VariableType.Reference || oldValueType == VariableType.Dispatch)
                {
                    this.allowUpdate = true;
                    this.VariableCompatible = true;
                    return true;
                }
            }

            if (newValueType == VariableType.System)
            {
                if (oldValueType == VariableType.Reference || oldValueType == VariableType.Dispatch)
                {
                    this.allowUpdate = true;
                    this.VariableCompatible = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts an old NullableDate replaced by Date, Unknown or String. It pins NewVariableType
        /// to NullableDate so the nullable type is kept rather than taken from the input; for
        /// example, old NullableDate with new String yields NullableDate.
        /// </summary>
        public bool ValidateForNullableDateType(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.NullableDate && newValueType == VariableType.Date
                || (oldValueType == VariableType.NullableDate && newValueType == VariableType.Unknown) 
                || (oldValueType == VariableType.NullableDate && newValueType == VariableType.String))

            {
                this.NewVariableType = VariableType.NullableDate;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern for NullableString: a new Unknown or String keeps NullableString as the
        /// resulting type.
        /// </summary>
        public bool ValidateForNullableStringType(VariableType oldValueType, VariableType newValueType)
        {
            if ((oldValueType == VariableType.NullableString && newValueType == VariableType.Unknown)
                || (oldValueType == VariableType.NullableString && newValueType == VariableType.String))
            {
                this.NewVariableType = VariableType.NullableString;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the new type is examined. System or Unknown yields compatible true but update not
        /// allowed, so a true return here means the case was decided, not that the update is
        /// permitted.
        /// </summary>
        public bool ValidateForNullOrEmpty(VariableType newValueType)
        {
            // value cannot be empty and hence, it is invalid
            if (newValueType == VariableType.System || newValueType == VariableType.Unknown)
            {
                this.allowUpdate = false;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rejects an old System or Unknown type moving to Reference or Dispatch by setting both
        /// flags false, yet it returns true because the case is decided. The return value signals
        /// that the case was handled, not that it is valid.
        /// </summary>
        public bool ValidateForComplexType(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.System || oldValueType == VariableType.Unknown)
            {
                if (newValueType == VariableType.Reference || newValueType == VariableType.Dispatch)
                {
                    this.allowUpdate = false;
                    this.VariableCompatible = false;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts a String value for an old Xml variable and keeps Xml as the resulting type; a
        /// new type other than String returns false.
        /// </summary>
        public bool ValidateForXmlType(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.Xml && newValueType == VariableType.String)
            {
                this.NewVariableType = VariableType.Xml;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same rule for Entity: only a String replacement is accepted, and the type stays Entity.
        /// </summary>
        public bool ValidateForEntityType(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.Entity && newValueType == VariableType.String)
            {
                this.NewVariableType = VariableType.Entity;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same rule for Document: a String replacement keeps the Document type.
        /// </summary>
        public bool ValidateForDocumentType(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.Document && newValueType == VariableType.String)
            {
                this.NewVariableType = VariableType.Document;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same rule for Folder: a String replacement keeps the Folder type.
        /// </summary>
        public bool ValidateForFolderType(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.Folder && newValueType == VariableType.String)
            {
                this.NewVariableType = VariableType.Folder;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts the change in either direction between Checklist and String, and the result is
        /// Checklist both ways; for example, old String with new Checklist yields Checklist.
        /// </summary>
        public bool ValidateForChecklistType(VariableType oldValueType, VariableType newValueType)
        {
            if ((oldValueType == VariableType.Checklist && newValueType == VariableType.String)
                || (oldValueType == VariableType.String && newValueType == VariableType.Checklist))
            {
                this.NewVariableType = VariableType.Checklist;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignores the new type entirely. An old XmlExpression or Text type is accepted, and the
        /// result becomes XmlExpression even when the old type was Text.
        /// </summary>
        public bool ValidateForXmlExpressionType(VariableType oldValueType)
        {
            // since the value given in Text box will be string type
            // we could be in trouble to validate the new value assigned..
            if (oldValueType == VariableType.XmlExpression || oldValueType == VariableType.Text)
            {
                this.NewVariableType = VariableType.XmlExpression;
                this.allowUpdate = true;
                this.VariableCompatible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the other methods, this one adopts the new type as the result. Old System with
        /// new Double yields Double, while old System with new Unknown, or any other type outside
        /// the listed five, returns false.
        /// </summary>
        public bool ValidateForSystemVariable(VariableType oldValueType, VariableType newValueType)
        {
            if (oldValueType == VariableType.System)
            {
                if (newValueType == VariableType.System
                    || newValueType == VariableType.String || newValueType == VariableType.Double
                    || newValueType == VariableType.Short || newValueType == VariableType.Long)
                {
                    this.NewVariableType = newValueType;
                    this.allowUpdate = true;
                    this.VariableCompatible = true;
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Class Variables

        /// <summary>
        /// This variable shows the update is allowed or not for this variable value
        /// </summary>
        private bool allowUpdate;

        /// <summary>
        /// This variable shows the compatibility of the new value of variable
        /// </summary>
        private bool compatible;

        /// <summary>
        /// This variable holds the new variable type
        /// </summary>
        private VariableType newVarType;

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes all the member with their default values
        /// </summary>
        private void Initialize()
        {
            // Reached through the OnDeserializing callback, which runs before member values are
            // read, so flags absent from the serialized data end up false; NewVariableType is not
            // reset here.
            this.allowUpdate = false;
            this.compatible = false;
        }

        /// <summary>
        /// Deserialize callback method
        /// </summary>
        /// <param name="context">Callback context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // initializing data..
            this.Initialize();
        }

        #endregion
    }
}
