using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Categories;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Users;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using DataModel = DalsaTix.Core.Model.Server.DataModel;

    /// <summary>
    /// Web service for data model manager and other data model related functions.
    /// </summary>
    public class DataModelService : DefaultServiceBehavior, IDataModelService
    {

        /// <summary>
        /// This function returns data model based on the sample JSON string.
        /// </summary>
        /// <param name="sessionId">Session id of the logged in user.</param>
        /// <param name="sampleJSON">JSON string which is used to generate a data model.</param>
        /// <returns>Non-null instance of the <seealso cref="DataModel"/> in the system.</returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to view the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// </exception>
        public DataModel CreateDataModelFromJSON(string sessionId, string sampleJSON)
        {
            DataModel dataModel;

            try
            {
                const AclType ACL_REQUIRED = AclType.JobManagement;
                SessionValidator.Validate(ref sessionId, false, ACL_REQUIRED, PermissionType.Write);

                dataModel = new DataModelBuilder().CreateFromSampleJSON(sampleJSON);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return dataModel;
        }



        /// <summary>
        /// Saves a data model.
        /// This function also validates the data (e.g. model ID uniqueness, etc.).
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModel">The data model to save.</param>
        /// <param name="release">
        /// If <c>true</c>, the data model will be certified, will no longer be editable and notifications will be triggered
        /// after its version has been incremented to the next whole number. Otherwise it will be saved with an intermediate
        /// version.
        /// </param>
        /// <returns>
        /// The identity of the saved data model.
        /// </returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to modify the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.InputInvalid"/> : The data model contains an invalid field image name.
        /// 4. <see cref="ErrorCode.ItemNotFound"/> : A reference field does not have a valid field name or config field.
        /// 5. <see cref="ErrorCode.EntityExists"/> : The data model with the same ID and version, and the data model with the same ID and name already exist.
        /// 6. <see cref="ErrorCode.CategoryInvalid"/> : The category identity is invalid.
        /// </exception>
        public DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release)
        {
            DataModelIdentity dataModelIdentity = new DataModelIdentity();

            // validate data model
            ArgumentValidator.ValidateForNotNull("dataModel", dataModel);

            try
            {
                bool writeData = false;
                const AclType ACL_REQUIRED = AclType.JobManagement;
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, ACL_REQUIRED, PermissionType.Write);

                // check if user has access to the category
                var myCategoryAccessor = new CategoryAccessor();
                myCategoryAccessor.CheckCategoryAccess(dataModel.Category, resourceIdentity);

                var myDataModelWriter = new DataModelWriter();

                // If the OwnerID is not specified, default it to this server
                if (string.IsNullOrEmpty(dataModel.OwnerId))
                {
                    dataModel.OwnerId = GlobalSettings.ServerId;
                    writeData = true;
                }

                //Increment the version of the data model
                IncrementVersion(dataModel, release);

                dataModelIdentity = myDataModelWriter.SaveDataModel(dataModel, release, writeData);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return dataModelIdentity;
        }



        /// <summary>
        /// Gets a data model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModelIdentity">The identity of the data model to retrieve.</param>
        /// <returns>
        /// The data model retrieved.
        /// </returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to view the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.ItemNotFound"/> : The data model with the specified identity was not found.
        /// </exception>
        public DataModel GetDataModel(string sessionId, DataModelIdentity dataModelIdentity)
        {
            DataModel dataModel = new DataModel();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);
                var myDataModelReader = new DataModelReader();
                dataModel = myDataModelReader.GetDataModel(dataModelIdentity);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return dataModel;
        }


        /// <summary>
        /// This method updates the form variables of a form onFormLoad
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataObjectFormVarsUpdate">Object contain collection of form variables.</param>
        /// <param name="formTargetDevice">target the device type of the form. <see cref="Common.FormTargetDevice"/></param>
        /// <param name="skipSessionValidation">checks the flag if the sesssion validation is required</param>
        /// <returns></returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.InputNull"/> There was no form container provided.
        /// 2. <see cref="ErrorCode.AuthNoPermission"/> The user does not have sufficient rights to update the form/form variables.
        /// </exception>
        public NameValuePairCollection UpdateDataObjectFormVariables(string sessionId, DataObjectFormVarsUpdate dataObjectFormVarsUpdate, Common.FormTargetDevice formTargetDevice, bool skipSessionValidation = false)
        {
            //validate the data object form variable update argument
            ArgumentValidator.ValidateForNotNull("dataObjectFormVarsUpdate", dataObjectFormVarsUpdate);

            try
            {
                NameValuePair tempFormVariable = new NameValuePair();

                if (!skipSessionValidation)
                {
                    SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);
                }

                RuntimeFormIdentity formIdentity = new RuntimeFormIdentity();
                formIdentity.FormIdentity = dataObjectFormVarsUpdate.FormIdentity;
                formIdentity.SiteIdentity = dataObjectFormVarsUpdate.SiteIdentity;

                //get cache data for form with its associated models
                FormService formService = new FormService();
                FormCacheData formCacheData = formService.GetFormCacheData(formIdentity);

                DataModelCollection models = null;

                if (formCacheData.FormData != null)
                {
                    models = formCacheData.FormData.FormDataModels;

                    //Get the targeted device type data model collection
                    if (formTargetDevice == Common.FormTargetDevice.Phone && formCacheData.FormData.MobileForm != null)
                    {
                        models = formCacheData.FormData.MobileForm.FormDataModels;
                    }
                    else if (formTargetDevice == Common.FormTargetDevice.Tablet && formCacheData.FormData.TabletForm != null)
                    {
                        models = formCacheData.FormData.TabletForm.FormDataModels;
                    }
                }

                DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();

                NameValuePairCollection updatedFormVariableList = new NameValuePairCollection();

                foreach (DataObjectFormVarUpdate formVar in dataObjectFormVarsUpdate.UpdatedDataObjectFormVariables)
                {
                    tempFormVariable = new NameValuePair();
                    tempFormVariable.Name = formVar.Name;

                    // case when form variable doesn't contain data object's primitive type
                    if (string.IsNullOrEmpty(DataObjectProcessor.RemoveVarIdPrefix(formVar.Name).Item2))
                    {
                        tempFormVariable.Value = dataObjectProcessor.ProcessDataObjectVariable(formVar.ExistingValue, formVar.UpdatedValue, models, false);
                        updatedFormVariableList.Add(tempFormVariable);
                    }
                    else // case when form variable contains data object's field
                    {
                        updatedFormVariableList = UpdateDataObjectFieldFormVariables(dataObjectFormVarsUpdate.UpdatedDataObjectFormVariables, models);
                        break;
                    }
                }
                return updatedFormVariableList;
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Locks a data model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModelIdentity">The identity of the data model to lock.</param>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to modify the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.DataModelLocked"/> : The data model is locked.
        /// 4. <see cref="ErrorCode.ItemNotFound"/> : The data model with the specified Id and version is not found.
        /// </exception>
        public void LockDataModel(string sessionId, DataModelIdentity dataModelIdentity)
        {
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);

            try
            {
                const AclType ACL_REQUIRED = AclType.JobManagement;
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, ACL_REQUIRED, PermissionType.Write);

                var myDataModelWriter = new DataModelWriter();
                myDataModelWriter.LockDataModel(dataModelIdentity, resourceIdentity);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Unlocks a data model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModelIdentity">The identity of the data model to unlock.</param>
        /// <param name="force">if set to <c>true</c>, a user can unlock any data model. Otherwise the owner only can unlock the data model.</param>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to modify the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.DataModelOwned"/> : The data model is owned by another user.
        /// 4. <see cref="ErrorCode.DataModelNotLocked"/> : The data model is not locked.
        /// 5. <see cref="ErrorCode.ItemNotFound"/> : The data model with the specified Id and version is not found.
        /// </exception>
        public void UnlockDataModel(string sessionId, DataModelIdentity dataModelIdentity, bool force)
        {
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);

            try
            {
                const AclType ACL_REQUIRED = AclType.JobManagement;
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, ACL_REQUIRED, PermissionType.Write);

                var myDataModelWriter = new DataModelWriter();
                myDataModelWriter.UnlockDataModel(dataModelIdentity, resourceIdentity, force);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Gets a list of data models that match the specified filtering criteria.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModelFilter">The data model filter.</param>
        /// <returns>
        /// The summaries of the data models retrieved.
        /// </returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to view the data models.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.CategoryInvalid"/> : The category identity is invalid.
        /// </exception>
        /// <seealso cref="DataModelFilter"/>
        public DataModelSummaryCollection GetDataModels(string sessionId, DataModelFilter dataModelFilter)
        {
            ArgumentValidator.ValidateForNotNull("dataModelFilter", dataModelFilter);

            DataModelSummaryCollection dataModelSummaryCollection = new DataModelSummaryCollection();
            try
            {
                ResourceIdentity resourceIdentity = new ResourceIdentity();
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                var myCategoryAccessor = new CategoryAccessor();
                myCategoryAccessor.CheckCategoryAccess(dataModelFilter.Category, resourceIdentity);

                //If the OwnerID is not specified, default it to this server
                if (string.IsNullOrEmpty(dataModelFilter.OwnerId))
                {
                    dataModelFilter.OwnerId = GlobalSettings.ServerId;
                }

                var myDataModelReader = new DataModelReader();
                dataModelSummaryCollection = myDataModelReader.GetDataModels(dataModelFilter);

            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return dataModelSummaryCollection;
        }

        /// <summary>
        /// This methods returns the data model versions
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="dataModelIdentity"> The data model identity</param>
        /// <returns>Data model version collection</returns>
        public DataModelVersionCollection GetDataModelVersions(string sessionId, DataModelIdentity dataModelIdentity)
        {
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

            DataModelVersionCollection dataModelVersionCollection = new DataModelVersionCollection();

            try
            {
                const AclType ACL_REQUIRED = AclType.JobManagement;
                SessionValidator.Validate(ref sessionId, false, ACL_REQUIRED, PermissionType.Write);
                var myDataModelReader = new DataModelReader();
                dataModelVersionCollection = myDataModelReader.GetDataModelVersions(dataModelIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return dataModelVersionCollection;
        }

        /// <summary>
        /// This methos increments the version of the data model
        /// </summary>
        /// <param name="dataModel">DataModel</param>
        /// <param name="release">Certifying version or not</param>
        public void IncrementVersion(DataModel dataModel, bool release)
        {
            try
            {
                // validate data model
                ArgumentValidator.ValidateForNotNull("dataModel", dataModel);
                if (release)
                {
                    //Round the version to greatest integer.
                    dataModel.Identity.Version = Math.Floor(dataModel.Identity.Version);
                    //Increment the version.
                    dataModel.Identity.Version += 1;
                }
                else
                {
                    //Increment the version.
                    dataModel.Identity.Version += 0.001;

                    //Round the version to 3 decimals.
                    dataModel.Identity.Version = Math.Round(dataModel.Identity.Version, 3);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a data model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModelIdentity">The identity of the data model to delete.</param>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to delete the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.DataModelInUse"/> : The data model is used and cannot be deleted.
        /// 4. <see cref="ErrorCode.ItemNotFound"/> : The data model with the specified Id and version is not found.
        /// </exception>
        public void DeleteDataModel(string sessionId, DataModelIdentity dataModelIdentity)
        {
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

            try
            {
                const AclType ACL_REQUIRED = AclType.JobManagement;
                SessionValidator.Validate(ref sessionId, false, ACL_REQUIRED, PermissionType.Write);

                var myDataModelReader = new DataModelReader();
                var latestDataModelVersion = myDataModelReader.GetLatestDataModelVersion(dataModelIdentity);

                if (dataModelIdentity.Version == latestDataModelVersion && IsDataModelInUse(dataModelIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataModelInUse, new UserException());
                }

                var myDataModelWriter = new DataModelWriter();
                myDataModelWriter.DeleteDataModel(dataModelIdentity, latestDataModelVersion, false);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Gets the associations of a data model.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dataModelIdentity">The identity of the data model to retrieve associations for.</param>
        /// <param name="dataModelAssociationsFilter">The filter to specify the type of data model associations to query</param>
        /// <returns>
        /// The associations of the data model retrieved.
        /// </returns>
        /// <exception cref="ServerException">
        /// 1. <see cref="ErrorCode.AuthNoPermission"/> : The user does not have sufficient rights to view the data model.
        /// 2. <see cref="ErrorCode.UserNotLoggedIn"/> : The user is not logged in.
        /// 3. <see cref="ErrorCode.ItemNotFound"/> : The data model with the specified Id and version is not found.
        /// </exception>
        /// <seealso cref="DataModelAssociation"/>
        public DataModelAssociationCollection GetDataModelAssociations(string sessionId, DataModelIdentity dataModelIdentity, DataModelAssociationsFilter dataModelAssociationsFilter)
        {
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

            var dataModelAssociationCollection = new DataModelAssociationCollection();
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);


                var myDataModelReader = new DataModelReader();
                dataModelAssociationCollection = myDataModelReader.GetDataModelAssociations(dataModelIdentity, dataModelAssociationsFilter);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return dataModelAssociationCollection;
        }


        /// <summary>
        /// Determines whether [is data model in use] [the specified DataModelIdentity].
        /// </summary>
        /// <param name="dataModelIdentity">The DataModel identity.</param>
        public bool IsDataModelInUse(DataModelIdentity dataModelIdentity)
        {
            bool isDataModelInUse = false;

            //Validate whether dataModelIdentity is null or not.
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

            try
            {
                var myDataModelReader = new DataModelReader();
                isDataModelInUse = myDataModelReader.IsDataModelInUse(dataModelIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return isDataModelInUse;
        }

        /// <summary>
        /// Gets the data model to delete by ID.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="uniqueId">The identifier.</param>
        public DataModelIdentity GetDataModelToDelete(string sessionId, string uniqueId)
        {
            ArgumentValidator.ValidateForNotNull("dataModelIdentity", uniqueId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);

                var myDataModelReader = new DataModelReader();
                return myDataModelReader.GetDataModelToDelete(uniqueId);
            }
            // if exception
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

        }

        #region Private Methods
        ///<summary>
        ///Updates data object's field datamodel
        ///</summary>
        /// <param name="formVariables">Collection of Data Object form variables</param>
        /// <param name="dataModels">Collection of associated data models</param>
        /// <returns>
        /// Updated collection of data object form variables
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Multi dimensional is required")]
        private NameValuePairCollection UpdateDataObjectFieldFormVariables(DataObjectFormVarUpdateCollection formVariables, DataModelCollection dataModels)
        {
            //validate the arguments
            ArgumentValidator.ValidateForNotNull("formVariables", formVariables);
            ArgumentValidator.ValidateForNotNull("dataModels", dataModels);

            NameValuePairCollection updatedFormVariableList = new NameValuePairCollection();

            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();

            //get the datatype of variables typecast as DataObject
            DataObject dataObject = (DataObject)JsonSerializer.ConvertFromJson(formVariables[0].ExistingValue.ToString(), typeof(DataObject));

            updatedFormVariableList.Add(new NameValuePair());

            //Get name of the parent variable
            (string primaryRefDataName, string _) = DataObjectProcessor.RemoveVarIdPrefix(formVariables[0].Name);
            updatedFormVariableList[0].Name = primaryRefDataName;

            int listCount = 0;
            //Iterate all the field variable
            foreach (DataObjectFormVarUpdate formVar in formVariables)
            {
                NameValuePair tempFormVariable = new NameValuePair();

                tempFormVariable.Name = formVar.Name;

                // case when form variable doesn't contain data object's field
                (string _, string fieldId) = DataObjectProcessor.RemoveVarIdPrefix(formVar.Name);
                if (string.IsNullOrEmpty(fieldId))
                {
                    tempFormVariable.Value = dataObjectProcessor.ProcessDataObjectVariable(formVar.ExistingValue, formVar.UpdatedValue, dataModels, false);
                    updatedFormVariableList.Add(tempFormVariable);
                }
                else // case when form variable contains data object's field datavalue
                {
                    //check if the updated value contains a list/table type field
                    if (formVar.UpdatedValue is object[])
                    {
                        listCount++;

                        DataModelField dataModelField = null;
                        DataModel currentModel = dataModels.Find((DataModel dm) => dm.Identity.Id == dataObject.ModelIdentity.Id);
                        if (currentModel != null)
                        {
                            dataModelField = dataObjectProcessor.GetModelFieldById(currentModel.Data.Fields, fieldId);
                        }

                        object[] sourceRows = (object[])formVar.UpdatedValue;
                        int rowCount = sourceRows.Length;
                        int columnCount = ((object[])sourceRows[0]).Length;
                        var updatedRows = new object[rowCount, columnCount];

                        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                        {
                            for (int colIndex = 0; colIndex < columnCount; colIndex++)
                            {
                                updatedRows[rowIndex, colIndex] = ((object[])sourceRows[rowIndex])[colIndex];

                                if (rowIndex > 0 && updatedRows[rowIndex, colIndex] == null && dataModelField != null)
                                {
                                    string columnHeaderFieldId = Convert.ToString(updatedRows[0, colIndex], CultureInfo.InvariantCulture);
                                    (string fieldName, string subFieldId) = DataObjectProcessor.RemoveVarIdPrefix(columnHeaderFieldId);
                                    DataModelField columnDataModelField = dataModelField.SubFields.Find(i => i.Identity.Id == subFieldId);
                                    if (columnDataModelField != null && !columnDataModelField.IsDefaultValueNull)
                                    {
                                        updatedRows[rowIndex, colIndex] = columnDataModelField.DefaultValue;
                                    }
                                }
                            }

                        }

                        dataObjectProcessor.UpdateFieldValue(fieldId, updatedRows, ref dataObject, dataModels);


                        if (listCount == 1)
                        {
                            DataObject dataObjectNew = new DataObject();
                            dataObjectNew.ModelIdentity = dataObject.ModelIdentity;
                            dataObjectNew.Fields = new DataObjectFieldCollection();

                            GetListFieldValues(fieldId, dataObject.Fields, dataObjectNew);

                            if (dataObjectNew.Fields.Count > 0 && formVariables.Count == 1)
                            {
                                dataObject = dataObjectNew;
                            }
                        }

                    }
                    else
                    {
                        dataObjectProcessor.UpdateFieldValue(fieldId, formVar.UpdatedValue, ref dataObject, dataModels);
                    }
                    updatedFormVariableList[0].Value = dataObjectProcessor.SerializeDataObject(dataObject);
                }
            }
            return updatedFormVariableList;
        }


        /// <summary>
        /// Gets the list field values for given data object table type field
        /// </summary>
        /// <param name="fieldId">The id of data model field</param>
        /// <param name="objectFields">The data object fields</param>
        /// <param name="dataObject">The data object with updated data value.</param>
        private void GetListFieldValues(string fieldId, DataObjectFieldCollection objectFields, DataObject dataObject)
        {
            foreach (DataObjectField dataObjectField in objectFields)
            {
                if (dataObjectField.Identity.Id == fieldId && dataObjectField.Type == DataModelFieldType.List)
                {
                    dataObject.Fields.Add(dataObjectField);

                    return;
                }
                GetListFieldValues(fieldId, dataObjectField.ObjectFields, dataObject);
            }
        }

        #endregion
    }
}
