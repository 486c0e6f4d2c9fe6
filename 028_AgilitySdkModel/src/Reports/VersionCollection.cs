using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Reports;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Reports
{
    /// <summary>
    /// A plain list of doubles with no core conversion.
    /// </summary>
    [CollectionDataContract(Name = "VersionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VersionCollection : List<Double>
    {
        public VersionCollection()
        {
        }
    }
}
