/*
 * Exposes a named, settable list of classification results together with an extended-data
 * provider.
 */
using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using Api = Galtarix.CEBPM.DataLayer.Api;

    internal interface IClassificationResults
    {
        string Name { get; }

        IExtendedDataProvider ExtendedDataProvider { get; }

        IReadOnlyList<Api.ClassificationResult> Results { get; set; }
    }
}
