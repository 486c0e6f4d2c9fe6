/*
 * Provides two collections that only add an item when no equal entry is already present.
 * Identities are compared by Id, and associations by AssociationInfo, Name and FormFactor. The
 * first item added for a key is the one kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
	[CollectionDataContract]
	public class SessionVariableIdentityCollection : BaseCollection<SessionVariableIdentity>
	{
		public void AddUnique(SessionVariableIdentity sessionVariableIdentity)
		{
			// Duplicates are detected by comparing Id with ==. When a match exists, the new
			// identity is silently dropped.
			if (Find(tempVar => tempVar.Id == sessionVariableIdentity.Id) == null)
			{
				Add(sessionVariableIdentity);
			}
		}

		public void AddUniqueRange(IEnumerable<SessionVariableIdentity> sessionVariableIdentities)
		{
			// A null or empty sequence adds nothing. Count() enumerates the sequence once before
			// the foreach enumerates it again.
			if (sessionVariableIdentities != null && sessionVariableIdentities.Count() > 0)
			{
				foreach (var item in sessionVariableIdentities)
				{
					AddUnique(item);
				}
			}
		}
	}

	[CollectionDataContract]
	public class SessionVariableAssociationCollection : BaseCollection<SessionVariableAssociation>
	{
		public void AddUniqueSessionAssociation(SessionVariableAssociation sessionVariableAssociation)
		{
			// All three properties must be equal, using ==, for the association to count as a
			// duplicate and be skipped.
			if (Find(x => x.AssociationInfo == sessionVariableAssociation.AssociationInfo 
									&& x.Name == sessionVariableAssociation.Name 
									&& x.FormFactor == sessionVariableAssociation.FormFactor) == null)
			{
				Add(sessionVariableAssociation);
			}
		}
	}
}
