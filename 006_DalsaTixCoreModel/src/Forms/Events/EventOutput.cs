using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Data captured from a remote event
	/// </summary>
	[DataContract]
	[KnownType(typeof(object[]))]
	[KnownType(typeof(object[][]))]
	[KnownType(typeof(System.DBNull))]
	public class EventOutput
	{
		#region herdclass lifecycle

		#region initialize

		/// <summary>
		/// Default constructor
		/// </summary>
		public EventOutput()
		{
			// Single place for defaults. It sets nothing, so OutputData, Destination, ColumnNames
			// and OutputDataType start null, and DestinationType and SelectionMode start at their
			// enums' zero value.
			this.Initialize();
        }

		/// <summary>
		/// Initialize instance
		/// </summary>
		private void Initialize()
		{

        }

		#endregion

		#region deserialization

		/// <summary>
		/// Called when deserializing
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer does not run the constructor, so this hook is the only way
			// defaults reach a deserialized instance. Any default added to Initialize is applied
			// here before members are read.
			this.Initialize();
		}

		#endregion

		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets the data returned
		/// </summary>
		/// <value>
		/// The data.
		/// </value>
		[DataMember]
		public object OutputData { get; set; }

        /// <summary>
        /// Gets or sets the destination
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        [DataMember]
        public string Destination { get; set; }

        /// <summary>
        /// Gets or sets the type of the destination.
        /// </summary>
        /// <value>
        /// The type of the destination.
        /// </value>
        [DataMember]
        public ParameterSource DestinationType { get; set; }

		/// <summary>
		/// Gets or sets the list of output fields.
		/// </summary>
		/// <value>
		/// The list of output fields.
		/// </value>
		[DataMember]
		public List<string> ColumnNames { get; set; }

		/// <summary>
		/// Gets or sets the selection mode.
		/// </summary>
		/// <value>
		/// The selection mode.
		/// </value>
		[DataMember]
		public SelectionMode SelectionMode { get; set; }

		/// <summary>
		/// Gets or sets the type of the output file.
		/// </summary>
		/// <value>
		/// The type of the output file.
		/// </value>
		[DataMember]
		public string OutputDataType { get; set; }

		#endregion
	}
}
