using System.ServiceModel.Channels;
using System.Security;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Personas;
using Agility.Sdk.Model.Resources;
using WcfUtilities = DalsaTix.Common.Utilities.WcfUtilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// This class provides methods to create, delete, find, and update personas.
	/// 
	/// Clients must call a login method that returns a session id to
	/// successfully call any of the methods of this class.
	/// </summary>
	public class PersonaService
	{
	    /// <summary>
	    /// Null when the default constructor is used, and it is passed through unchanged to the
	    /// persona channel factory on each call.
	    /// </summary>
	    Binding binding;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <remarks>
		/// This instance of PersonaService will use the default binding for WCF service consumer.
		/// In some cases, client might need to use a different binding due to the nature of the service.
		/// To ensure that the <see cref="PersonaService"/> uses a specific binding, use the
		/// overloaded constructor by passing in the appropriate binding.
		/// </remarks>
		public PersonaService()
		{
		    // Done before any channel exists, so the first persona call already runs with this
		    // setup.
		    WcfUtilities.SetSecurityProtocol();
		}

		/// <summary>
		/// Overloaded constructor
		/// </summary>
		/// <param name="binding">The type of WCF <see cref="Binding" /> this <see cref="PersonaService"/> instance should use</param>
		public PersonaService(Binding binding)
		{
		    // Repeated here because each constructor runs on its own. Skipping it would leave
		    // instances that use a custom binding without the setup.
		    WcfUtilities.SetSecurityProtocol();
		    // A shared reference: changing the binding object afterwards affects every later call
		    // made by this instance.
		    this.binding = binding;
		}
        
		/// <summary>
		/// Adds a new persona.Persona. 
		/// Pre-conditions:
		///    client must have already logged in using a login method that returns a session id
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="persona">The new persona.Persona you wish to add</param>
        [SecuritySafeCritical]
		public void AddPersona(string sessionId, Persona persona)
		{
			// The try starts before the assert so the finally's revert covers every path after the
			// grant, including a failure while building the factory.
			try
			{
				// Grants unrestricted permissions for the rest of this frame, so the stack walk
				// stops here and does not check callers. The finally must pair with it.
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				// Created per call and disposed when the block ends. No channel is reused, so
				// calls from several threads on one instance share only the binding. An error
				// while closing can come out of the dispose step.
				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					factory.CreateChannel().AddPersona(sessionId, persona);
				}
			}
			finally
			{
				// Reverting in the finally means the elevated rights never outlast the single
				// remote operation, whether it succeeds or throws.
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Get a persona.Persona given a persona.PersonaIdentity
		/// 
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="personaIdentity">The persona.PersonaIdentity you are trying to retrieve</param>
		/// <returns>persona.Persona</returns>
        [SecuritySafeCritical]
		public Persona GetPersona(string sessionId, PersonaIdentity personaIdentity)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					// The persona is taken from the channel before dispose runs, so returning
					// inside the using block is fine.
					return factory.CreateChannel().GetPersona(sessionId, personaIdentity);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Update an existing persona.Persona
		/// 
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="persona">The persona.Persona you are trying to update</param>
        [SecuritySafeCritical]
		public void UpdatePersona(string sessionId, Persona persona)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					factory.CreateChannel().UpdatePersona(sessionId, persona);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Remove a persona.Persona given a persona.PersonaIdentity
		///
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="persona">The persona.PersonaIdentity of persona.Persona you are trying to delete</param>
        [SecuritySafeCritical]
		public void DeletePersona(string sessionId, PersonaIdentity persona)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					factory.CreateChannel().DeletePersona(sessionId, persona);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Gets a persona.PersonaCollection filtered by the category.
		/// 
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="category">The category.CategoryIdentity to use to filter the list of personas</param>
		/// <returns>persona.PersonaCollection</returns>
        [SecuritySafeCritical]
		public PersonaCollection GetPersonas(string sessionId, CategoryIdentity category)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					// The category goes to the server unchanged. What an empty or null category
					// returns is decided by the service.
					return factory.CreateChannel().GetPersonas(sessionId, category);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Updates the members of a group resource with the given persona.
		///
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="groupResource">resource identity of the group resource members you wish to affect</param>
		/// <param name="persona">persona identity</param>
	    [SecuritySafeCritical]
		public void UpdateGroupMembersWithPersona(string sessionId, ResourceIdentity groupResource, PersonaIdentity persona)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					// Pattern as in AddPersona. Any new method added here should copy the try,
					// assert, using and finally order exactly.
					factory.CreateChannel().UpdateGroupMembersWithPersona(sessionId, groupResource, persona);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Removes the persona.Persona from the members of a group resource.
		///
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="groupResource">The resource identity of the group resource to remove persona.Persona member from</param>
		[SecuritySafeCritical]
		public void RemoveGroupMembersPersona(string sessionId, ResourceIdentity groupResource)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					// Takes only the group, with no persona. Which persona gets removed is decided
					// by the server.
					factory.CreateChannel().RemoveGroupMembersPersona(sessionId, groupResource);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Sets the persona.Persona of a resource
		///
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="resource">resource identity of the resource.ResourceIdentity you are trying to add persona.Persona members to</param>
		/// <param name="persona">The persona.PersonaIdentity of persona.Persona you are trying to add</param>
		[SecuritySafeCritical]
		public void UpdateResourcePersona(string sessionId, ResourceIdentity resource, PersonaIdentity persona)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					// Void, so failures surface only as exceptions from the channel. Nothing is
					// retried.
					factory.CreateChannel().UpdateResourcePersona(sessionId, resource, persona);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Gets the persona.Persona of a resource.
		/// 
		/// Pre-conditions:
		///	   client must have already logged in using a login method that returns a session id 
		/// </summary>
		/// <param name="sessionId">Session id from login</param>
		/// <param name="resource">resource identity</param>
		/// <returns>persona.Persona</returns>
        [SecuritySafeCritical]
		public Persona GetResourcePersona(string sessionId, ResourceIdentity resource)
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using (SdkServiceChannelFactory<IPersonaService> factory = SdkServicesCommunicator.CreateSdkPersonaServiceChannelFactory(this.binding))
				{
					// Opens and closes its own channel like every other method here. Repeated
					// lookups each pay the connect cost.
					return factory.CreateChannel().GetResourcePersona(sessionId, resource);
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}
	}
}
