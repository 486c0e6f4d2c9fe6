#region using statements

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

#endregion

//defining Sql compilation symbols to leverage deployment specific code
#if SC_MCF //Used with Microsoft Comparability Framework Server Repository
using System.Data.SqlClient;
#elif SC_EXT //Used with DalsaTix External Databse Repository
using Microsoft.Data.SqlClient;
#endif
namespace DalsaTix.Repository.SqlCommon
{
	public class PersonaCommonRepository : BaseRepository, IPersonaRepository
	{
		/// <summary>
		/// Pattern of a hexadecimal persona id literal ("0x...").
		/// </summary>
		private static readonly Regex HexIdentifierPattern = new Regex("^0x[0-9A-Fa-f]+$", RegexOptions.Compiled);

		#region Public Methods

		#region Persona

		/// <summary>
		/// Method to add a persona
		/// </summary>
		/// <param name="persona">the persona object to be added</param>
		/// <param name="resource">Resource accomplishing this action</param>
		/// <param name="isImport">Is the add occuring during an impot operation?</param>
		public void AddPersona(Persona persona, ResourceIdentity resource, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("persona", persona);
			ArgumentValidator.ValidateForNotNull("Category", persona.Category);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", persona.Category.Id);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);
			try
			{
				InternalAddPersona(persona, resource, isImport);
			}
			catch (DbException exception)
			{
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaNmaeTaken, exception);
				}
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaIdTaken, exception);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}

		/// <summary>
		/// Method to add personas
		/// </summary>
		/// <param name="personas">collection of persona objects to be added</param>
		/// <param name="resource">Resource accomplishing this action</param>
		/// <param name="isImport">Is the add occuring during an impot operation?</param>
		public void AddPersonas(PersonaCollection personas, ResourceIdentity resource, StringCollection personasToAdd, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("personas", personas);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);
			try
			{

				StringCollection personasExits = DoesPersonasExists(personasToAdd);

				//Filter new personas and call InternalAddPersona for creating the persona.
				foreach (var personaId in personasToAdd.Except(personasExits))
				{
					Persona persona = personas.SingleOrDefault(x => x.Identity.Id == personaId.Substring(2));
					InternalAddPersona(persona, resource, isImport);
				}
				
				}
			catch (DbException exception)
			{
				if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaNmaeTaken, exception);
				}
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaIdTaken, exception);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}

		private void InternalAddPersona(Persona persona, ResourceIdentity resource, bool isImport)
		{
			// Create accessor
			var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

			// build command
			var commandText = @"INSERT INTO PERSONA(PERSONA_ID, NAME, DESCRIPTION, CATEGORY_ID, LANDING_PAGE, LAST_MODIFIED_DATE, LAST_MODIFIED_BY)
                                                        VALUES(@Id, @Name, @Description, @CategoryId, @LandingPageData, @LastModifiedDate, @LastModfiedUser)";

			DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

			//If id is not given, need to generate it here.
			persona.Identity.AutomaticallyPopulate = false;
			if (String.IsNullOrEmpty(persona.Identity.Id))
			{
				persona.Identity.Id = BinaryConverter.GenerateGuid();
			}

			databaseAccessor.AddInParameter(databaseCommand, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(persona.Identity.Id));
			databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, persona.Identity.Name);
			databaseAccessor.AddInParameter(databaseCommand, "@Description", System.Data.DbType.String, persona.Description);
			CategoryCommonRepository commonRepo = new CategoryCommonRepository();

            //If the categoryId does not exist, move to default category ("Default Personas")
            if (commonRepo.CheckCategoryIdExists(persona.Category.Id))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(persona.Category.Id));
            }
            else
			{
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
			}
          
			databaseAccessor.AddInParameter(databaseCommand, "@LandingPageData", System.Data.DbType.Xml, XmlConverter.ConvertToXml(persona.LandingPage));
			if (isImport && persona.LastModifiedDate != DateTime.MinValue)
			{
				databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, persona.LastModifiedDate);
			}
			else
			{
				databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
			}
			databaseAccessor.AddInParameter(databaseCommand, "@LastModfiedUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
			databaseAccessor.ExecuteNonQuery(databaseCommand);
		}


		/// <summary>
		/// Method to check which of the personas already exist.
		/// </summary>
		/// <param name="personasToAdd">Hexadecimal ids of the personas to check.</param>
		private StringCollection DoesPersonasExists(StringCollection personasToAdd)
		{
			ArgumentValidator.ValidateForNotNull("personaIdentity", personasToAdd);
			StringCollection ExsitingPersonas = new StringCollection();

			try
			{
				if (personasToAdd == null || personasToAdd.Count == 0)
				{
					return ExsitingPersonas;
				}
				//Convert StringCollection to comma seperated string, keeping only well-formed hexadecimal ids
				string commaSeperatedPersona = string.Join(",", personasToAdd.Where(id => id != null && HexIdentifierPattern.IsMatch(id)));
				if (commaSeperatedPersona.Length == 0)
				{
					return ExsitingPersonas;
				}
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string commandText = @"SELECT PERSONA_ID FROM PERSONA WHERE PERSONA_ID IN (" + commaSeperatedPersona + ")";

				//Get a sql command object from the accessor.
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

	             //Get the existing persona ids from database.
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						string exsitingPersonaID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						ExsitingPersonas.Add(string.Format(CultureInfo.InvariantCulture, "0x{0}", exsitingPersonaID));
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
			return ExsitingPersonas;
		}


		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required to pass the parameter with default value")]
		/// <summary>
		/// Deletes a persona.
		/// </summary>
		///<param name="persona">PersonaIdentity object defining the persona to be deleted.</param>
        ///<param name="raiseNotFoundException">optional bool param; throws exception if persona does not exist</param>
        public void DeletePersona(PersonaIdentity persona, bool raiseNotFoundException = false)
		{
			ArgumentValidator.ValidateForNotNull("persona", persona);

			string commandText = string.Empty;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				commandText = @"DELETE PERSONA WHERE PERSONA_ID = @PersonaId ";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(persona.Id));

				if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0 && raiseNotFoundException)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaNotFound, null);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}

		/// <summary>
		/// Method to get all personas
		/// </summary>
		/// <param name="category">Category of personas to load.</param>
		/// <param name="pageIndex">PageIndex requested</param>
		/// <returns>A persona collection</returns>
		public PersonaCollection GetPersonas(CategoryIdentity category, int pageIndex = 0)
		{
			ArgumentValidator.ValidateForNotNull("category", category);

			var personaCollection = new PersonaCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = this.GetPersonasQuery(databaseAccessor, category, pageIndex);

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						var currentPersona = new Persona();
						currentPersona.Identity = new PersonaIdentity();
						currentPersona.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						currentPersona.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						currentPersona.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						currentPersona.Category = new CategoryIdentity();
						currentPersona.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));

						if (!reader.IsDBNull(4))
						{
							string landingPageString = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
							currentPersona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(landingPageString, typeof(LandingPageData));
						}

						personaCollection.Add(currentPersona);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}

			return personaCollection;
		}


		/// <summary>
		/// Gets the the query for fetching personas for an resource based on its categories.
		/// </summary>
		/// <param name="databaseAccessor">For creating types of params.</param>
		/// <param name="category">Category of personas to load.	</param>
		/// <param name="pageIndex">pageIndex requested.</param>
		/// <param name="fetchCountOnly">Flage to indicate if only count is required.</param>
		/// <returns>Persona Query.</returns>
		private DatabaseCommand GetPersonasQuery(DatabaseAccessor databaseAccessor, CategoryIdentity category, int pageIndex = 0, bool fetchCountOnly = false)
		{
			ArgumentValidator.ValidateForNotNull("category", category);

			string selectClause = string.Empty;
			string whereClause = string.Empty;

			if (fetchCountOnly)
			{
				selectClause = "SELECT count(PERSONA_ID) FROM PERSONA";
			}
			else
			{
				selectClause = "SELECT PERSONA_ID, NAME, DESCRIPTION, CATEGORY_ID, LANDING_PAGE FROM PERSONA";
			}

			// build command
			if (category.Id != "DF6F07856D1D47BBB68F35901162EAD1" && !string.IsNullOrEmpty(category.Id))
			{
				selectClause = selectClause + " WHERE CATEGORY_ID = @CategoryId ";
			}

			// User default ordering by name if count is not requested.
			if (!fetchCountOnly)
			{
				selectClause = selectClause + " ORDER BY NAME";
			}

			// Add pagination query
			selectClause = CommonSqlGenerator.AddPaginationQuery(selectClause, pageIndex);

			DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectClause);

			// add category as input parameter.
			if (!string.IsNullOrEmpty(category.Id))
			{
				databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
			}

			// Add pagination parameters
			CommonSqlGenerator.BindPaginationParameters(databaseCommand, databaseAccessor, pageIndex);

			return databaseCommand;
		}


		/// <summary>
		/// Gets the total count of Personas for which user has read permissions.
		/// </summary>
		/// <param name="category">Category to apply as a filter.</param>
		/// <returns>count of personas for which user has read permissions.</returns>
		public int GetPersonasCount(CategoryIdentity category)
		{
			int count = 0;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// build command
				DatabaseCommand databaseCommand = this.GetPersonasQuery(databaseAccessor, category, 0, true);

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					reader.Read();
					count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}

			return count;
		}

		/// <summary>
		/// Method to get Personas for given PersonaIds
		/// </summary>
		/// <param name="personaIds">Persona Ids to load</param>
		/// <returns>A persona collection</returns>
		public PersonaCollection GetPersonas(StringCollection personaIds)
		{
			ArgumentValidator.ValidateForNotNull("personaIds", personaIds);

			var personaCollection = new PersonaCollection();
			if (personaIds.Count == 0)
			{
				return personaCollection;
			}
			string commandText = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				//Convert PersonaIds list to comma separated parameter list.
				string commaSeparatedPersonaIds = BuildInParameterList("@PersonaId", personaIds);

				commandText = @"SELECT PERSONA.PERSONA_ID, PERSONA.NAME, PERSONA.DESCRIPTION, PERSONA.CATEGORY_ID, PERSONA.LANDING_PAGE, PERSONA.LAST_MODIFIED_DATE, PERSONA.LAST_MODIFIED_BY, RESOURCE.RESOURCE_NAME  FROM PERSONA 
                        LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = PERSONA.LAST_MODIFIED_BY" + String.Format(CultureInfo.InvariantCulture, " WHERE  PERSONA.PERSONA_ID IN ({0})", commaSeparatedPersonaIds) + "ORDER BY NAME";

				//Instantiate the Sql command objects
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				AddBinaryInParameters(databaseAccessor, databaseCommand, "@PersonaId", personaIds);
				//to populate the persona artifact values
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						var currentPersona = new Persona();
						currentPersona.Identity = new PersonaIdentity();
						currentPersona.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						currentPersona.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						currentPersona.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						currentPersona.Category = new CategoryIdentity();
						currentPersona.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));

						if (!reader.IsDBNull(4))
						{
							string landingPageString = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
							currentPersona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(landingPageString, typeof(LandingPageData));
						}
						currentPersona.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						currentPersona.LastModifiedBy = new ResourceIdentity();
						currentPersona.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
						currentPersona.LastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

						personaCollection.Add(currentPersona);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
			return personaCollection;
		}

		/// <summary>
		/// Method to check if the persona already exits.
		/// </summary>
		/// <param name="personaIdentity">PersonaIdentity object which contains the persona Id and persona name.</param>
		public bool DoesPersonaExist(PersonaIdentity personaIdentity)
		{
			ArgumentValidator.ValidateForNotNull("personaIdentity", personaIdentity);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string commandText = @" Select PERSONA_ID, NAME
							    FROM PERSONA
							    WHERE NAME = @Name AND PERSONA_ID <> @Id";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, personaIdentity.Name);
				databaseAccessor.AddInParameter(databaseCommand, "@Id", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(personaIdentity.Id));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						return true;
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
			return false;
		}

		/// <summary>
		/// Method to get the details of a persona
		/// </summary>
		/// <param name="personaIdentity">PersonaIdentity object which contains the persona id and persona name</param>
		/// <returns>A Persona object</returns>
		public Persona GetPersona(PersonaIdentity personaIdentity)
		{
			ArgumentValidator.ValidateForNotNull("personaIdentity", personaIdentity);
			var persona = new Persona();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string commandText = string.Empty;
				DatabaseCommand databaseCommand = null;

				personaIdentity.AutomaticallyPopulate = false;
				if (string.IsNullOrEmpty(personaIdentity.Id))
				{
					commandText = @"SELECT PERSONA_ID, NAME, DESCRIPTION, CATEGORY_ID, LANDING_PAGE, LAST_MODIFIED_DATE, LAST_MODIFIED_BY FROM PERSONA WHERE NAME = @Name";
					databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
					databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, personaIdentity.Name);
				}
				else
				{
					commandText = @"SELECT PERSONA_ID, NAME, DESCRIPTION, CATEGORY_ID, LANDING_PAGE, LAST_MODIFIED_DATE, LAST_MODIFIED_BY FROM PERSONA WHERE PERSONA_ID = @PersonaId";
					databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
					databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(personaIdentity.Id));
				}

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						persona.Identity = new PersonaIdentity();
						persona.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						persona.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						persona.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						persona.Category = new CategoryIdentity();
						persona.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
						persona.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						persona.LastModifiedBy = new ResourceIdentity();
						persona.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
						if (!reader.IsDBNull(4))
						{
							string landingPageString = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
							persona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(landingPageString, typeof(LandingPageData));
						}
					}
				}

				// Populating the Form Name.
				if (persona.LandingPage.Form != null && !string.IsNullOrEmpty(persona.LandingPage.Form.Id))
				{
					IFormRepository formRepo = RepositoryFactory.CreateFormRepository();
					persona.LandingPage.Form.Name = formRepo.GetFormName(persona.LandingPage.Form.Id);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}

			return persona;
		}
		/// <summary>
		/// Method to get the details of a persona identity (PersonaId and PersonaName)
		/// </summary>
		/// <param name="personaIdentity">PersonaIdentity object which contains the persona name and should return the PersonaId</param>
		/// <returns>A PersonaIdentity object</returns>
		public PersonaIdentity GetPersonaIdentity(PersonaIdentity personaIdentity)
		{
			ArgumentValidator.ValidateForNotNull("personaIdentity", personaIdentity);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string commandText = @"SELECT PERSONA_ID FROM PERSONA WHERE NAME = @Name";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, personaIdentity.Name);

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						personaIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));						
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}

			return personaIdentity;
		}


		/// <summary>
		/// Method to get a persona based on the resource id passed
		/// </summary>
		/// <param name="resource">Identity of the resource for which the persona should be fetched</param>
		/// <returns>A Persona object</returns>
		public Persona GetPersonaForResource(ResourceIdentity resource)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);

			var persona = new Persona();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string commandText = @"SELECT PERSONA_ID, NAME, DESCRIPTION, CATEGORY_ID, LANDING_PAGE FROM PERSONA 
                                WHERE PERSONA_ID = (SELECT PERSONA_ID FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId)";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (reader.Read())
					{
						persona.Identity = new PersonaIdentity();
						persona.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						persona.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						persona.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						persona.Category = new CategoryIdentity();
						persona.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));

						if (!reader.IsDBNull(4))
						{
							string landingPageString = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
							persona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(landingPageString, typeof(LandingPageData));
						}
					}
				}

				// Populating the Form Name.
				if (persona.LandingPage.Form != null && !string.IsNullOrEmpty(persona.LandingPage.Form.Id))
				{
					IFormRepository formRepo = RepositoryFactory.CreateFormRepository();
					persona.LandingPage.Form.Name = formRepo.GetFormName(persona.LandingPage.Form.Id);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}

			return persona;
		}

		/// <summary>
		/// Get the personaCollection based on the resourceId collection
		/// </summary>
		public PersonaCollection GetPersonaCollection(ResourceCollection resourceCollection)
		{
			var selectQuery = new StringBuilder();
			var personaCollection = new PersonaCollection();

			ArgumentValidator.ValidateForNotNull("ResourceCollection", resourceCollection);

			try
			{
				var resourceSqlGenerator = new ResourceSqlGenerator();
				string commaSeparatedResourceIdQuery = resourceSqlGenerator.GetCommaSeperatedResourceIds(resourceCollection);

                selectQuery.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "SELECT PERSONA_ID, NAME, DESCRIPTION, CATEGORY_ID, LANDING_PAGE FROM PERSONA WHERE PERSONA_ID IN " +
                    "(SELECT PERSONA_ID FROM AW_RESOURCE WHERE RESOURCE_ID IN ({0}))",
                    commaSeparatedResourceIdQuery
                    );

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQuery.ToString());

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						var currentPersona = new Persona();
						currentPersona.Identity = new PersonaIdentity();
						currentPersona.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						currentPersona.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						currentPersona.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						currentPersona.Category = new CategoryIdentity();
						currentPersona.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
						
						if (!reader.IsDBNull(4))
						{
							string landingPageString = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
							currentPersona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(landingPageString, typeof(LandingPageData));
						}
						personaCollection.Add(currentPersona);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}

			return personaCollection;
		}

		/// <summary>
		/// Gets the persona identities for a given categories. categories filter is set in the PackageArtifactFilter.
		/// </summary>
		/// <returns>Returns a collection of Persona identities.</returns>
		public PersonaIdentityCollection GetPersonaIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
		{
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

			string commaSeparatedCategories = null;

			string commandText = null;

			if ((packageArtifactFilter.Categories != null) && (packageArtifactFilter.Categories.Count > 0))
			{
				commaSeparatedCategories = BuildInParameterList("@CategoryId", packageArtifactFilter.Categories);
			}

			var call = new PersonaIdentityCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// build command
				if (packageArtifactFilter.UseCategoryFilter)
				{
					if (commaSeparatedCategories == null)
					{
						return call;
					}

					commandText = @"SELECT PERSONA_ID, NAME FROM PERSONA WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategories != null)
				{
					commandText = @"SELECT PERSONA_ID, NAME FROM PERSONA WHERE
                            CATEGORY_ID in ( " + commaSeparatedCategories + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						commandText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && commaSeparatedCategories == null)
				{
					commandText = @"SELECT PERSONA_ID, NAME FROM PERSONA WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						commandText += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

				if (commaSeparatedCategories != null)
				{
					AddBinaryInParameters(databaseAccessor, databaseCommand, "@CategoryId", packageArtifactFilter.Categories);
				}

				if (packageArtifactFilter.UseModifiedDateFilter)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", System.Data.DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", System.Data.DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (reader.Read())
					{
						//build the identity of the persona returned by the query.
						PersonaIdentity personaIdentity = new PersonaIdentity();

						//Populate the PersonaIdentities from the result set. 
						personaIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						personaIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						call.AddUnique(personaIdentity);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
			return call;
		}

		/// <summary>
		/// Method to update a persona
		/// </summary>
		/// <param name="persona">Persona object to be updated</param>
		/// <param name="resource">Resource accomplishing this action</param>
		/// <param name="isImport">Is the add occuring during an impot operation?</param>
		public Persona UpdatePersona(Persona persona, ResourceIdentity resource, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("Persona", persona);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			Persona currentPersona = null;
			var rollback = ServerSettings.ServerEntity.AllowSolutionRollback && isImport;
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string commandText = "UPDATE PERSONA SET NAME = @Name, DESCRIPTION = @Description, CATEGORY_ID = @CategoryId, LANDING_PAGE = @LandingPageData, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_BY = @LastModfiedUser ";

                if (rollback)
                {
                    commandText += @" OUTPUT
                                  DELETED.NAME, DELETED.DESCRIPTION, DELETED.CATEGORY_ID, DELETED.LANDING_PAGE, DELETED.LAST_MODIFIED_DATE, DELETED.LAST_MODIFIED_BY";
                }

                commandText = commandText + " WHERE PERSONA_ID = @PersonaId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(persona.Identity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, persona.Identity.Name);
				databaseAccessor.AddInParameter(databaseCommand, "@Description", System.Data.DbType.String, persona.Description);
				CategoryCommonRepository commonRepo = new CategoryCommonRepository();

                if (commonRepo.CheckCategoryIdExists(persona.Category.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(persona.Category.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }
				databaseAccessor.AddInParameter(databaseCommand, "@LandingPageData", System.Data.DbType.Xml, XmlConverter.ConvertToXml(persona.LandingPage));
				if (isImport && persona.LastModifiedDate != DateTime.MinValue)
				{
					databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, persona.LastModifiedDate);
				}
				else
				{
					databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				}
				databaseAccessor.AddInParameter(databaseCommand, "@LastModfiedUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				int recordsEffected = 0;

                if (rollback)
                {
                    currentPersona = new Persona();
                    recordsEffected = ExecutePersonaDataReaderForUpdate(currentPersona, databaseAccessor, databaseCommand);
                    currentPersona.Identity.Id = persona.Identity.Id;
                }
                else
                {
                    recordsEffected = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }

				if (recordsEffected == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaNotFound, null);
				}
			}
			catch (DbException exception)
			{
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(exception, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryPersonaNmaeTaken, exception);
				}
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
			return currentPersona;
		}

		/// <summary>
		/// Method to update the persona for resource
		/// </summary>
		/// <param name="resource">identity of the resource whose persona has to be updated</param>
		/// <param name="persona">persona to be associated with the resource</param>
		public void UpdateResourcePersona(ResourceIdentity resource, PersonaIdentity persona)
		{
			InternalUpdateResourcePersona(resource, persona);
		}

		/// <summary>
		/// Method to update the Group members if the Persona is different for the Groups
		/// </summary>
		/// <param name="groupResource">Group whose members needs to be updated</param>
		/// <param name="persona">persona object</param>
		public void UpdateGroupMembersWithPersona(ResourceIdentity groupResource, PersonaIdentity persona)
		{
			ArgumentValidator.ValidateForNotNull("Persona", persona);
			ArgumentValidator.ValidateForNotNull("resource", groupResource);

			try
			{
				var resourceCommonRepo = new ResourceCommonRepository();
				var workerGroupResource = resourceCommonRepo.GetWorkerGroupResource(groupResource);

				if (workerGroupResource != null && workerGroupResource.AssociatedResources != null)
				{
					foreach (ResourceIdentity resourceIdentity in workerGroupResource.AssociatedResources)
					{
						if (resourceIdentity.ResourceType == ResourceType.WorkerGroup)
						{
							UpdateGroupMembersWithPersona(resourceIdentity, persona);
						}
						else
						{
							// Update the persona for resource
							this.InternalUpdateResourcePersona(resourceIdentity, persona);
						}
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}

		/// <summary>
		/// Method to remove the person for group members
		/// </summary>
		/// <param name="groupResource">Group who's members needs to be updated to remove the persona</param>
		public void RemoveGroupMembersPersona(ResourceIdentity groupResource)
		{
			ArgumentValidator.ValidateForNotNull("resource", groupResource);

			try
			{
				var resourceCommonRepo = new ResourceCommonRepository();
				WorkerGroupResource workerGroupResource = resourceCommonRepo.GetWorkerGroupResource(groupResource);
				if (workerGroupResource != null && workerGroupResource.AssociatedResources != null)
				{
					foreach (ResourceIdentity resourceIdentity in workerGroupResource.AssociatedResources)
					{
						if (resourceIdentity.ResourceType == ResourceType.WorkerGroup)
						{
							RemoveGroupMembersPersona(resourceIdentity);
						}
						else
						{
							// Remove the persona for resource
							InternalRemovePersona(resourceIdentity);
						}
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}

		#endregion

		#region Private Functions
		/// <summary>
		/// Builds a comma separated list of parameter names for the given ids.
		/// </summary>
		private static string BuildInParameterList(string prefix, IEnumerable<string> ids)
		{
			return string.Join(",", ids.Select((id, index) => prefix + index.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Binds the given hexadecimal ids as binary parameters named by BuildInParameterList.
		/// </summary>
		private static void AddBinaryInParameters(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, string prefix, IEnumerable<string> ids)
		{
			int index = 0;
			foreach (string id in ids)
			{
				string hex = (id != null && id.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) ? id.Substring(2) : id;
				databaseAccessor.AddInParameter(databaseCommand, prefix + index.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(hex));
				index++;
			}
		}

		/// <summary>
		/// Method to update the persona for worker resource
		/// </summary>
		/// <param name="resource">identity of the resource whose persona has to be updated</param>
		/// <param name="persona">persona to be associated with the resource</param>
		private void InternalUpdateResourcePersona(ResourceIdentity resource, PersonaIdentity persona)
		{
			ArgumentValidator.ValidateForNotNull("Persona", persona);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string commandText = @"UPDATE AW_RESOURCE SET PERSONA_ID = @PersonaId, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModfiedUser WHERE RESOURCE_ID = @ResourceId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

				if (String.IsNullOrWhiteSpace(persona.Id))
				{
					databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", System.Data.DbType.Binary, DBNull.Value);
				}
				else
				{
					databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(persona.Id));
				}

				databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				databaseAccessor.AddInParameter(databaseCommand, "@LastModfiedUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryResourceNotFound, null);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}

		/// <summary>
		/// Method to remove the persona for worker resource
		/// </summary>
		/// <param name="resource">identity of the resource whose persona has to be removed</param>
		private void InternalRemovePersona(ResourceIdentity resource)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string commandText = @"UPDATE AW_RESOURCE SET PERSONA_ID = NULL, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModfiedUser WHERE RESOURCE_ID = @ResourceId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

				databaseAccessor.AddInParameter(databaseCommand, "@PersonaId", System.Data.DbType.Binary, DBNull.Value);
				databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
				databaseAccessor.AddInParameter(databaseCommand, "@LastModfiedUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

				if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.RepositoryResourceNotFound, null);
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.RepositorySystemError, exception);
			}
		}


            /// <summary>
            /// Method to return number of rows returned.
            /// Used only in update calls, to populate the previous values in for entire values.
            /// </summary>
            /// <param name="currentPersona">Persona class instance to be filled in.</param>
            /// <param name="databaseAccessor">DatabaseAccessor class.</param>
            /// <param name="databaseCommand">DatabaseCommand class.</param>
            /// <returns>Returns number of rows effected.</returns>
            private int ExecutePersonaDataReaderForUpdate(Persona currentPersona, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
            {
                var recordsEffected = 0;

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        currentPersona.Identity = new PersonaIdentity();
                        currentPersona.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        currentPersona.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        currentPersona.Category = new CategoryIdentity();
                        currentPersona.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        currentPersona.LastModifiedDate=  Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        currentPersona.LastModifiedBy = new ResourceIdentity();
                        currentPersona.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        if (!reader.IsDBNull(3))
                        {
                            string landingPageString = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            currentPersona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(landingPageString, typeof(LandingPageData));
                        }
                        recordsEffected++;
                    }
                }

                return recordsEffected;
            }

        #endregion

        #endregion
    }
}
