/*
 * Builds the procdata element of a process map from an InternalMapInfo. Identity, author,
 * category, duration, version, cost, dates, description and server id come from the map info; most
 * other children are fixed defaults or empty text. Every access element carries a copy of one
 * resource element built for a fixed Everyone user. ExceptionXml always produces the exceptions
 * content, and WorkQueueDefnXml adds a work-queue definition when a definition name is set. The
 * call also changes the map info it is given: MapName is shortened to 40 characters, and the
 * work-queue definition takes WorkQDefName as its name.
 */
namespace DalsaTix.Core.CustomProcess
{
    using System;
    using System.Globalization;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Assembles the MapXML document fragment for data relevant to a process map.
    /// </summary>    
    public class ProcDataXml
    {
        /// <summary>
        /// Returns the MapXML document fragment for a process.
        /// </summary>
        /// <param name="xmlMainDoc">Main xml document to which the returned fragment will be added.</param>
        /// <param name="objectMapInfo">new InternalMapInfo property</param>
        /// <returns>The mapXML document element for the specified process.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Xml.XmlDocument.CreateTextNode(System.String)", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, InternalMapInfo objectMapInfo)
        {
            // elementTag and elementData are reused for every child; each assignment creates a
            // fresh node, so children already appended are unaffected.
            XmlElement procDataTag;
            XmlElement elementTag;
            XmlText elementData;
            
            WorkerResource everyoneResource;
            ResourceXml resourceXml;

            ArgumentValidator.ValidateForNotNull("objectMapInfo", objectMapInfo);
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);

            procDataTag = xmlMainDoc.CreateElement("procdata");
            elementTag = xmlMainDoc.CreateElement("mapid");
            // Text nodes are escaped when the document is written, so characters such as & or < in
            // a value do not break the markup.
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ProcessId);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // The shortened name is written back to objectMapInfo, so the caller sees it too; e.g.
            // a 50-character name keeps its first 40 characters both here and afterwards.
            if (objectMapInfo.MapName.Length > 40)
            {
                objectMapInfo.MapName = objectMapInfo.MapName.Substring(0, 40);
            }

