/*
 * Holds no validation logic of its own, only two settable properties: a flag and a string
 * collection, both named for APIs that lack a schema.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Scripting;
using NSwag;

namespace DalsaTix.Core.OpenAPI
{
    public class OpenAPISpecValidator
    {
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ForGet", Justification = "As designed")]
        public bool IsSchemaAbsentForGetApis { get; set; }

        public Model.StringCollection NoSchemaApis { get; set; }

    }
}
