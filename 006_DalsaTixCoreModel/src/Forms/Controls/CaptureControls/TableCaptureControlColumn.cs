/*
 * Models one column of a table capture control as a data contract, holding its widths, header and
 * title text, edit flags, style, choice items with a lookup source, display and behaviour
 * settings, and a dynamic data action. Construction and deserialization both run the same
 * initializer, so a column starts with empty choice and action objects and is visible.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms.Events;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
	[DataContract()]
	public class TableCaptureControlColumn
	{
		public TableCaptureControlColumn()
		{
			Initialize();
		}

		[DataMember()]
		public Int32 Width { get; set; }

		[DataMember()]
		public bool ReadOnly { get; set; }

		[DataMember()]
		public bool Editable { get; set; }

		[DataMember()]
		public String Header { get; set; }

		[DataMember()]
		public String Title { get; set; }

		[DataMember()]
		public bool Multiline { get; set; }
		
		[DataMember()]
		public bool PreserveLineBreaks { get; set; }

		[DataMember()]
		public TableCaptureControlColumnStyle Style { get; set; }

		[DataMember()]
		public ChoiceDataSourceEntityCollection Items { get; set; }

		[DataMember()]
		public ChoiceDataSourceEntity Lookup { get; set; }

		[DataMember()]
		public TableControlColumnIdentity Identity { get; set; }

		[DataMember()]
		public Display Display { get; set; }

		[DataMember()]
		public Int16 ValueColumnWidth { get; set; }

		[DataMember()]
		public Int16 TextColumnWidth { get; set; }

		[DataMember()]
		public Behaviour Behaviour { get; set; }

		[DataMember()]
		public bool Visible { get; set; }

		[DataMember()]
		public FormActionIdentity DynamicData { get; set; }

		[DataMember()]
		public double PercentageWidth { get; set; }

		/// <summary>
		/// Members left out of a serialized payload keep these defaults, because they are set
		/// before any data is read.
		/// </summary>
		private void Initialize()
		{
			Items = new ChoiceDataSourceEntityCollection();
			Lookup = new ChoiceDataSourceEntity();
			DynamicData = new FormActionIdentity();
			// Visible is the only flag defaulted to true.
			Visible = true;
			Multiline = false;
			PreserveLineBreaks = false;
		}

		/// <summary>
		/// DataContractSerializer skips constructors, so without this hook omitted Items, Lookup
		/// and DynamicData would stay null and Visible false.
		/// </summary>
		[OnDeserializing()]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
