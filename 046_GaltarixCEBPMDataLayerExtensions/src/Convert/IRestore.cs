/*
 * Pairs a string identifier with an extended-data provider holding values by key.
 */
using Api = Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal interface IRestore
    {
        string Id { get; }

        IExtendedDataProvider ExtendedDataProvider { get; }
    }
}
