using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Entities
{
	/// <summary>
	/// Identifier for an entity definition
	/// </summary>
	[DataContract]
	public class SPPEntityDefinitionIdentity
	{
		#region Private Members
		/// <summary>
		/// The ID of the entity
		/// </summary>
		private string id;

		/// <summary>
		/// Name of the entity definition
		/// </summary>
		private string name;

		/// <summary>
		/// Defaults to TRUE.
		/// This member is only used on the client side for New/Edit dialogs.  Client UI sets this to FALSE to prevent a round trip.
		/// </summary>
		private bool retrieveEntityData = true;

		/// <summary>
		/// Default is true  If ID is null get the ID from the server automatically
		/// if the caller has already retrieved the ID they can set this member to false
		/// to prevent the additional round trip to the server
		/// </summary>
		private bool automaticallyPopulate = true;

		/// <summary>
		/// Value of automaticallyPopulate held while the serializer reads the members
		/// </summary>
		private bool automaticallyPopulateBeforeSerializing;
		#endregion

		/// <summary>
		/// Constructor that takes in an SPPEntityDefinitionIdentity
		/// </summary>
		/// <param name="entityDefinitionIdentity"></param>
		public SPPEntityDefinitionIdentity(SPPEntityDefinitionIdentity entityDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);

			// Only the id, Name and RetrieveEntityData are copied;
			// automaticallyPopulate keeps its field default of true.
			id = entityDefinitionIdentity.ID;
			name = entityDefinitionIdentity.name;
			// The private field of the source is read so its ID getter's server lookup does not
			// run again.
			RetrieveEntityData = entityDefinitionIdentity.retrieveEntityData;
		}

	    /// <summary>
	    /// Default ctor
	    /// </summary>
	    public SPPEntityDefinitionIdentity()
	    {
		    Initialize();
	    }

		#region Public Properties

		/// <summary>
		/// If id not set, will retrieve from database with name.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SPPEntityDefinitionIdentity", Justification = "This is required for logging")]
		public string ID
		{
			get
			{
				// The lookup runs only when the id is empty, a name is known and automatic
				// population is on; otherwise the stored id is returned unchanged.
				if (automaticallyPopulate && String.IsNullOrEmpty(id) && !String.IsNullOrEmpty(Name))
				{
					Logger.LogMessage("SPPEntityDefinitionIdentity.Id - get Id via automaticallyPopulate", LogCategory.SPPEntityDefinitionIdentity);
					using (var communicator = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
					{
						// The whole identity is sent and only its id is taken from the reply; a
						// null reply leaves the id empty, so the next get calls the server again.
						var identity = communicator.CreateChannel().GetEntityDefinitionIdentity(GlobalSettings.SystemSessionId, this);
						if (identity != null)
						{
							id = identity.id;
						}
					}
				}
				return id;
			}
			set
			{
				id = value;
			}
		}

		public bool AutomaticallyPopulate
		{
			get
			{
				return automaticallyPopulate;
			}
            set
            {
                automaticallyPopulate = value;
            }
		}


		/// <summary>
		/// Name of the entity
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
		/// Global RetrieveEntityData
		/// </summary>
		[DataMember]
		public bool RetrieveEntityData
		{
			get { return retrieveEntityData; }
			set { retrieveEntityData = value; }
		}

		#endregion


		#region DataContract Methods
		/// <summary>
		/// Sets the default values; used on construction and on deserialization.
		/// </summary>
		private void Initialize()
		{
			// Also run before deserialization, because DataContract does not call constructors or
			// field initializers.
			retrieveEntityData = true;
			automaticallyPopulate = true;
		}

		/// <summary>
		/// Used by DataContract on deserialization.
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// Used by DataContract on serialization.
		/// </summary>
		/// <param name="context"></param>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// Stops the ID getter from calling the server while the serializer reads it; the flag
			// is put back once serialization ends.
			automaticallyPopulateBeforeSerializing = automaticallyPopulate;
			automaticallyPopulate = false;
		}

		/// <summary>
		/// Used by DataContract after serialization.
		/// </summary>
		/// <param name="context"></param>
		[OnSerialized]
		private void OnSerialized(StreamingContext context)
		{
			automaticallyPopulate = automaticallyPopulateBeforeSerializing;
		}

		#endregion
	}
}
