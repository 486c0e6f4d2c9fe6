/*
 * Carries an LDAP error-processing outcome as a WCF data contract: a success flag, a
 * critical-error flag and an error XML string. It maps them one to one to and from the core
 * LdapErrorProcessingResult. ExtensionData keeps members the contract does not know, so they
 * survive a round trip.
 */
using System;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.ActiveDirectory;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Ldap Synchronization
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Synchonization", Justification = "as per arch suggestion")]
    [DataContract(Name = "LdapSynchonizationErrors", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LdapSynchonizationErrors : IExtensibleDataObject, ICoreModelConvertible<LdapErrorProcessingResult>
    {
        /// <summary> Successful </summary> 
        [DataMember(Name = "Successful", Order = 1, IsRequired = false)]
        public Boolean Successful { get; set; }

        /// <summary> Critical Error </summary> 
        [DataMember(Name = "CriticalError", Order = 2, IsRequired = false)]
        public Boolean CriticalError { get; set; }

        /// <summary> Error Xml </summary> 
        [DataMember(Name = "ErrorXml", Order = 3, IsRequired = false)]
        public String ErrorXml { get; set; }

        /// <summary>
        /// This method supports the Data Contract extensibility model inside
        /// Microsoft's WCF framework. For more information, see the following 
        /// topic in MSDN: http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a new core object on every call. A null ErrorXml here stays null in the result.
        /// </summary>
        public LdapErrorProcessingResult ConvertToCoreModel()
        {
            return new LdapErrorProcessingResult
            {
                CriticalError = CriticalError,
                ErrorXml = ErrorXml,
                Successful = Successful
            };
        }

        public void ConvertFromCoreModel(LdapErrorProcessingResult coreModelObject)
        {
            // The argument is checked with ArgumentValidator before any of the three fields below
            // is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.CriticalError = coreModelObject.CriticalError;
            this.ErrorXml = coreModelObject.ErrorXml;
            // All three members are overwritten, so a null ErrorXml in the core object clears any
            // value held here.
            this.Successful = coreModelObject.Successful;
        }
    }
}
