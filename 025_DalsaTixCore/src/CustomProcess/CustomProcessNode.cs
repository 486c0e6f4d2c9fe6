/*
 * Holds the data for one custom process node: text fields, neighbouring nodes held as name
 * strings, a target duration, usable resource names and an expected cost.
 */
using System.Collections.Generic;
using DalsaTix.Core.Model.Targets;

namespace DalsaTix.Core.CustomProcess
{
    public class CustomProcessNode
    {
        #region Properties

        public string AssociateFile { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public string NextNodeName { get; set; }

        public string PreviousNodeName { get; set; }

        public Duration TargetDuration { get; set; }

        public List<string> UsableResources { get; set; }

        public double ExpectedCost { get; set; }

        /// <summary>
        /// Protected, so only this class and classes derived from it can read or set it.
        /// </summary>
        protected string DependantNodeName { get; set; }

        #endregion
    }
}
