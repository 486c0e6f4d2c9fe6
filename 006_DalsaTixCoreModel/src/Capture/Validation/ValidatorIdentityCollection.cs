using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region ValidatorIdentityCollection

	[CollectionDataContract]
	public class ValidatorIdentityCollection : DalsaTix.Core.Model.BaseCollection<ValidatorIdentity>
	{
		#region AddUniqueData
		/// <summary>
		/// Add only validators which have the unique id 
		/// </summary>
		/// <param name="validatorIdentityCollection"></param>
		public void AddUniqueData(ValidatorIdentityCollection validatorIdentityCollection)
		{
			// A null collection is ignored rather than rejected.
			if (validatorIdentityCollection != null)
			{
				foreach (ValidatorIdentity validator in validatorIdentityCollection)
				{
					AddUniqueValidator(validator);
				}
			}
		}
		#endregion

		#region AddUniqueValidator
		/// <summary>
		/// Add only validator if there is no existing validator which has the same id 
		/// </summary>
		/// <param name="validatorIdentity"></param>
		public void AddUniqueValidator(ValidatorIdentity validatorIdentity)
		{
			// Uniqueness is by Id alone: the first entry with a given Id is kept, later ones and
			// null entries are skipped.
			if (validatorIdentity != null && this.Find(x => x.Id == validatorIdentity.Id) == null)
				this.Add(validatorIdentity);
		}
		#endregion
	}

	#endregion
}
