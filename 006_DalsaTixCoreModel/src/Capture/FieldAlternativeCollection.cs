using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Collection of FieldAlternative instances
	/// </summary>
	[CollectionDataContract]
	public class FieldAlternativeCollection : BaseCollection<FieldAlternative>
	{
		/// <summary>
		/// Parameterless default constructor
		/// </summary>
		public FieldAlternativeCollection() { }

		/// <summary>
		/// Thin Client conversion constructor
		/// </summary>
		/// <param name="fieldAlternatives">Thin Client alternatives</param>
		public FieldAlternativeCollection(IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative> fieldAlternatives)
		{
			// An existing list is used directly, while any other sequence is copied once; a null
			// argument throws in ToList before the null check inside PopulateFieldAlternatives is
			// reached.
			PopulateFieldAlternatives(fieldAlternatives as List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative> ?? fieldAlternatives.ToList());
		}

		/// <summary>
		/// Populate field alternatives
		/// </summary>
		/// <param name="fieldAlternatives">Thin Client field alternatives</param>
		public void PopulateFieldAlternatives(List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative> fieldAlternatives)
		{
			// When called directly, a null list adds nothing.
			if (fieldAlternatives != null)
			{
				foreach (Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative fieldAlternative in fieldAlternatives)
				{
					// Items are appended, so calling this again adds duplicates rather than
					// replacing the contents.
					Add(new FieldAlternative(fieldAlternative));
				}
			}
		}
	}
}
