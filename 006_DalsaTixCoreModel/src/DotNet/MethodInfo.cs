#region references

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.DotNet
{
    /// <summary>
    /// Describes a Method.
    /// </summary>
    [DataContract]
    public class MethodInfo
    {
        #region Properties

        /// <summary>
        /// Initializes a new instance of the 
        /// MethodInfo class.
        /// </summary>
        public MethodInfo()
        {
        }

        /// <summary>
        /// Name of the Method
        /// </summary>
        /// <value>The name of the method</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ParameterInfo Object which has details about 
        /// the return type of the method
        /// <seealso cref="ParameterInfo"/>
        /// </summary>
        /// <value>the method return type</value>
        [DataMember]
        public ParameterInfo ReturnType { get; set; }

        /// <summary>
        /// Returns a ParameterInfo Object
        /// <seealso cref="ParameterInfo"/>
        /// </summary>
        /// <value>the method return parameter</value>
        [DataMember]
        public ParameterInfo ReturnParameter { get; set; }

        /// <summary>
        /// Array of Parameter Information objects
        /// <seealso cref="ParameterInfo"/>
        /// </summary>
        /// <value>the method parameters</value>
        [DataMember]
        public ParameterInfoCollection Parameters { get; set; }

        #endregion
    }
}
