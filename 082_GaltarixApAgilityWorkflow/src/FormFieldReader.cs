/*
 * Reads an organization's field settings from the database and turns each row into a form variant
 * element with a name, a label and a display state. Each public method runs one or two
 * parameterized queries, and a per-row callback appends to the caller's collection, so results add
 * to whatever it already holds. The state rule differs by variant. Exception fields follow the
 * visible and mandatory flags. Coding approval makes header fields without a leading dot
 * read-only. Comment hold makes every visible field read-only.
 */
using Agility.Sdk.Model.Forms.FormVariants;
using Galtarix.ApAgility.DatabaseLib;
using System.Data;
using System.Data.SqlClient;

namespace Galtarix.ApAgility.Workflow
{
	class FormFieldReader : DatabaseAccessBase
	{
		public FormFieldReader (SqlConnectionProvider connectionProvider) : base (connectionProvider)
		{
		}

		public void ReadExceptionFields (int orgId, FormVariantElementCollection formElements)
		{
			// Only fields with a non-empty form field name are taken.
			string sql = @"
                SELECT AF.FORM_FIELD_NAME, F.VISIBLE, F.MANDATORY, F.CAPTION
                FROM APA_FIELDS AF INNER JOIN ORGANIZATION_FIELDS F ON AF.FIELD_ID = F.FIELD_ID
                WHERE F.ORGANIZATION_ID = @OrgId AND DATALENGTH(AF.FORM_FIELD_NAME) > 0 
            ";

			CreateExecutor ().ExecuteReader (sql, command =>
			{
				AddParameter (command, "OrgId", orgId);
			}, reader =>
			{
				var element = ReadExceptionVariantElementRow (reader);
				formElements.Add (element);
			});
		}

		private FormVariantElement ReadExceptionVariantElementRow (IDataRecord reader)
		{
			var fieldName = GetStringColumn (reader, 0);
			// A NULL flag counts as false. Visible and mandatory gives Mandatory, visible alone
			// gives Optional, and any invisible field is Hidden whatever its mandatory flag.
			bool isVisible = GetBoolColumn (reader, 1) ?? false;
			bool isMandatory = GetBoolColumn (reader, 2) ?? false;
			var labelText = GetStringColumn (reader, 3);
			var state = (short)(isVisible ? (isMandatory ? States.Mandatory : States.Optional) : States.Hidden);

			return new FormVariantElement
			{
				Name = fieldName,
				State = state,
				LabelText = labelText
			};
		}

		/// <summary>
		/// Adds header fields first and then line fields, all into the same collection.
		/// </summary>
		public void ReadCodingApprovalFields (int orgId, FormVariantElementCollection formElements)
		{
			// Header rows have an empty line field name. A NULL line field name makes DATALENGTH
			// NULL, so such rows fail both this = 0 test and the > 0 test of the line query.
			string sql = @"
                SELECT AF.FORM_FIELD_NAME, F.VISIBLE, F.MANDATORY, F.CAPTION
                FROM APA_FIELDS AF INNER JOIN ORGANIZATION_FIELDS F ON AF.FIELD_ID = F.FIELD_ID
                WHERE F.ORGANIZATION_ID = @OrgId AND DATALENGTH(AF.FORM_FIELD_NAME) > 0 AND DATALENGTH(AF.LINE_FIELD_NAME) = 0 
            ";
			CreateExecutor ().ExecuteReader (sql, command =>
			{
				AddParameter (command, "OrgId", orgId);
			}, reader =>
			{
				var element = ReadCodingApprovalVariantElementRow (reader);
				formElements.Add (element);
			});

			sql = @"
                SELECT AF.LINE_FIELD_NAME, F.VISIBLE, F.MANDATORY, F.CAPTION
                FROM APA_FIELDS AF INNER JOIN ORGANIZATION_FIELDS F ON AF.FIELD_ID = F.FIELD_ID
                WHERE F.ORGANIZATION_ID = @OrgId AND DATALENGTH(AF.LINE_FIELD_NAME) > 0 
            ";
			CreateExecutor ().ExecuteReader (sql, command =>
			{
				AddParameter (command, "OrgId", orgId);
			}, reader =>
			{
				var element = ReadCodingApprovalVariantLineElementRow (reader);
				formElements.Add (element);
			});
		}