            elementTag = xmlMainDoc.CreateElement("mapname");            
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.MapName);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // Author name and id are copied as given, with no length limit.
            elementTag = xmlMainDoc.CreateElement("mapauthor");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.MapAuthor);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("mapauthorid");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.MapAuthorId);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // IsInheritedBySubprocessesEnabled, was maptrackstorejvh
            elementTag = xmlMainDoc.CreateElement("maptrackstorejvh");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // Help text is always written empty.
            elementTag = xmlMainDoc.CreateElement("helptext");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("lastmodified");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.MapAuthorId);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // The next children are fixed values, independent of objectMapInfo.
            elementTag = xmlMainDoc.CreateElement("allocationalgorithm");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("arrowstyle");
            elementData = xmlMainDoc.CreateTextNode("1");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("arrowweighting");
            elementData = xmlMainDoc.CreateTextNode("1");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // Category and its Identity are dereferenced directly, so the map info must carry a
            // category.
            elementTag = xmlMainDoc.CreateElement("categoryid");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.Category.Identity.Id);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // The duration is written as separate components, e.g. 1 day 2 h 30 min 15 s gives
            // targetdays 1, targethours 2, targetmins 30 and targetsecs 15; any fraction of a
            // second is not written.
            elementTag = xmlMainDoc.CreateElement("targetdays");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ExpectedDuration.Days.ToString(CultureInfo.InvariantCulture));
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("targethours");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ExpectedDuration.Hours.ToString(CultureInfo.InvariantCulture));
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("targetmins");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ExpectedDuration.Minutes.ToString(CultureInfo.InvariantCulture));
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("targetsecs");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ExpectedDuration.Seconds.ToString(CultureInfo.InvariantCulture));
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // Priority, transactional flag and background value are fixed constants.
            elementTag = xmlMainDoc.CreateElement("priority");
            elementData = xmlMainDoc.CreateTextNode("1");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("transactional");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("backgroundcolour");
            elementData = xmlMainDoc.CreateTextNode("16777215");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("version");
            // Six decimal places with invariant culture, e.g. version 2.5 gives "2.500000";
            // ProcessMapsXml formats parentprocessmapversion the same way.
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.Version.ToString("0.000000", CultureInfo.InvariantCulture));
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("cost");
            // Cost uses the same format and rounds beyond six places, e.g. 12.3456789 gives
            // "12.345679".
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ExpectedCost.ToString("0.000000", CultureInfo.InvariantCulture));
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("creationdate");
            // Creation and change dates are already strings and are written unchanged, in whatever
            // format objectMapInfo holds.
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.CreationDate);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("changedate");
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.ChangeDate);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("description");            
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.Description);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("status");
            // Status, new-map, archive and straight-through flags are fixed values.
            elementData = xmlMainDoc.CreateTextNode("2");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("newmap");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("archivefinishedjobs");
            elementData = xmlMainDoc.CreateTextNode("1");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("straightthrough");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // The pool id and the finish-time variable and email settings that follow are fixed to
            // "0" or empty text.
            elementTag = xmlMainDoc.CreateElement("poolid");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("dynexpfinishtimevar");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("sendemail");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("emailto");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("subjecttext");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("subjectvar");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("contenttext");            
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("contentvar");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("urltext");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);
            
            elementTag = xmlMainDoc.CreateElement("urlvar");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // The associated-file flag and initialisation variables are also fixed defaults.
            elementTag = xmlMainDoc.CreateElement("appendassocfile");
            elementData = xmlMainDoc.CreateTextNode("0");
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("initialisationvariables");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            resourceXml = new ResourceXml();

            // Get Everyone resource
            everyoneResource = new WorkerResource();
            // The Everyone user identity is fixed here, not read from the server or from the map
            // info.
            everyoneResource.Identity = new Model.Resources.ResourceIdentity()
            {
                Id = "7DF43CCDF24611D2804B00104B71BD15",
                Name = "Everyone",
                ResourceType = Model.Enumerations.ResourceType.User
            };

            // Access rights defaulted to 'Everyone'
            string num;
            // The number 0 is formatted as "0" and passed to ResourceXml together with the
            // resource.
            short everyoneId = 0;
            num = everyoneId.ToString("D", CultureInfo.InvariantCulture);
            // One resource element is built and then reused for each access section below.
            XmlElement everyoneTag = resourceXml.GetXML(xmlMainDoc, everyoneResource, num);

            elementTag = xmlMainDoc.CreateElement("maintenanceaccess");
            procDataTag.AppendChild(elementTag);
            // CloneNode(true) copies the element with all its children; appending the same element
            // again would move it out of its previous parent, leaving only the last section
            // filled.
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("creationaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("suspendaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("terminateaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("restartaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("holdaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("jobdetailviewaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("scanvrsprofileaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("separationprofileaccess");
            procDataTag.AppendChild(elementTag);
            elementTag.AppendChild(everyoneTag.CloneNode(true));

            elementTag = xmlMainDoc.CreateElement("defaultusableresources");
            procDataTag.AppendChild(elementTag);
            // The last use appends the original element itself, so the nine access sections hold
            // copies and defaultusableresources holds the original.
            elementTag.AppendChild(everyoneTag);

            // The element is appended before it is filled; the exception content added afterwards
            // still ends up inside it.
            elementTag = xmlMainDoc.CreateElement("exceptions");
            procDataTag.AppendChild(elementTag);
            
            ExceptionXml exceptionXml = new ExceptionXml();
            // The choice depends only on the name. With no name, an exception with empty id, empty
            // name and version 0 is still written, so exceptions always gets one child.
            if (objectMapInfo.DueOverExceptionProcessName.Length != 0)
            {
                elementTag.AppendChild(exceptionXml.GetXML(xmlMainDoc, objectMapInfo.DueOverExceptionProcessId, objectMapInfo.DueOverExceptionProcessName, objectMapInfo.DueOverExceptionProcessVersion));
            }
            else
            {
                elementTag.AppendChild(exceptionXml.GetXML(xmlMainDoc, string.Empty, string.Empty, 0));
            }

            // States are always written empty.
            elementTag = xmlMainDoc.CreateElement("states");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("serverid");
            // The server id is taken from the map's resource, so Resource and its Server must be
            // set.
            elementData = xmlMainDoc.CreateTextNode(objectMapInfo.Resource.Server.Id);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            elementTag = xmlMainDoc.CreateElement("xmlexpressionlist");
            elementData = xmlMainDoc.CreateTextNode(string.Empty);
            elementTag.AppendChild(elementData);
            procDataTag.AppendChild(elementTag);

            // Add this information because without valid node data the process will be created but will not work.
            // The Active Manager checks null string, does not create automatically the work queue.
            if (!string.IsNullOrEmpty(objectMapInfo.WorkQDefName))
            {
                // Runs only when WorkQDefName has text; otherwise no work-queue definition element
                // is added at all.
                WorkQueueDefnXml wqDefinitionXml = new WorkQueueDefnXml();
                // Writes the name into the definition object held by objectMapInfo before
                // serializing, so the emitted definition carries that name and the caller's object
                // keeps it.
                objectMapInfo.WorkQueueDefinition.Identity.Name = objectMapInfo.WorkQDefName;
                procDataTag.AppendChild(wqDefinitionXml.GetXML(xmlMainDoc, objectMapInfo.WorkQueueDefinition, objectMapInfo.WorkQueueCategory, objectMapInfo.WorkQueueDefinitionFields));
            }
            
            // The element is created by xmlMainDoc but not attached; ProcessMapXml appends it as
            // the first child of processmap, ahead of variables and nodes.
            return procDataTag;
        }
    }
}
