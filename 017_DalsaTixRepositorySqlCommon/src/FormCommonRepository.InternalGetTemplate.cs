/*
 * Reads and updates form, form template, form variant, form reference and solution variable rows
 * in a SQL Server database. Each method opens its own DatabaseAccessor on MainDBConnectionString,
 * binds parameters, converts string ids to binary with BinaryConverter and converts them back when
 * reading, and rethrows any DbException as a system exception with ErrorCode.DatabaseError.
 * Lookups that find no row raise user exceptions with their own error codes, and those pass
 * through the DbException handlers unchanged. The three reference readers first collect ids or
 * names from FORM_REFERENCE, close the reader, and then resolve each entry through another
 * repository. LockForm and RenameForm use the affected row count to detect that the stored state
 * is not what the caller expected.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.References.WebServices;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Wfe Repository class
	/// </summary>		
	public partial class FormCommonRepository : BaseRepository, IFormRepository
	{
	
		#region private Methods


		/// <summary>
		/// Get Associated Category For a Form
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		/// <returns>CategoryIdentity</returns>
		private CategoryIdentity InternalGetAssociatedCategoryForForm(FormIdentity formIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
			// Only Id is ever filled in; when the form row is missing the method throws rather
			// than returning this empty identity.
			CategoryIdentity categoryIdentity = new CategoryIdentity();					
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = null;


				// A form is keyed by the pair ID and VERSION, so this expects one row, and only
				// the first row read is used.
				StringBuilder query = new StringBuilder(@"SELECT CATEGORY_ID FROM FORM WHERE 
                                   ID = @Id AND VERSION = @Version");

				//Prepare the Database Command
				dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
				// Ids arrive as strings but are stored as binary, so they are converted to a byte
				// array for the parameter and back to a string when read.
				databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, formIdentity.Version);

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// An unknown id and version pair raises
					// GetAssociatedCategoryForFormDoesNotExist instead of returning a category
					// with no id.
					if (!dbReader.Read())
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.GetAssociatedCategoryForFormDoesNotExist, null);
					}

					// Column 0 is CATEGORY_ID; its bytes are turned back into the string id form
					// that callers use.
					categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));			
				}
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				// Only database failures are translated here; the user exception thrown above is
				// not a DbException and reaches the caller as it was thrown.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}
			return categoryIdentity;
		}
	
		/// <summary>
		/// Gets the Form Template
		/// </summary>
		/// <param name="formTemplateIdentity">FormTemplate Identity</param>
		/// <returns>FormTemplate</returns>
		private FormTemplate InternalGetFormTemplate(FormTemplateIdentity formTemplateIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
			// The template is filled in field by field from the first matching row; if no row
			// matches it is never returned, because the method throws.
			FormTemplate formTemplate = new FormTemplate();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = null;

				// The lookup key is chosen here: an empty Id means the search is by Name, and any
				// non-empty Id means the search is by Id, with Name ignored.
				if (String.IsNullOrEmpty(formTemplateIdentity.Id))
				{

					// Both branches select the same nine columns in the same order, and the reader
					// below reads them by position 0 to 8, so a column change in one query must be
					// copied to the other and to the reader. The LEFT JOIN keeps templates that
					// have no category, and CATEGORY.NAME is then null.
					StringBuilder query = new StringBuilder(@"SELECT FORM_TEMPLATE.ID, 
                                   FORM_TEMPLATE.VERSION, 
                                   CONVERT(NVARCHAR(MAX), FORM_TEMPLATE.FORM_DATA, 1),
                                   FORM_TEMPLATE.LOCKED_BY,
                                   FORM_TEMPLATE.CATEGORY_ID,
                                   FORM_TEMPLATE.LAST_MODIFIED_DATE_TIME, FORM_TEMPLATE.NAME, CATEGORY.NAME, FORM_TEMPLATE.TOUCH_ENABLED
                                   FROM FORM_TEMPLATE
                                   LEFT JOIN CATEGORY CATEGORY 
                                   ON FORM_TEMPLATE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                   WHERE FORM_TEMPLATE.NAME = @Name ");
					// A Version of 0.0 means the latest version: the subquery picks MAX(VERSION)
					// among templates with the same name. For example, with stored versions 1, 2
					// and 3, a request for version 0 returns version 3.
					if (formTemplateIdentity.Version == 0.0)
					{
						query.Append(" AND FORM_TEMPLATE.VERSION IN (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE FORM_TEMPLATE.NAME = @Name)");
					}
					else
					{
						query.Append(" AND FORM_TEMPLATE.VERSION = @Version");
					}

					dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());
					databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, formTemplateIdentity.Name);
					// @Version is bound in both cases, even though the latest-version query does
					// not reference it.
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, formTemplateIdentity.Version);
				}
				else
				{
					StringBuilder query = new StringBuilder(@"SELECT FORM_TEMPLATE.ID, 
                                   FORM_TEMPLATE.VERSION, 
                                   CONVERT(NVARCHAR(MAX), FORM_TEMPLATE.FORM_DATA, 1),
                                   FORM_TEMPLATE.LOCKED_BY,
                                   FORM_TEMPLATE.CATEGORY_ID,
                                   FORM_TEMPLATE.LAST_MODIFIED_DATE_TIME, FORM_TEMPLATE.NAME, CATEGORY.NAME, FORM_TEMPLATE.TOUCH_ENABLED
                                   FROM FORM_TEMPLATE
                                   LEFT OUTER JOIN CATEGORY CATEGORY 
                                          ON FORM_TEMPLATE.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                   WHERE FORM_TEMPLATE.ID = @Id ");
					// The same rule applies to lookups by Id: version 0.0 selects the highest
					// stored version for that Id, and any other value must match exactly.
					if (formTemplateIdentity.Version == 0.0)
					{
						query.Append(" AND FORM_TEMPLATE.VERSION IN (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE FORM_TEMPLATE.ID = @Id)");
					}
					else
					{
						query.Append(" AND FORM_TEMPLATE.VERSION = @Version");
					}
					dbCommand = databaseAccessor.GetSqlStringCommand(query.ToString());

					// The Id parameter is bound as binary, matching how FORM_TEMPLATE.ID is
					// compared in the WHERE clause.
					databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, formTemplateIdentity.Version);
				}

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					if (dbReader.Read())
					{
						// Column 2 is the form data read as text, and FormFactory parses it as a
						// ProcessDataTemplate form.
						string data = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						formTemplate.FormData = FormFactory.CreateFormBasedOnTypeAndData(FormType.ProcessDataTemplate, data);
						formTemplate.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						// The stored version is read back as a double, so a request for version
						// 0.0 ends up holding the actual latest version number.
						formTemplate.Identity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

						// Check if the locked_by is null
						ResourceIdentity lockedBy = null;
						// LockedBy stays null when the column is DBNull, so a null LockedBy on the
						// result means that no resource holds the template.
						if (!dbReader.IsDBNull(3))
						{
							lockedBy = new ResourceIdentity();
							lockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
						}

						formTemplate.LockedBy = lockedBy;
						// With no category, Category.Id keeps whatever value a new FormTemplate
						// gives it, and the category name read below comes from the null joined
						// column.
						if (!dbReader.IsDBNull(4))
						{
							formTemplate.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
						}

						// set the last modified date
						formTemplate.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);

						// set the Name of the form
						formTemplate.Identity.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);

						//set the category Name
						formTemplate.Category.Name = Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);

						// Column 8 is TOUCH_ENABLED, converted with Convert.ToBoolean, so it must
						// hold a value that converts to a boolean.
						formTemplate.TouchEnabled = Convert.ToBoolean(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);
					}
					else
					{
						// The error text uses Name when one was given and falls back to Id. For
						// example, with Id "A1" and Name "Invoice" the search ran by Id, but the
						// message names "Invoice".
						string identityName = string.Empty;
						if (string.IsNullOrEmpty(formTemplateIdentity.Name))
						{
							identityName = formTemplateIdentity.Id;
						}
						else
						{
							identityName = formTemplateIdentity.Name;
						}
						throw ExceptionHandler.CreateUserException(ErrorCode.GetFormTemplateFormTemplateDoesNotExist, null, identityName);
					}
				}
			
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				// This handler covers both the command execution and the reading of each column
				// value.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}

			return formTemplate;
		}
		
		/// <summary>
		/// Get the latest form variants for the given form
		/// </summary>
		/// <param name="formId">form id</param>
		/// <returns>VariantIdentityCollection</returns>
		private VariantIdentityCollection GetLatestFormVariants(string formId)
		{
			// When the form has no variants, this empty collection is returned rather than null.
			VariantIdentityCollection variantIdentityCollection = new VariantIdentityCollection();
			// A null or empty formId fails here, before any database work starts.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("formId", formId);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// The correlated subquery keeps only the highest VERSION of each UNIQUE_ID, which
				// gives one row per variant. For example, variant X with versions 1 and 2 and
				// variant Y with version 1 return X at version 2 and Y at version 1.
				string sqlString = @"SELECT UNIQUE_ID, VERSION, NAME FROM FORM_VARIANT
                                WHERE FORM_VARIANT.VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT FV
                                WHERE FV.UNIQUE_ID = FORM_VARIANT.UNIQUE_ID)  
                                AND FORM_ID = @formId";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				// The formId string is converted to bytes to match the binary FORM_ID column.
				databaseAccessor.AddInParameter(dbCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formId));
				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						VariantIdentity variantId = new VariantIdentity();
						variantId.Id = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						// VERSION is converted through Int16 before it is widened to double, so it
						// must fall between -32768 and 32767. Convert.ToInt16 rounds a fractional
						// value and throws OverflowException outside that range.
						variantId.Version = (double)Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						variantId.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						variantIdentityCollection.Add(variantId);
					}
				}
			}
			catch (System.Data.Common.DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbEx);
			}
			return variantIdentityCollection;
		}

		/// <summary>
		/// Get the form capture layout data
		/// </summary>
		/// <param name="mainForm">main form</param>
		/// <returns>FormCaptureLayoutData</returns>
		private FormCaptureLayoutData GetFormCaptureLayoutData(Form mainForm)
		{
			// A null result means the form has no capture control data; in that case the method
			// returns null and does no lookup.
			FormCaptureData formCaptureData = mainForm.GetFormCaptureDataFromCaptureControlInForm();
			FormCaptureLayoutData formCaptureLayoutData = null;
			if (formCaptureData != null)
			{
				formCaptureLayoutData = new FormCaptureLayoutData();
				formCaptureLayoutData.LockedLayout = formCaptureData.LockedLayout;
				try
				{
					// A stored layout identity with a non-empty Id is loaded directly, and
					// otherwise the default layout for the capture control type is used.
					if (formCaptureData.CaptureControlLayoutIdentity != null && !string.IsNullOrEmpty(formCaptureData.CaptureControlLayoutIdentity.Id))
					{
						formCaptureLayoutData.CaptureControlLayout = GetCaptureControlLayout(formCaptureData.CaptureControlLayoutIdentity);
					}
					else
					{
						formCaptureLayoutData.CaptureControlLayout = GetDefaultCaptureControlLayout(formCaptureData.ControlType);
					}
				}
				catch (UserException applicationEx)
				{
					// Only a missing layout falls back to the default. Any other user error is
					// rethrown with throw; so that the original stack is kept. A failure inside
					// the fallback call itself is not caught here.
					if ((ErrorCode)applicationEx.ErrorCode == ErrorCode.GetCaptureControlLayoutNotFound)
					{
						formCaptureLayoutData.CaptureControlLayout = GetDefaultCaptureControlLayout(formCaptureData.ControlType);
					}
					else
					{
						throw;
					}
				}
			}
			return formCaptureLayoutData;
		}

		/// <summary>
		/// Get the references used in the given form
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		/// <param name="formTargetDevice">form target device</param>
		/// <returns>IntegrationIdentityCollection</returns>
		private IntegrationSiteIdentityCollection GetWebServicesUsedInForm(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
		{
			IntegrationSiteIdentityCollection integrationIdentityCol = new IntegrationSiteIdentityCollection();
		
			// Ids are all gathered first through AddUniqueString, so the reader is closed before
			// any web service lookup runs on another repository.
			StringCollection webServiceIdCol = new StringCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Rows are filtered by form id, form version, reference type and form factor, so
				// each target device has its own reference list.
				string sqlString = @"SELECT REF_ID FROM FORM_REFERENCE 
                             WHERE FORM_ID = @formId AND VERSION = @version
                            AND REF_TYPE = @RefType AND FORM_FACTOR = @FormFactor";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				databaseAccessor.AddInParameter(dbCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Double, formIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int16, FormReferenceType.WebService);
				// The target device enum is cast to short to match the Int16 FORM_FACTOR
				// parameter.
				databaseAccessor.AddInParameter(dbCommand, "@FormFactor", DbType.Int16, (short)formTargetDevice);

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						webServiceIdCol.AddUniqueString(BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)));
					}
				}
				foreach (string webServiceId in webServiceIdCol)
				{				
					// Each id is resolved through a newly created server repository, which costs
					// one call per distinct web service.
					WebService webService = RepositoryFactory.CreateServerRepository().GetWebServiceDetails(webServiceId);
					// Ids with no web service details are skipped without error, so the result can
					// hold fewer entries than the references found. Only Name and IntegrationType
					// are set; Id is left unset.
					if (webService != null)
					{
						IntegrationSiteIdentity integrationSiteIdentity = new IntegrationSiteIdentity();
						integrationSiteIdentity.IntegrationType = ProcessReferenceType.WebServicesIntegration;
						integrationSiteIdentity.Name = webService.WebServiceIdentity.Name;
						integrationIdentityCol.Add(integrationSiteIdentity);
					}
				}
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}

			return integrationIdentityCol;
		}


		/// <summary>
		/// Get the AI RAG references used in the given form
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		/// <param name="formTargetDevice">form target device</param>
		/// <returns>IntegrationIdentityCollection</returns>
		private IntegrationSiteIdentityCollection GetAIRagIntegrationsUsedInForm(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
		{
			IntegrationSiteIdentityCollection integrationIdentityCol = new IntegrationSiteIdentityCollection();

			StringCollection aiRagIntegrationNames = new StringCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// This reads REFERENCE_NAME instead of REF_ID, so AI RAG references are matched by
				// name, not by binary id.
				string sqlString = @"SELECT REFERENCE_NAME FROM FORM_REFERENCE 
                             WHERE FORM_ID = @formId AND VERSION = @version
                            AND REF_TYPE = @RefType AND FORM_FACTOR = @FormFactor";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				databaseAccessor.AddInParameter(dbCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Double, formIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int16, FormReferenceType.AIRagIntegration);
				databaseAccessor.AddInParameter(dbCommand, "@FormFactor", DbType.Int16, (short)formTargetDevice);

				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						string referenceName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						aiRagIntegrationNames.AddUniqueString(referenceName);
					}
				}
				foreach (string integrationName in aiRagIntegrationNames)
				{
					IntegrationSiteIdentity integrationSiteIdentity = new IntegrationSiteIdentity();
					integrationSiteIdentity.AddInId = new IntegrationAddInIdentity();
					// A fixed add-in id is set so that the lookup below searches by this name
					// within that single add-in.
					integrationSiteIdentity.AddInId.Id = "D4B2CE6ED88743ACBE8AF5992C0082D2";
					integrationSiteIdentity.IntegrationType = ProcessReferenceType.AIRagIntegration;
					integrationSiteIdentity.Name = integrationName;

					var integrationRepository = RepositoryFactory.CreateIntegrationRepository();
					IntegrationSite integrationSite = null;
					try
					{
						// The lookup uses the name exactly as stored, and the fixed substring is
						// removed only afterwards. Moving the Replace before the lookup would
						// change the name that is searched for.
						integrationSite = integrationRepository.GetIntegrationSiteUsingNameAndAddIn(integrationSiteIdentity);
						integrationSiteIdentity.Id = integrationSite.Identity.Id;
						integrationSiteIdentity.Name = integrationSiteIdentity.Name.Replace("951337EDF6124CC48EB026BBFC02E4B8", string.Empty); // remove AddInId for legacy entries
					}
					catch (UserException userEx)
					{
						// An integration site that is not found is not an error: the entry is
						// still added, with no Id and its stored name unchanged. Every other user
						// error is rethrown.
						if ((ErrorCode)userEx.ErrorCode != ErrorCode.GetIntegrationSiteNotFound)
						{
							throw;
						}
					}
					
					// Every distinct reference name gives one entry, whether or not its
					// integration site was found.
					integrationIdentityCol.Add(integrationSiteIdentity);
				}
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}

			return integrationIdentityCol;
		}

		/// <summary>
		/// Get the AI Providers references used in the given form
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		/// <param name="formTargetDevice">form target device</param>
		/// <returns>IntegrationIdentityCollection</returns>
		private IntegrationSiteIdentityCollection GetAIProvidersUsedInForm(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
		{
			IntegrationSiteIdentityCollection integrationIdentityCol = new IntegrationSiteIdentityCollection();

			StringCollection aiProviderNameCol = new StringCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string sqlString = @"SELECT REFERENCE_NAME FROM FORM_REFERENCE 
                             WHERE FORM_ID = @formId AND VERSION = @version
                            AND REF_TYPE = @RefType AND FORM_FACTOR = @FormFactor";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				databaseAccessor.AddInParameter(dbCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@version", DbType.Double, formIdentity.Version);
				databaseAccessor.AddInParameter(dbCommand, "@RefType", DbType.Int16, FormReferenceType.AIProvider);
				databaseAccessor.AddInParameter(dbCommand, "@FormFactor", DbType.Int16, (short)formTargetDevice);

				// referenceName is only used inside the loop; each row's value replaces the
				// previous one.
				string referenceName = string.Empty;
				using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						referenceName = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						aiProviderNameCol.AddUniqueString(referenceName);
					}
				}
				foreach (string aiProviderName in aiProviderNameCol)
				{
					// A new AICommonRepository is created for each distinct provider name.
					var aiRepository = new AICommonRepository();
					string id = string.Empty;
					try
					{
						// The null-conditional chain makes id null when the provider, its Summary
						// or its Identity is missing. A GetAIProvider user error leaves id as the
						// empty string, and any other user error is rethrown.
						id = aiRepository.GetAIProvider(new AIProviderIdentity() { Name = aiProviderName })?.Summary?.Identity?.Id;
					}
					catch (UserException userEx)
					{
						if ((ErrorCode)userEx.ErrorCode != ErrorCode.GetAIProvider)
						{
							throw;
						}
					}

					IntegrationSiteIdentity integrationSiteIdentity = new IntegrationSiteIdentity();
					integrationSiteIdentity.IntegrationType = ProcessReferenceType.AIProviderIntegration;
					integrationSiteIdentity.Id = id;
					integrationSiteIdentity.Name = aiProviderName;
					// The fixed substring is removed after the lookup, which used the full stored
					// name. Unlike the RAG path, the name is stripped whether or not the provider
					// was found.
					integrationSiteIdentity.Name = integrationSiteIdentity.Name.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", ""); // for backwards compatibility
					integrationIdentityCol.Add(integrationSiteIdentity);
				}
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}

			return integrationIdentityCol;
		}

		#endregion private Methods
		
		#region IFormRepository Members


		/// <summary>
		/// Lock the given form for the given resource
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		/// <param name="resourceIdentity">resourceIdentity</param>
		public void LockForm(FormIdentity formIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// Only the latest version of the form is locked. The update succeeds when the row
				// is unlocked or is already locked by the same resource, so a repeated lock by the
				// holder also succeeds.
				string sqlString = @"UPDATE FORM SET LOCKED_BY = @ResourceId WHERE 
									ID = @FormID 
                                AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)
                                AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				databaseAccessor.AddInParameter(dbCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				// Zero affected rows means the form is locked by another resource or does not
				// exist; both cases raise the same LockFormsFailedInAccessor error.
				if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
				{
					//Could not lock the form
					throw ExceptionHandler.CreateUserException(ErrorCode.LockFormsFailedInAccessor, null);	
				}

			}
			catch (System.Data.Common.DbException databaseEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}
		}

		/// <summary>
		/// Update the form name
		/// </summary>
		/// <param name="solutionId">solution id</param>
		/// <param name="oldFormIdentity">oldFormIdentity</param>
		/// <param name="lastModifiedUser">lastModifiedUser</param>
		/// <param name="lastModifiedDate">last modified date</param>
		/// <returns>DataTime</returns>		
		public DateTime RenameForm(string solutionId, Form newForm, FormIdentity oldFormIdentity, ResourceIdentity lastModifiedUser, DateTime lastModifiedDate)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", lastModifiedUser);
			ArgumentValidator.ValidateForNotNull("newForm", newForm);
			ArgumentValidator.ValidateForNotNull("oldFormIdentity", oldFormIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("solutionId", solutionId);

			// The returned value is the modification timestamp written by the update, and the
			// caller can pass it back as lastModifiedDate on its next rename.
			DateTime dateTimeRetValue = new DateTime();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				// This is an optimistic concurrency check: the row changes only if it still has
				// the old name and the modification time the caller last saw. Any change in
				// between leaves zero rows affected.
				string sqlString = @"UPDATE FORM SET NAME = @NewName, FILE_NAME = @NewFileName, 
									LAST_MODIFIED_DATE_TIME = @LastModifiedDate,
									INTERNAL_MODIFIED_DATE_TIME = @InternalModifiedDate,
									LAST_MODIFIED_BY_USER = @LastModifiedUser 
								WHERE ID = @SolutionId AND NAME = @OrigName
									AND LAST_MODIFIED_DATE_TIME = @PreviousModifiedDate";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				// DateTime.Now is local time. InternalModifiedDate is set from a separate
				// DateTime.Now call below, so the two stored times can differ slightly.
				dateTimeRetValue = DateTime.Now;
				databaseAccessor.AddInParameter(dbCommand, "@SolutionId", DbType.Binary, BinaryConverter.ConvertStringToByte(solutionId));
				// The new name is trimmed before it is stored, while the old name is compared
				// exactly as given.
				databaseAccessor.AddInParameter(dbCommand, "@NewName", DbType.String, newForm.FormIdentity.Name.Trim());
				databaseAccessor.AddInParameter(dbCommand, "@NewFileName", DbType.String, newForm.Title);
				databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, dateTimeRetValue);
				databaseAccessor.AddInParameter(dbCommand, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
				databaseAccessor.AddInParameter(dbCommand, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedUser.Id));
				databaseAccessor.AddInParameter(dbCommand, "@OrigName", DbType.String, oldFormIdentity.Name);
				databaseAccessor.AddInParameter(dbCommand, "@PreviousModifiedDate", DbType.DateTime, lastModifiedDate);
				// When nothing was updated, the current stamp and the user who last changed the
				// row are read back so that the caller can report the conflict.
				if (databaseAccessor.ExecuteNonQuery(dbCommand) == 0)
				{
					string sqlString1 = @"SELECT LAST_MODIFIED_DATE_TIME,LAST_MODIFIED_BY_USER
									FROM FORM
									WHERE ID = @SolutionId AND NAME = @OrigName";
					DatabaseCommand dbCommand1 = databaseAccessor.GetSqlStringCommand(sqlString1);
					databaseAccessor.AddInParameter(dbCommand1, "@SolutionId", DbType.Binary, BinaryConverter.ConvertStringToByte(solutionId));
					databaseAccessor.AddInParameter(dbCommand1, "@OrigName", DbType.String, oldFormIdentity.Name);
					DateTime databaseDateTime = default(DateTime);
					string lastModifiedUser1 = string.Empty;
					using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand1))
					{
						// If the row no longer matches the old name, default(DateTime) and an
						// empty user id are reported instead.
						if (dbReader.Read())
						{
							databaseDateTime = Convert.ToDateTime(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
							// A null LAST_MODIFIED_BY_USER becomes an empty string instead of
							// failing the byte[] cast.
							lastModifiedUser1 = dbReader.IsDBNull(1) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
						}
					}
			
					// CustomData holds the user id first and the date second; the handler of
					// RenameFormFailedDoesNotExist must read it in that order.
					UserException userEx = new UserException();
					userEx.CustomData = new object[] {lastModifiedUser1, databaseDateTime};
					throw ExceptionHandler.CreateUserException(ErrorCode.RenameFormFailedDoesNotExist, userEx);
				}
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}

			return dateTimeRetValue;
		}

		/// <summary>
		/// Update the solution variable description only
		/// </summary>
		/// <param name="solutionId">solutionId</param>
		/// <param name="solutionVariable">solutionVariable</param>		
		public void UpdateSolutionVariableDescription(int solutionId, SolutionVariable solutionVariable)
		{
			ArgumentValidator.ValidateForNotNull("solutionVariable", solutionVariable);

			try
			{	

				// The method updates the default value and the localizable flag as well as the
				// description. The variable is matched on the solution id and on ID equal to its
				// Name.
				string sqlString = @"UPDATE SOLUTION_VARIABLE SET DESCRIPTION = @Desc, DEFAULT_VALUE = @Value, ISLOCALIZABLE = @IsLocalizable 
                        WHERE SOLUTION_ID =  @SolID AND ID = @Name";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlString);
				databaseAccessor.AddInParameter(dbCommand, "@SolID", DbType.Int32, solutionId);
				databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, solutionVariable.Name);
				databaseAccessor.AddInParameter(dbCommand, "@Desc", DbType.String, solutionVariable.Description);
				// A null or empty Value is stored as database NULL, so null and "" cannot be told
				// apart once saved.
				if (!string.IsNullOrEmpty(solutionVariable.Value))
				{
					databaseAccessor.AddInParameter(dbCommand, "@Value", DbType.String, solutionVariable.Value);					
				}
				else
				{
					databaseAccessor.AddInParameter(dbCommand, "@Value", DbType.String, DBNull.Value);
				}

				databaseAccessor.AddInParameter(dbCommand, "@IsLocalizable", DbType.Int32, solutionVariable.IsLocalizable);

				// The affected row count is not checked, so an unknown solution id or variable
				// name updates nothing and raises no error.
				databaseAccessor.ExecuteNonQuery(dbCommand);					
			}
			catch (System.Data.Common.DbException databaseEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, databaseEx);
			}
		}
		#endregion
	}
}
