using Galtarix.CEBPM.DataLayer.Api;
using System.Collections.ObjectModel;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// A collection that also exposes itself as a DataLayer <see cref="IReadOnlyCollection{T}"/>.
  /// </summary>
  /// <typeparam name="T">Arbitrary type.</typeparam>
  internal class ReadOnlyCollection<T> : Collection<T>, IReadOnlyCollection<T>
  {
  }
}
