using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
	/// <summary>
	/// Serializable content for control visual configuration, allowing conditional coloring of configured text.
	/// </summary>
	[DataContract]
	public class ConditionalColor
	{
		#region Constructors and Deserialization

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionalColor"/> class.
		/// Constructor
		/// </summary>
		public ConditionalColor()
		{
			this.Initialize();
        }

		/// <summary>
		/// Called when deserializing.
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips the constructor, so this gives deserialized rules the same
			// defaults as new ones.
			this.Initialize();
		}
		#endregion Constructors and Deserialization

		#region private methods

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			// Operator starts at 1, not the short default of 0, so a payload that omits it yields
			// 1. Value defaults to 0, and ColorCode and FadeToColor to null.
			this.Operator = 1;
		}
		#endregion private methods

		#region Public Properties

		/// <summary>
		/// Gets or sets the color code.
		/// </summary>
		/// <value>The color code.</value>
		[DataMember]
		public string ColorCode { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		[DataMember]
		public Int32 Value { get; set; }

		/// <summary>
		/// Gets or sets the operator.
		/// </summary>
		/// <value>The operator.</value>
		[DataMember]
		public short Operator { get; set; }

		/// <summary>
		/// Gets or sets the color to fade to.  This MUST include the # qualifier
		/// </summary>
		/// <value>The fade to color.</value>
		[DataMember]
		public string FadeToColor { get; set; }

		#endregion Public Properties
	}
}
