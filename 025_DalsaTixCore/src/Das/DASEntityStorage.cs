/*
 * Runs the data-access events attached to an entity's definition against one entity instance, and
 * writes their results back into the instance's data fields and key fields. The four public
 * Execute*Entity methods pass an event label to ExecuteEventsBasedOnType, which picks the matching
 * events, serializes each one to XML and routes it by its eventtype string to the SQL, Dynamics or
 * web-service path. Each path builds a 3-row object array for the call: row 0 holds argument
 * names, row 2 holds values read through GetValueOfAttribute, and row 1 is left empty. That array
 * goes to a new DotNetController through ExecuteClrComponent2. Returned values are copied back by
 * SetAttributeValuesFromOutputValues, or by EventOnsuccess for SQL selects. Exceptions that reach
 * the public methods are written to the Windows event log and then rethrown.
 */
namespace DalsaTix.Core.Das
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Xml;
  using System.Xml.Serialization;
  using Agility.Common.Validation;
  using DotNetControllerLibrary = DalsaTix.Core.Model.DotNetController;
  using SPPDAS = DalsaTix.Core.Model.DAS;
  using SPPEntities = DalsaTix.Core.Model.Entities;
  using SPPEnums = DalsaTix.Core.Model.Enumerations;
  using SPPProcesses = DalsaTix.Core.Model.Processes;
  using SPPVariables = DalsaTix.Core.Model.Variables;
  using XmlHelper = DalsaTix.Integration.Common.Xml.XmlHelper;

  /// <summary>
  /// This class holds the methods,which we will be using for the execution of DAS Events. 
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "we need to port Old code as it is, Hence no changes required.")]
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
  public class DASEntityStorage
  {
    #region Private Const Strings
    /// <summary>
    /// This is a holder for DB Query type string..
    /// </summary>
    private const string strDBQuery = "DB Query";

    /// <summary>
    /// This is a holder for Dynamics type string.
    /// </summary>
    private const string strDynamics = "Dynamics";

    /// <summary>
    /// This is a holder for web service type.
    /// </summary>
    private const string strWebService = "Web Service";

    /// <summary>
    /// This is a holder for create type string..
    /// </summary>
    private const string strCreate = "Create";

    /// <summary>
    /// This is a holder for delete type string..
    /// </summary>
    private const string strDelete = "Delete";

    /// <summary>
    /// This is a holder for retrieve type event string.
    /// </summary>
    private const string strRetrieve = "Retrieve";

    /// <summary>
    /// This is a holder for update event string.
    /// </summary>
    private const string strUpdate = "Update";

    /// <summary>
    /// Holds the instance id.
    /// </summary>
    private const string InstanceID = "InstanceID";
    #endregion

    #region Private Vars
    /// <summary>
    /// This is a holder for event log string.
    /// </summary>
    private System.Diagnostics.EventLog eventLog;

    /// <summary>
    /// first String will be WebServiceID..
    /// second string will be WebServiceName..
    /// third string will be path.
    /// </summary>
    private string strWebServiceInfo =
        @"<?xml version='1.0' encoding='utf-16'?>
<WebServiceInfo xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema'>
  <WebServiceID>{0}</WebServiceID>
  <WebServiceName>{1}</WebServiceName>
  <ProxiesPath>{2}</ProxiesPath>
</WebServiceInfo>";
    
    /// <summary>
    /// Name of the Windows event log that WriteToEventLog opens and registers its event source
    /// against. Nothing in this class changes it from "Application".
    /// </summary>
    private string eventLogName = "Application";
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="DASEntityStorage" /> class..
    /// </summary>
    public DASEntityStorage()
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Executes the events of type "Retrieve".
    /// </summary> 
    /// <param name="entityInstance">EntityInstance.</param>
    /// <returns> a SPPEntityInstance back.</returns> 
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    public SPPEntities.SPPEntityInstance ExecuteRetrieveEntity(SPPEntities.SPPEntityInstance entityInstance)
    {
      // The events change entityInstance in place, so the same reference is returned to the caller
      // with whatever field and key values the events wrote into it.
      try
      {
        // This label is compared with each event's type using ordinal, case-sensitive equality. An
        // event typed with different casing or spacing is silently skipped.
        this.ExecuteEventsBasedOnType(entityInstance, "Retrieve Event");
      }
      catch (Exception ex)
      {
        // The failure is logged before it leaves this class, so it is recorded even if the caller
        // swallows it. If writing the log itself throws, that exception propagates in place of the
        // original one.
        this.WriteToEventLog(ex);
        throw ex;
      }

      // Reached only when every matching event completed. A failure in one event stops the events
      // that follow it in the collection.
      return entityInstance;
    }

    /// <summary>
    /// Executes the events of type "Update".
    /// </summary> 
    /// <param name="entityInstance">EntityInstance.</param>
    /// <returns> a SPPEntityInstance back.</returns> 
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    public SPPEntities.SPPEntityInstance ExecuteUpdateEntity(SPPEntities.SPPEntityInstance entityInstance)
    {
      try
      {
        // The label must match the type text stored on Update events in the entity definition.
        this.ExecuteEventsBasedOnType(entityInstance, "Update Event");
      }
      catch (Exception ex)
      {
        this.WriteToEventLog(ex);
        throw ex;
      }

      // Key fields may have been refreshed here by returned outputs or by the first row of a
      // select result.
      return entityInstance;
    }

    /// <summary>
    /// Executes the events of type "Create".
    /// </summary>
    /// <param name="entityInstance">EntityInstance.</param>
    /// <returns> a SPPEntityInstance back.</returns> 
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    public SPPEntities.SPPEntityInstance ExecuteCreateEntity(SPPEntities.SPPEntityInstance entityInstance)
    {
      try
      {
        // Create events follow the same routing as the other labels. Only the label differs.
        this.ExecuteEventsBasedOnType(entityInstance, "Create Event");
      }
      catch (Exception ex)
      {
        this.WriteToEventLog(ex);
        throw ex;
      }

      // Identity.Id may have been replaced here when a select result maps a column to the
      // InstanceID field.
      return entityInstance;
    }

    /// <summary>
    /// Executes the events of type "Delete".
    /// </summary>
    /// <param name="entityInstance">EntityInstance.</param>
    /// <returns> a SPPEntityInstance back.</returns> 
    public SPPEntities.SPPEntityInstance ExecuteDeleteEntity(SPPEntities.SPPEntityInstance entityInstance)
    {
      try
      {
        // The Delete label is also the only one that makes ExecuteEventsBasedOnType pass
        // isDeleteEntity as true. A Select query run under it then executes without writing its
        // result set back into the instance.
        this.ExecuteEventsBasedOnType(entityInstance, "Delete Event");
      }
      catch (Exception ex)
      {
        this.WriteToEventLog(ex);
        throw;
      }

      // After a delete, the instance is returned as it stood, apart from anything the Dynamics or
      // web-service outputs wrote back.
      return entityInstance;
    }

    /// <summary>
    /// Convert bool to int.
    /// </summary>
    /// <param name="boolValue"> Bool Value.</param>
    /// <returns> int value.</returns> 
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    public int ConvertBoolToInteger(string boolValue)
    {
      // A null argument is rejected before Trim runs. Empty or whitespace-only text falls through
      // to the default case and yields 0.
      ArgumentValidator.ValidateForNotNull("boolValue", boolValue);

      int returnIntValue = 0;
      // The input is trimmed and upper-cased with the invariant culture, so " yes ", "Yes" and "y"
      // all land on a true case. For example, "  t " becomes "T" and gives 1, while "2" matches no
      // case and gives 0.
      switch (boolValue.Trim().ToUpper(CultureInfo.InvariantCulture))
      {
        ////True..
        case "YES":
        case "TRUE":
        // "-1" counts as true alongside "1", so both common numeric encodings of true map to 1.
        case "-1":
        case "1":
        case "T":
        case "Y":
          returnIntValue = 1;
          break;
        ////False..
        case "NO":
        case "FALSE":
        case "0":
        case "F":
        case "N":
          returnIntValue = 0;
          break;
        // Any unrecognized text, such as "maybe" or "2", is treated as false rather than raising
        // an error.
        default:
          returnIntValue = 0;
          break;
      }

      return returnIntValue;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Executes the Events on SuccessFull operation..
    /// </summary>
    /// <param name="entityInstance"> entity Instance.</param>
    /// <param name="eventExecutionType">event Execution Type.</param>
    private void ExecuteEventsBasedOnType(SPPEntities.SPPEntityInstance entityInstance, string eventExecutionType)
    {
      // When the definition has no event collection, nothing runs and the instance comes back
      // unchanged. A null instance or null DefinitionEntity throws NullReferenceException here.
      if (entityInstance.DefinitionEntity.Events != null)
      {
        // Matching events run one after another in collection order. Nothing in this loop catches
        // errors, so the first failing event stops the rest.
        foreach (SPPDAS.@event item in entityInstance.DefinitionEntity.Events)
        {
          if (item.type == eventExecutionType)
          {
            // Delete context is derived from the label text itself. Only the exact string "Delete
            // Event" sets it.
            this.ExecuteEvent(entityInstance, item, eventExecutionType == "Delete Event");
          }
        }
      }
    }

    /// <summary>
    /// This executes the DAS events..
    /// </summary>
    /// <param name="entityInstance">entity instance.</param>
    /// <param name="item">event instance.</param>
    /// <param name="isDeleteEntity">if it is in delete context it might be true. else it will be false.</param>
    private void ExecuteEvent(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, bool isDeleteEntity = false)
    {
      //// Create XmlDocument of Event..
      XmlDocument xmlDocument = XmlHelper.GetXmlDocument(this.SerializeEvent(item), null);

      // The XmlDocument handed on is the event's own serialized form, which the handlers query
      // with paths rooted at "event/method/parameters". The eventtype must equal one of the three
      // constants exactly; any other value, including null, runs nothing.
      switch (item.eventtype)
      {
        case strDBQuery:
          // Only the SQL path receives the delete flag, because only its Select branch decides
          // whether to write results back.
          this.ExecuteDASQuery(entityInstance, item, xmlDocument, isDeleteEntity);
          break;
        case strDynamics:
          this.ExecuteDynamics(entityInstance, item, xmlDocument);
          break;
        case strWebService:
          // Web-service events are built with the same input-parameter builder as Dynamics events,
          // but they are invoked through a generated proxy description.
          this.ExecuteWebService(entityInstance, item, xmlDocument);
          break;
      }
    }

    /// <summary>
    /// Write To Event Log..
    /// </summary>
    /// <param name="ex"> Exception..</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "we need to port old code as it is. Hence no changes are required here.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "we need to port Old code as it is, Hence no changes required.")]
    private void WriteToEventLog(Exception ex)
    {
      // A fresh EventLog is created on every call and disposed in the finally block, so no log
      // handle stays open between failures.
      this.eventLog = new System.Diagnostics.EventLog(this.eventLogName);
      try
      {
        // The source must be registered before the log accepts entries from it. The check
        // registers it against eventLogName the first time it is missing.
        if (!System.Diagnostics.EventLog.SourceExists("TaldeRo"))
        {
          System.Diagnostics.EventLog.CreateEventSource(
            "TaldeRo",
            this.eventLogName);
        }

        // Entries written through this instance are attributed to the registered source name.
        this.eventLog.Source = "TaldeRo";
        // The message and stack trace are joined with ". " and recorded as an Error entry. Inner
        // exceptions are not included.
        this.eventLog.WriteEntry(ex.Message + ". " + ex.StackTrace, System.Diagnostics.EventLogEntryType.Error);
      }
      finally
      {
        // Runs even when the source check, registration or write throws, so the handle is released
        // on every path.
        this.eventLog.Dispose();
      }
    }

    /// <summary>
    /// serializes the event into XML.
    /// </summary>
    /// <param name="eventforSerialize"> DAS Event to serialize.</param>
    /// <returns> str as a serilaized object.</returns>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private string SerializeEvent(SPPDAS.@event eventforSerialize)
    {
      // StringWriter reports UTF-16 as its encoding, so the XML declaration the serializer writes
      // names utf-16. XmlHelper.GetXmlDocument in ExecuteEvent parses exactly this text.
      StringWriter stringWriter = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
      string str = string.Empty;
      // A serializer for the @event type is constructed on every call.
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(SPPDAS.@event));
      xmlSerializer.Serialize(stringWriter, eventforSerialize);
      // Returns the complete XML text of the event, with the method and its parameters as child
      // elements. The handlers later select these by path.
      return stringWriter.ToString();
    }

    /// <summary>
    /// This is invoked on executing DBQuery..
    /// </summary>
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">event.</param>
    /// <param name="xmlDocument">xmlDocument.</param>
    /// <param name="isDeleteEntity">if it is in delete context it might be true. else it will be false.</param>
    private void ExecuteDASQuery(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, XmlDocument xmlDocument, bool isDeleteEntity = false)
    {
      //// We need to read all the server side DAS Query(SQL Query / Stored Procedure) related methods from here.
      string xmlString = xmlDocument.SelectSingleNode("event/method/parameters").OuterXml;

      //// Read the Query Type..
      XmlNodeList queryTypeXmlNodeList = XmlHelper.GetXmlDocument(item.method.parameters[0].value, null).GetElementsByTagName("sqloperationtype");

      // When parameters[0].value contains no sqloperationtype element, queryType keeps the enum's
      // zero value. The switch then runs whichever case has that value, or nothing.
      var queryType = default(SPPEnums.DASOperationType);
      if (queryTypeXmlNodeList.Count > 0)
      {
        // The element text must be an integer, or int.Parse throws FormatException. The number is
        // cast to the enum without a range check, so a value that no member has drops to the
        // default branch and nothing executes.
        queryType = (SPPEnums.DASOperationType)int.Parse(queryTypeXmlNodeList[0].InnerText, CultureInfo.InvariantCulture);
      }

      // Insert and Update share one path, which can repeat the call once per list row. Delete and
      // stored procedures pass arguments once and ignore any result.
      switch (queryType)
      {
        case SPPEnums.DASOperationType.Insert:
        case SPPEnums.DASOperationType.Update:
          this.ExecuteInsertUpdateSQLQuery(entityInstance, item, xmlString);
          break;
        case SPPEnums.DASOperationType.Delete:
          this.ExecuteDeleteSQLQuery(entityInstance, item, xmlString);
          break;
        case SPPEnums.DASOperationType.Select:
          // Select writes its result set back only outside delete context. For example, a Select
          // event attached to a Delete Event still runs, but the returned rows are discarded.
          this.ExecuteSelectSQLQuery(entityInstance, item, xmlString, xmlDocument, !isDeleteEntity);
          break;
        case SPPEnums.DASOperationType.RunStoredProc:
          this.ExecuteSQLStoredProcedure(entityInstance, item, xmlString);
          break;
        // Unrecognized operation types are ignored without error.
        default:
          break;
      }
    }

    /// <summary>
    /// This is invoked on executing Dynamics Query..
    /// </summary>
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">event.</param>
    /// <param name="xmlDocument">xmlDocument.</param>
    private void ExecuteDynamics(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, XmlDocument xmlDocument)
    {
      //// We need to read all the Dynamics related methods from here.
      string xmlString = xmlDocument.SelectSingleNode("event/method/parameters").OuterXml;

      //// read the Dynamics action..
      XmlNode dynamicsParamNode = xmlDocument.SelectSingleNode("event/method/parameters");
      // When no parameter named "action" exists, action stays empty and the switch below runs
      // nothing.
      string action = string.Empty;
      if (dynamicsParamNode.ChildNodes != null)
      {
        foreach (XmlNode xmlNode in dynamicsParamNode.ChildNodes)
        {
          // Parameters without a name attribute are skipped, because the null check comes before
          // reading the value.
          if (xmlNode.Attributes["name"] != null && xmlNode.Attributes["name"].Value == "action")
          {
            action = xmlNode.Attributes["value"].Value;
            // The first parameter named "action" decides. Any later ones are ignored.
            break;
          }
        }
      }

      // Matching is case-sensitive. Create, Delete and Update share one handler and Retrieve has
      // its own; both build inputs and write outputs back in the same way.
      switch (action)
      {
        case strCreate:
        case strDelete:
        case strUpdate:
          this.ExecuteDynamicsEvent(entityInstance, item, xmlString);
          break;
        case strRetrieve:
          this.ExecuteDynamicsRetrieveEvent(entityInstance, item, xmlString);
          break;
      }
    }

      /// <summary>
      /// This is invoked on executing WebService Query..
      /// </summary>
      /// <param name="entityInstance">entityInstance.</param> 
      /// <param name="item">event.</param>
      /// <param name="xmlDocument">xmlDocument.</param>
      [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private void ExecuteWebService(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, XmlDocument xmlDocument)
    {
      //// We need to read all the WebService related methods from here.
      string xmlString = xmlDocument.SelectSingleNode("event/method/parameters").OuterXml;
      try
      {
        // Inputs come from the same builder as Dynamics events, so list and dotted field handling
        // behave identically here.
        object[,] inputParams = this.BuildInputParamsForDynamicsEvents(entityInstance, item);
        object outputParams = null;
        // Fills the WebServiceInfo template with the ID, the name and the directory part of
        // assemblyfilepath, trailing backslash included. For example, "C:\proxies\svc.dll" gives
        // "C:\proxies\". A path without a backslash gives LastIndexOf -1 plus 1 = 0, which yields
        // an empty directory.
        string strWebSericeInfoContent = string.Format(
          CultureInfo.InvariantCulture,
          this.strWebServiceInfo,
          item.webserviceid,
          item.webservicename,
          item.method.assemblyfilepath.Substring(0, item.method.assemblyfilepath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1));

        DotNetController dotNetController = new DotNetController();
        // The first argument is true and the invoke type is WebService. Where the SQL paths pass
        // an assembly name, this call passes the formatted XML description.
        dotNetController.ExecuteClrComponent2(
          true,
          (int)SPPEnums.DotNetInvokeType.WebService,
          strWebSericeInfoContent,
          item.method.@class,
          item.method.name,
          xmlString,
          (int)SPPEnums.DotNetClientExecType.Method,
          0,
          inputParams,
          ref outputParams,
          0);

        // The controller's output is expected to be an object array or null. Any other non-null
        // type throws InvalidCastException.
        object[] returns = (object[])outputParams;
        if (returns != null)
        {
          // Each returned entry is matched to a data field by ID and written into the instance.
          // This can also update its key fields.
          this.SetAttributeValuesFromOutputValues(dotNetController, returns, item, entityInstance);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Executes the insert and update SQL query.
    /// </summary> 
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">item.</param> 
    /// <param name="sparmXML">sparmXML.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = @"we need to port old code as it is, Hence no chnages are required.")]
    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
    private void ExecuteInsertUpdateSQLQuery(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML)
    {
      try
      {
        //// read the list(collection) and count..
        int intNoOfListValues = 0;
        // parameters[1] is the field list for the SQL statement and parameters[0].value is the
        // query XML. The event must carry at least two parameters, or indexing throws.
        if (item.method.parameters[1].arrayelement != null)
        {
          // The element count sets the width of the argument array later built by
          // ExecuteDASInsertUpdate: one column per field plus one for the query.
          intNoOfListValues = item.method.parameters[1].arrayelement.Count();
        }

        ////Read querydoesmultipleinsert
        XmlDocument docParameters = XmlHelper.GetXmlDocument(item.method.parameters[0].value, null);
        bool queryDoesMultipleUpd = false;

        // The "//" XPath finds the flag element at any depth in the query XML.
        XmlNode xmlNodeInsertValue = docParameters.SelectSingleNode("//querydoesmultipleinsert");
        XmlNode xmlNodeUpdateValue = docParameters.SelectSingleNode("//querydoesmultipleupdate");
        // Either flag whose trimmed text is exactly "1" marks the query as one to run once per row
        // of a list. Any other text, or a missing element, leaves it as a single call.
        if ((xmlNodeInsertValue != null && xmlNodeInsertValue.InnerXml.Trim() == "1") ||
          (xmlNodeUpdateValue != null && xmlNodeUpdateValue.InnerXml.Trim() == "1"))
        {
          queryDoesMultipleUpd = true;
        }

        object primaryValue = null;
        bool boolItsDeclarativeDataset = false;

        // Fields are only scanned when the field list is an input. Otherwise the code falls
        // through to one call with row 0.
        if (item.method.parameters[1].arrayelement != null && item.method.parameters[1].direction == "in" &&
          item.method.parameters[1].arrayelement.Count() >= 1)
        {
          for (int i = 0; i < item.method.parameters[1].arrayelement.Count(); i++)
          {
            // Only the first arrayelementfield of each element is consulted for the field name.
            string strFieldIDname = item.method.parameters[1].arrayelement[i].arrayelementfield[0].@field;

            // A dotted name such as "Orders.Qty" refers to a column of a list field. Its first
            // part, "Orders", names the list whose rows drive the repetition.
            if (strFieldIDname.Contains("."))
            {
              string[] processDataElements = strFieldIDname.Split('.');
              if (!string.IsNullOrEmpty(processDataElements[0]))
              {
                boolItsDeclarativeDataset = true;
                // Reads the whole list value (non-list-column mode), which is an object[][] of
                // rows when the list has data.
                primaryValue = this.GetValueOfAttribute(processDataElements[0], entityInstance, true);
                break;
              }
            }
            else if (strFieldIDname.Equals(InstanceID, StringComparison.OrdinalIgnoreCase))
            {
              // An InstanceID field also marks the dataset as declarative, but its value is the
              // identity string, not a row array. The per-row branch below therefore does not
              // apply to it.
              boolItsDeclarativeDataset = true;

              ////then get the ProcessinstanceId..
              primaryValue = this.GetValueOfAttribute(strFieldIDname, entityInstance, true);
              // The first dotted or InstanceID field found decides the row source. Later fields do
              // not change it.
              break;
            }
          }
        }

        // Repeats the call once per list row only when the query is flagged for multiple rows, a
        // list field was found and its value is a row array. For example, a 3-row list gives calls
        // with rowIndex 0, 1 and 2.
        if (queryDoesMultipleUpd && boolItsDeclarativeDataset && primaryValue != null && primaryValue is object[][])
        {
          int rowCount = -1;
          foreach (object[] attr in (object[][])primaryValue)
          {
            rowCount++;
            // rowCount is passed as rowIndex, so dotted fields in this call read their column from
            // the matching row.
            this.ExecuteDASInsertUpdate(entityInstance, item, sparmXML, intNoOfListValues, rowCount);
          }
        }
        else
        {
          // A single call whose dotted fields read from row 0 of their list.
          this.ExecuteDASInsertUpdate(entityInstance, item, sparmXML, intNoOfListValues, 0);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Executes the Delete SQL query.
    /// </summary> 
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">item.</param> 
    /// <param name="sparmXML">sparmXML.</param>
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private void ExecuteDeleteSQLQuery(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML)
    {
      try
      {
        // Each SQL path creates its own controller for a single call.
        var dotNetController = new DotNetController();
        int intNoOfListValues = 0;
        if (item.method.parameters[1].arrayelement != null)
        {
          intNoOfListValues = item.method.parameters[1].arrayelement.Count();
        }

        // Column 0 carries the query XML under an empty name, and columns 1..n carry the fields.
        // For example, 2 fields give object[3,3] with [2,0] = query XML, [0,1]/[2,1] = first field
        // name and value, and [0,2]/[2,2] = second field name and value.
        object[,] methodArgumentValues = new object[3, intNoOfListValues + 1];
        methodArgumentValues[0, 0] = string.Empty;
        methodArgumentValues[2, 0] = item.method.parameters[0].value;
        // When the field list is not an input, only column 0 is filled and the field columns stay
        // null.
        if (item.method.parameters[1].arrayelement != null && item.method.parameters[1].direction == "in" &&
          item.method.parameters[1].arrayelement.Count() >= 1)
        {
          for (int i = 0; i < item.method.parameters[1].arrayelement.Count(); i++)
          {
            // The field name is written to row 0 even when it is null, and that column's value
            // then stays null.
            string strFieldIDname = item.method.parameters[1].arrayelement[i].arrayelementfield[0].@field;
            methodArgumentValues[0, i + 1] = strFieldIDname;
            object fieldValue = null;
            // Unlike the insert/update path, a null field name here does not fall back to a
            // constant value.
            if (strFieldIDname != null)
            {
              //// Read the values..
              fieldValue = this.GetValueOfAttribute(strFieldIDname, entityInstance, true);
            }

            // Values are read in DAS mode, so Boolean fields arrive as 1 or 0, and a Boolean field
            // with no value arrives as 0.
            methodArgumentValues[2, i + 1] = fieldValue;
          }
        }

        object fieldValueFromResult = null;

        // The delete statement's result is not read back into the instance.
        dotNetController.ExecuteClrComponent2(
          false,
          (int)SPPEnums.DotNetInvokeType.DotNetAssembly,
          item.method.assemblyname,
          item.method.@class,
          item.method.name,
          sparmXML,
          (int)SPPEnums.DotNetClientExecType.Method,
          0,
          methodArgumentValues,
          ref fieldValueFromResult,
          0);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Executes the Select SQl query.
    /// </summary> 
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">item.</param> 
    /// <param name="sparmXML">sparmXML.</param> 
    /// <param name="xmlDocument">xmlDocument.</param>
    /// <param name="blnUpdateEntityInstance">blnUpdateEntityInstance. true if it should be updated.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    private void ExecuteSelectSQLQuery(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML, XmlDocument xmlDocument, bool blnUpdateEntityInstance = true)
    {
      try
      {
        var dotNetController = new DotNetController();

        int intNoOfListValues = 0;
        if (item.method.parameters[1].arrayelement != null)
        {
          intNoOfListValues = item.method.parameters[1].arrayelement.Count();
        }

        // Same layout as the other SQL paths: column 0 holds the query XML and each following
        // column holds one field name and value.
        object[,] methodArgumentValues = new object[3, intNoOfListValues + 1];
        methodArgumentValues[0, 0] = string.Empty;
        methodArgumentValues[2, 0] = item.method.parameters[0].value;
        if (item.method.parameters[1].arrayelement != null && item.method.parameters[1].direction == "in" &&
          item.method.parameters[1].arrayelement.Count() >= 1)
        {
          for (int i = 0; i < item.method.parameters[1].arrayelement.Count(); i++)
          {
            string strFieldIDname = item.method.parameters[1].arrayelement[i].arrayelementfield[0].@field;
            methodArgumentValues[0, i + 1] = strFieldIDname;
            object fieldValue = null;
            if (strFieldIDname != null)
            {
              // A dotted name such as "Orders.Qty" sends "Qty" to list-column lookup. That reads
              // row 0 of whichever list defines a column with that ID.
              if (strFieldIDname.Contains("."))
              {
                string[] processDataElements = strFieldIDname.Split('.');
                // A name ending in a dot, such as "Orders.", leaves an empty column part, and the
                // value stays null.
                if (!string.IsNullOrEmpty(processDataElements[1]))
                {
                  //// Read the values..
                  fieldValue = this.GetValueOfAttribute(processDataElements[1], entityInstance, true, true);
                }
              }
              else
              {
                //// Read the values..
                fieldValue = this.GetValueOfAttribute(strFieldIDname, entityInstance, true);
              }
            }

            // Each value lands in the same column as its name in row 0.
            methodArgumentValues[2, i + 1] = fieldValue;
          }
        }

        object fieldValueFromResult = null;

        dotNetController.ExecuteClrComponent2(
          false,
          (int)SPPEnums.DotNetInvokeType.DotNetAssembly,
          item.method.assemblyname,
          item.method.@class,
          item.method.name,
          sparmXML,
          (int)SPPEnums.DotNetClientExecType.Method,
          0,
          methodArgumentValues,
          ref fieldValueFromResult,
          0);

        // The output is expected to be an object array or null. A non-array result throws
        // InvalidCastException.
        object[] returns = (object[])fieldValueFromResult;

        ////Since the dataset is getting resturned as 0th index object..
        if (returns != null && returns.GetLength(0) > 0)
        {
          DataSet outputParamsList = new DataSet();
          // The first output entry is a two-dimensional array whose [0,0] cell is the key handed
          // back to GetControlValue. The value returned is cast to DataSet, so any other type
          // throws.
          outputParamsList = (DataSet)dotNetController.GetControlValue(ref returns, Convert.ToString(((object[,])returns[0])[0, 0], CultureInfo.InvariantCulture));
          // False only in delete context. The query still runs, but its rows are not written into
          // the instance.
          if (blnUpdateEntityInstance)
          {
            this.EventOnsuccess(outputParamsList, xmlDocument, entityInstance);
          }
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Executes the Stored procedure.
    /// </summary> 
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">item.</param> 
    /// <param name="sparmXML">sparmXML.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    private void ExecuteSQLStoredProcedure(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML)
    {
      try
      {
        var dotNetController = new DotNetController();

        int intNoOfListValues = 0;
        if (item.method.parameters[1].arrayelement != null)
        {
          intNoOfListValues = item.method.parameters[1].arrayelement.Count();
        }

        // Built exactly as for delete: column 0 holds the query XML and columns 1..n hold the
        // field names and values.
        object[,] methodArgumentValues = new object[3, intNoOfListValues + 1];
        methodArgumentValues[0, 0] = string.Empty;
        methodArgumentValues[2, 0] = item.method.parameters[0].value;
        if (item.method.parameters[1].arrayelement != null && item.method.parameters[1].direction == "in" &&
          item.method.parameters[1].arrayelement.Count() >= 1)
        {
          for (int i = 0; i < item.method.parameters[1].arrayelement.Count(); i++)
          {
            string strFieldIDname = item.method.parameters[1].arrayelement[i].arrayelementfield[0].@field;
            methodArgumentValues[0, i + 1] = strFieldIDname;
            object fieldValue = null;
            if (strFieldIDname != null)
            {
              //// Read the values..
              fieldValue = this.GetValueOfAttribute(strFieldIDname, entityInstance, true);
            }

            methodArgumentValues[2, i + 1] = fieldValue;
          }
        }

        object fieldValueFromResult = null;

        // The procedure's result is discarded, so output values do not reach the instance through
        // this path.
        dotNetController.ExecuteClrComponent2(
          false,
          (int)SPPEnums.DotNetInvokeType.DotNetAssembly,
          item.method.assemblyname,
          item.method.@class,
          item.method.name,
          sparmXML,
          (int)SPPEnums.DotNetClientExecType.Method,
          0,
          methodArgumentValues,
          ref fieldValueFromResult,
          0);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// This is invoked on executing Dynamics Query. For Create/Update/Delete ..
    /// </summary>
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">event.</param>
    /// <param name="sparmXML">Parameter Xml.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private void ExecuteDynamicsEvent(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML)
    {
      try
      {
        // Inputs are built from every "in" or by-reference parameter of the method, with list
        // members expanded into their sub-members.
        object[,] inputParams = this.BuildInputParamsForDynamicsEvents(entityInstance, item);
        object outputParams = null;
        DotNetController dotNetController = new DotNetController();
        dotNetController.ExecuteClrComponent2(
          false,
          (int)SPPEnums.DotNetInvokeType.DotNetAssembly,
          item.method.assemblyname,
          item.method.@class,
          item.method.name,
          sparmXML,
          (int)SPPEnums.DotNetClientExecType.Method,
          0,
          inputParams,
          ref outputParams,
          0);

        // A null result means nothing is written back. A non-array result throws
        // InvalidCastException here.
        object[] returns = (object[])outputParams;
        if (returns != null)
        {
          // Returned values are mapped onto data fields by ID, with dotted IDs rebuilt into list
          // rows.
          this.SetAttributeValuesFromOutputValues(dotNetController, returns, item, entityInstance);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// This is invoked on executing Dynamics Query. For Retrieve..
    /// </summary>
    /// <param name="entityInstance">entityInstance.</param> 
    /// <param name="item">event.</param>
    /// <param name="sparmXML">Parameter Xml.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    private void ExecuteDynamicsRetrieveEvent(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML)
    {
      try
      {
        // The input layout matches the one used by the other Dynamics actions.
        object[,] inputParams = this.BuildInputParamsForDynamicsEvents(entityInstance, item);
        object outputParams = null;
        DotNetController dotNetController = new DotNetController();
        dotNetController.ExecuteClrComponent2(
          false,
          (int)SPPEnums.DotNetInvokeType.DotNetAssembly,
          item.method.assemblyname,
          item.method.@class,
          item.method.name,
          sparmXML,
          (int)SPPEnums.DotNetClientExecType.Method,
          0,
          inputParams,
          ref outputParams,
          0);

        object[] returns = (object[])outputParams;
        if (returns != null)
        {
          // A Retrieve action's outputs refresh field values and key fields exactly as the other
          // Dynamics actions do.
          this.SetAttributeValuesFromOutputValues(dotNetController, returns, item, entityInstance);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Build input parameters for Dynamics Event..
    /// </summary> 
    /// <param name="entityInstance">entityInstance.</param>
    /// <param name="item">item.</param>
    /// <returns> output parameters of Dynamics Event.</returns> 
    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private object[,] BuildInputParamsForDynamicsEvents(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item)
    {
      // The builder works in two passes: the first counts the columns needed, the second fills
      // them. Both passes must apply the same conditions, or ix and the array width fall out of
      // step.
      int intNoOfParameters = 0;
      if (item.method.parameters != null)
      {
        foreach (DotNetControllerLibrary.param param in item.method.parameters)
        {
          // A parameter takes part when its direction is "in" or its datatype ends in "&", which
          // marks a by-reference argument.
          if (param.direction == "in" || param.datatype.EndsWith("&", StringComparison.OrdinalIgnoreCase))
          {
            // A parameter with members contributes one column per nested member1 entry, and a
            // plain parameter contributes one. For example, a plain "in" parameter plus one whose
            // members hold 2 and 3 sub-members gives 1 + 5 = 6 columns.
            if (param.member != null)
            {
              foreach (DotNetControllerLibrary.member mem in param.member)
              {
                if (mem.member1 != null)
                {
                  intNoOfParameters += mem.member1.Count();
                }
              }
            }
            else
            {
              intNoOfParameters++;
            }
          }
        }
      }

      object[,] inputParams;
      // Row 0 holds names, row 2 holds values, and row 1 is never written.
      inputParams = new object[3, intNoOfParameters];
      // ix is the next column to fill and advances once per filled slot.
      int ix = 0;
      if (item.method.parameters != null)
      {
        foreach (DotNetControllerLibrary.param param in item.method.parameters)
        {
          if (param.direction == "in" || param.datatype.EndsWith("&", StringComparison.OrdinalIgnoreCase))
          {
            if (param.member != null)
            {
              foreach (DotNetControllerLibrary.member member in param.member)
              {
                if (member.member1 != null)
                {
                  // Reset for each member, so all sub-members of one list member share a single
                  // ListData built from that list's stored rows.
                  ListData listDataInstance = null;
                  foreach (DotNetControllerLibrary.member member1 in member.member1)
                  {
                    inputParams[0, ix] = member1.field;
                    // A sub-member without a field name passes its literal value as a constant.
                    if (string.IsNullOrEmpty(member1.field))
                    {
                      inputParams[2, ix] = member1.value;
                    }
                    else if (member1.field.Contains(member.field + "."))
                    {
                      // Only the first list sub-member builds the ListData. Later sub-members of
                      // the same member reuse it.
                      if (listDataInstance == null)
                      {
                        // Reads the list field's raw value in non-DAS mode, so Boolean cells are
                        // not converted to integers.
                        object listData = this.GetValueOfAttribute(member.field, entityInstance, false);
                        if (listData != null && listData is object[][])
                        {
                          SPPProcesses.ProcessDataFieldEntity processDataFieldEntity = null;
                          listDataInstance = new ListData();
                          try
                          {
                            // Looks up the list's field definition by case-insensitive ID to learn
                            // its column order. When there is no match, First throws and the catch
                            // moves on to the next sub-member.
                            processDataFieldEntity = (from fld in entityInstance.Entity.DataFieldsEntity.Fields
                                                      where
                                            string.Compare(
                                              fld.Field.ID,
                                              member.field,
                                              true,
                                              CultureInfo.CurrentCulture) == 0
                                                      select fld).First();
                          }
                          catch
                          {
                            continue;
                          }

                          // Without a column definition list, no rows can be built and the
                          // sub-member is skipped.
                          if (processDataFieldEntity == null || processDataFieldEntity.List == null)
                          {
                            continue;
                          }

                          // Each stored row becomes one ListData row, and cells are added in
                          // column-definition order. For example, columns [Qty, Price] and row
                          // ["2", "9.5"] give cells Qty = "2" and Price = "9.5". Each row must
                          // hold at least as many values as there are columns.
                          foreach (object[] attribute in (object[][])listData)
                          {
                            listDataInstance.CreateRow();
                            int y = 0;
                            foreach (SPPEntities.DataFieldEntity d in processDataFieldEntity.List)
                            {
                              listDataInstance.AddCell(d.ID, attribute[y++]);
                            }
                          }
                        }
                      }

                      // When the list had no row data, listDataInstance is still null and the
                      // column's value is null.
                      inputParams[2, ix] = listDataInstance;
                    }
                    else
                    {
                      // A non-list field is read by exact ID in non-DAS mode.
                      inputParams[2, ix] = this.GetValueOfAttribute(member1.field, entityInstance, false);
                    }

                    ix++;
                  }
                }
              }
            }
            else
            {
              // A plain parameter fills one column: its field name, then a constant, a list-column
              // value or a field value.
              inputParams[0, ix] = param.field;
              if (string.IsNullOrEmpty(param.field))
              {
                inputParams[2, ix++] = param.value;
              }
              else if (param.source == "Entity" && param.field.Contains("."))
              {
                // An Entity-sourced dotted name such as "Orders.Qty" reads column "Qty" from row 0
                // of the list that defines it, converting Boolean cells to 0 or 1.
                string[] processDataElements = param.field.Split('.');
                if (!string.IsNullOrEmpty(processDataElements[1]))
                {
                  inputParams[2, ix++] = this.GetValueOfAttribute(processDataElements[1], entityInstance, false, true);
                }
                else
                {
                  // A name ending in a dot passes null but still takes its column, keeping later
                  // columns in place.
                  inputParams[2, ix++] = null;
                }
              }
              else
              {
                // Fields from other sources, or without a dot, are read by exact ID.
                inputParams[2, ix++] = this.GetValueOfAttribute(param.field, entityInstance, false);
              }
            }
          }
        }
      }

      // The array can have zero columns when the method has no parameters or none qualify.
      return inputParams;
    }

    /// <summary>
    /// Set Attribute values from given output parameters..
    /// </summary> 
    /// <param name="dotNetController">dotNetController.</param>
    /// <param name="outputs">outputs.</param>
    /// <param name="item">item.</param>
    /// <param name="entityInstance">entityInstance.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private void SetAttributeValuesFromOutputValues(DotNetController dotNetController, object[] outputs, SPPDAS.@event item, SPPEntities.SPPEntityInstance entityInstance)
    {
      try
      {
        // A null or empty output array leaves the instance unchanged.
        if (outputs != null && outputs.Count() > 0)
        {
          // Maps each list ID, the part before the dot, to the position of the last output entry
          // that names it. The second loop uses this to rebuild each list only once.
          Dictionary<string, int> attributeIDCounterDictionary = new Dictionary<string, int>();
          int count = 0;
          foreach (object outputAttribute in outputs)
          {
            // Each output entry is a two-dimensional array whose [0,0] cell holds the target
            // attribute ID and whose [0,2] cell holds the value. An entry of any other shape
            // throws here.
            string attributeID = Convert.ToString(((object[,])outputAttribute)[0, 0], CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(attributeID) && attributeID.Contains("."))
            {
              string[] processDataElements = attributeID.Split('.');
              // Only IDs with exactly one dot, such as "Orders.Qty", count as list columns.
              if (processDataElements.Length == 2)
              {
                if (attributeIDCounterDictionary.Keys.Contains(processDataElements[0]))
                {
                  // count increases once per output, like keyCounter below, and the stored value is
                  // compared with keyCounter below.
                  attributeIDCounterDictionary[processDataElements[0]] = count;
                }
                else
                {
                  attributeIDCounterDictionary.Add(processDataElements[0], count);
                }
              }
            }

            // Advances for every entry, dotted or not, so stored positions match keyCounter in the
            // second loop. For example, ["Orders.Qty", "Orders.Price", "Total"] stores Orders = 1.
            count++;
          }

          // Tracks whether KeyField2 is already taken, so only the first non-unique key field
          // fills it.
          bool primaryKeyTwoSet = false;
          SPPProcesses.ProcessDataFieldEntityCollection processDataFieldCollection = entityInstance.Entity.DataFieldsEntity.Fields;
          int keyCounter = -1;
          foreach (object attribute in outputs)
          {
            keyCounter++;
            string attributeID = Convert.ToString(((object[,])attribute)[0, 0], CultureInfo.InvariantCulture);
            string listColumnId = string.Empty;
            // Entries with an empty ID are skipped entirely.
            if (!string.IsNullOrEmpty(attributeID))
            {
              string[] processDataElements = attributeID.Split('.');
              if (processDataElements.Length == 2)
              {
                attributeID = processDataElements[0];
                // Earlier entries of the same list are skipped. In the example, position 0 is
                // skipped, position 1 rebuilds Orders and position 2 sets Total.
                if (attributeIDCounterDictionary.Keys.Contains(attributeID) && attributeIDCounterDictionary[attributeID] != keyCounter)
                {
                  continue;
                }

                // The column part later forms the "List.Column" key handed to the controller.
                listColumnId = processDataElements[1];
              }

              // Any error while handling one entry, including no field with that ID (First
              // throws), is swallowed, and the loop moves on to the next entry.
              try
              {
                SPPProcesses.ProcessDataFieldEntity processDataField = (from fld in processDataFieldCollection
                                                                        where string.Compare(fld.Field.ID, attributeID, true, CultureInfo.CurrentCulture) == 0
                                                                        select fld).First();
                if (processDataField != null)
                {
                  object attributeValue = null;

                  // DateTime values are converted to universal time and stored as text. When
                  // conversion fails, the raw value's string form is stored instead.
                  if (processDataField.Field.Type == SPPEnums.ProcessDataType.DateTime)
                  {
                    try
                    {
                      attributeValue = SPPVariables.VariableConverter.ConvertToUniversalTime(Convert.ToDateTime(((object[,])attribute)[0, 2], CultureInfo.InvariantCulture), SPPEnums.VariableDateFormat.EmbeddedDate).ToString();
                    }
                    catch
                    {
                      attributeValue = Convert.ToString(((object[,])attribute)[0, 2], CultureInfo.InvariantCulture);
                    }
                  }

                  else if (processDataField.Field.Type == SPPEnums.ProcessDataType.List)
                  {
                    // Maps list column IDs to the member names the method returns them under,
                    // taken from the event's non-input parameters.
                    Dictionary<string, string> outputListColumnMap = this.GetOutputListColumnMappings(item, attributeID);
                    // A list field without column definitions, or an entry without a column part,
                    // leaves attributeValue null, which clears the field below.
                    if (processDataField.List != null && !string.IsNullOrEmpty(listColumnId))
                    {
                      // Asks the controller for the list's data under the combined "List.Column"
                      // key.
                      DataSet ds = (DataSet)dotNetController.GetControlValueAsDataset(outputs, attributeID + "." + listColumnId);
                      if (ds != null && ds.Tables != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                      {
                        var dataTable = ds.Tables[0];
                        // One row per table row, each as wide as the list's column definitions.
                        // For example, a 4-row table and 3 defined columns give a 4 × 3 jagged
                        // array.
                        object[][] data = new object[dataTable.Rows.Count][];
                        int rows = -1;
                        foreach (DataRow row in dataTable.Rows)
                        {
                          rows++;
                          data[rows] = new object[((System.Collections.Generic.List<SPPEntities.DataFieldEntity>)processDataField.List).Count];
                          int columns = -1;
                          foreach (SPPEntities.DataFieldEntity field in processDataField.List)
                          {
                            columns++;
                            // Columns that have no mapped output name stay null in every row.
                            if (outputListColumnMap.ContainsKey(field.ID))
                            {
                              data[rows][columns] = row[outputListColumnMap[field.ID]];
                            }
                          }
                        }

                        // An empty or missing table leaves attributeValue null, so the list is
                        // cleared.
                        attributeValue = data;
                      }
                    }
                  }
                  else
                  {
                    // Every other field type takes the returned value as is.
                    attributeValue = ((object[,])attribute)[0, 2];
                  }

                  processDataField.Field.Value = attributeValue;
                  // A unique key field sets KeyField1, the first non-unique key field sets
                  // KeyField2, and later ones overwrite KeyField3. For example, outputs for keys A
                  // (unique), B, C and D give KeyField1 = A, KeyField2 = B and KeyField3 = D.
                  if (processDataField.Field.Constraints.IsKeyField && processDataField.Field.Constraints.IsUnique)
                  {
                    entityInstance.KeyField1 = Convert.ToString(attributeValue, CultureInfo.InvariantCulture);
                  }
                  else if (processDataField.Field.Constraints.IsKeyField && !primaryKeyTwoSet)
                  {
                    entityInstance.KeyField2 = Convert.ToString(attributeValue, CultureInfo.InvariantCulture);
                    primaryKeyTwoSet = true;
                  }
                  else if (processDataField.Field.Constraints.IsKeyField)
                  {
                    entityInstance.KeyField3 = Convert.ToString(attributeValue, CultureInfo.InvariantCulture);
                  }
                }
              }
              catch
              {
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Get value of the attribute from entity instance..
    /// </summary> 
    /// <param name="attributeId">name of the attribute.</param> 
    /// <param name="entityInstance">entity instance.</param> 
    /// <param name="isDAS">if it is DAS call.</param>
    /// <param name="isListColumn">if it is list column.</param>
    /// <param name="rowIndex">index of the row; 0 by default.</param>
    /// <returns> the attribute value.</returns>
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    private object GetValueOfAttribute(string attributeId, SPPEntities.SPPEntityInstance entityInstance, bool isDAS, bool isListColumn = false, int rowIndex = 0)
    {
      SPPProcesses.ProcessDataFieldEntityCollection processDataFieldCollection = entityInstance.Entity.DataFieldsEntity.Fields;
      object retval = null;
      // InstanceID, compared case-insensitively, always returns the instance identity, whatever
      // the mode flags say.
      if (attributeId.Equals(InstanceID, StringComparison.OrdinalIgnoreCase))
      {
        retval = entityInstance.Identity.Id;
      }
      else
      {
        foreach (SPPProcesses.ProcessDataFieldEntity processDataField in processDataFieldCollection)
        {
          // List-column mode searches every list field for a column with this ID. It returns from
          // the first list that has the column and a row at rowIndex.
          if (isListColumn)
          {
            if (processDataField.Field.Type == SPPEnums.ProcessDataType.List && processDataField.List != null)
            {
              // counter ends as the column's position, which is also its index within each stored
              // row.
              int counter = -1;
              SPPEntities.DataFieldEntity dataField = null;
              foreach (SPPEntities.DataFieldEntity dataFieldItem in processDataField.List)
              {
                counter++;
                // Column IDs are compared case-insensitively with the current culture.
                if (string.Compare(dataFieldItem.ID, attributeId, true, CultureInfo.CurrentCulture) == 0)
                {
                  dataField = dataFieldItem;
                  break;
                }
              }

              // The list value must be an object[][] with more than rowIndex rows. For example,
              // rowIndex 2 needs at least 3 rows.
              if (dataField != null && processDataField.Field.Value != null && processDataField.Field.Value is object[][] && ((object[][])processDataField.Field.Value).Length > rowIndex)
              {
                object[] data = ((object[][])processDataField.Field.Value)[rowIndex];
                // A row shorter than the column position moves on to the next list field instead
                // of failing.
                if (data.Length <= counter)
                {
                  continue;
                }

                // Boolean list cells are always returned as 1 or 0 here, even when isDAS is false.
                if (dataField.Type == SPPEnums.ProcessDataType.Boolean)
                {
                  return this.ConvertBoolToInteger(Convert.ToString(data[counter], CultureInfo.InvariantCulture));
                }
                else
                {
                  return data[counter];
                }
              }
            }
          }
          else
          {
            // Plain mode matches field IDs exactly and case-sensitively.
            if (processDataField.Field.ID == attributeId && processDataField.Field.Value != null)
            {
              // In DAS mode, Boolean values are handed to SQL as integers. For example, "Yes"
              // becomes 1.
              if (isDAS && processDataField.Field.Type == SPPEnums.ProcessDataType.Boolean)
              {
                retval = this.ConvertBoolToInteger(processDataField.Field.Value.ToString());
                break;
              }
              else
              {
                retval = processDataField.Field.Value;
                break;
              }
            }
            else if (processDataField.Field.ID == attributeId & isDAS && processDataField.Field.Type == SPPEnums.ProcessDataType.Boolean)
            {
              // In DAS mode, a Boolean field with no value yields 0 rather than null.
              retval = 0;
              break;
            }
          }
        }
      }

      // Null when no field matched, or when a matching non-Boolean field has no value.
      return retval;
    }

    /// <summary>
    /// For insert and update in DB..
    /// </summary> 
    /// <param name="entityInstance">entityInstance.</param>
    /// <param name="item">item.</param> 
    /// <param name="sparmXML">sparmXML.</param> 
    /// <param name="intNoOfParameters">no Of Parameters.</param>
    /// <param name="rowIndex">rowIndex.</param>
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private void ExecuteDASInsertUpdate(SPPEntities.SPPEntityInstance entityInstance, SPPDAS.@event item, string sparmXML, int intNoOfParameters, int rowIndex)
    {
      var dotNetController = new DotNetController();
      // The width comes from the caller, which counts the field list, so each field gets its own
      // column after the query XML in column 0.
      object[,] methodArgumentValues = new object[3, intNoOfParameters + 1];
      methodArgumentValues[0, 0] = string.Empty;
      methodArgumentValues[2, 0] = item.method.parameters[0].value;
      if (item.method.parameters[1].arrayelement != null && item.method.parameters[1].direction == "in" &&
        item.method.parameters[1].arrayelement.Count() >= 1)
      {
        for (int i = 0; i < item.method.parameters[1].arrayelement.Count(); i++)
        {
          string strFieldIDname = item.method.parameters[1].arrayelement[i].arrayelementfield[0].@field;
          methodArgumentValues[0, i + 1] = strFieldIDname;

          object fieldValue = null;
          if (strFieldIDname != null)
          {
            // A dotted name reads its column from the list row at rowIndex. This is how repeated
            // multi-row calls each get their own row's values.
            if (strFieldIDname.Contains("."))
            {
              string[] processDataElements = strFieldIDname.Split('.');
              if (!string.IsNullOrEmpty(processDataElements[0]))
              {
                fieldValue = this.GetValueOfAttribute(processDataElements[1], entityInstance, true, true, rowIndex);
              }
            }
            else
            {
              // Non-dotted fields give the same value on every repeated call, whatever the row.
              fieldValue = this.GetValueOfAttribute(strFieldIDname, entityInstance, true);
            }
          }
          else
          {
            //// This is for harded value(constant value) from ModelDAS..
            fieldValue = item.method.parameters[1].arrayelement[i].arrayelementfield[0].value;
          }

          // Row 2 at column i + 1 pairs with the name written to row 0 at the same column.
          methodArgumentValues[2, i + 1] = fieldValue;
        }
      }

      object fieldValueFromResult = null;

      // The result of the insert or update is not read back into the instance.
      dotNetController.ExecuteClrComponent2(
        false,
        (int)SPPEnums.DotNetInvokeType.DotNetAssembly,
        item.method.assemblyname,
        item.method.@class,
        item.method.name,
        sparmXML,
        (int)SPPEnums.DotNetClientExecType.Method,
        0,
        methodArgumentValues,
        ref fieldValueFromResult,
        0);
    }

    /// <summary>
    /// EventOnsuccess.
    /// </summary> 
    /// <param name="ds">ds.</param>
    /// <param name="xmlDocument">xmlDocument.</param>
    ///  <param name="entityInstance">entityInstance.</param>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = @"we need to port old code as it is, Hence no chnages are required.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private void EventOnsuccess(DataSet ds, XmlDocument xmlDocument, SPPEntities.SPPEntityInstance entityInstance)
    {
      try
      {
        DataSet dsNew = null;
        bool blnContainsByteArray = false;
        // A null data set writes nothing back.
        if (ds != null)
        {
          //// We need to handle the case where ds will be having byte[] and this needs to be changed to string where
          //// each byte array element will be converted as X2 (two digit hex character with capitlas)..
          if (ds.Tables.Count > 0)
          {
            // This first pass only detects whether any table has a byte-array column, and stops at
            // the first one found.
            foreach (DataTable dt in ds.Tables)
            {
              if (dt.Columns.Count > 0)
              {
                foreach (DataColumn c in dt.Columns)
                {
                  if (c.DataType.ToString() == "System.Byte[]")
                  {
                    blnContainsByteArray = true;
                    break;
                  }
                }

                if (blnContainsByteArray)
                {
                  break;
                }
              }
            }
          }

          if (blnContainsByteArray)
          {
            // Clone copies the schema without rows. Byte-array columns are then retyped to string
            // before any row is added.
            dsNew = ds.Clone();
            int tableCounter = 0;
            foreach (DataTable dt in ds.Tables)
            {
              int colCounter = 0;
              foreach (DataColumn c in dt.Columns)
              {
                if (c.DataType.ToString() == "System.Byte[]")
                {
                  // Tables and columns are matched by position, so the clone must keep the
                  // original's order.
                  dsNew.Tables[tableCounter].Columns[colCounter].DataType = Type.GetType("System.String");
                }

                colCounter++;
              }

              tableCounter++;
            }
          }

          // Copies every row into the clone, turning byte arrays into uppercase two-digit hex
          // text. For example, {0x0A, 0xFF} becomes "0AFF", and an empty array becomes "".
          if (blnContainsByteArray)
          {
            int index = 0;
            foreach (DataTable dt in ds.Tables)
            {
              int columnsCount = dt.Columns.Count;
              foreach (DataRow row in dt.Rows)
              {
                DataRow rowNew = dsNew.Tables[index].NewRow();
                for (int i = 0; i < columnsCount; i++)
                {
                  if (row[i].GetType().ToString() == "System.Byte[]")
                  {
                    string result = string.Empty;
                    foreach (Byte c in (byte[])row[i])
                    {
                      result += string.Format(CultureInfo.InvariantCulture, "{0:X2}", c);
                    }

                    rowNew[i] = result;
                  }
                  else
                  {
                    rowNew[i] = row[i];
                  }
                }

                dsNew.Tables[index].Rows.Add(rowNew);
              }

              index++;
            }

            // From here on, only the converted copy is used.
            ds = dsNew;
          }

          // Only the first table is mapped into the instance. A data set with no tables throws
          // here.
          DataTable dataTable = ds.Tables[0];

          // Each return member maps a result column (its name attribute) to a target field (its
          // field attribute), which can be dotted for list columns.
          XmlNodeList xmlParams = xmlDocument.SelectNodes("event/method/parameters/param[@direction='ret']/member");
          XmlNode xmlRetValue = xmlDocument.SelectNodes("event/method/parameters/param[@direction='ret']")[0];
          SPPProcesses.ProcessDataFieldEntityCollection processDataFieldCollection = entityInstance.Entity.DataFieldsEntity.Fields;
          bool primaryKeyTwoSet = false;
          // Mappings are built for the first list field that has mapped members. After that the
          // dictionary is non-empty, and later list fields skip the list block.
          Dictionary<string, string> columnMappings = new Dictionary<string, string>();
          foreach (SPPProcesses.ProcessDataFieldEntity processDataField in processDataFieldCollection)
          {
            if (processDataField.Field.Type == SPPEnums.ProcessDataType.List && columnMappings.Count <= 0)
            {
              foreach (XmlElement xmlReturns in xmlParams)
              {
                // A field attribute such as "Orders.Qty" maps column ID "Qty" to the result column
                // named by the member. A repeated column ID keeps the last name.
                string list = xmlReturns.Attributes["field"].Value;
                if (!string.IsNullOrEmpty(list) && list.Contains(processDataField.Field.ID + "."))
                {
                  string[] tokens = list.Split('.');
                  if (tokens.Length == 2)
                  {
                    if (columnMappings.ContainsKey(tokens[1]))
                    {
                      columnMappings[tokens[1]] = xmlReturns.Attributes["name"].Value;
                    }
                    else
                    {
                      columnMappings.Add(tokens[1], xmlReturns.Attributes["name"].Value);
                    }
                  }
                }
              }

              // A list field with no mapped members is left unchanged.
              if (columnMappings.Count <= 0)
              {
                continue;
              }

              // An empty result clears the list's value.
              if (dataTable.Rows.Count <= 0)
              {
                processDataField.Field.Value = null;
                continue;
              }

              // One row per result row, each as wide as the list's column definitions. For
              // example, 2 result rows and 3 defined columns give a 2 × 3 array.
              object[][] data = new object[dataTable.Rows.Count][];
              int rows = -1;
              foreach (DataRow row in dataTable.Rows)
              {
                rows++;
                data[rows] = new object[((System.Collections.Generic.List<SPPEntities.DataFieldEntity>)processDataField.List).Count];
                int columns = -1;
                foreach (SPPEntities.DataFieldEntity field in processDataField.List)
                {
                  columns++;
                  if (columnMappings.ContainsKey(field.ID))
                  {
                    // Database nulls are stored as null so the list holds no DBNull values.
                    if (row[columnMappings[field.ID]].GetType().ToString() != "System.DBNull")
                    {
                      data[rows][columns] = row[columnMappings[field.ID]];
                    }
                    else
                    {
                      data[rows][columns] = null;
                    }
                  }
                }
              }

              processDataField.Field.Value = data;
            }

            // Scalar fields take their values from the first result row only. Later rows matter
            // only for list fields.
            if (dataTable.Rows.Count > 0)
            {
              DataRow dr = dataTable.Rows[0];
              foreach (XmlElement xmlReturns in xmlParams)
              {
                // The first return member mapped to this field ID (exact, case-sensitive) sets it,
                // and the loop then stops.
                if (xmlReturns.Attributes["field"].Value == processDataField.Field.ID)
                {
                  //// Set it as the field value..
                  if (dr[xmlReturns.Attributes["name"].Value].GetType().ToString() != "System.DBNull")
                  {
                    processDataField.Field.Value = dr[xmlReturns.Attributes["name"].Value];
                  }
                  else
                  {
                    processDataField.Field.Value = null;
                  }

                  if (processDataField.Field.Constraints.IsKeyField && processDataField.Field.Constraints.IsUnique)
                  {
                    // The key is taken from the raw cell text, so a database null gives an empty
                    // string here while the field value is null.
                    entityInstance.KeyField1 = dr[xmlReturns.Attributes["name"].Value].ToString();
                    break;
                  }
                  else if (processDataField.Field.Constraints.IsKeyField && !primaryKeyTwoSet)
                  {
                    // Only the first non-unique key field fills KeyField2. Any later one
                    // overwrites KeyField3.
                    entityInstance.KeyField2 = dr[xmlReturns.Attributes["name"].Value].ToString();
                    primaryKeyTwoSet = true;
                    break;
                  }
                  else if (processDataField.Field.Constraints.IsKeyField)
                  {
                    entityInstance.KeyField3 = dr[xmlReturns.Attributes["name"].Value].ToString();
                    break;
                  }
                  else
                  {
                    break;
                  }
                }
              }
            }
          }

          //// STEP 2: Assign the declarative Id attributes to the process instance..way of implementing declarative identity..
          if (dataTable.Rows.Count > 0)
          {
            // Only the first row supplies the identity.
            DataRow dr1 = dataTable.Rows[0];
            foreach (XmlElement xmlReturns in xmlParams)
            {
              // Matching is case-insensitive. When several members map to InstanceID, the last one
              // wins.
              if (xmlReturns.Attributes["field"].Value.Equals(InstanceID, StringComparison.OrdinalIgnoreCase))
              {
                entityInstance.Identity.Id = dr1[xmlReturns.Attributes["name"].Value].ToString();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Gets Output List Column Mappings.
    /// </summary> 
    /// <param name="item">item.</param>
    /// <param name="listAttributeId">listAttributeId.</param>
    /// <returns>mapping dictionary.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = @"we need to port Old code as it is, Hence no changes required.")]
    private Dictionary<string, string> GetOutputListColumnMappings(SPPDAS.@event item, string listAttributeId)
    {
      // Maps list column IDs to the member names under which the method returns them.
      Dictionary<string, string> returnValue = new Dictionary<string, string>();
      if (item.method.parameters != null)
      {
        foreach (DotNetControllerLibrary.param param in item.method.parameters)
        {
          // Only parameters that are not inputs, such as returns, are searched, and only those
          // that carry members.
          if (param.direction != "in" && param.member != null)
          {
            foreach (DotNetControllerLibrary.member member in param.member)
            {
              // The member's field must name the list, compared case-insensitively with the
              // current culture.
              if (member.member1 != null && string.Compare(member.field, listAttributeId, true, CultureInfo.CurrentCulture) == 0)
              {
                foreach (DotNetControllerLibrary.member member1 in member.member1)
                {
                  // A sub-member field such as "Orders.Qty" contributes the pair "Qty" → member
                  // name. Fields with more than one dot are ignored.
                  if (!string.IsNullOrEmpty(member1.field) && member1.field.Contains(listAttributeId + "."))
                  {
                    string[] tokens = member1.field.Split('.');
                    if (tokens.Length == 2)
                    {
                      // A repeated column ID keeps the last member name found.
                      if (returnValue.ContainsKey(tokens[1]))
                      {
                        returnValue[tokens[1]] = member1.name;
                      }
                      else
                      {
                        returnValue.Add(tokens[1], member1.name);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Empty when no output member describes the list, in which case no list column receives a
      // value.
      return returnValue;
    }
    #endregion
  }
}
