#region references

using System.Globalization;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.DotNet
{
    /// <summary>
    /// Class Describes a Method Identity
    /// </summary>
    [DataContract]
    public class MethodIdentity
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="MethodIdentity"/> class.
        /// </summary>
        public MethodIdentity()
        {
        }


        /// <summary>
        /// Method Name 
        /// </summary>
        /// <value>the method name</value>
        [DataMember]
        public string MethodName { get;  set; }

        /// <summary>
        /// Duplicate Number of the Method.
        /// </summary>
        /// <value>the method number</value>
        [DataMember]
        public short DuplicateMethodNo { get;  set; }

        /// <summary>
        /// Creates the string representation of the Method Identity
        /// </summary>
        /// <returns>the method identity as a string</returns>
        public override string ToString()
        {
            // The invariant culture keeps the number's formatting the same on every server locale.
            return string.Format(CultureInfo.InvariantCulture, "MethodName:{0}, DuplicateMethodNo:{1}",
                                 MethodName, DuplicateMethodNo);
        }
    }

}