		private FormVariantElement ReadCodingApprovalVariantElementRow (IDataRecord reader)
		{
			var fieldName = GetStringColumn (reader, 0);
			bool isVisible = GetBoolColumn (reader, 1) ?? false;
			bool isMandatory = GetBoolColumn (reader, 2) ?? false;
			var labelText = GetStringColumn (reader, 3);
			short state;
			// Header fields whose name starts with a dot keep the editable Mandatory or Optional
			// state; all others are shown read-only. For example, a visible and mandatory .Amount
			// is Mandatory, while a visible VendorName is ReadOnly.
			if (fieldName.Substring (0, 1) == ".")
			{
				state = (short)(isVisible ? (isMandatory ? States.Mandatory : States.Optional) : States.Hidden);
			}
			else
			{
				state = (short)(isVisible ? States.ReadOnly : States.Hidden);
			}

			return new FormVariantElement
			{
				Name = fieldName,
				State = state,
				LabelText = labelText
			};
		}

		/// <summary>
		/// Line fields use the line field name and the same visible and mandatory rule as exception
		/// fields.
		/// </summary>
		private FormVariantElement ReadCodingApprovalVariantLineElementRow (IDataRecord reader)
		{
			var fieldName = GetStringColumn (reader, 0);
			bool isVisible = GetBoolColumn (reader, 1) ?? false;
			bool isMandatory = GetBoolColumn (reader, 2) ?? false;
			var labelText = GetStringColumn (reader, 3);
			var state = (short)(isVisible ? (isMandatory ? States.Mandatory : States.Optional) : States.Hidden);

			return new FormVariantElement
			{
				Name = fieldName,
				State = state,
				LabelText = labelText
			};
		}

		public void ReadCommentHoldFields (int orgId, FormVariantElementCollection formElements)
		{
			string sql = @"
                SELECT AF.FORM_FIELD_NAME, F.VISIBLE, F.MANDATORY, F.CAPTION
                FROM APA_FIELDS AF INNER JOIN ORGANIZATION_FIELDS F ON AF.FIELD_ID = F.FIELD_ID
                WHERE F.ORGANIZATION_ID = @OrgId AND DATALENGTH(AF.FORM_FIELD_NAME) > 0 
            ";

			CreateExecutor ().ExecuteReader (sql, command =>
			{
				AddParameter (command, "OrgId", orgId);
			}, reader =>
			{
				var element = ReadCommentHoldVariantElementRow (reader);
				formElements.Add (element);
			});
		}

		private FormVariantElement ReadCommentHoldVariantElementRow (IDataRecord reader)
		{
			var fieldName = GetStringColumn (reader, 0);
			bool isVisible = GetBoolColumn (reader, 1) ?? false;
			// The mandatory column is read but does not affect the state, since this method only
			// assigns ReadOnly or Hidden.
			bool unused = GetBoolColumn (reader, 2) ?? false;
			var labelText = GetStringColumn (reader, 3);
			var state = (short)(isVisible ? States.ReadOnly : States.Hidden);

			return new FormVariantElement
			{
				Name = fieldName,
				State = state,
				LabelText = labelText
			};
		}

		/// <summary>
		/// These are the numbers stored in FormVariantElement.State: Hidden is 1, Disabled 2,
		/// Mandatory 3, Optional 4 and ReadOnly 5, so reordering the members changes them.
		/// </summary>
		enum States
		{
			None = 0,
			Hidden,
			Disabled,
			Mandatory,
			Optional,
			ReadOnly
		}
	}
}
