using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    /// <summary>
    /// Represents a custom Template Attribute in Agility.
    /// </summary>
    [DataContract]
    public class ChecklistTemplateColumn
    {
        #region Private fields

        private string description;
        private short position;
        private ChecklistTemplateColumnIdentity identity;

        #endregion

        #region Private methods

        /// <summary>
        /// Only the identity is created here. Description stays null and Position stays 0 until
        /// set.
        /// </summary>
        private void Initialize()
        {
            identity = new ChecklistTemplateColumnIdentity();
        }

        /// <summary>
        /// The serializer skips the constructor, so the identity is created here for Name to write
        /// into.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Public constructor

        /// <summary>
        /// Initializes a new instance of the ChecklistTemplateColumn class with default properties.
        /// </summary>
        public ChecklistTemplateColumn()
        {
            Initialize();
        }

        #endregion

        #region Public properties

        /// <summary>
        ///  The Template Description.
        /// This property maps to the Description of the Template
        /// </summary>
        [DataMember]
        public String Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        /// <summary>
        ///  The position of the Template Column.
        /// </summary>
        [DataMember]
        public short Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }


        ///<summary>
        /// The name of this Template Column.
        /// This property maps to the Name of the column's Identity.
        /// </summary>
        [DataMember]
        public String Name
        {
            // Name lives on the current Identity, so Identity must not be null. With default
            // alphabetical member order Identity is read before Name, so the serialized Name is
            // set on the deserialized identity.
            get
            {
                return this.identity.Name;
            }
            set
            {
                this.identity.Name = value;
            }
        }

        /// <summary>
        /// The ChecklistTemplateColumnIdentity of the Template Column.
        /// </summary>
        [DataMember]
        public ChecklistTemplateColumnIdentity Identity
        {
            get
            {
                return this.identity;
            }
            set
            {
                this.identity = value;
            }
        }
        #endregion
    }
}
