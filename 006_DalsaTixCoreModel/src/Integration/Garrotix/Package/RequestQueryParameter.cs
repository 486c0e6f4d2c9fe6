namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains information about document package query query string
    /// </summary>
    [Serializable]
    [DataContract]
    public class RequestQueryParameter
    {
        /// <summary>
        /// Initializes a new instance of the RequestQueryParameter class.
        /// </summary>
        public RequestQueryParameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RequestQueryParameter class.
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="parameterValue">value</param>
        public RequestQueryParameter(string name, string parameterValue)
        {
            // Both values are stored as given, with no check for null or empty. Any check on the
            // name or value has to happen where the parameter is used.
            this.ParameterName = name;
            this.ParameterValue = parameterValue;
        }

        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        [DataMember]
        public string ParameterName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember]
        public string ParameterValue { get; set; }
    }
}
