using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Processes.Test
{
	/// <summary>
	/// The collection of test cases.
	/// </summary>
	[CollectionDataContract]
	public class TestCaseIdentityCollection : BaseCollection<TestCaseIdentity>
	{
		/// <summary>
		/// Adds the <see cref="TestCaseIdentity"/> objects to the collection if
		/// they do not already exist in the collection.
		/// </summary>
		/// <param name="testCaseIdentityCollection">The test case identity collection to add to the collection.</param>
		/// <remarks>If any identity already exists for an existing case, that case will <i>NOT</i> be added.</remarks>
		public void AddUniqueData(TestCaseIdentityCollection testCaseIdentityCollection)
		{
			// Identities are compared by Id only; other members of a duplicate are not merged.
			ArgumentValidator.ValidateForNotNull("testCaseIdentityCollection", testCaseIdentityCollection);

			foreach (TestCaseIdentity testIdentity in testCaseIdentityCollection)
			{
				// Items added earlier in this loop are also found here, so duplicates within the
				// source collection are added only once.
				TestCaseIdentity existingItem = this.Find(identity => identity.Id == testIdentity.Id);
				if (existingItem == null)
				{
					this.Add(testIdentity);
				}
			}
		}

		/// <summary>
		/// Adds the given test case identity if it isn't already in the collection.
		/// </summary>
		/// <param name="testCaseIdentity">The test case identity to add to the collection.</param>
		public void AddUnique(TestCaseIdentity testCaseIdentity)
		{
			// There is no null check, so passing null throws when the predicate reads Id.
			TestCaseIdentity existingItem = Find(x => x.Id == testCaseIdentity.Id);
			if(existingItem == null)
			{
				this.Add(testCaseIdentity);
			}
		}
	}
}
