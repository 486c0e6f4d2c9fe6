/*
 * Builds job variables from import variable mappings by working out each mapping's runtime value
 * from a received message. AddVariable copies identity and type from the mapping and asks
 * PopulateRuntimeValue for the value. That method takes one of two paths: an XPath lookup over the
 * message XML through PopulateFromExpression and ExtractXslValue, or a key-based lookup over the
 * ViewMessageResponse through PopulateFromName and PopulateValue. Keys that PopulateValue does not
 * recognise are treated as literal text and parsed into the target type by
 * ConvertVariableFromString. DocumentVariablesUsed and FolderVariablesUsed filter a mapping
 * collection by variable type into new copies, and the Populate helpers below read single response
 * fields behind null guards, mostly defaulting to an empty string.
 */
namespace DalsaTix.Core.MessageConnector
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.XPath;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Worker.ConnectorService;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.MessageConnector;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;

    public partial class MessageConnectorImporter
    {
        /// <summary>
        /// Creates one JobVariable per mapping: Id, DisplayName and VariableType come straight from
        /// the mapping's TargetVariable, and Value comes from PopulateRuntimeValue using the
        /// response, the import source settings of messageImport and the root XML. TargetVariable,
        /// its Identity and messageImport are dereferenced without null checks, so callers must
        /// supply all of them. Value can end up null, for example when the mapping has no source
        /// field, and it is stored as returned without conversion here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private JobVariable AddVariable(ImportVariableMapping importVariableMapping, ViewMessageResponse response, MessageImportInterior messageImport, XmlElement rootXml)
        {
            // Create new job variable corresponding to VariableSummary in import mapping and assigns value as per import source settings.
            JobVariable jobVar = new JobVariable();
            jobVar.Id = importVariableMapping.TargetVariable.Identity.Id;
            jobVar.DisplayName = importVariableMapping.TargetVariable.Identity.DisplayName;
            jobVar.VariableType = importVariableMapping.TargetVariable.VariableType;
            jobVar.Value = this.PopulateRuntimeValue(response, messageImport.ImportSourceSettings, importVariableMapping, rootXml);
            // string.Format renders a null Value as empty text, so a blank value in the trace can
            // mean either null or an empty string.
            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "Job variable; name={0}, type={1}, value={2}", jobVar.DisplayName, jobVar.VariableType, jobVar.Value), LogCategory.Trace);

            return jobVar;
        }

        /// <summary>
        /// Returns a new collection holding a copy of each mapping whose target variable type is
        /// Document, in input order; a null input gives an empty collection, never null. Each copy
        /// gets a fresh VariableSummary carrying only Value and Identity, so its VariableType is
        /// whatever a new VariableSummary starts with, not Document. The source field and XSL
        /// expression strings are carried over as they are.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private ImportVariableMappingCollection DocumentVariablesUsed(ImportVariableMappingCollection mappedVariables)
        {
            ImportVariableMappingCollection documentVariables = new ImportVariableMappingCollection();

            if (mappedVariables != null)
            {
                foreach (ImportVariableMapping ivm in mappedVariables)
                {
                    // Every item must have a non-null TargetVariable, since its type is read here
                    // without a check.
                    if (ivm.TargetVariable.VariableType == VariableType.Document)
                    {
                        ImportVariableMapping newImportVariableMapping = new ImportVariableMapping();
                        // A new VariableSummary is created so that setting Value and Identity on
                        // the copy does not write into the caller's mapping object.
                        newImportVariableMapping.TargetVariable = new VariableSummary();
                        newImportVariableMapping.ImportSourceFiled = ivm.ImportSourceFiled;
                        newImportVariableMapping.ImportSourceXSLExpression = ivm.ImportSourceXSLExpression;
                        newImportVariableMapping.TargetVariable.Value = ivm.TargetVariable.Value;
                        newImportVariableMapping.TargetVariable.Identity = ivm.TargetVariable.Identity;
                        documentVariables.Add(newImportVariableMapping);
                    }
                }
            }

            return documentVariables;
        }

        /// <summary>
        /// Same filtering and copying as DocumentVariablesUsed, but keeping mappings whose target
        /// type is Folder. A null input yields an empty collection, and the copies again carry only
        /// Value and Identity in their new VariableSummary, not the VariableType. The two methods
        /// mirror each other step for step, so a change to the copy rules usually belongs in both.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private ImportVariableMappingCollection FolderVariablesUsed(ImportVariableMappingCollection mappedVariables)
        {
            ImportVariableMappingCollection folderVariables = new ImportVariableMappingCollection();

            if (mappedVariables != null)
            {
                foreach (ImportVariableMapping ivm in mappedVariables)
                {
                    // The comparison is an exact enum match, so mappings of any other type,
                    // including Document, are skipped.
                    if (ivm.TargetVariable.VariableType == VariableType.Folder)
                    {
                        ImportVariableMapping newImportVariableMapping = new ImportVariableMapping();
                        newImportVariableMapping.TargetVariable = new VariableSummary();
                        newImportVariableMapping.ImportSourceFiled = ivm.ImportSourceFiled;
                        newImportVariableMapping.ImportSourceXSLExpression = ivm.ImportSourceXSLExpression;
                        newImportVariableMapping.TargetVariable.Value = ivm.TargetVariable.Value;
                        newImportVariableMapping.TargetVariable.Identity = ivm.TargetVariable.Identity;
                        folderVariables.Add(newImportVariableMapping);
                    }
                }
            }

            return folderVariables;
        }

        /// <summary>
        /// Chooses how a mapping gets its value. An empty or null source field gives null. A
        /// non-empty expression sends the field and expression to PopulateFromExpression. An empty
        /// expression with the XML key also goes there, where ExtractXslValue then uses "/" and
        /// returns the whole message XML. Any other field goes to the name-based lookup with the
        /// target type. For example, the XML key with expression "/m/a" over
        /// &lt;m&gt;&lt;a&gt;1&lt;/a&gt;&lt;/m&gt; gives "1", while any other key paired with a
        /// non-empty expression gives null, because PopulateFromExpression only extracts for the
        /// XML key.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private object PopulateRuntimeValue(ViewMessageResponse response, ImportSourceSettings importSourceSettings, ImportVariableMapping importVariableMapping, XmlElement rootXml)
        {
            // Null is the result whenever the field is empty, unlike the empty-string default used
            // on the name-based path.
            object objValue = null;

            string field = importVariableMapping.ImportSourceFiled;
            string expression = importVariableMapping.ImportSourceXSLExpression;

            if (!string.IsNullOrEmpty(field))
            {
                // if expression is not null, extract it off the message content.
                if (!string.IsNullOrEmpty(expression))
                {
                    // With an expression present, the field alone decides whether
                    // PopulateFromExpression returns anything.
                    objValue = this.PopulateFromExpression(field, expression, rootXml);
                }
                else if (string.IsNullOrEmpty(expression) && field == "189725046CB744D0AED94A9512851C9E")
                {
                    // The expression passed here is empty; ExtractXslValue replaces it with "/" so
                    // that the document node is selected.
                    objValue = this.PopulateFromExpression(field, expression, rootXml);
                }
                else
                {
                    // if expression is null then process the name and populate value based on that.
                    VariableType targetType = VariableType.Undefined;

                    // With no target variable the type stays Undefined, which makes PopulateValue
                    // return an empty string for unknown fields instead of converting the field
                    // text.
                    if (importVariableMapping.TargetVariable != null)
                    {
                        targetType = importVariableMapping.TargetVariable.VariableType;
                    }

                    // The field string doubles as the literal value when PopulateValue does not
                    // recognise it as a key.
                    objValue = this.PopulateFromName(response, importSourceSettings, field, targetType);
                }
            }

            return objValue;
        }

        /// <summary>
        /// Extracts a value through XPath only when the field equals the XML key; for any other
        /// field it returns null and still writes the trace. The comparison is ordinal and
        /// case-sensitive, so the key must match exactly.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private object PopulateFromExpression(string field, string expression, XmlElement rootXml)
        {
            object objValue = null;
            if (field == "189725046CB744D0AED94A9512851C9E")
            {
                objValue = this.ExtractXslValue(rootXml, expression);
            }

            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "value populated from xml expression: {0}", objValue), LogCategory.Trace);
            return objValue;
        }

        /// <summary>
        /// Evaluates an XPath expression against a fresh XmlDocument parsed from rootXml.OuterXml
        /// and returns the InnerXml of the first matching node, or null when rootXml is null or
        /// nothing matches. The parsed document's root is the element itself, so absolute paths
        /// start from that element's name. Example: for &lt;m&gt;&lt;a&gt;1&lt;/a&gt;&lt;/m&gt;,
        /// "/m/a" gives "1" and "/" gives the full &lt;m&gt;…&lt;/m&gt; markup. An empty or null
        /// expression is replaced by "/".
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private object ExtractXslValue(XmlElement rootXml, string expression)
        {
            object objValue = null;

            if (rootXml != null)
            {
                // Parsing the outer XML gives a separate document, so selecting nodes here cannot
                // change the caller's element.
                XmlDocument xmlDoc = XmlHelper.GetXmlDocument(rootXml.OuterXml, null);

                if (string.IsNullOrEmpty(expression))
                {
                    // "/" selects the document node, whose InnerXml is the whole serialised
                    // document.
                    expression = "/";
                }

                // SelectSingleNode is called without a namespace manager, so an expression that
                // uses namespace prefixes throws an XPathException, as does any malformed XPath.
                // Neither is caught here.
                XmlNode node = xmlDoc.SelectSingleNode(expression);
                if (node != null)
                {
                    // InnerXml returns the node's content markup rather than the node's own tags;
                    // for <a><b/></a> matched at a, the result is "<b/>".
                    objValue = node.InnerXml;
                }
            }

            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "Extracted XML value : {0}", objValue), LogCategory.Trace);
            return objValue;
        }

        /// <summary>
        /// Runs expression as a case-insensitive regular expression over the message subject and
        /// returns the text of the first match. It returns null when MessageEntry or General is
        /// missing or when nothing matches. Example: pattern "INV-\d+" over subject "Re: inv-42
        /// paid" gives "inv-42" because of IgnoreCase. A malformed pattern makes the Regex
        /// constructor throw ArgumentException, which is not caught here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private object ExtractUsingExpression(ViewMessageResponse response, string expression)
        {
            object objValue = null;

            // create regex
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled;
            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "RegexOption : {0}", options), LogCategory.Trace);

            Regex reg = new Regex(expression, options);
            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "Regex : {0}", reg), LogCategory.Trace);

            string subject = string.Empty;
            // Both MessageEntry and General must be present; otherwise the method returns null
            // before any matching happens.
            if (response.MessageEntry != null && response.MessageEntry.General != null)
            {
                subject = response.MessageEntry.General.Subject;
                this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "Subject from response -> {0}", subject), LogCategory.Trace);
            }
            else
            {
                return null;
            }

            // match regex to subject to extract token.
            Match match = reg.Match(subject, 0, subject.Length);

            // Only the first match is used; later matches and capture groups are ignored.
            if (match.Success)
            {
                objValue = match.Value;
            }

            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "Subject from response -> {0}", objValue), LogCategory.Trace);
            return objValue;
        }

        /// <summary>
        /// Resolves a value by field key through PopulateValue and traces the key with its result.
        /// The empty-string initial value is always overwritten by the PopulateValue result, so the
        /// return is exactly what that method produces.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateFromName(ViewMessageResponse response, ImportSourceSettings importSourceSettings, string field, VariableType targetType)
        {
            object value = string.Empty;

            value = this.PopulateValue(response, field, targetType);
            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "{0} - {1}", field, value), LogCategory.Trace);

            return value;
        }

        /// <summary>
        /// Maps a field key to a value by comparing it, ordinally and case-sensitively, against a
        /// fixed chain of keys; the first match decides which resolver reads the response. Most
        /// resolvers read the response, while two keys return the instance fields
        /// messageConnectionUrl and messageAttachmentList, so those must already be set. A field
        /// matching no key is treated as literal text: with a known target type it is parsed. For
        /// example, "42" with Short gives (short)42, and "abc" with Short fails and comes back as
        /// an empty string. With Undefined the empty string is returned.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateValue(ViewMessageResponse response, string field, VariableType targetType)
        {
            // This empty string is the result for an unknown key whose target type is Undefined.
            object value = string.Empty;

            // switch on field to get value.
            if (field == "A33DCF0285484C6988161F7F0E70A33A")
            {
                value = this.PopulateFrom(response);
            }
            else if (field == "EDFB2BAFDC5547959069D6B36F79019C")
            {
                value = this.PopulateTo(response);
            }
            else if (field == "FCE384FD06594F8C8ECEEACB317A8901")
            {
                value = this.PopulateBody(response);
            }
            else if (field == "A4DCB96DBF484DECB27C63074850847F")
            {
                value = this.PopulateSubject(response);
            }
            else if (field == "B5563E1F9F0849A593D696A709ACC95A")
            {
                value = this.PopulateImportSourceType(response);
            }
            else if (field == "5E1FE7DC41A6434495D8879BE236E186")
            {
                value = this.PopulateImportSourceAddress(response);
            }
            else if (field == "5AE5CD9ACB6F468B9E86FF6411D39350")
            {
                value = this.PopulateImportSourceRecipients(response);
            }
            else if (field == "643CD227CACE4637AA2C28FEF2440EBC")
            {
                value = this.PopulateTimePosted(response);
            }
            else if (field == "02C2FD0251B544D4866DD17F44ECC260" || field == "A8751EC591204469A05FC9FEB6BDBA93")
            {
                value = this.PopulateTimeCreated(response);
            }
            else if (field == "65EC420BC485470486DB41932A38C7FA")
            {
                value = this.PopulateErrorLevel(response);
            }
            else if (field == "2DD4B16C1D9647DB9DD1746397094178")
            {
                // This key and the next one both resolve through PopulateErrorInfo, so they yield
                // the same value.
                value = this.PopulateErrorInfo(response);
            }
            else if (field == "FDF77B2E0A4B406FA66764F4863EB9F0")
            {
                value = this.PopulateErrorInfo(response);
            }
            else if (field == "143DFFB29BF34DAB83733D398FC1EB82")
            {
                value = this.PopulatePages(response);
            }
            else if (field == "5E1E41B29D5E4EE294F537DF2F0FB478")
            {
                value = this.PopulateMessageID(response);
            }
            else if (field == "6A89CE3852F7453080796B8DCBE88CDC")
            {
                value = this.PopulateExternalMessageID(response);
            }
            else if (field == "0EAB1906AFB445169ED44CA6BD9B4977")
            {
                // This resolver takes no response argument, so its result does not depend on the
                // message being processed.
                value = this.PopulateArchivePath();
            }
            else if (field == "4DA2511BECE84F1581548430B9585437")
            {
                value = this.PopulateFaxExtension(response);
            }
            else if (field == "077F5DAC7FC34DD6A5BF79BB8E8BB121")
            {
                value = this.PopulateCC(response);
            }
            else if (field == "279D69AE6933471EBB19B1E7F7E61000")
            {
                value = this.PopulateFaxUser(response);
            }
            else if (field == "4B7972E8B9B54A8AB9D22799F0AD4CE0")
            {
                value = this.PopulateFromFaxNumber(response);
            }
            else if (field == "452CC4834A5640498EA6654FB8A933B7")
            {
                value = this.PopulateFilename(response);
            }
            else if (field == "8FEC1303D2C14BD69D059AB8ED91AAA0")
            {
                value = this.PopulateFilepath(response);
            }
            else if (field == "340136C51A6641A0AF503E7DA491F321")
            {
                // A null connection URL is turned into an empty string so that the variable is
                // never null for this key.
                value = this.messageConnectionUrl ?? string.Empty;
            }
            else if (field == "1BF30DEF2DB046FBB01E7F58BD195CC3" || field == "7A34B36E12854A858C0F86BCBBD30000")
            {
                // Both keys here resolve to the same correlation value.
                value = this.PopulateMessageCorrelation(response);
            }
            else if (field == "65A76C0E484542ADA894C6AC6D96AE0C")
            {
                value = this.PopulateMessageDeliveryType(response);
            }
            else if (field == "49DA786261EC4FE9A748F3671A0E9EB0")
            {
                value = this.PopulateMessageDeliveryPriority(response);
            }
            else if (field == "8C01D23F003E4B5C94BD1C4F0DFAD903")
            {
                value = this.PopulateSuspectedDuplication(response);
            }
            else if (field == "C40CAEB3052F44FCB8F5BFCEB9D7D588")
            {
                value = this.PopulateMessageReceptionTimeReceived(response);
            }
            else if (field == "D37221543CB7452ABBB57F5C8DEDE8CF")
            {
                value = this.PopulateMessageReceptionCallerId(response);
            }
            else if (field == "C3094834F57642B9945948539A917DB0")
            {
                value = this.PopulateMessageOriginatorService(response);
            }
            else if (field == "CD3EDD50203645FAB676B82798F7B942")
            {
                value = this.PopulateOriginatorNumber(response);
            }
            else if (field == "23CA6FE2D8B8437182A8D4FE9A6F45D3")
            {
                value = this.PopulateMessageOriginatorName(response);
            }
            else if (field == "A87FA5CC2D984D06B3A66B306FAF3D00")
            {
                value = this.PopulateRecipientName(response);
            }
            else if (field == "3FF59C8385174698B02F8D86719C9A61")
            {
                value = this.PopulateBcc(response);
            }
            else if (field == "D981F954E03041A3A0446C9A34326BAD")
            {
                value = this.PopulateOriginalRecipients(response);
            }
            else if (field == "2BE5B736589C419D97D82B76D93FC9E9")
            {
                value = this.PopulateImportFolderName(response);
            }
            else if (field == "BA6EF4B5ABED4352B2B5D7A5ED492D4F")
            {
                // This key reads an instance field, not the response, so the attachment list must
                // be filled in before variables are built; null becomes an empty string.
                value = this.messageAttachmentList ?? string.Empty;
            }
            else if (field == "E1F5DB5989CD439C9026944D524E1845")
            {
                value = this.PopulateMessageRemovedAttachmentList(response);
            }
            else if (field == "17F6C734463B462A9091A2AFEEC29710")
            {
                value = this.PopulateMessageOwnerReference(response);
            }
            else if (field == "521E6429D2A34B56B687C6301BC4DA78")
            {
                value = this.PopulateRoutingNumber(response);
            }
            else if (field == "2C56DFF6D990408A898EBAFEED3A7857")
            {
                value = this.PopulateGeneralFileName(response);
            }
            else if (field == "B0E9FB31C3A34A5C9AFE41843CFDD7AB")
            {
                value = this.PopulateMessageRecipientService(response);
            }
            else if (field == "BF68DA6ADC8C4ADD8A847BE7867FA5EB")
            {
                value = this.PopulateMessageInputSourceType(response);
            }
            else if (field == "64A8629EF6B1486880B942C7B1543947")
            {
                value = this.PopulateMessageRoutingImportFolder(response);
            }
            else if (field == "06F8F6F75B22495DB7EDDDF84DB52BBF")
            {
                value = this.PopulateMessageMetadataXml(response);
            }
            else if (field == "F6ACEDE859484D22A0ABB5CB4B0032B4")
            {
                value = this.PopulateMessageResponseXml(response);
            }
            else if (targetType != VariableType.Undefined)
            {
                value = this.ConvertVariableFromString(field, targetType);
            }

            return value;
        }

        /// <summary>
        /// Parses the string into the CLR type that matches targetType, using the invariant culture
        /// for numbers and dates. String, ByteArray and any unlisted type return the input
        /// unchanged. Parse failures such as bad format, overflow or null input go to the catch
        /// block. When ExceptionHandler.ProcessException returns, the method returns an empty
        /// string, so callers get either a typed value or "" rather than an exception.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        private object ConvertVariableFromString(string value, VariableType targetType)
        {
            // This empty string is the value returned after a failed parse.
            object convertedValue = string.Empty;

            try
            {
                switch (targetType)
                {
                    case VariableType.Short:
                        // short accepts -32768 to 32767; "40000" overflows and ends up as an empty
                        // string.
                        convertedValue = short.Parse(value, CultureInfo.InvariantCulture);
                        break;

                    case VariableType.Float:
                        // Parsing is culture-invariant, so "." is always the decimal separator
                        // regardless of machine settings.
                        convertedValue = float.Parse(value, CultureInfo.InvariantCulture);
                        break;

                    case VariableType.Double:
                        // Invariant parsing with the default number styles allows thousands
                        // separators, so "1,5" gives 15, not 1.5.
                        convertedValue = double.Parse(value, CultureInfo.InvariantCulture);
                        break;

                    case VariableType.DateTime:
                        convertedValue = DateTime.Parse(value, CultureInfo.InvariantCulture);
                        break;

                    case VariableType.String:
                        convertedValue = value;
                        break;

                    case VariableType.Boolean:
                        // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                        // whitespace; "1" or "yes" fails and yields an empty string.
                        convertedValue = bool.Parse(value);
                        break;

                    case VariableType.Byte:
                        // byte accepts 0 to 255; "300" throws OverflowException and the result is
                        // an empty string.
                        convertedValue = byte.Parse(value, CultureInfo.InvariantCulture);
                        break;

                    case VariableType.Decimal:
                        // decimal.Parse uses NumberStyles.Number by default, which does not allow
                        // exponents, so "1e3" fails while "1000.5" parses.
                        convertedValue = decimal.Parse(value, CultureInfo.InvariantCulture);
                        break;

                    case VariableType.ByteArray:
                        // The string is returned as it is; no byte decoding happens for ByteArray
                        // targets.
                        convertedValue = value;
                        break;

                    default:
                        convertedValue = value;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The true argument and the handler's behaviour decide whether the exception goes
                // further; if control returns, the empty-string default is what the caller gets.
                ExceptionHandler.ProcessException(true, ex);
            }

            return convertedValue;
        }

        /// <summary>
        /// Formats a timestamp as the short date and long time text of the current culture, joined
        /// by a single space. When CoreWorkerSettings.IsUtcTime is set the value is used as given;
        /// otherwise ToLocalTime converts it, which treats values of Unspecified kind as UTC and
        /// leaves Local values unchanged. Because the patterns come from the current culture, the
        /// same instant can produce different text on machines with different regional settings.
        /// </summary>
        private string FormatDateAndTime(DateTime dt)
        {
            DateTime time;

            if (CoreWorkerSettings.IsUtcTime)
            {
                time = dt;
            }
            else
            {
                time = dt.ToLocalTime();
            }

            // The date and time parts are formatted separately and joined with a single space.
            return time.ToShortDateString() + " " + time.ToLongTimeString();
        }

        /// <summary>
        /// Returns the directory part of the first recipient address Number, read as a file path,
        /// or an empty string when any link in the chain is missing or the Number is empty.
        /// Example: "C:\in\scan.tif" gives "C:\in", while a bare "scan.tif" gives an empty string
        /// because it has no directory part.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        private object PopulateFilepath(ViewMessageResponse response)
        {
            object value = string.Empty;

            // The checks short-circuit left to right, so Address[0] is only read after the array
            // is known to be non-empty.
            if (response.MessageEntry != null &&
                response.MessageEntry.Recipient != null &&
                response.MessageEntry.Recipient.Address != null &&
                response.MessageEntry.Recipient.Address.Length > 0 &&
                !string.IsNullOrEmpty(response.MessageEntry.Recipient.Address[0].Number))
            {
                value = System.IO.Path.GetDirectoryName(response.MessageEntry.Recipient.Address[0].Number);
            }

            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "File path -> {0}", value), LogCategory.Trace);
            return value;
        }

        /// <summary>
        /// Returns the attachment's BinaryFileName as stored; the attachment must not be null.
        /// </summary>
        private string PopulateFileAttachment(RecMessageAttachmentType attachment)
        {
            return attachment.BinaryFileName;
        }

        /// <summary>
        /// Returns the file name part of the first recipient address Number, using the same guard
        /// chain as PopulateFilepath, and an empty string when the chain is incomplete. Example:
        /// "C:\in\scan.tif" gives "scan.tif". A value ending in a directory separator gives an
        /// empty string.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        private object PopulateFilename(ViewMessageResponse response)
        {
            object value = string.Empty;

            if (response.MessageEntry != null &&
                response.MessageEntry.Recipient != null &&
                response.MessageEntry.Recipient.Address != null &&
                response.MessageEntry.Recipient.Address.Length > 0 &&
                !string.IsNullOrEmpty(response.MessageEntry.Recipient.Address[0].Number))
            {
                // Path.GetFileName keeps the extension and drops everything up to the last
                // separator.
                value = System.IO.Path.GetFileName(response.MessageEntry.Recipient.Address[0].Number);
            }

            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "File name -> {0}", value), LogCategory.Trace);
            return value;
        }

        /// <summary>
        /// Picks the sender's fax number from three sources in priority order.
        /// Routing.OriginatorString is used first when it is non-empty. Next comes the Number of
        /// the first originator address when it is non-empty, and last the reception CallerId. The
        /// result is an empty string when MessageEntry is missing or none of these parts exist.
        /// Example: an empty OriginatorString with originator Number "555" gives "555".
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        private object PopulateFromFaxNumber(ViewMessageResponse response)
        {
            object value = string.Empty;

            if (response.MessageEntry != null && response.MessageEntry.Routing != null && !string.IsNullOrEmpty(response.MessageEntry.Routing.OriginatorString))
            {
                // The routing originator wins even when originator addresses are present, as long
                // as it is non-empty.
                value = response.MessageEntry.Routing.OriginatorString;
            }
            else if (response.MessageEntry != null && response.MessageEntry.Originator != null && response.MessageEntry.Originator.Address != null
                && response.MessageEntry.Originator.Address.Length > 0 && !string.IsNullOrEmpty(response.MessageEntry.Originator.Address[0].Number))
            {
                value = response.MessageEntry.Originator.Address[0].Number;
            }
            else if (response.MessageEntry != null && response.MessageEntry.Reception != null)
            {
                // CallerId is returned without an emptiness check, so this branch can return null
                // or an empty string when Reception exists but has no caller id.
                value = response.MessageEntry.Reception.CallerId;
            }

            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "From fax number -> {0}", value), LogCategory.Trace);
            return value;
        }
    }
}
