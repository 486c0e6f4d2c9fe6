using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.Caching
{
	/// <summary>
	/// ICache interface
	/// </summary>
	public interface ICache
	{
		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		void AddItem(string name, object value);

		/// <summary>
		/// Updates the item.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		void UpdateItem(string name, object value);

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "for Testing")]
		T GetItem<T>(string name);

		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="name">The name.</param>
		void RemoveItem(string name);

		/// <summary>
		/// Clears this instance of cache.
		/// </summary>
		void Clear();
	}


}
