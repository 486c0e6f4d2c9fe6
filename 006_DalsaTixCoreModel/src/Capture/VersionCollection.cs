using System;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Version Collections
    /// </summary>
    public class VersionCollection: List<double>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VersionCollection"/> class.
        /// </summary>
        public VersionCollection() : base()
        {
        }
    }
}
