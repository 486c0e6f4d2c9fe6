using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Types of Rest service calls.
    /// </summary>
    [DataContractAttribute]
	public enum RestRequestType
	{
        /// <summary>
        /// The GET method requests a representation of the specified resource.
        /// </summary>
        [EnumMember]
		Get,

        /// <summary>
        /// The PUT method replaces all current representations of the target resource with the uploaded content.
        /// </summary>
        [EnumMember]
		Put,

        /// <summary>
        /// The POST method is used to submit an entity to the specified resource.
        /// </summary>
        [EnumMember]
		Post,

        /// <summary>
        /// The DELETE method deletes the specified resource.
        /// </summary>
        [EnumMember]
        Delete
	}
}
