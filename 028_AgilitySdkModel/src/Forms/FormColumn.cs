/*
 * Holds one form column's layout (identity, position, size, background colour and its rows) as a
 * data contract and raises PropertyChanged when a setter stores a value. Width is clamped to at
 * least 1 and PercentageWidth to the range 1 to 100 at assignment. ConvertToCoreModel and
 * ConvertFromCoreModel copy these values to and from the core FormColumn, handing the rows to
 * RowCollection. The constructor and the OnDeserializing hook both create the row collection, so
 * Rows starts non-null on either path.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System;
namespace Agility.Sdk.Model.Forms {
	[DataContract(Name = "FormColumn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class FormColumn : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormColumn> {

		#region Constructor(s)

		/// <summary>
		/// PercentageWidth starts at 100, the top of its range; Width and Height keep 0 because the
		/// minimum of 1 for Width applies only inside its setter.
		/// </summary>
		public FormColumn () {
			Rows = new RowCollection ();
			this.PercentageWidth = 100;
		}

		/// <summary>
		/// The field is assigned directly, so no PropertyChanged is raised while deserializing.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing (StreamingContext context) {
			// The serializer skips the constructor, so Rows is created here as well.
			rows = new RowCollection ();
		}

		#endregion

		#region INotifyPropertyChanged

	    /// <summary>
		/// Event raised when property changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Keeps data members the contract does not know, so a serializer round trip preserves
		/// them.
		/// </summary>
		public ExtensionDataObject ExtensionData {get; set;}

		private string id;
		private int displayIndex;
		private Double width;
		private Double percentageWidth;
		private Double height;
		private RowCollection rows;
		private string backgroundColor;
		// Non Serialized properties
		private bool canDelete;

		[DataMember(Name = "Id", IsRequired = false, Order = 0)]
		public string Id {
			get { return id; }
			set {
				if (id != value) {
					id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		[DataMember(Name = "DisplayIndex", IsRequired = false, Order = 1)]
		public int DisplayIndex {
			get { return displayIndex; }
			set {
				if (displayIndex != value) {
					displayIndex = value;
					OnPropertyChanged("DisplayIndex");
				}
			}
		}

		[DataMember(Name = "Width", IsRequired = false, Order = 2)]
		public Double Width {
			get { return width; }
			set {
				// The change test compares the unclamped value, so setting 0.5 when width is
				// already 1 passes it, stores 1 again and still raises PropertyChanged.
				if (width != value) {
					// cannot be less than 1
					if (value < 1) {
						width = 1;
					} else {
						width = value;
					}										
					OnPropertyChanged("Width");
				}
			}
		}

		/// <summary>
		/// Height of the column.
		/// </summary>
		[DataMember(Name = "Height", IsRequired = false, Order = 3)]
		public Double Height {
			get { return height; }
			set {
				if (height != value) {
					height = value;
					OnPropertyChanged("Height");
				}
			}
		}

		[DataMember(Name = "Rows", IsRequired = false, Order = 4)]
		public RowCollection Rows {
			get { return rows; }
			set {
				// Compares references, so a different collection with the same contents still
				// raises the event; both conversion methods dereference Rows, so it must be
				// non-null before either is called.
				if (rows != value) {
					rows = value;
					OnPropertyChanged("Rows");
				}
			}
		}

		[DataMember(Name = "BackgroundColor", IsRequired = false, Order = 5)]
		public string BackgroundColor {
			get { return backgroundColor; }
			set {
				if (backgroundColor != value) {
					backgroundColor = value;
					OnPropertyChanged("BackgroundColor");
				}
			}
		}

		[DataMember(Name = "PercentageWidth", IsRequired = false, Order = 6)]
		public Double PercentageWidth {
			get { return percentageWidth; }
			set {
				// Example: 150 stores 100, 0 stores 1 and 42.5 stores 42.5; as with Width, the
				// change test uses the unclamped value.
				if (percentageWidth != value) {
					if (value < 1)
						percentageWidth = 1;
					else if (value > 100)
						percentageWidth = 100;
					else
						percentageWidth = value;
					OnPropertyChanged("PercentageWidth");
				}
			}
		}

		/// <summary>
		/// Not a DataMember, so it is never serialized; unlike the other setters it raises
		/// PropertyChanged even when the value is unchanged.
		/// </summary>
		public bool CanDelete {
			get { return canDelete; }
			set {
				canDelete = value;
				OnPropertyChanged("CanDelete");
			}
		}

		#region ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormColumn> Members

		public virtual DalsaTix.Core.Model.Forms.FormColumn ConvertToCoreModel () {
			DalsaTix.Core.Model.Forms.FormColumn formColumn = new DalsaTix.Core.Model.Forms.FormColumn ();

			formColumn.Id = Id;
			formColumn.DisplayIndex = DisplayIndex;
			formColumn.Width = Width;
			// Any setter call leaves PercentageWidth at 1 or more, but deserialized data without a
			// PercentageWidth member leaves the field at 0, and then the core object keeps its own
			// value.
			if (PercentageWidth > 0)
				formColumn.PercentageWidth = PercentageWidth;
			formColumn.Height = Height;
			formColumn.BackgroundColor = BackgroundColor;

			// The converted rows are appended one by one into the new core column's own Rows
			// collection instead of replacing it.
			var rows = Rows.ConvertToCoreModel();
			foreach( var row in rows)
            {
				formColumn.Rows.Add(row);
            }

			return formColumn;
		}

		public virtual void ConvertFromCoreModel (DalsaTix.Core.Model.Forms.FormColumn coreModelObject) {

			ArgumentValidator.ValidateForNotNull ("coreModelObject", coreModelObject);

			Id = coreModelObject.Id;
			DisplayIndex = coreModelObject.DisplayIndex;
			// Each value goes through this class's setters, so Width and PercentageWidth are
			// clamped and PropertyChanged fires for every value that changes.
			Height = coreModelObject.Height;
			Width = coreModelObject.Width;
			// A core value of 0 or less is skipped, so this column keeps its current
			// PercentageWidth.
			if (coreModelObject.PercentageWidth > 0)
				PercentageWidth = coreModelObject.PercentageWidth;
			BackgroundColor = coreModelObject.BackgroundColor;

			// Rows are filled into the existing collection, so the Rows reference stays the same
			// and no Rows PropertyChanged is raised.
			Rows.ConvertFromCoreModel (coreModelObject.Rows);
		}

		#endregion

		/// <summary>
		/// The handler is copied to a local first, so a handler removed on another thread between
		/// the null check and the call cannot cause a null invocation.
		/// </summary>
		private void OnPropertyChanged (string propertyName) {
			PropertyChangedEventHandler propChanged = this.PropertyChanged;
			if (propChanged != null) {
				propChanged (this, new PropertyChangedEventArgs (propertyName));
			}
		}

	}
}
