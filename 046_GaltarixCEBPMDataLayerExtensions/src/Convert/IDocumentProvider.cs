/*
 * Exposes a repository document to code that needs only that document.
 */
using Api = Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal interface IDocumentProvider
    {
        Api.IDocument Document { get; }
    }
}
