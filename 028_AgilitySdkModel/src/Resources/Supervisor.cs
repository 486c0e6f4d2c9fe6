/*
 * Describes a resource's supervisor for WCF and converts it to and from the core model Supervisor.
 * SupervisorCollection groups supervisors for transfer. The constructor supplies Identity and
 * Server so ConvertFromCoreModel can fill them in place. ConvertToCoreModel builds a new core
 * object and falls back to default identities for null members.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Resources
{
	/// <summary>
	/// This class represents supervisor.
	/// </summary>
	[DataContract(Name = "Supervisor", Namespace = "http://services.example/agility/services/sdk")]
	public class Supervisor : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Resources.Supervisor>
	{
		#region Data Members

		[DataMember(Name = "Identity", Order = 0, IsRequired = false)]
		public ResourceIdentity Identity { get; set; }

		[DataMember(Name = "Server", Order = 1, IsRequired = false)]
		public Agility.Sdk.Model.Server.ServerIdentity Server { get; set; }

		[DataMember(Name = "ManagerialLevel", Order = 2, IsRequired = false)]
		public short ManagerialLevel { get; set; }

		[DataMember(Name = "EmailAddress", Order = 3, IsRequired = false)]
		public string EmailAddress { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// A default empty constructor.
		/// </summary>
		public Supervisor()
		{
			this.Identity = new ResourceIdentity();
			this.Server = new Agility.Sdk.Model.Server.ServerIdentity();
			// A newly constructed supervisor starts at ManagerialLevel 99 rather than 0, and that
			// value reaches the core model unless something overwrites it.
			this.ManagerialLevel = 99;
		}

		#endregion

		#region IExtensibleDataObject Implementation

		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		public DalsaTix.Core.Model.Resources.Supervisor ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Resources.Supervisor coreModelObject;
			coreModelObject = new DalsaTix.Core.Model.Resources.Supervisor
			{
				Identity = (this.Identity ?? new ResourceIdentity()).ConvertToCoreModel(),
				Server = (this.Server ?? new Agility.Sdk.Model.Server.ServerIdentity()).ConvertToCoreModel(),
				ManagerialLevel = this.ManagerialLevel,
				EmailAddress = this.EmailAddress
			};
			return coreModelObject;            
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Supervisor coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Writes into the Identity and Server instances created by the constructor rather than
			// allocating new ones, so both must be non-null here.
			this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			this.Server.ConvertFromCoreModel(coreModelObject.Server);
			this.ManagerialLevel = coreModelObject.ManagerialLevel;
			this.EmailAddress = coreModelObject.EmailAddress;
		}
	}

	/// <summary>
	/// This class represents a collection of Supervisors.
	/// </summary>
	[CollectionDataContract(Name = "SupervisorCollection", Namespace = "http://services.example/agility/services/sdk")]
	public class SupervisorCollection : BaseCollection<Supervisor, DalsaTix.Core.Model.Resources.Supervisor>
	{
		/// <summary>
		/// Adds no members; the element and core types come from the BaseCollection type arguments,
		/// and the attribute sets the serialized collection's contract name.
		/// </summary>
		public SupervisorCollection()
		{ }
	}
}
