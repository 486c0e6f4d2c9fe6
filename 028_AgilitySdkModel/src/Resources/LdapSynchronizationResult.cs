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
    [DataContract(Name = "LdapSynchronizationResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LdapSynchronizationResult : IExtensibleDataObject, ICoreModelConvertible<ActiveDirectorySynchronizationResult>
    {
        /// <summary>
        /// Kept as text and copied unparsed in both directions. Null stays null.
        /// </summary>
        [DataMember(Name = "LatestSequenceChangedNumber", Order = 1, IsRequired = false)]
        public String LatestSequenceChangedNumber { get; set; }

        /// <summary>
        /// Successful and CriticalError are independent flags. Neither is derived from the other or
        /// from ErrorXML here.
        /// </summary>
        [DataMember(Name = "Successful", Order = 2, IsRequired = false)]
        public Boolean Successful { get; set; }

        /// <summary>
        /// Gets or sets the Active Directory Service Synchronization error xml.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "as per arch suggestion")]
        [DataMember(Name = "ErrorXML", Order = 3, IsRequired = false)]
        public String ErrorXML { get; set; }

        /// <summary>
        /// Gets or sets the Critical Error bool.
        /// A true value signifies that an unexpected critical exception
        /// occured, and the syncronization process was aborted.
        /// </summary>
        [DataMember(Name = "CriticalError", Order = 4, IsRequired = false)]
        public Boolean CriticalError { get; set; }

        /// <summary>
        /// Gets or sets the Critical Error description text.
        /// </summary>
        [DataMember(Name = "CriticalErrorText", Order = 5, IsRequired = false)]
        public String CriticalErrorText { get; set; }
        /// <summary>
        /// This method supports the Data Contract extensibility model inside
        /// Microsoft's WCF framework. For more information, see the following 
        /// topic in MSDN: http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The wire name here is ErrorXML, while LdapSynchonizationErrors uses ErrorXml. Data
        /// contract names are case-sensitive, so the two elements are not interchangeable.
        /// </summary>
        public ActiveDirectorySynchronizationResult ConvertToCoreModel()
        {
            return new ActiveDirectorySynchronizationResult
            {
                CriticalError = CriticalError,
                ErrorXML=ErrorXML,
                CriticalErrorText = CriticalErrorText,
                LatestSequenceChangedNumber = LatestSequenceChangedNumber,
                Successful = Successful
            };
        }

        public void ConvertFromCoreModel(ActiveDirectorySynchronizationResult coreModelObject)
        {
            // Null is rejected before any member is written, so a failed call leaves this object
            // unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.CriticalError = coreModelObject.CriticalError;
            this.CriticalErrorText = coreModelObject.CriticalErrorText;
            this.ErrorXML = coreModelObject.ErrorXML;
            this.LatestSequenceChangedNumber = coreModelObject.LatestSequenceChangedNumber;
            this.Successful = coreModelObject.Successful;
        }
    }
}
