using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	/// <summary>
	/// Provides support for load and save database objects that inherit from the <see cref="IRepositoryPersistable" /> interface.
	/// </summary>
	public static class RepositoryPersister
	{
		/// <summary>
		/// Loads <paramref name="target" /> from the repository.
		/// </summary>
		/// <param name="target">The repository target.</param>
		public static void LoadFromRepository(IRepositoryPersistable target)
		{
			// Fails before dispatch, so a null target gives a validation error rather than a null
			// reference error.
			ArgumentValidator.ValidateForNotNull("target", target);
			target.LoadFromRepository();
		}

		/// <summary>
		/// Saves <paramref name="source" /> to the repository.
		/// </summary>
		/// <param name="source">The repository source.</param>
		public static void SaveToRepository(IRepositoryPersistable source)
		{
			// Fails before dispatch, so a null source gives a validation error rather than a null
			// reference error.
			ArgumentValidator.ValidateForNotNull("source", source);
			source.SaveToRepository();
		}
	}
}
