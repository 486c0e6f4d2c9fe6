#region Using Directives

using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common.Xml;

using Agility.Common.Validation;


using DalsaTix.Common;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.ImportExport;

using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class implements the data access layer for the stateful process model.
    /// </summary>
    /// <remarks>
    /// This file contains the methods required by the service broker reference, data group reference,
    /// data variable management and the deep method.
    /// </remarks>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region Private Methods

        #region GetXMLExpServerVariablesForMap

        /// <summary>
        /// Method to get  all the Variables of type XMLExpressionVariable from the stateful process model
        /// </summary>
        /// <param name="selectQuery">selectQuery</param>
        /// <param name="serverXMLExpressionVariableIds">Collection of server xml expression varable ids</param>
        /// <param name="serverXMLExpressionVariableCollection">Collection of server xml expression variables</param>
        /// <exception cref="ArgumentNullException">When input parameter is null or empty</exception>
        /// <exception cref="SystemException">When any database exception occured</exception>
		private void GetXMLExpServerVariablesForMap(string selectQuery, 
			StringCollection serverXMLExpressionVariableIds, 
			XmlExpressionVariableCollection serverXMLExpressionVariableCollection)
        {
            ArgumentValidator.ValidateForNotNull("selectQuery", selectQuery);
			ArgumentValidator.ValidateForNotNull("serverXMLExpIds", serverXMLExpressionVariableIds);
			ArgumentValidator.ValidateForNotNull("serverXMLExps", serverXMLExpressionVariableCollection);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQuery);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // create a new XML expression variable for each row.
						XmlExpressionVariable xmlExpressionVariable = new XmlExpressionVariable();

						xmlExpressionVariable.Expression.SourceVariable.Id = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						xmlExpressionVariable.Expression.SchemaVariable.Id = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        
                        xmlExpressionVariable.Expression.ResultFormat = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        xmlExpressionVariable.ReturnType = (DalsaTix.Core.Model.Enumerations.XmlExpressionVarReturnType)xmlExpressionVariable.Expression.ResultFormat;

                        xmlExpressionVariable.Expression.UseSchema = Convert.ToBoolean(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						xmlExpressionVariable.Expression.ExpressionId = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        xmlExpressionVariable.Identity.Id = xmlExpressionVariable.Expression.ExpressionId;
                        
                        xmlExpressionVariable.Category = new CategoryIdentity();
                        xmlExpressionVariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));

						xmlExpressionVariable.Expression.NamespaceBindings = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

						xmlExpressionVariable.Expression.SchemaText = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        
						xmlExpressionVariable.Expression.ExpressionText = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

                        // add the variable to the stateful process model if not already present.
                        if (serverXMLExpressionVariableIds.FindStringBasedOnName(xmlExpressionVariable.Identity.Id) == null)
                        {
                            serverXMLExpressionVariableCollection.Add(xmlExpressionVariable);
                            serverXMLExpressionVariableIds.Add(xmlExpressionVariable.Identity.Id);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbException);
            }
        }
        #endregion


		#region GetServerVariablesFromExitConditions

		/// <summary>
		/// This method gets all the Server Variables from all the Exit Conditions in the stateful process model
		/// </summary>
		/// <param name="currentServerId">current server ID</param>
		/// <param name="queryString">query string</param>
		/// <param name="getCategories">get categories</param>
		/// <param name="categoryIds">category ids</param>
		/// <param name="categories">categories</param>
		/// <param name="dataGroupIds">data group ids</param>
		/// <param name="dataGroupsCollection">data groups collection</param>
		/// <param name="serverVariableIds">server variable ids</param>
		/// <param name="serverVariableCollection">server variable collection</param>
		/// <param name="serverXmlExpressionVarIds">server Xml Expression VarIds</param>
		/// <param name="serverXmlExpressionVariables">server Xml Expression Variables</param>
		/// <param name="processName">process name</param>
		/// <exception cref="ArgumentNullException">When any parameter is null or empty</exception>
		/// <exception cref="SystemException">When any database exception is occured</exception>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "schemaVariableValue", Justification = "Ok")]
		private void GetServerVariablesFromExitConditions(
		string currentServerId,
		string queryString,
		bool getCategories,
		StringCollection categoryIds,
		CategoryCollection categories,
		StringCollection dataGroupIds,
		GroupingCollection dataGroupsCollection,
		StringCollection serverVariableIds,
		VariableCollection serverVariableCollection,
		StringCollection serverXmlExpressionVarIds,
		XmlExpressionVariableCollection serverXmlExpressionVariables,
		string processName)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("queryString", queryString);

			ArgumentValidator.ValidateStringForNotNullOrEmpty("currentServerId", currentServerId);

			ArgumentValidator.ValidateForNotNull("categoryIds", categoryIds);
			ArgumentValidator.ValidateForNotNull("Categories", categories);

			ArgumentValidator.ValidateForNotNull("dataGroupIds", dataGroupIds);
			ArgumentValidator.ValidateForNotNull("dataGroupsCollection", dataGroupsCollection);

			ArgumentValidator.ValidateForNotNull("serverVariableIds", serverVariableIds);
			ArgumentValidator.ValidateForNotNull("serverVariableCollection", serverVariableCollection);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(queryString);

				VariableIdentityCollection categoryConditionVariableIdentities = new VariableIdentityCollection();

				using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						//now get all the condition variables from the category condition and add it to the variableId Collection and vector
						string conditionString = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						ConditionTextParser.GetVariablesFromCondition(conditionString, categoryConditionVariableIdentities);
					}
				}

				if (categoryConditionVariableIdentities.Count > 0)
				{
					#region Load all the category condition variables
					string varListString = categoryConditionVariableIdentities.GetCommaSeparatedVariableIdsString();
					string sqlToGetVariables = this.GenerateSqlToGetServerVariables(varListString, currentServerId);
					this.GetServerVariablesForMap(sqlToGetVariables, getCategories, categoryIds, categories, dataGroupIds, dataGroupsCollection, serverVariableIds, serverVariableCollection, processName);
					#endregion

					#region Get all the XML Expression Variables that are used in the common conditions and all the variables that they refer to.

					sqlToGetVariables = @"SELECT XML_EXPRESSION.VAR_ID, 
									 XML_EXPRESSION.SCHEMA_VAR_ID, 
									 XML_EXPRESSION.RESULT_FORMAT, 
									 XML_EXPRESSION.USE_SCHEMA, 
									 XML_EXPRESSION.EXPRESSION_ID, 
									 VARIABLE.CATEGORY_ID, 
									 XML_EXPRESSION.NAMESPACE, 
									 XML_EXPRESSION.SCHEMA_TEXT, 
									 XML_EXPRESSION.XML_EXPRESSION 
							  FROM XML_EXPRESSION,VARIABLE 
							  WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND 
							  XML_EXPRESSION.EXPRESSION_ID IN (" + varListString + string.Format(CultureInfo.InvariantCulture, ") AND XML_EXPRESSION.OWNER_ID = {0}", currentServerId);

					DatabaseAccessor tempDbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
					DatabaseCommand tempDbCmd = tempDbAccessor.GetSqlStringCommand(sqlToGetVariables);

					VariableIdentityCollection xmlExpressionVariables = new VariableIdentityCollection();

					using (DatabaseReader tempDbReader = tempDbAccessor.ExecuteReader(tempDbCmd))
					{
						while (tempDbReader.Read())
						{
							XmlExpressionVariable xmlExpressionVariable = new XmlExpressionVariable();
							xmlExpressionVariable.Expression.SourceVariable.Id = Convert.ToString(tempDbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

							xmlExpressionVariable.Expression.SchemaVariable.Id = Convert.ToString(tempDbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

							xmlExpressionVariable.Expression.ResultFormat = Convert.ToInt16(tempDbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
							xmlExpressionVariable.ReturnType = (DalsaTix.Core.Model.Enumerations.XmlExpressionVarReturnType)xmlExpressionVariable.Expression.ResultFormat;

							xmlExpressionVariable.Expression.UseSchema = Convert.ToBoolean(tempDbReader.GetColumnValue(3), CultureInfo.InvariantCulture);

							xmlExpressionVariable.Expression.ExpressionId = Convert.ToString(tempDbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
							xmlExpressionVariable.Identity.Id = xmlExpressionVariable.Expression.ExpressionId;

							xmlExpressionVariable.Category = new CategoryIdentity();
							xmlExpressionVariable.Category.Id = BinaryConverter.ConvertByteToString((byte[])tempDbReader.GetColumnValue(5));

							xmlExpressionVariable.Expression.NamespaceBindings = Convert.ToString(tempDbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

							xmlExpressionVariable.Expression.SchemaText = Convert.ToString(tempDbReader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();

							xmlExpressionVariable.Expression.ExpressionText = Convert.ToString(tempDbReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();

							//get the source variable value and its schema variable value if it is a DTP type element.
							double index = 0;
							string schemaVariableValue = string.Empty;
							string variableValue = string.Empty;

							//Get the source variable value
							variableValue = this.GetVariableValueForXmlExp(GlobalSettings.ServerId, xmlExpressionVariable.Expression.SourceVariable.Id, index, GlobalSettings.ServerId);
							xmlExpressionVariable.Value = variableValue;

							//Get the schema variable id and get then get the schema value
							//based on the schema variable id.
							if (xmlExpressionVariable.Expression.UseSchema)
							{
								if (!string.IsNullOrEmpty(xmlExpressionVariable.Expression.SchemaVariable.Id))
								{
									schemaVariableValue = this.GetVariableValueForXmlExp(GlobalSettings.ServerId, xmlExpressionVariable.Expression.SchemaVariable.Id, index, GlobalSettings.ServerId);

									//if the variable hasn't already been loaded
									if (serverVariableIds.FindStringBasedOnName(xmlExpressionVariable.Expression.SchemaVariable.Id) == null)
									{
										xmlExpressionVariables.Add(xmlExpressionVariable.Expression.SchemaVariable);
									}
								}
								else
								{
									schemaVariableValue = xmlExpressionVariable.Expression.SchemaText;
								}
							}

							//Add the xml expression variable to the workflow if it is not already present
							if (serverXmlExpressionVarIds.FindStringBasedOnName(xmlExpressionVariable.Expression.ExpressionId) == null)
							{
								if (getCategories == false)
								{
									//i.e. if it is not Instance or DataLoss Mapper 
									//i.e for Execution Mapper, set the category to "All Objects"
									xmlExpressionVariable.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
								}

								this.GetCategoryDetailsIfNecessary(getCategories, xmlExpressionVariable.Category, categoryIds, categories);
								serverXmlExpressionVariables.Add(xmlExpressionVariable);
								serverXmlExpressionVarIds.Add(xmlExpressionVariable.Expression.ExpressionId);
							}

							//Add the source variable to the workflow if it is not already present
							if (serverVariableIds.FindStringBasedOnName(xmlExpressionVariable.Expression.SourceVariable.Id) == null)
							{
								xmlExpressionVariables.Add(xmlExpressionVariable.Expression.SourceVariable);
							}
						}
					}

					if (xmlExpressionVariables.Count > 0)
					{
						string varListString1 = xmlExpressionVariables.GetCommaSeparatedVariableIdsString();
						string sqlToGetVariables1 = this.GenerateSqlToGetServerVariables(varListString1, currentServerId);
						this.GetServerVariablesForMap(sqlToGetVariables1, getCategories, categoryIds, categories, dataGroupIds, dataGroupsCollection, serverVariableIds, serverVariableCollection, processName);
					}
					#endregion
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbException);
			}
		}


		#endregion

		private string GenerateSqlToGetServerVariables(string varListString, string currentServerId)
		{
			string sqlToGetVariables = @"SELECT VARIABLE.VAR_ID, VARIABLE.VAR_TYPE, VARIABLE.DYNAMIC, 
							  VARIABLE.CATEGORY_ID, VARIABLE.ENTITY_ID, VARIABLE.DISPLAY_NAME, VARIABLE.VAR_VALUE, VARIABLE.IS_SECURE" +
							 @"  FROM VARIABLE 
							  WHERE VARIABLE.VAR_ID IN (" + varListString + string.Format(CultureInfo.InvariantCulture, ") AND VARIABLE.OWNER_ID = {0}", currentServerId);

			return sqlToGetVariables;
		}

		/// <summary>
		/// This method gets category details corresponding to the category id
		/// By design this method can only get Category for any activity defined directly under a process
		/// It cannot bring back Category information for any activity under a sub process.
		/// </summary>
		/// <param name="getCategories">getCategories</param>
		/// <param name="categoryIdentity">category identity</param>
		/// <param name="categoryIds">category ids</param>
		/// <param name="categories">category collection object</param>
		private void GetCategoryDetailsIfNecessary(bool getCategories, CategoryIdentity categoryIdentity, StringCollection categoryIds,
			CategoryCollection categories)
		{
			ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
			ArgumentValidator.ValidateForNotNull("categoryIds", categoryIds);
			ArgumentValidator.ValidateForNotNull("categories", categories);

			if (getCategories)
			{
				if (!string.IsNullOrEmpty(categoryIdentity.Id) && categoryIds.FindStringBasedOnName(categoryIdentity.Id) == null)
				{
					categoryIds.Add(categoryIdentity.Id);
					Category category = RepositoryFactory.CreateCategoryRepository().GetCategoryDetails(categoryIdentity);
					if (category != null)
					{
						categories.Add(category);
					}
				}
			}
		}

        #region ProcessParameterMappingXML

        /// <summary>
        /// This method processes the parameter mapping XML for the dotnet remote exe activity
        /// At this point it only retrieves the web service associated with the Generic Remote .Exe Activity
        /// </summary>
        /// <param name="paramMapXML">XML String</param>
        /// <param name="webServiceList">String Collection</param>
        /// <exception cref="ArgumentNullException">When any of the inputparameter is null</exception>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions",Justification = "Reviewed.")]
        private void ProcessParameterMappingXML(string paramMapXML, StringCollection webServiceList)
        {
            ArgumentValidator.ValidateForNotNull("webServiceList", webServiceList);
            ArgumentValidator.ValidateForNotNull("paramMapXML", paramMapXML);

            XmlDocument tempXmlDataDoc = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(paramMapXML, null);
            XmlData tempXmlDataObj = new XmlData();
            tempXmlDataObj.XmlNode = tempXmlDataDoc.FirstChild.CreateNavigator();
            
            XPathNodeIterator tempXmlNodeIter =
                tempXmlDataObj.XmlNode.Select("param/member");

            if (tempXmlNodeIter != null)
            {
                bool found = false;

                while (tempXmlNodeIter.MoveNext() && !found)
                {
                    XPathNavigator tempNode = tempXmlNodeIter.Current;
                    
                    if ("WebServiceId" == tempNode.GetAttribute("name", string.Empty))
                    {
                        webServiceList.Add(tempNode.GetAttribute("value", string.Empty));
                        found = true;
                    }
                    else if ("RestfulService" == tempNode.GetAttribute("name", string.Empty))
                    {
                        XPathNodeIterator tempXmlWebServiceIter = tempNode.Select("member");
                        while (tempXmlWebServiceIter.MoveNext() && !found)
                        {
                            XPathNavigator tempNode1 = tempXmlWebServiceIter.Current;
                            if ("WebServiceId" == tempNode1.GetAttribute("name", string.Empty))
                            {
                                webServiceList.Add(tempNode1.GetAttribute("value", string.Empty));
                                found = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region GetWebServicesForMap

        /// <summary>
        /// This method gets all the web services from the authentication and param mapping
        /// and then adds them to the webServices container.
        /// </summary>
        /// <remarks>The select query returns 6 fields in order as follows:
        /// <list type="number">
        /// <item> <description>Web Service Id</description></item>
        /// <item> <description>Category Id</description></item>
        /// <item> <description>Web Service Name</description></item>
        /// <item> <description>Url</description></item>
        /// <item> <description>Proxy Dll Name</description></item>
        /// <item> <description>Web Service Settings</description></item>
        /// </list>
        /// </remarks>
        /// <param name="selectQuery">a query to get the webservices</param>
        /// <param name="webServiceNames">to keep a track so as to add only new entries.</param>
        /// <param name="webServices">the container to contain the web services.</param>
        private void GetWebServicesForMap(string selectQuery, StringCollection webServiceNames, WebServiceCollection webServices)
        {
            ArgumentValidator.ValidateForNotNull("webServiceNames", webServiceNames);
            ArgumentValidator.ValidateForNotNull("webServices", webServices);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("selectQuery", selectQuery);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQuery);
                ImportExportHelper importExport = new ImportExportHelper();

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        WebService webServiceRef = new WebService();

                        webServiceRef.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        webServiceRef.CategoryIdentity = new CategoryIdentity();
                        webServiceRef.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                        webServiceRef.WebServiceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        webServiceRef.Url = new Uri(Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim());
                        webServiceRef.ProxyDllName = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        webServiceRef.WebServiceSettings = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        string webServiceIdName = webServiceRef.WebServiceIdentity.Id + webServiceRef.WebServiceIdentity.Name;
                        
                        if (webServiceNames.FindStringBasedOnName(webServiceIdName) == null)
                        {
                            importExport.RemoveSensitiveDataFromWebService(webServiceRef);
                            webServices.Add(webServiceRef);
                            webServiceNames.Add(webServiceIdName);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbException);
            }
        }
        #endregion

        #region GetAssociatedRestfulWebServiceIDs
        /// <summary>
        /// Method is used to get the web service ids associated with the processs.
        /// </summary>
        /// <param name="processIdentity">Process Identity of the running process</param>
        /// <returns>Returns a comma seperated string containing all the web service id</returns>
        private string GetAssociatedRestfulWebServiceIDs(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            string commaSeparatedWebIds = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // construct the select query
                string selectMethodDetailQuery =
                    "SELECT PARAMS_MAPPING_XML FROM DOTNET_ACTIVITY_DETAIL WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand methodDetailCommand = databaseAccessor.GetSqlStringCommand(selectMethodDetailQuery);
                databaseAccessor.AddInParameter(methodDetailCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(methodDetailCommand, "@Version", DbType.Decimal, processIdentity.Version);
                StringCollection webServiceList = new StringCollection();

                bool found = false;
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(methodDetailCommand))
                {
                    while (reader.Read())
                    {
                        string paramMapXML = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        if (!String.IsNullOrEmpty(paramMapXML))
                        {
                            this.ProcessParameterMappingXML(paramMapXML, webServiceList);
                            found = true;
                        }
                    }
                }

                if (found && webServiceList.Count > 0)
                {
                    // covert the webServiceList to a comma seperated string
                    commaSeparatedWebIds = webServiceList.GetCommaSeparatedValues(true);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbException);
            }
            return commaSeparatedWebIds;
        }
        #endregion

        #region GetCategoriesForMap
        /// <summary>
        /// This method get the Category list
        /// </summary>
        /// <remarks>The select query returns 6 fields in order as follows:
        /// <list type="number">
        /// <item> <description>Category Id</description></item>
        /// <item> <description>Category Name</description></item>
        /// <item> <description>Category Description</description></item>
        /// <item> <description>Parent Category Id</description></item>
        /// <item> <description>Last Modified Date</description></item>
        /// <item> <description>Last Modified User</description></item>
        /// </list>
        /// </remarks>
        /// <param name="databaseAccessor">the database accessor used to retrieve the instance</param>
        /// <param name="selectQueryString">Query String to select data from the database</param>
        /// <param name="categoryIds">Identifies category collection</param>
        /// <param name="categories">Category collection</param>
        private void GetCategoriesForMap(DatabaseAccessor databaseAccessor, string selectQueryString, StringCollection categoryIds,
            CategoryCollection categories)
        {
            ArgumentValidator.ValidateForNotNull("databaseAccessor", databaseAccessor);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("selectQueryString", selectQueryString);
            ArgumentValidator.ValidateForNotNull("categoryIds", categoryIds);
            ArgumentValidator.ValidateForNotNull("categories", categories);

            try
            {
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQueryString);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        Category category = new Category();

                        category.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        category.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        category.Identity.Description = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        if (!databaseReader.IsDBNull(3))
                        {
                            category.ParentCategory = new CategoryIdentity();
                            category.ParentCategory.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                        }

                        category.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!databaseReader.IsDBNull(5))
                        {
                            category.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                        }

                        if (categoryIds.FindStringBasedOnName(category.Identity.Id) == null)
                        {
                            categories.AddUniqueCategory(category);
                            categoryIds.AddUniqueString(category.Identity.Id);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbException);
            }
        }

		#endregion

		#region RetrieveEntityDefnitionDetails

        /// <summary>
        /// This method gets all the entity occurance ids from the stateful process model
        /// and then the details of the corresponding variable and then adds it to the variable collection vector.
        /// </summary>
        /// <param name="allEntityDefIds">contains all the variable ids</param>
        /// <param name="getResourceExtensionEntityDefinition">Gets resource extension entity definition.</param>
        /// <param name="entityDefinitionIds">contains the entity occurance ids in string format</param>
        /// <param name="allEntityDefinitions">contains entity definitions</param>
        private void RetrieveEntityDefnitionDetails(StringCollection allEntityDefIds, bool getResourceExtensionEntityDefinition,
            string entityDefinitionIds, SPPEntityDefinitionCollection allEntityDefinitions)
        {
            ArgumentValidator.ValidateForNotNull("allEntityDefIds", allEntityDefIds);
            ArgumentValidator.ValidateForNotNull("allEntityDefinitions", allEntityDefinitions);

            try
            {
                string whereCondition = string.Format(CultureInfo.InvariantCulture, " ID IN ( {0} )", entityDefinitionIds);
                
                if (getResourceExtensionEntityDefinition)
                {
                    if (entityDefinitionIds.Length == 0)
                    {
                        whereCondition = String.Empty;
                    }
                    else
                    {
                        whereCondition += " OR ";
                    }

                    whereCondition += " ENTITY_TYPE=1 ";
                }

                if (entityDefinitionIds.Length > 0 || getResourceExtensionEntityDefinition)
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                    // Get all the Entity Definitions for Entity Definitions Ids that are already added to the stateful process model
                    // and then get the corresponding entity details and add it to the stateful process model
                    string selectQuery = "SELECT ID,CATEGORY_ID,NAME, DESCRIPTION,AUDIT_LOG_FLAG, EVENT_PROCESS_ID,ENTITY_DATA, ENTITY_TYPE" +
                       " FROM ENTITY_DEFINITION WHERE " + whereCondition;

                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(selectQuery);

                    SPPEntityDefinitionCollection entityDefinitionCollection = new SPPEntityDefinitionCollection();
                    
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        while (databaseReader.Read())
                        {
                            SPPEntityDefinition commonEntityDefinition = new SPPEntityDefinition();
                            commonEntityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            commonEntityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                            commonEntityDefinition.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                            commonEntityDefinition.Description = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            commonEntityDefinition.AuditLog = Convert.ToBoolean(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                            if (! databaseReader.IsDBNull(5))
                            {
                                commonEntityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                            }

                            string entityString = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            commonEntityDefinition.Entity = (SPPEntity)XmlConverter.ConvertFromXml(entityString, typeof(SPPEntity));
                            commonEntityDefinition.EntityType = Convert.ToBoolean(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                            entityDefinitionCollection.Add(commonEntityDefinition);
                        }
                    }

                    if (entityDefinitionCollection.Count > 0)
                    {      
                        this.GetEntityDefAssociatedWithEntityDef(allEntityDefinitions, entityDefinitionCollection, allEntityDefIds);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationError, dbException);
            }
        }
        #endregion

        /// <summary>
        /// Gets the stored value of a variable that an XML expression refers to: the value the
        /// owner holds for that version, or, when the owner has no such variable, the value the
        /// server holds. Returns an empty string when neither has it.
        /// </summary>
        private string GetVariableValueForXmlExp(string ownerId, string variableId, double version, string serverId)
        {
            const string sql = "SELECT VAR_VALUE FROM VARIABLE WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version";
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                foreach (string owner in new[] { ownerId, serverId })
                {
                    if (string.IsNullOrEmpty(owner))
                    {
                        continue;
                    }

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                    dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(owner));
                    dbAccessor.AddInParameter(dbCommand, "@VarId", DbType.String, variableId);
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, version);
                    using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
                    {
                        if (dbReader.Read())
                        {
                            return dbReader.IsDBNull(0) ? string.Empty : Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseError, dbException);
            }

            return string.Empty;
        }

        #endregion Private Methods
    }
}
