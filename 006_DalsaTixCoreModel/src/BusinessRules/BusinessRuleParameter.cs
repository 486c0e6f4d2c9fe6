using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// ParameterType and BusinessRuleParameterType are separate, independently set members. Neither
    /// is derived from the other.
    /// </summary>
    [DataContract]
    public class BusinessRuleParameter
    {
        #region Member Variables

        /// <summary>
        /// Stores the Business Rule Parameter name.
        /// </summary>
        private string name = String.Empty;

        /// <summary>
        /// Stores the Business Rule Parameter type.
        /// </summary>
        private short type;

        /// <summary>
        /// Stores the Business Rule Parameter value.
        /// </summary>
        private object parameterValue;

        /// <summary>
        /// Stores the Business Rule Parameter type.
        /// </summary>
        private BusinessRuleParameterType businessruleparameterType;
        #endregion

        #region Constructors

        /// <summary>
        /// Default BusinessRuleParameter Constructor.
        /// </summary>
        public BusinessRuleParameter()
        {
            Initialize();
        }
        #endregion

        #region Properties

        [DataMember]
        public BusinessRuleParameterType BusinessRuleParameterType
        {
            get
            {
                return businessruleparameterType;
            }

            set
            {
                businessruleparameterType = value;
            }
        }

        /// <summary>
        /// Stores the name of the Business Rule parameter.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Stores the type of the Business Rule parameter.
        /// </summary>
        [DataMember]
        public short ParameterType
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Stores the value of the Business Rule parameter.
        /// </summary>
        [DataMember]
        public object Value
        {
            get
            {
                return parameterValue;
            }

            set
            {
                parameterValue = value;
            }
        }

        #endregion

        /// <summary>
        /// DataContractSerializer skips constructors and field initializers, so this restores the
        /// name and type defaults. Value is not reset and stays null when a message omits it.
        /// </summary>
        private void Initialize()
        {
            name = String.Empty;
            type = 0;
        }

        /// <summary>
        /// Method automatically invoked when de-serializing the object.
        /// </summary>
        /// <param name="context">Streaming Context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Without this call a deserialized parameter whose message lacks Name would have a
            // null Name instead of an empty one.
            Initialize();
        }
    }
}
