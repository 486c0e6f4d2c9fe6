/*
 * Carries the switches EvaluateXmlVariables, EvaluateXmlExpressions and IncludeSavedVersion and
 * copies them to and from the core ProcessInitializationOptions. ConvertToCoreModel returns a new
 * core object per call, while ConvertFromCoreModel overwrites the three flags on this object. The
 * class does not implement IExtensibleDataObject, so elements the contract does not know are
 * dropped on deserialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessInitializationOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessInitializationOptions
    {
        #region Public Properties

        /// <summary>
        /// All three default to false, which is also what a message that omits them deserializes
        /// to.
        /// </summary>
        [DataMember(Name = "EvaluateXmlVariables", Order = 1, IsRequired = false)]
        public bool EvaluateXmlVariables { get; set; }
        [DataMember(Name = "EvaluateXmlExpressions", Order = 2, IsRequired = false)]
        public bool EvaluateXmlExpressions { get; set; }
        [DataMember(Name = "IncludeSavedVersion", Order = 3, IsRequired = false)]
        public bool IncludeSavedVersion { get; set; }

        #endregion

        #region ICoreModelConvertible<ProcessInitializationOptions> Members

        /// <summary>
        /// Converts the type to core model implementation.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessInitializationOptions ConvertToCoreModel()
        {
            // The object initializer sets the three flags on a fresh instance, so later changes to
            // the result never reach this object.
            return new DalsaTix.Core.Model.Processes.ProcessInitializationOptions
            {
                EvaluateXmlExpressions = this.EvaluateXmlExpressions,
                EvaluateXmlVariables = this.EvaluateXmlVariables,
                IncludeSavedVersion = this.IncludeSavedVersion
            };
        }

        /// <summary>
        /// Converts the core model to the client implementation.
        /// </summary>
        /// <param name="coreModelObject">The Core Model instance to convert from.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="coreModelObject" /> cannot be a null reference (Nothing in Visual Basic)
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessInitializationOptions coreModelObject)
        {
            // Throws before any flag changes, so a null argument leaves this object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.EvaluateXmlExpressions = coreModelObject.EvaluateXmlExpressions;
            this.EvaluateXmlVariables = coreModelObject.EvaluateXmlVariables;
            this.IncludeSavedVersion = coreModelObject.IncludeSavedVersion;
        }
        #endregion
    }
}
