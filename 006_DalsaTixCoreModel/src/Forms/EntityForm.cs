using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// An entity representing a user interface panel, page, or other custom interface. 
	/// An EntityForm inherits from a generic Form.
	/// </summary>
	[DataContract]
	public class EntityForm : Form
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityForm"/> class.
		/// </summary>
		public EntityForm ()
			: base (FormType.Entity)
		{
			Initialize ();
		}

		#endregion

		/// <summary>
		/// Gets or sets the entity the form is bound to.
		/// </summary>
		/// <value>The entity reference.</value>
		[DataMember]
		public DalsaTix.Core.Model.Entities.EntityRef EntityReference { get; set; }

		/// <summary>
		/// Initializes the object's internal data.
		/// </summary>
		private void Initialize ()
		{
		}

		[System.Runtime.Serialization.OnDeserializing]
		private void OnDeserializing (System.Runtime.Serialization.StreamingContext context)
		{
			this.Initialize ();
		}

	}
}
