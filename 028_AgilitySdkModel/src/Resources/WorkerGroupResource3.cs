/*
 * Represents a worker group as a WCF resource that also lists the identities of its associated
 * resources, and converts it to and from a core WorkerGroupResource. ConvertToCoreModel builds a
 * new core group, copies scalars directly and converts each optional nested member only when it is
 * set. ConvertFromCoreModel casts the incoming Resource to a WorkerGroupResource and writes into
 * the existing nested objects in place.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Resources
{
	/// <summary>
	/// This class represents a worker group.
	/// </summary>
	[DataContract(Name = "WorkerGroupResource3", Namespace = "http://services.example/agility/services/sdk")]
	public class WorkerGroupResource3 : Resource, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
	{
		#region Data Members

		[DataMember(Name = "AssociatedResources", Order = 16, IsRequired = false)]
		public ResourceIdentity3Collection AssociatedResources { get; set; }

		#endregion

		#region "Constructors"

		public WorkerGroupResource3()
		{
			// Created here because ConvertFromCoreModel fills AssociatedResources in place without
			// checking for null.
			this.AssociatedResources = new ResourceIdentity3Collection();
		}

		#endregion

		#region ICoreModelConvertible Implementation

		public override DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Resources.WorkerGroupResource coreModelObject;

			coreModelObject = new DalsaTix.Core.Model.Resources.WorkerGroupResource
			{
				Identity = this.Identity.ConvertToCoreModel(),
				SecurityLevel = this.SecurityLevel,
				SkillLevelMax = this.SkillLevelMax,
				SkillLevelMin = this.SkillLevelMin,
				EmailAddress = this.EmailAddress,
				LastModifiedDate = this.LastModifiedDate,
				NTName = this.NTName
			};

			if (this.Category != null)
			{
				coreModelObject.Category = this.Category.ConvertToCoreModel();
			}

			if (this.Supervisor != null)
			{
				coreModelObject.Supervisor = this.Supervisor.ConvertToCoreModel();
			}

			if (this.LastModifiedUser != null)
			{
				coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
			}

			if (this.AssociatedResources != null)
			{
				foreach (DalsaTix.Core.Model.Resources.ResourceIdentity identity in this.AssociatedResources.ConvertToCoreModel())
				{
					// Each converted identity is added to the collection the new core group
					// already holds, since the initializer above assigns none.
					coreModelObject.AssociatedResources.Add(identity);
				}
			}

			if (this.ExtensionFields != null)
			{
				foreach (DalsaTix.Core.Model.Resources.ResourceExtensionField field in this.ExtensionFields.ConvertToCoreModel())
				{
					coreModelObject.ExtensionFields.Add(field);
				}
			}
			return coreModelObject;
		}

		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// The cast runs before any assignment, so a Resource that is not a WorkerGroupResource
			// throws InvalidCastException and leaves this object unchanged.
			DalsaTix.Core.Model.Resources.WorkerGroupResource coreGroup = (DalsaTix.Core.Model.Resources.WorkerGroupResource)coreModelObject;

			this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
			// Category and Supervisor are filled in place with no null check, so both must already
			// exist on this object.
			this.Category.ConvertFromCoreModel(coreModelObject.Category);
			this.SecurityLevel = coreModelObject.SecurityLevel;
			this.SkillLevelMax = coreModelObject.SkillLevelMax;
			this.SkillLevelMin = coreModelObject.SkillLevelMin;
			this.EmailAddress = coreModelObject.EmailAddress;
			this.Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
			this.LastModifiedDate = coreModelObject.LastModifiedDate;
			this.NTName = coreModelObject.NTName;

			if (coreModelObject.LastModifiedUser != null)
			{
				// LastModifiedUser is created only when needed; if the core value is null, the
				// existing value is kept rather than cleared.
				if (this.LastModifiedUser == null)
				{
					this.LastModifiedUser = new ResourceIdentity();
				}
				this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
			}

			this.AssociatedResources.ConvertFromCoreModel(coreGroup.AssociatedResources);
			this.ExtensionFields.ConvertFromCoreModel(coreModelObject.ExtensionFields);
		}

		#endregion

	}
}
