/*
 * Checks a ProjectDefinition's id, category, project file and the lengths of its name and
 * description, throwing InvalidObjectException with a ValidatorError code at the first rule that
 * fails.
 */
using System;
using DalsaTix.Core.Model.Capture.Projects;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
	internal static class ProjectDefinitionValidator
	{
		#region Fields
		/// <summary>
		/// Lengths count string characters: a 50-character name passes and a 51-character name
		/// throws. The 255-character description limit works the same way.
		/// </summary>
		private const int MaxProjectNameLength = 50;
		private const int MaxDescriptionLength = 255;
		#endregion

		#region Methods
		public static void ValidateProjectDefinition(ProjectDefinition projectDefinition)
		{
			// The null and empty checks run first, so TryParse only sees a non-empty id, and the
			// id must parse as a Guid.
			if (projectDefinition.Identity == null || string.IsNullOrEmpty(projectDefinition.Identity.Id) || !Guid.TryParse(projectDefinition.Identity.Id, out _))
			{
				throw new InvalidObjectException(ValidatorError.ProjectGuidIsInvalid, "The project definition id string must have a valid GUID.");
			}

			if (projectDefinition.Info.Category == null || string.IsNullOrEmpty(projectDefinition.Info.Category.Id))
			{
				throw new InvalidObjectException(ValidatorError.CategoryIsMissing, "The project definition must have the category id defined.");
			}

			if (projectDefinition.ProjectFile == null)
			{
				throw new InvalidObjectException(ValidatorError.ProjectFileIsMissing, "The project definitions ProjectFile must exist.");
			}

			if (projectDefinition.Name.Length > MaxProjectNameLength)
			{
				throw new InvalidObjectException(ValidatorError.CaptureObjectNameTooLong, $"The project name is too long. It must be {MaxProjectNameLength} chars max.");
			}

			if (projectDefinition.Info.Description.Length > MaxDescriptionLength)
			{
				throw new InvalidObjectException(ValidatorError.CaptureObjectDescriptionTooLong, $"The project description is too long. It must be {MaxDescriptionLength} chars max.");
			}
		}
		#endregion
	}
}
