/*
 * Argument checks shared by repository methods that take a resource identity plus one related
 * identity. Each two-argument overload first runs the single-argument resource check. It then
 * requires the second identity to be non-null and to carry at least an Id or a Name, and otherwise
 * throws an ArgumentException naming that parameter. DeleteProject, LockProject and UnlockProject
 * run these checks after resolving the project identity, so a resolved identity with only a Name
 * passes.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Resources;
using System;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    static class ArgumentValidation
    {
        /// <summary>
        /// The second call passes resourceIdentity.Id, so the object itself is checked for null
        /// first.
        /// </summary>
        public static void ValidateIdentityArguments(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
        }

        public static void ValidateIdentityArguments(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity)
        {
            ValidateIdentityArguments(resourceIdentity);
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            // Either value alone is enough. For example, Id "" with Name "Invoices" passes, while
            // both null or empty throws; Id and Name are never checked against each other.
            if (string.IsNullOrEmpty(documentGroupIdentity.Id) && string.IsNullOrEmpty(documentGroupIdentity.Name))
            {
                throw new ArgumentException("Either document group id or document group name must be given.", "documentGroupIdentity");
            }
        }

        public static void ValidateIdentityArguments(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            ValidateIdentityArguments(resourceIdentity);
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
            if (string.IsNullOrEmpty(folderTypeIdentity.Id) && string.IsNullOrEmpty(folderTypeIdentity.Name))
            {
                throw new ArgumentException("Either folder type id or folder type name must be given.", "folderTypeIdentity");
            }
        }

        public static void ValidateIdentityArguments(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            ValidateIdentityArguments(resourceIdentity);
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            if (string.IsNullOrEmpty(classificationGroupIdentity.Id) && string.IsNullOrEmpty(classificationGroupIdentity.Name))
            {
                throw new ArgumentException("Either classification group id or classification group name must be given.", "classificationGroupIdentity");
            }
        }

        /// <summary>
        /// The repository's delete, lock and unlock methods reach this overload with an identity
        /// already passed through UniqueIdentityResolver.
        /// </summary>
        public static void ValidateIdentityArguments(ResourceIdentity resourceIdentity, ProjectIdentity projectIdentity)
        {
            ValidateIdentityArguments(resourceIdentity);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            if (string.IsNullOrEmpty(projectIdentity.Id) && string.IsNullOrEmpty(projectIdentity.Name))
            {
                throw new ArgumentException("Either project id or project name must be given.", "projectIdentity");
            }
        }
    }
}
