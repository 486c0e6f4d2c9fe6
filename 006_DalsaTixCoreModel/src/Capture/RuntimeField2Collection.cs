using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// RuntimeField2 collection class
	/// </summary>
	[CollectionDataContract]
	public class RuntimeField2Collection : BaseCollection<RuntimeField2>
	{
		/// <summary>
		/// Add a field to the collection if the collection does not already contain a field with the 
		/// same id.
		/// </summary>
		public void AddUnique(RuntimeField2 runtimeField)
		{
			// A null field is refused before its Id is read.
			ArgumentValidator.ValidateForNotNull("runtimeField", runtimeField);

			// Only the Id is compared; a second field with the same Id is dropped without notice
			// and the first one is kept.
			var alreadyExists = this.FirstOrDefault(x => x.Id == runtimeField.Id);
			if (alreadyExists == null)
			{
				Add(runtimeField);
			}
		}
	}
}
