/*
 * Builds an exception that holds the text of each metadata conversion error it is given, and
 * exposes those texts in their original order through Messages.
 */
using Agility.Common.Validation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.ServiceModel.Description;

namespace DalsaTix.Core.Wcf
{
    [Serializable, SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "we need to port as it is, Hnece no changes are required.")]
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly", Justification = "we need to port as it is, Hnece no changes are required.")]
    public class ClientServiceGenerationException : System.Exception
    {
   
        public ClientServiceGenerationException() { }
        
        /// <summary>
        /// The initializer runs before either constructor body, so the list is never null; it stays
        /// empty when the parameterless constructor is used.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public ClientServiceGenerationException(IEnumerable<MetadataConversionError> errors)
        {
            // The check has to happen before the foreach, because enumerating a null sequence
            // would throw a NullReferenceException instead of a validation error.
            ArgumentValidator.ValidateForNotNull("IEnumerable<MetadataConversionError> ", errors);
            foreach (MetadataConversionError error in errors)
                this.messages.Add(error.Message);
        }

    
        /// <summary>
        /// Returns the backing list itself rather than a copy.
        /// </summary>
        public IEnumerable<string> Messages { get { return this.messages; } }
    }

}
