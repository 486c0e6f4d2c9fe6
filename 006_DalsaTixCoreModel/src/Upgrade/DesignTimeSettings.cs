/*
 * Rewrites the XML design-time settings of process nodes so they fit the current rendering: fixed
 * sizes and colours per node type, default Start and End names, resized annotations and
 * attachments, and a start node section on process-level settings. UpdateNodeAttribute is the
 * per-node entry point; it picks the width, height and colour upgraders by NodeType, runs
 * UpgradeAnnotations and UpgradeAttachments, and writes the result back to the node.
 * UpdateProcessDesignTimeSettings does the same for process settings through UpgradeStartPoint.
 * Most size and colour upgraders splice text between the first opening and closing tag. The name,
 * node colour, start point, annotation and attachment upgraders parse the XML instead, so they
 * need a designtimesettings root and return the re-serialized document.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;

using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Upgrade
{
    /// <summary>
    /// The part of the SPP design time settings relevant for rendering the graphical nodes.
    /// </summary>
    public class DesignTimeSettings
    {
        #region Methods

        /// <summary>
        /// Inserts a redraw element set to true directly after each literal
        /// &lt;designtimesettings&gt; opening tag. string.Replace is ordinal and replaces every
        /// occurrence, so nested designtimesettings elements, such as those under startnodes, get
        /// one too. An opening tag with attributes or different casing is not matched. Example:
        /// "&lt;designtimesettings&gt;&lt;name&gt;A&lt;/name&gt;&lt;/designtimesettings&gt;"
        /// becomes
        /// "&lt;designtimesettings&gt;\r\n&lt;redraw&gt;true&lt;/redraw&gt;&lt;name&gt;A&lt;/name&gt;&lt;/designtimesettings&gt;".
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string Import(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);
            string sourceXml = settingsXml.Replace("<designtimesettings>", "<designtimesettings>\r\n<redraw>true</redraw>");
            return sourceXml;
        }

        /// <summary>
        /// Upgrades one node's settings through its properties; the ref itself is never reassigned.
        /// Start and end points become 30 by 30, decisions 50 by 50 and every other node type 90
        /// wide by 60 high, each with its type's colour. Annotations and attachments are upgraded
        /// last. The final string is both stored in DesignTimeSettingsXml and passed to
        /// SetDesignTimeSettingsFromXML.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UpdateNodeAttribute(ref Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);

            string newDesigntimeXml = node.DesignTimeSettingsXml;
            if (node.NodeType == NodeType.EndPoint || node.NodeType == NodeType.StartPoint)
            {
                // Sizes and colours are only rewritten when settings exist; an empty string skips
                // straight to the name defaults below.
                if (!string.IsNullOrEmpty(newDesigntimeXml))
                {
                    // Start points share the end-point width of 30, but take their height and
                    // colour from the start-point upgraders, so they get the start-point green.
                    newDesigntimeXml = UpgradeWidthForEndPoint(newDesigntimeXml);
                    newDesigntimeXml = node.NodeType == NodeType.StartPoint ? UpgradeHeightForStartPoint(newDesigntimeXml) : UpgradeHeightForEndPoint(newDesigntimeXml);
                    newDesigntimeXml = node.NodeType == NodeType.StartPoint ? UpgradeColourForStartPoint(newDesigntimeXml) : UpgradeColourForEndPoint(newDesigntimeXml);
                }

                // make sure that every endpoint has a name
                if (node.NodeType == NodeType.EndPoint)
                {
                    if (string.IsNullOrEmpty(newDesigntimeXml))
                    {
                        // A point with no settings at all gets a minimal document holding only a
                        // name, with no size or colour. Because it is now non-empty, the
                        // annotation and attachment upgraders below still run on it and return it
                        // re-serialized.
                        newDesigntimeXml = "<designtimesettings><name>End</name></designtimesettings>";
                    }
                    else
                    {
                        // Existing settings keep a non-empty name; a missing or empty one becomes
                        // End here, and Start in the matching start-point branch.
                        newDesigntimeXml = UpgradeEndNodeName(newDesigntimeXml);
                    }
                }

                if (node.NodeType == NodeType.StartPoint)
                {
                    if (string.IsNullOrEmpty(newDesigntimeXml))
                    {
                        newDesigntimeXml = "<designtimesettings><name>Start</name></designtimesettings>";
                    }
                    else
                    {
                        newDesigntimeXml = UpgradeStartNodeName(newDesigntimeXml);
                    }
                }


            }
            else if (node.NodeType == NodeType.Decision)
            {
                // Decisions become 50 by 50 with the decision colour. All three are splice
                // upgraders, so a missing width, height or colour tag stays missing.
                if (!string.IsNullOrEmpty(newDesigntimeXml))
                {
                    newDesigntimeXml = UpgradeWidthForDecisionNode(newDesigntimeXml);
                    newDesigntimeXml = UpgradeHeightForDecisionNode(newDesigntimeXml);
                    newDesigntimeXml = UpgradeColourForDecisionNode(newDesigntimeXml);
                }
            }
            else
            {
                // Other node types are sized 90 by 60. UpgradeColourForNode differs from the other
                // colour upgraders: it adds a colour element when there is none and keeps values
                // already written in # form.
                if (!string.IsNullOrEmpty(newDesigntimeXml))
                {
                    newDesigntimeXml = UpgradeWidthForNode(newDesigntimeXml);
                    newDesigntimeXml = UpgradeHeightForNode(newDesigntimeXml);
                    newDesigntimeXml = UpgradeColourForNode(newDesigntimeXml);
                }
            }
            // Both upgraders parse the XML and need a designtimesettings root. Empty settings,
            // which can remain only for node types other than start and end points, skip them and
            // are written back empty.
            if (!string.IsNullOrEmpty(newDesigntimeXml))
            {
                newDesigntimeXml = UpgradeAnnotations(newDesigntimeXml);
                newDesigntimeXml = UpgradeAttachments(newDesigntimeXml);
            }
            node.DesignTimeSettingsXml = newDesigntimeXml;
            node.SetDesignTimeSettingsFromXML(newDesigntimeXml);
        }

        /// <summary>
        /// Null or empty input is returned unchanged, because UpgradeStartPoint is never reached
        /// for it. Otherwise start nodes are ensured first, then annotations and attachments are
        /// upgraded on that result. Each step re-parses the string, so the output is the document
        /// as serialized by the last step.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpdateProcessDesignTimeSettings(string settingsXml)
        {
            string newDesigntimeXml = settingsXml;
            if (!string.IsNullOrEmpty(newDesigntimeXml))
            {
                newDesigntimeXml = UpgradeStartPoint(newDesigntimeXml);
            }
            if (!string.IsNullOrEmpty(newDesigntimeXml))
            {
                newDesigntimeXml = UpgradeAnnotations(newDesigntimeXml);
                newDesigntimeXml = UpgradeAttachments(newDesigntimeXml);
            }

            return newDesigntimeXml;
        }

        /// <summary>
        /// Every attachment is resized to 50 high by 40 wide and given a new id, whether it had one
        /// or not. Settings without designtimesettings/attachments are returned as they are; each
        /// attachment must hold its height and width, otherwise SelectSingleNode returns null and the call throws.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeAttachments(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            // XmlData parsing requires well-formed XML, and the returned string is produced from
            // the parsed document rather than copied from the input.
            DalsaTix.Common.Xml.XmlData xmlData = new XmlData(settingsXml);
            XPathNavigator navDesignTime = xmlData.XmlDocument.CreateNavigator();

            // Only an attachments element directly under the designtimesettings root is handled. A
            // root with another name makes the first SelectSingleNode return null, and the chained
            // call then throws.
            XPathNavigator navAttachments = navDesignTime.SelectSingleNode("designtimesettings").SelectSingleNode("attachments");
            if (navAttachments == null)
            {
                return navDesignTime.InnerXml;
            }
            XPathNodeIterator iterator = navAttachments.Select("attachment");
            while (iterator.MoveNext())
            {
                iterator.Current.SelectSingleNode("height").SetValue("50");
                iterator.Current.SelectSingleNode("width").SetValue("40");
                if (iterator.Current.SelectSingleNode("id") != null)
                {
                    // An existing id is overwritten with a fresh GUID, so every call gives each
                    // attachment a new id, whereas annotations keep theirs.
                    iterator.Current.SelectSingleNode("id").SetValue(BinaryConverter.GenerateGuid());
                }
                else
                {
                    // AppendChild with a string parses it as markup and adds the id as the
                    // attachment's last child.
                    iterator.Current.AppendChild("<id>" + BinaryConverter.GenerateGuid() + "</id>");
                }
            }

            return navDesignTime.InnerXml;
        }

        /// <summary>
        /// Every annotation is resized to 80 by 140 and gets an id appended when it has none; an
        /// existing id is kept. The same required elements apply as for
        /// attachments.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "annotationsNode", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeAnnotations(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            DalsaTix.Common.Xml.XmlData xmlData = new XmlData(settingsXml);
            XPathNavigator navDesignTime = xmlData.XmlDocument.CreateNavigator();

            XPathNavigator navAnnotations = navDesignTime.SelectSingleNode("designtimesettings").SelectSingleNode("annotations");
            if (navAnnotations == null)
            {
                return navDesignTime.InnerXml;
            }
            XPathNodeIterator iterator = navAnnotations.Select("annotation");
            while (iterator.MoveNext())
            {
                iterator.Current.SelectSingleNode("height").SetValue("80");
                iterator.Current.SelectSingleNode("width").SetValue("140");
                // Only a missing id is generated, so repeated runs leave annotation ids stable. An
                // empty <id/> counts as present and stays empty.
                if (iterator.Current.SelectSingleNode("id") == null)
                {
                    iterator.Current.AppendChild("<id>" + BinaryConverter.GenerateGuid() + "</id>");
                }
            }

            return navDesignTime.InnerXml;
        }


        /// <summary>
        /// Makes sure process settings describe at least one named start node. It also forces the
        /// settings of every existing start node to 30 by 30 in the start-point green, the same
        /// values that UpgradeHeightForStartPoint, UpgradeWidthForEndPoint and
        /// UpgradeColourForStartPoint give a start node itself. Null input yields a complete
        /// default document; non-null input must be well-formed with a designtimesettings root.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeStartPoint(string settingsXml)
        {
            string returnXml = string.Empty;

            if (settingsXml != null)
            {
                // Update the 
                //		1. startnodes/designtimesettings/height
                //		2. startnodes/designtimesettings/width
                //		3. startnodes/designtimesettings/colour
                // if they are present.
                // Else create an update startnodes/designtimesettings with default values.

                XmlData xmlData = new XmlData(settingsXml);
                XPathNavigator navDesignTime = xmlData.XmlDocument.CreateNavigator();

                // navDesignTimeSettings is used without a null check, so input whose root is not
                // designtimesettings makes the next call throw.
                XPathNavigator navDesignTimeSettings = navDesignTime.SelectSingleNode("designtimesettings");
                XPathNavigator navStartNodes = navDesignTimeSettings.SelectSingleNode("startnodes");

                if (navStartNodes != null)
                {
                    // Start nodes are handled in document order. An empty startnodes element runs
                    // the loop zero times and gets no default start node.
                    XPathNodeIterator iterator = navStartNodes.Select("startnode");
                    if (iterator != null)
                    {
                        while (iterator.MoveNext())
                        {
                            if (iterator.Current.SelectSingleNode("designtimesettings") != null)
                            {
                                // When a startnode has settings, its height, width and colour
                                // children must already exist, because SetValue is called on each
                                // SelectSingleNode result without a null check.
                                iterator.Current.SelectSingleNode("designtimesettings").SelectSingleNode("height").SetValue("30");
                                iterator.Current.SelectSingleNode("designtimesettings").SelectSingleNode("width").SetValue("30");
                                iterator.Current.SelectSingleNode("designtimesettings").SelectSingleNode("colour").SetValue("#FF62A716");

                                // A missing name is appended and an empty one is set to Start; a
                                // non-empty name is left alone.
                                if (iterator.Current.SelectSingleNode("designtimesettings").SelectSingleNode("name") == null)
                                {
                                    iterator.Current.SelectSingleNode("designtimesettings").AppendChild("<name>Start</name>");
                                }
                                else if (string.IsNullOrEmpty(iterator.Current.SelectSingleNode("designtimesettings").SelectSingleNode("name").Value))
                                {
                                    iterator.Current.SelectSingleNode("designtimesettings").SelectSingleNode("name").SetValue("Start");
                                }
                            }
                            else
                            {
                                // A startnode without settings gets only a name, with no height,
                                // width or colour.
                                iterator.Current.AppendChild("<designtimesettings>" +
                                                            "<name>Start</name>" +
                                                            "</designtimesettings>");

                            }
                        }
                    }
                    else
                    {
                        navStartNodes.AppendChild("<startnode>" +
                                                  "<designtimesettings>" +
                                                  "<name>Start</name>" +
                                                  "</designtimesettings>" +
                                                  "</startnode>");

                    }
                }
                else
                {
                    // With no startnodes element at all, a single start node named Start is added
                    // as the last child of the root.
                    navDesignTimeSettings.AppendChild("<startnodes>" +
                                                      "<startnode>" +
                                                      "<designtimesettings>" +
                                                      "<name>Start</name>" +
                                                      "</designtimesettings>" +
                                                      "</startnode>" +
                                                      "</startnodes>");
                }

                returnXml = navDesignTime.InnerXml;
            }
            else
            {
                // For null input the same start node shape is built from scratch and wrapped in a
                // designtimesettings root.
                returnXml = "<designtimesettings>" +
                                                 "<startnodes>" +
                                                 "<startnode>" +
                                                 "<designtimesettings>" +
                                                 "<name>Start</name>" +
                                                 "</designtimesettings>" +
                                                 "</startnode>" +
                                                 "</startnodes>" +
                                                 "</designtimesettings>";

            }

            return returnXml;
        }

        /// <summary>
        /// Sets the first &lt;height&gt; element's text to 30 by splicing strings, without parsing:
        /// it keeps everything before the opening tag, adds &lt;height&gt;30, then keeps everything
        /// from the first &lt;/height&gt; on. Example:
        /// "&lt;height&gt;45&lt;/height&gt;&lt;width&gt;45&lt;/width&gt;" becomes
        /// "&lt;height&gt;30&lt;/height&gt;&lt;width&gt;45&lt;/width&gt;". The match ignores case,
        /// and input without the tag comes back unchanged with nothing added. The first match wins
        /// even when it belongs to a nested element such as an annotation.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeHeightForStartPoint(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<height>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</height>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<height>30";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Same splice as the height upgrader, applied to the first &lt;colour&gt; element and
        /// writing the start-point green; a missing colour tag is not added.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeColourForStartPoint(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<colour>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</colour>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<colour>#FF62A716";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Splices 30 into the first &lt;width&gt; element, e.g. &lt;width&gt;90&lt;/width&gt;
        /// becomes &lt;width&gt;30&lt;/width&gt;. UpdateNodeAttribute uses it for start points too,
        /// since both point types are 30 wide.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeWidthForEndPoint(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<width>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</width>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<width>30";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Splices 30 into the first &lt;height&gt; element, the same effect as
        /// UpgradeHeightForStartPoint.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeHeightForEndPoint(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<height>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</height>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<height>30";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Splices the end-point colour into the first &lt;colour&gt; element; input without that
        /// tag is returned unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeColourForEndPoint(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<colour>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</colour>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<colour>#FF9B0000";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Sets the first &lt;width&gt; element of an ordinary node to 90, e.g.
        /// &lt;width&gt;30&lt;/width&gt; becomes &lt;width&gt;90&lt;/width&gt;.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeWidthForNode(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<width>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</width>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<width>90";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Sets the first &lt;height&gt; element of an ordinary node to 60.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeHeightForNode(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<height>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</height>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<height>60";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Unlike the splice upgraders, this one parses the XML, so it needs a designtimesettings
        /// root. A missing colour element is appended with the default, and an empty value or
        /// exactly AliceBlue (ordinal, so aliceblue is not matched) is replaced by it. A value
        /// containing # is kept, and any other value is read as a System.Drawing colour name and
        /// rewritten as #RRGGBB.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeColourForNode(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            XmlData xmlData = new XmlData(settingsXml);
            XPathNavigator navDesignTime = xmlData.XmlDocument.CreateNavigator();

            XPathNavigator navDesignTimeSettings = navDesignTime.SelectSingleNode("designtimesettings");
            XPathNavigator navColour = navDesignTimeSettings.SelectSingleNode("colour");
            if (navColour == null)
            {
                string addString = "<colour>#FF7AADCC</colour>";
                navDesignTimeSettings.AppendChild(addString);
                
            }
            else if (string.IsNullOrEmpty(navColour.Value) || navColour.Value.Equals("AliceBlue", StringComparison.Ordinal))
            {
                navColour.SetValue("#FF7AADCC");
            }
            else
                if (!navColour.Value.Contains("#"))
                {
                     // Example: Red gives R 255, G 0 and B 0, which HexFromRedGreenBlue turns into
                     // #FF0000. Converted names carry six hex digits, while the default written
                     // above carries eight.
                     string hexColor = HexFromRedGreenBlue((int)System.Drawing.Color.FromName(navColour.Value).R, (int)System.Drawing.Color.FromName(navColour.Value).G, (int)System.Drawing.Color.FromName(navColour.Value).B);
                     navColour.SetValue(hexColor);
                }
            
            return navDesignTime.InnerXml;
        }

        /// <summary>
        /// Splices 50 into the first &lt;width&gt; element; together with the height upgrader
        /// below, decisions become 50 by 50.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeWidthForDecisionNode(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<width>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</width>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<width>50";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Splices 50 into the first &lt;height&gt; element.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeHeightForDecisionNode(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<height>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</height>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<height>50";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Splices the decision colour into the first &lt;colour&gt; element; unlike
        /// UpgradeColourForNode, it does not add a missing tag.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeColourForDecisionNode(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            string returnXml = settingsXml;

            int startIndex = returnXml.IndexOf("<colour>", StringComparison.CurrentCultureIgnoreCase);
            int endIndex = returnXml.IndexOf("</colour>", StringComparison.CurrentCultureIgnoreCase);

            if (startIndex > -1)
            {
                returnXml = settingsXml.Substring(0, startIndex);
                returnXml += "<colour>#FFD5DC43";
                returnXml += settingsXml.Substring(endIndex);
            }

            return returnXml;
        }

        /// <summary>
        /// Parses the settings and makes sure the root's direct name child holds text. A missing
        /// name is appended as End and an empty one is set to End; existing text, even whitespace,
        /// is kept, and names nested deeper are not examined.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeEndNodeName(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            DalsaTix.Common.Xml.XmlData xmlData = new XmlData(settingsXml);
            XPathNavigator navDesignTime = xmlData.XmlDocument.CreateNavigator();

            XPathNavigator navDesignTimeSettings = navDesignTime.SelectSingleNode("designtimesettings");
            XPathNavigator navName = navDesignTimeSettings.SelectSingleNode("name");
            if (navName == null)
            {
                string addString = "<name>End</name>";
                navDesignTimeSettings.AppendChild(addString);
            }
            else if (string.IsNullOrEmpty(navName.Value))
            {
                navName.SetValue("End");
            }

            return navDesignTime.InnerXml;
        }

        /// <summary>
        /// Mirrors UpgradeEndNodeName, with Start as the default.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpgradeStartNodeName(string settingsXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXml", settingsXml);

            DalsaTix.Common.Xml.XmlData xmlData = new XmlData(settingsXml);
            XPathNavigator navDesignTime = xmlData.XmlDocument.CreateNavigator();

            XPathNavigator navDesignTimeSettings = navDesignTime.SelectSingleNode("designtimesettings");
            XPathNavigator navName = navDesignTimeSettings.SelectSingleNode("name");
            if (navName == null)
            {
                string addString = "<name>Start</name>";
                navDesignTimeSettings.AppendChild(addString);
            }
            else if (string.IsNullOrEmpty(navName.Value))
            {
                navName.SetValue("Start");
            }

            return navDesignTime.InnerXml;
        }


        /// <summary>
        /// Builds #RRGGBB from three channel values. Windows Media Color.ToString gives #AARRGGBB,
        /// and Remove(1, 2) drops the alpha pair after the #. Example: 0, 128, 255 gives #FF0080FF,
        /// which becomes #0080FF. The casts to byte mean only values from 0 to 255 come through
        /// unchanged.
        /// </summary>
        private string HexFromRedGreenBlue(int red, int green, int blue)
        {
            byte redB = (byte)red;
            byte greenB = (byte)green;
            byte blueB = (byte)blue;
            return System.Windows.Media.Color.FromArgb(255, redB, greenB, blueB).ToString().Remove(1, 2);
        }
        #endregion
    }
}
