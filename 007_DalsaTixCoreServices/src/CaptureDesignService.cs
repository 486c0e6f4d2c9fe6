/*
 * Lets a client list, open, cancel and save capture document groups as a simplified "basic" tree
 * of document types, field groups, fields and table columns. Listing and opening read the groups
 * visible in the caller's working category. Opening takes an edit lock where needed and converts
 * the stored group to the basic tree. Saving checks every name, overlays the basic tree onto the
 * stored group (or onto a newly built one), writes it with Editing status and then releases the
 * lock; cancelling only releases the lock. Each public method validates the session against the
 * CaptureManager ACL and turns any failure into a service fault.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using System;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	/// <summary>
	/// Provides access to capture design functionality.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class CaptureDesignService : DefaultServiceBehavior, ICaptureDesignService
	{
		/// <summary>
		/// Gets the names of my document groups in basic object format.
		/// </summary>
		/// <param name="sessionId">Session Id </param>
		/// <returns>Names of document groups for my category including shared document groups.</returns>
		public StringCollection GetBasicDocumentGroupNames(string sessionId)
		{
			// Created outside the try so that an empty list comes back when the caller has no
			// visible groups.
			var names = new StringCollection();
			try
			{
				// Listing needs only Read permission, while opening, cancelling and saving all
				// require Create.
				var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureManager, PermissionType.Read);
				DocumentGroupSummaryCollection documentGroups = GetMyDocumentGroups(resourceIdentity);
				names.AddRange(documentGroups.Select(dg => dg.Name));
			}
			catch (Exception exception)
			{
				// Every failure, including user exceptions raised inside the try, leaves the
				// service as a fault.
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
			return names;
		}

		/// <summary>
		/// Gets the requested document group for editing in basic object format
		/// </summary>
		/// <param name="sessionId">Session Id </param>
		/// <param name="name">Document group name</param>
		/// <returns>Return the named document group if found</returns>
		public Model.CaptureDesign.BasicDocumentGroup GetBasicDocumentGroupForEditing(string sessionId, string name)
		{
			try
			{
				var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureManager, PermissionType.Create);
				// Matching uses ==, so it is an exact, case-sensitive comparison among only this
				// caller's visible groups; if two summaries share a name, the first one is used.
				DocumentGroupSummary documentGroupSummary = GetMyDocumentGroups(resourceIdentity).FirstOrDefault(dgs => dgs.Name == name);
				if (documentGroupSummary == null)
				{
					throw ExceptionHandler.CreateUserException(
						ErrorCode.CaptureDocumentGroupNotFound_ID7FFFFF63, null);
				}
				// A lock is requested when the group is unlocked, is locked by another resource,
				// or is locked by this caller from the External module. Only a lock this caller
				// already holds from some other module skips the call.
				if (documentGroupSummary.LockedBy == null || documentGroupSummary.LockedBy.Id != resourceIdentity.Id || documentGroupSummary.LockedByModule == TransConfModule.External)
				{
					var writer = new CaptureConfigurationWriter();
					writer.LockDocumentGroup(resourceIdentity, documentGroupSummary.Identity);
				}
				var reader = new CaptureConfigurationReader();
				// The full group is read after the lock step, so the copy returned is the state at
				// that moment.
				DocumentGroup documentGroup = reader.GetDocumentGroup(documentGroupSummary.Identity);
				// The basic tree leaves out the root document type and any unnamed types.
				return ToBasic(documentGroup);
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
		}

		/// <summary>
		/// Cancels editing of the specified basic document group in basic object format
		/// </summary>
		/// <param name="sessionId">Session Id </param>
		/// <param name="basicDocumentGroup">Document group</param>
		public void CancelEditing(string sessionId, Model.CaptureDesign.BasicDocumentGroup basicDocumentGroup)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("basicDocumentGroup", basicDocumentGroup);
				// An Id is required because unlocking targets a stored group; a group that has
				// never been saved has no Id to unlock.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("basicDocumentGroup.Id", basicDocumentGroup.Id);
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureManager, PermissionType.Create);
				var writer = new CaptureConfigurationWriter();
				// Only the Id is filled in; the writer needs nothing else to find the group.
				writer.UnlockDocumentGroup(resourceIdentity, new DocumentGroupIdentity { Id = basicDocumentGroup.Id });
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
		}

		/// <summary>
		/// Saves the specified document group in basic object format.
		/// </summary>
		/// <param name="sessionId">Session Id </param>
		/// <param name="basicDocumentGroup">Document group</param>
		public void SaveBasicDocumentGroup(string sessionId, Model.CaptureDesign.BasicDocumentGroup basicDocumentGroup)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("basicDocumentGroup", basicDocumentGroup);
				var resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CaptureManager, PermissionType.Create);

				// Names are checked before anything is read or written, so one bad name rejects
				// the whole save.
				ValidateNames(basicDocumentGroup);

				var writer = new CaptureConfigurationWriter();
				// For a stored group the basic values overwrite a freshly read full copy, so
				// settings that the basic format does not carry are kept.
				DocumentGroup documentGroup = ToCore(resourceIdentity, basicDocumentGroup);
				writer.SaveDocumentGroup(resourceIdentity, documentGroup, CaptureItemStatus.Editing, true);
				// The unlock runs only after a successful save. If SaveDocumentGroup throws, the
				// lock stays in place until CancelEditing is called.
				writer.UnlockDocumentGroup(resourceIdentity, documentGroup.Identity);
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
		}

		/// <summary>
		/// Walks the tree depth first, from group to document types, field groups, fields and table
		/// columns, and throws at the first invalid name. Each level raises its own error code.
		/// </summary>
		private static void ValidateNames(Model.CaptureDesign.BasicDocumentGroup basicDocumentGroup)
		{
			if (InvalidName(basicDocumentGroup.Name))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidDocumentGroupName_ID7FFFFF65, null);
			}

			foreach (Model.CaptureDesign.BasicDocumentType basicDocumentType in basicDocumentGroup.BasicDocumentTypes)
			{
				ValidateNames(basicDocumentType);
			}
		}

		private static void ValidateNames(Model.CaptureDesign.BasicDocumentType basicDocumentType)
		{
			if (InvalidName(basicDocumentType.Name))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidDocumentTypeName_ID7FFFFF64, null);
			}

			foreach (Model.CaptureDesign.BasicFieldGroup basicFieldGroup in basicDocumentType.BasicFieldGroups)
			{
				ValidateNames(basicFieldGroup);
			}
		}

		private static void ValidateNames(Model.CaptureDesign.BasicFieldGroup basicFieldGroup)
		{
			if (InvalidName(basicFieldGroup.Name))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidFieldGroupName_ID7FFFFF63, null);
			}

			foreach (Model.CaptureDesign.BasicField basicField in basicFieldGroup.BasicFields)
			{
				ValidateNames(basicField, false);
			}
		}

		/// <summary>
		/// isColumn selects the column error code and stops further descent, so columns are never
		/// searched for nested columns.
		/// </summary>
		private static void ValidateNames(Model.CaptureDesign.BasicField basicField, bool isColumn)
		{
			if (InvalidName(basicField.Name))
			{
				if (isColumn)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidTableColumnName_ID7FFFFF61, null);
				}
				throw ExceptionHandler.CreateUserException(ErrorCode.CaptureInvalidFieldName_ID7FFFFF62, null);
			}

			// Columns are checked only on fields typed Table with a non-null column list. This
			// matches ToCore, which builds columns only for table fields.
			if (!isColumn && basicField.FieldType == CaptureFieldType.Table && basicField.TableColumns != null)
			{
				foreach (Model.CaptureDesign.BasicField basicColumn in basicField.TableColumns)
				{
					ValidateNames(basicColumn, true);
				}
			}
		}

		/// <summary>
		/// A name fails when it is null, empty or whitespace, or when it contains any character
		/// that Path.GetInvalidFileNameChars returns. For example, "Invoice/Total" fails because of
		/// '/', while "Invoice Total" passes.
		/// </summary>
		private static bool InvalidName(string name)
		{
			if (String.IsNullOrWhiteSpace(name))
			{
				return true;
			}

			// if invalid characters are found - return true
			return ((name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1));
		}

		/// <summary>
		/// Converts the document group in basic document group object format to a document group object.  
		/// </summary>
		/// <param name="resourceIdentity">The resource making the request</param>
		/// <param name="basicDocumentGroup">
		/// The document group in basic object format.  If the Id is empty a new document group is assumed to be created. Otherwise, the request is to edit an existing document group.
		/// </param>
		/// <returns>The provided document group now in core object format. </returns>
		private static DocumentGroup ToCore(ResourceIdentity resourceIdentity, Model.CaptureDesign.BasicDocumentGroup basicDocumentGroup)
		{
			DocumentGroup documentGroup;

			// An empty Id means a new group has to be built instead of read from storage.
			if (String.IsNullOrEmpty(basicDocumentGroup.Id))
			{
				var reader = new ResourceReader();
				CategoryIdentity category = reader.GetWorkingCategory(resourceIdentity);
				// If the working category is empty or one of two fixed ids, the resource's own
				// category is tried. If that is also empty or one of those ids, a third fixed id
				// is assigned.
				if (String.IsNullOrEmpty(category.Id) || "DF6F07856D1D47BBB68F35901162EAD1" == category.Id || "00000000000000000000000000000000" == category.Id)
				{
					category = reader.GetCategoryForResource(resourceIdentity);
					if (String.IsNullOrEmpty(category.Id) || "DF6F07856D1D47BBB68F35901162EAD1" == category.Id || "00000000000000000000000000000000" == category.Id)
					{
						category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
					}
				}

				documentGroup = new DocumentGroup
				{
					Name = basicDocumentGroup.Name,
					Description = basicDocumentGroup.Description,
					DocumentTypes = new DocumentTypeCollection(),
					Category = category,
					FuzzyDatabases = new Core.Model.Forms.Events.FuzzyDatabaseCollection(),
					IsOnlineLearningEnabled = false,
					IsShared = false,
					OnlineLearningSettings = new OnlineLearningSettings()
				};
				// A new group starts with one access entry for the default resource identity:
				// Modify access type with NoAccess permission.
				documentGroup.ResourceAccessTokens.Add(new ResourceAccess
				{
					ResourceIdentity = CreateDefaultResourceIdentity(),
					AccessType = AccessType.Modify,
					PermissionType = PermissionType.NoAccess
				});
				// A new group gets a root document type with no parent. Its identity is stored as
				// RootDocumentType, and the type is added to the list so the root search below
				// finds it.
				var rootDocumentType = new DocumentType
				{
					Forms = new CaptureForms()
				};
				documentGroup.RootDocumentType = rootDocumentType.Identity;
				documentGroup.DocumentTypes.Add(rootDocumentType);
			}
			else
			{
				var reader = new CaptureConfigurationReader();
				documentGroup = reader.GetDocumentGroup(new DocumentGroupIdentity { Id = basicDocumentGroup.Id });
				// For a stored group only the name and description are taken from the client at
				// this level; the document type list is rebuilt below.
				documentGroup.Name = basicDocumentGroup.Name;
				documentGroup.Description = basicDocumentGroup.Description;
			}

			// The type list is rebuilt with the root first, followed by one entry per basic type
			// in the client's order. Stored types that are absent from the basic tree are left out
			// of the saved group.
			var fullDocumentTypes = new DocumentTypeCollection();

			// The client never sends the root, because ToBasic hides it, so it has to be carried
			// over here from the stored or newly built group.
			DocumentType fullRootDocumentType = documentGroup.DocumentTypes.FirstOrDefault(dt => dt.ParentDocumentType == null);
			if (fullRootDocumentType == null)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.CaptureRootDocTypeNotFound_ID7FFFFF66, null);
			}
			fullDocumentTypes.Add(fullRootDocumentType);

			foreach (var bdt in basicDocumentGroup.BasicDocumentTypes)
			{
				DocumentType existingDocumentType = null;
				// Only ids in GUID form are looked up. An empty or non-GUID id, or a GUID with no
				// stored match, produces a new document type.
				if (ValidationHelper.IsGuid(bdt.Id))
				{
					existingDocumentType = documentGroup.DocumentTypes.FirstOrDefault(dt => dt.Identity.Id == bdt.Id);
				}

				// Only new types receive the root as their parent; a reused type keeps its stored
				// ParentDocumentType.
				fullDocumentTypes.Add(ToCore(bdt, existingDocumentType, fullRootDocumentType.Identity));
			}

			documentGroup.DocumentTypes = fullDocumentTypes;
			return documentGroup;
		}

		private static DocumentType ToCore(Model.CaptureDesign.BasicDocumentType basicDocumentType, DocumentType oldDocumentType, DocumentTypeIdentity rootIdentity)
		{
			DocumentType documentType;

			if (oldDocumentType == null)
			{
				// A new document type gets a name template of "[DocumentType]", an empty binary
				// template image asset and no field groups until the list below is assigned.
				documentType = new DocumentType
				{
					ParentDocumentType = rootIdentity,
					Forms = new CaptureForms(),
					NameTemplate = "[DocumentType]",
					TemplateImage = new Core.Model.Assets.AssetIdentity { AssetType = AssetType.Binary }
				};
			}
			else
			{
				documentType = oldDocumentType;
			}

			documentType.Name = basicDocumentType.Name;
			documentType.Description = basicDocumentType.Description;
			documentType.AvailableForManualClassification = basicDocumentType.AvailableForManualClassification;

			// Field groups are rebuilt the same way: client order is kept, ids in GUID form are
			// matched, and stored groups that are not sent are dropped.
			var fullFieldGroups = new FieldGroupCollection();
			foreach (var bfg in basicDocumentType.BasicFieldGroups)
			{
				FieldGroup existingFieldGroup = null;
				if (ValidationHelper.IsGuid(bfg.Id))
				{
					existingFieldGroup = documentType.FieldGroups.FirstOrDefault(fg => fg.Identity.Id == bfg.Id);
				}

				fullFieldGroups.Add(ToCore(bfg, existingFieldGroup));
			}

			documentType.FieldGroups = fullFieldGroups;
			return documentType;
		}

		private static FieldGroup ToCore(Model.CaptureDesign.BasicFieldGroup basicFieldGroup, FieldGroup oldFieldGroup)
		{
			FieldGroup fieldGroup;

			if (oldFieldGroup == null)
			{
				// A new field group gets a freshly generated GUID, and the default resource
				// identity is added to its ACL.
				fieldGroup = new FieldGroup
				{
					Identity = { Id = BinaryConverter.GenerateGuid() }
				};

				fieldGroup.ResourceACL.Add(CreateDefaultResourceIdentity());
			}
			else
			{
				fieldGroup = oldFieldGroup;
			}

			// The name is set before the field loop because each field copies the group's name and
			// id.
			fieldGroup.Name = basicFieldGroup.Name;

			var fields = new CaptureFieldCollection();
			foreach (Model.CaptureDesign.BasicField basicField in basicFieldGroup.BasicFields)
			{
				CaptureField existingField = null;
				if (ValidationHelper.IsGuid(basicField.Id))
				{
					existingField = fieldGroup.Fields.FirstOrDefault(f => f.Identity.Id == basicField.Id);
				}

				// Top-level fields may be tables. Each field is given the parent group's id and
				// name, so renaming a group updates every field it keeps.
				fields.Add(ToCore(basicField, existingField, fieldGroup.Identity.Id, fieldGroup.Name, true));
			}
			fieldGroup.Fields = fields;
			return fieldGroup;
		}

		private static CaptureField ToCore(Model.CaptureDesign.BasicField basicField, CaptureField oldField, string fieldGroupId, string fieldGroupName, bool allowTables)
		{
			CaptureField field;

			if (oldField == null)
			{
				// A Table request becomes a TableField only when tables are allowed. A column
				// asking for Table becomes a SimpleField, and its type is later reset to Text.
				if (basicField.FieldType == CaptureFieldType.Table && allowTables)
				{
					field = new TableField();
				}
				else
				{
					field = new SimpleField
					{
						ChoiceItemsSource = new ChoiceDataSourceEntityCollection(),
						Lookup = new LookupIdentity()
					};
				}

				field.Identity.Id = BinaryConverter.GenerateGuid();
				field.FormatterInputs = new Core.Model.Capture.Formatting.BusinessRuleFormatterInputCollection();
			}
			else
			{
				// A reused field keeps its class. A stored simple field switched to Table stays
				// simple, with its type set back to Text, and a stored table field is forced back
				// to Table.
				field = oldField;
			}

			field.Name = basicField.Name;
			field.Identity.Name = basicField.Name;
			field.DisplayName = basicField.DisplayName;
			// A blank display name falls back to the field name. For example, Name "Amount" with
			// DisplayName "" saves as DisplayName "Amount".
			if (String.IsNullOrEmpty(field.DisplayName))
			{
				field.DisplayName = basicField.Name;
			}
			field.Description = basicField.Description;
			field.IsOptional = basicField.AllowEmptyField;
			field.FieldGroupId = fieldGroupId;
			field.FieldGroupName = fieldGroupName;
			field.FieldType = basicField.FieldType;

			// The default value is copied only to simple fields; table fields ignore it.
			SimpleField simpleField = field as SimpleField;
			if (simpleField != null)
			{
				simpleField.DefaultValue = basicField.DefaultValue;
				if (simpleField.FieldType == CaptureFieldType.Table)
				{
					simpleField.FieldType = CaptureFieldType.Text;
				}
			}
			else
			{
				TableField tableField = field as TableField;
				if (tableField != null)
				{
					if (tableField.FieldType != CaptureFieldType.Table)
					{
						tableField.FieldType = CaptureFieldType.Table;
					}

					var fieldColumns = new CaptureFieldCollection();
					// A null column list is replaced on the basic object itself, so the table
					// saves with an empty FieldColumns.
					if (basicField.TableColumns == null)
					{
						basicField.TableColumns = new Model.CaptureDesign.BasicFieldCollection();
					}
					foreach (Model.CaptureDesign.BasicField basicColumn in basicField.TableColumns)
					{
						CaptureField existingColumn = null;
						if (ValidationHelper.IsGuid(basicColumn.Id))
						{
							// Columns are matched by GUID id against the stored columns of this
							// table only.
							existingColumn = tableField.FieldColumns.FirstOrDefault(f => f.Identity.Id == basicColumn.Id);
						}

						// Columns pass allowTables as false, so a column can never become a table.
						fieldColumns.Add(ToCore(basicColumn, existingColumn, fieldGroupId, fieldGroupName, false));
					}

					tableField.FieldColumns = fieldColumns;
				}
			}

			return field;
		}

		private static DocumentGroupSummaryCollection GetMyDocumentGroups(ResourceIdentity resourceIdentity)
		{
			var resourceReader = new ResourceReader();
			// The caller's working category and its own identity together form the filter, so
			// GetBasicDocumentGroupNames and GetBasicDocumentGroupForEditing see the same set of
			// groups.
			CategoryIdentity category = resourceReader.GetWorkingCategory(resourceIdentity);
			var reader = new CaptureConfigurationReader();
			var filter = new DocumentGroupFilter { Category = category, Resource = resourceIdentity };
			return reader.GetDocumentGroups(filter);
		}

		private static Model.CaptureDesign.BasicDocumentGroup ToBasic(DocumentGroup documentGroup)
		{
			var basicDocumentGroup = new Model.CaptureDesign.BasicDocumentGroup
			{
				Id = documentGroup.Identity.Id,
				Name = documentGroup.Name,
				Description = documentGroup.Description,
				BasicDocumentTypes = new Model.CaptureDesign.BasicDocumentTypeCollection()
			};
			// Document types without a name, and the parentless root, are excluded. The root is
			// therefore never sent out and is restored by ToCore when the group is saved.
			basicDocumentGroup.BasicDocumentTypes.AddRange(
				documentGroup.DocumentTypes.Where(dg => !String.IsNullOrEmpty(dg.Name) &&
					dg.ParentDocumentType != null)
						.Select(ToBasic));
			return basicDocumentGroup;
		}

		private static Model.CaptureDesign.BasicDocumentType ToBasic(DocumentType documentType)
		{
			var basicDocumentType = new Model.CaptureDesign.BasicDocumentType
			{
				Id = documentType.Identity.Id,
				Name = documentType.Name,
				Description = documentType.Description,
				AvailableForManualClassification = documentType.AvailableForManualClassification,
				BasicFieldGroups = new Model.CaptureDesign.BasicFieldGroupCollection()
			};
			basicDocumentType.BasicFieldGroups.AddRange(documentType.FieldGroups.Select(ToBasic));
			return basicDocumentType;
		}

		private static Model.CaptureDesign.BasicFieldGroup ToBasic(FieldGroup fieldGroup)
		{
			var basicFieldGroup = new Model.CaptureDesign.BasicFieldGroup
			{
				Id = fieldGroup.Identity.Id,
				Name = fieldGroup.Name,
				BasicFields = new Model.CaptureDesign.BasicFieldCollection()
			};

			basicFieldGroup.BasicFields.AddRange(fieldGroup.Fields.Select(ToBasic));
			return basicFieldGroup;
		}

		private static Model.CaptureDesign.BasicField ToBasic(CaptureField field)
		{
			var basicField = new Model.CaptureDesign.BasicField
			{
				Id = field.Identity.Id,
				Name = field.Name,
				Description = field.Description,
				DisplayName = field.DisplayName,
				FieldType = field.FieldType,
				AllowEmptyField = field.IsOptional
			};

			SimpleField simpleField = field as SimpleField;
			if (simpleField != null)
			{
				basicField.DefaultValue = simpleField.DefaultValue;
			}
			else
			{
				TableField tableField = field as TableField;
				if (tableField != null)
				{
					// A table field always gets a non-null column list, which is empty when the
					// stored columns are null. Simple fields leave TableColumns unset.
					basicField.TableColumns = new Model.CaptureDesign.BasicFieldCollection();
					if (tableField.FieldColumns != null)
					{
						basicField.TableColumns.AddRange(tableField.FieldColumns.Select(ToBasic));
					}
				}
			}

			return basicField;
		}

		private static ResourceIdentity CreateDefaultResourceIdentity()
		{
			// This single fixed identity is used both for a new group's access token and for a new
			// field group's ACL.
			return new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD15" };
		}
	}
}
