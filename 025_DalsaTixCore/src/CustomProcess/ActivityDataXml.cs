/*
 * Builds the activitydata element that describes one activity inside a child process map, using
 * the caller's XmlDocument to create every node. Most children hold fixed defaults. A few are
 * filled from the arguments: target duration, expected cost, description and associated file come
 * from the node; author, creation date, category and resource come from the map info; and the task
 * name and type are passed in directly. The usable-resources section is produced by
 * UseableResourcesXml and spliced in at its place in the sequence. The finished element is
 * returned unattached, so the caller decides where in the document it goes.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Xml;
using System.Transactions;
using System.Xml.Xsl;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Common.Database;
using Agility.Common.Validation;

namespace DalsaTix.Core.CustomProcess
{
    /// <summary>
    /// Holds no fields, so an instance carries no state between calls and each GetXML call builds a
    /// brand-new element tree.
    /// </summary>
    public class ActivityDataXml
    {
        /// <summary>
        /// Gets the activity data in XML format to be inserted in the child processmap XML
        /// </summary>
        /// <param name="xmlMainDoc">Child process map document</param>
        /// <param name="objectNode">Internal Node object of the activity</param>
        /// <param name="objectMapInfo">Internal Mapinfo object of the activity</param>
        /// <returns>Activity data in XML format</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId="System.Xml.XmlNode", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="str", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="XML", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="System.Xml.XmlDocument.CreateTextNode(System.String)", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification="porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, InternalNode objectNode, InternalMapInfo objectMapInfo, string strTaskName, string strTaskType)
        {
            // objectMapInfo is checked before any node is created, because it supplies the
            // resource id, author id, creation date and category id used further down.
            ArgumentValidator.ValidateForNotNull("objectMapInfo", objectMapInfo);

            // Nodes created through xmlMainDoc belong to that document, so the returned tree can
            // be inserted only into xmlMainDoc. Appending it to a different XmlDocument throws
            // unless it is imported first.
            XmlElement xmlActivityDataEle = xmlMainDoc.CreateElement("activitydata");
            // Reused as a cursor for each top-level child in turn. Reassigning the variable after
            // an append does not affect the node already in the tree.
            XmlElement xmlChildEle;

            // An empty text node still gives the element a child, so the element serializes as a
            // separate start and end tag rather than a self-closing tag.
            XmlText xmlTextNode = xmlMainDoc.CreateTextNode("");

            //inputvariables..................................
            xmlChildEle = xmlMainDoc.CreateElement("inputvariables");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //outputvariables..................................
            xmlChildEle = xmlMainDoc.CreateElement("outputvariables");
            // A fresh text node is needed for every element because a node has only one parent.
            // Appending the earlier xmlTextNode again would move it out of inputvariables rather
            // than copy it.
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //requiredresources.................................
            xmlChildEle = xmlMainDoc.CreateElement("requiredresources");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //useableresources.................................
            UseableResourcesXml usableResourcesXmlParam = new UseableResourcesXml();
            // The resource is cast directly to Model.Resources.Resource, so any other runtime type
            // throws InvalidCastException, and a null resource fails when Identity is read. Its id
            // and the activity node go to UseableResourcesXml, whose returned element lands
            // between requiredresources and dynamicresourcesdata.
            xmlActivityDataEle.AppendChild(usableResourcesXmlParam.GetXML(xmlMainDoc, ((Model.Resources.Resource)objectMapInfo.Resource).Identity.Id, objectNode));

            //dynamicresourcesdata..................................
            xmlChildEle = xmlMainDoc.CreateElement("dynamicresourcesdata");
            // The container is attached before its children are built. Because it is held by
            // reference, the two sub-elements added afterwards still appear inside it in the
            // output.
            xmlActivityDataEle.AppendChild(xmlChildEle);

            // This element and dynamicresourcesvariables go under dynamicresourcesdata, not under
            // activitydata. xmlChildSubEle is a second cursor that keeps the parent in xmlChildEle
            // while the nested children are added.
            XmlElement xmlChildSubEle = xmlMainDoc.CreateElement("overwriteusableresources");
            // Fixed at "0"; no argument influences any dynamic-resource setting.
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("dynamicresourcesvariables");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);                       

            //targettime...............................................
            xmlChildEle = xmlMainDoc.CreateElement("targettime");
            // Duration.ConvertIntoSeconds turns the node's target duration into a whole number of
            // seconds. The "0" format with the invariant culture writes plain digits with no group
            // separators, so 3600 becomes "3600", never "3,600".
            int targetSeconds = Duration.ConvertIntoSeconds(objectNode.TargetDuration);
            xmlTextNode = xmlMainDoc.CreateTextNode(targetSeconds.ToString("0",CultureInfo.InvariantCulture));
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);
            //delaytime............................................
            xmlChildEle = xmlMainDoc.CreateElement("delaytime");
            // delaytime is always "0" and does not use the node's durations.
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //expectedcost...........................................
            xmlChildEle = xmlMainDoc.CreateElement("expectedcost");
            // Written with six fixed decimals in the invariant culture, so the separator is always
            // a period whatever the thread culture. For example, 12.5 becomes "12.500000" and
            // 0.1234567 rounds to "0.123457".
            xmlTextNode = xmlMainDoc.CreateTextNode(objectNode.ExpectedCost.ToString("0.000000",CultureInfo.InvariantCulture));
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //securitylevel............................................
            xmlChildEle = xmlMainDoc.CreateElement("securitylevel");
            // securitylevel and skilllevel below are both hard-coded to "10" and are not read from
            // the node or the map info.
            xmlTextNode = xmlMainDoc.CreateTextNode("10");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //skilllevel...............................................
            xmlChildEle = xmlMainDoc.CreateElement("skilllevel");
            xmlTextNode = xmlMainDoc.CreateTextNode("10");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //useprevioususer............................................
            xmlChildEle = xmlMainDoc.CreateElement("useprevioususer");
            // useprevioususer, usesameasprevious and usesameasprevioustype are all fixed at "0".
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //tasktype............................................
            xmlChildEle = xmlMainDoc.CreateElement("tasktype");
            // strTaskType here and strTaskName below are written verbatim. Characters such as <
            // and & are escaped by the XML writer when the document is saved, so no encoding is
            // done at this point.
            xmlTextNode = xmlMainDoc.CreateTextNode(strTaskType);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //priority...............................................
            xmlChildEle = xmlMainDoc.CreateElement("priority");
            // priority is always "1", regardless of the inputs.
            xmlTextNode = xmlMainDoc.CreateTextNode("1");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //automatic................................................
            xmlChildEle = xmlMainDoc.CreateElement("automatic");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //trackstorejvh..........................................
            xmlChildEle = xmlMainDoc.CreateElement("trackstorejvh");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //usesameasprevious.............................................
            xmlChildEle = xmlMainDoc.CreateElement("usesameasprevious");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //taskid...........................................
            xmlChildEle = xmlMainDoc.CreateElement("taskid");
            // taskid is written as "0" rather than as any identifier taken from the inputs.
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //usesameasprevioustype...............................................
            xmlChildEle = xmlMainDoc.CreateElement("usesameasprevioustype");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //fixedcost...........................................
            xmlChildEle = xmlMainDoc.CreateElement("fixedcost");
            // Written as the literal "0.000000" so that it has the same six-decimal shape produced
            // for expectedcost.
            xmlTextNode = xmlMainDoc.CreateTextNode("0.000000");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //taskname................................................
            xmlChildEle = xmlMainDoc.CreateElement("taskname");
            xmlTextNode = xmlMainDoc.CreateTextNode(strTaskName);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //resourceid..................................................
            xmlChildEle = xmlMainDoc.CreateElement("resourceid");
            // The map author id fills both resourceid here and createdby below, so the two
            // elements always carry the same value.
            xmlTextNode = xmlMainDoc.CreateTextNode(objectMapInfo.MapAuthorId);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //Created By..........................................................
            xmlChildEle = xmlMainDoc.CreateElement("createdby");
            xmlTextNode = xmlMainDoc.CreateTextNode(objectMapInfo.MapAuthorId);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //purpose...........................................................
            xmlChildEle = xmlMainDoc.CreateElement("purpose");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //description
            xmlChildEle = xmlMainDoc.CreateElement("description");
            // The node's description, and further down its associated file, pass through
            // unformatted, unlike the cost and duration, which are converted to text with fixed
            // formats.
            xmlTextNode = xmlMainDoc.CreateTextNode(objectNode.Description);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);
            
            //script 
            xmlChildEle = xmlMainDoc.CreateElement("script");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //processid
            xmlChildEle = xmlMainDoc.CreateElement("processid");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //creationdate
            xmlChildEle = xmlMainDoc.CreateElement("creationdate");
            // CreationDate is inserted exactly as the map info holds it. No date parsing or
            // reformatting happens here, so its format is whatever objectMapInfo provides.
            xmlTextNode = xmlMainDoc.CreateTextNode(objectMapInfo.CreationDate);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //transactionalinfo
            xmlChildEle = xmlMainDoc.CreateElement("transactionalinfo");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //createnewjobinfo...................................................
            xmlChildEle = xmlMainDoc.CreateElement("createnewjobinfo");

            // Attached while still empty. cnjprocessid, initparams and outputs are appended
            // through xmlChildSubEle below, while xmlChildEle still points to this element.
            xmlActivityDataEle.AppendChild(xmlChildEle);

            //cnjprocessid...........................
            xmlChildSubEle = xmlMainDoc.CreateElement("cnjprocessid");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            //initparams
            xmlChildSubEle = xmlMainDoc.CreateElement("initparams");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            //outputs                         
            xmlChildSubEle = xmlMainDoc.CreateElement("outputs");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            //scriptprogid
            xmlChildEle = xmlMainDoc.CreateElement("scriptprogid");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //preloadscript
            xmlChildEle = xmlMainDoc.CreateElement("preloadscript");
            // preloadscript defaults to "1" while scriptprogid above is left empty.
            xmlTextNode = xmlMainDoc.CreateTextNode("1");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //assocfile
            xmlChildEle = xmlMainDoc.CreateElement("assocfile");
            // The node's AssociateFile is copied unchanged into assocfile.
            xmlTextNode = xmlMainDoc.CreateTextNode(objectNode.AssociateFile);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //designinfo
            xmlChildEle = xmlMainDoc.CreateElement("designinfo");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //sleepinfo...................................................
            xmlChildEle = xmlMainDoc.CreateElement("sleepinfo");
            // sleepinfo is fixed at "0".
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //jobowneridinfo...................................................
            xmlChildEle = xmlMainDoc.CreateElement("jobowneridinfo");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //jobownervaridinfo
            xmlChildEle = xmlMainDoc.CreateElement("jobownervaridinfo");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //dynduedate...................................................
            xmlChildEle = xmlMainDoc.CreateElement("dynduedate");
            // dynduedate is fixed at "0" and its companion dynduedatevar is left empty.
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //dynduedatevar...................................................
            xmlChildEle = xmlMainDoc.CreateElement("dynduedatevar");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //sendemail..........................................
            xmlChildEle = xmlMainDoc.CreateElement("sendemail");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //emailto................................................
            xmlChildEle = xmlMainDoc.CreateElement("emailto");
            // emailto holds "0" rather than an empty string, unlike the subject, content and URL
            // fields that follow.
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //subjecttext.........................................
            xmlChildEle = xmlMainDoc.CreateElement("subjecttext");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //subjectvar...........................................
            xmlChildEle = xmlMainDoc.CreateElement("subjectvar");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //contenttext................................................
            xmlChildEle = xmlMainDoc.CreateElement("contenttext");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //contentvar.................................................
            xmlChildEle = xmlMainDoc.CreateElement("contentvar");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //urltext......................................
            xmlChildEle = xmlMainDoc.CreateElement("urltext");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //urlvar.........................................
            xmlChildEle = xmlMainDoc.CreateElement("urlvar");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //appendassocfile......................................
            xmlChildEle = xmlMainDoc.CreateElement("appendassocfile");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            // dotnet and webservice are written as empty elements that take nothing from the
            // inputs.
            xmlChildEle = xmlMainDoc.CreateElement("dotnet");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("webservice");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);            

            //activityinfo...................................................
            xmlChildEle = xmlMainDoc.CreateElement("activityinfo");

            // activityinfo collects seven settings through xmlChildSubEle. All of them are
            // literals, so every activity gets the same activityinfo block.
            xmlActivityDataEle.AppendChild(xmlChildEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("useadvworkflowrules");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("seqactivityassignment");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("concuractivityaccess");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("noofusableresourcesreq");
            // noofusableresourcesreq is the only element in this tree given a negative default,
            // "-1". Its companion noofusableresourcesreqvarid below is left empty.
            xmlTextNode = xmlMainDoc.CreateTextNode("-1");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("exitcondition");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("expandgroups");
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            xmlChildSubEle = xmlMainDoc.CreateElement("noofusableresourcesreqvarid");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildSubEle.AppendChild(xmlTextNode);

            xmlChildEle.AppendChild(xmlChildSubEle);

            //categoryid..................................................
            xmlChildEle = xmlMainDoc.CreateElement("categoryid");
            // Reads objectMapInfo.Category.Identity.Id, so the map info must have a category. A
            // null Category or Identity throws here, after every earlier child has already been
            // built.
            xmlTextNode = xmlMainDoc.CreateTextNode(objectMapInfo.Category.Identity.Id);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //poolid
            xmlChildEle = xmlMainDoc.CreateElement("poolid");
            // poolid is fixed at "0".
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //xmldata
            xmlChildEle = xmlMainDoc.CreateElement("xmldata");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //dataaccess
            xmlChildEle = xmlMainDoc.CreateElement("dataaccess");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);
            //jobvariableinfo.............................................
            xmlChildEle = xmlMainDoc.CreateElement("jobvariableinfo");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //startmethod...............................................
            xmlChildEle = xmlMainDoc.CreateElement("startmethod");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);

            //classnamespace........................................
            xmlChildEle = xmlMainDoc.CreateElement("classnamespace");
            xmlTextNode = xmlMainDoc.CreateTextNode("");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlActivityDataEle.AppendChild(xmlChildEle);  

            // The element is returned unattached. Its children appear in exactly the order they
            // were appended above, so moving a block changes the serialized order.
            return xmlActivityDataEle;
        }
    }
}
