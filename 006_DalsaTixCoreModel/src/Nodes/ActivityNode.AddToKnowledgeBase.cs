/*
 * Turns the activity's parameter-mapping XML into child elements of the given activity node for
 * the add-to-knowledge-base step. The XML is deserialized into a parameters object, and most
 * values are read from the members of its second param entry. Variable IDs are looked up in the
 * node's input or output variables and written as variable names. The children are appended in a
 * fixed order: reference, input, mimetype, airagconfigurationid, azureaisearchindex, RagFilters,
 * overwrite, suspendonerror, referenceId. Apart from input, every element is appended even when it
 * stays empty.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Variables;

#endregion

namespace DalsaTix.Core.Model.Nodes
{
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Expects param[1] to hold the named members and a param named "Return Parameter" to
        /// exist; several lookups dereference their result without a null check.
        /// </summary>
        private void DocumentAddToKnowledgeBaseNode( XmlData existingXmlData, XmlElement activityDataNode, DotNetActivity dotNetActivity )
        {
            parameters parameters = (parameters)XmlConverter.ConvertFromXml( dotNetActivity.ParamsMappingXML, typeof( parameters ) );

            Member documentIdField = parameters.param[1].Member.Find( x => x.Name == "DocumentId" );
            Member folderIdField = parameters.param[1].Member.Find( x => x.Name == "FolderId" );
            Member nonDocumentField = parameters.param[1].Member.Find( x => x.Name == "NonDocumentData" );
            // Elements are created from existingXmlData.Document so that AppendChild accepts them;
            // XmlNode.AppendChild throws when the child belongs to a different document.
            XmlElement inputTag = existingXmlData.Document.CreateElement( "input" );
            // Holds whichever input variable matched the chosen ID; the RagFilters loop later
            // reuses it for each filter value.
            Variable variableifEmpty = null;

            Member nonDocumentReferenceField = parameters.param[1].Member.Find( x => x.Name == "NonDocumentDataReference" );
            XmlElement isReferenceTag = existingXmlData.Document.CreateElement( "reference" );

            // The first non-blank source wins, in the order DocumentId, FolderId, NonDocumentData.
            // For example, if DocumentId is blank and FolderId is "abc", the input variable with
            // Id "abc" is used and NonDocumentData is not read.
            if( documentIdField != null && !string.IsNullOrWhiteSpace( documentIdField.Value ) )
            {
                variableifEmpty = InputVariables.FirstOrDefault( a => a.Identity.Id == documentIdField.Value );
            }
            else if( folderIdField != null && !string.IsNullOrWhiteSpace( folderIdField.Value ) )
            {
                variableifEmpty = InputVariables.FirstOrDefault( a => a.Identity.Id == folderIdField.Value );
            }
            else if( nonDocumentField != null && !string.IsNullOrWhiteSpace( nonDocumentField.Value ) )
            {
                variableifEmpty = InputVariables.FirstOrDefault( a => a.Identity.Id == nonDocumentField.Value );

                // Reference text is filled only on the NonDocumentData branch and is upper-cased,
                // so "true" becomes "TRUE".
                if( !string.IsNullOrWhiteSpace( nonDocumentReferenceField.Value ) )
                {
                    isReferenceTag.InnerText = nonDocumentReferenceField.Value.ToUpperInvariant();
                }
            }

            // The reference element is appended whatever branch ran, so it is empty for document
            // and folder inputs.
            activityDataNode.AppendChild( isReferenceTag );

            // Unlike the other elements, input is left out entirely when no input variable
            // matched.
            if( variableifEmpty != null )
            {
                inputTag.InnerText = variableifEmpty.Identity.Name;
                activityDataNode.AppendChild( inputTag );
            }

            Member mimeTypeField = parameters.param[1].Member.Find( x => x.Name == "MimeType" );
            XmlElement mimeTypeTag = existingXmlData.Document.CreateElement( "mimetype" );
            // A blank value leaves the element empty. "None" in any casing becomes "Default", and
            // any other value is upper-cased, so "application/pdf" becomes "APPLICATION/PDF".
            if( !string.IsNullOrWhiteSpace( mimeTypeField.Value ) )
            {
                if( mimeTypeField.Value.ToUpperInvariant() == "None".ToUpperInvariant() )
                {
                    mimeTypeTag.InnerText = "Default";
                }
                else
                {
                    mimeTypeTag.InnerText = mimeTypeField.Value.ToUpperInvariant();
                }
            }

            activityDataNode.AppendChild( mimeTypeTag );

            // This local keeps the value from before the marker is stripped. GetIndexFields
            // receives that unstripped value, while the XML element gets the stripped text. The
            // Replace also changes the member inside the deserialized parameters object.
            string airagconfigurationid = string.Empty;
            Member airagConfigurationMember = parameters.param[1].Member.Find( x => x.Name == "AIRagConfigurationId" );
            XmlElement aiRagConfigurationTag = existingXmlData.Document.CreateElement( "airagconfigurationid" );
            if( !string.IsNullOrWhiteSpace( airagConfigurationMember.Value ) )
            {
                airagconfigurationid = airagConfigurationMember.Value;
                if( airagConfigurationMember.Value.Contains( "951337EDF6124CC48EB026BBFC02E4B8" ) )
                {
                    airagConfigurationMember.Value = airagConfigurationMember.Value.Replace( "951337EDF6124CC48EB026BBFC02E4B8", string.Empty );
                }
                aiRagConfigurationTag.InnerText = airagConfigurationMember.Value;
            }

            activityDataNode.AppendChild( aiRagConfigurationTag );

            string indexName = string.Empty;
            // The same variable is reused to hold the AzureAISearchIndex member; the configuration
            // value was already saved in airagconfigurationid.
            airagConfigurationMember = parameters.param[1].Member.Find( x => x.Name == "AzureAISearchIndex" );
            XmlElement azureAiSearchIndexTag = existingXmlData.Document.CreateElement( "azureaisearchindex" );
            if( !string.IsNullOrWhiteSpace( airagConfigurationMember.Value ) )
            {
                indexName = airagConfigurationMember.Value;
                azureAiSearchIndexTag.InnerText = airagConfigurationMember.Value;
            }

            activityDataNode.AppendChild( azureAiSearchIndexTag );

            // The index fields for this configuration and index are passed to
            // SetRAGSourceIdentifier, which turns each filter's IndexFieldId into the identifier
            // text.
            IndexFieldCollection indexFieldCollection = GetIndexFields( airagconfigurationid, indexName );

            Member ragFiltersField = parameters.param[1].Member.FirstOrDefault( y => y.Name == "RagFilters" );
            XmlElement ragFilters = existingXmlData.Document.CreateElement( "RagFilters" );
            if (ragFiltersField != null && ragFiltersField.SubMember != null)
            {
                // Each sub-member is one filter. It yields one RagFilter element holding an
                // identifier and a value.
                foreach( Member ragFilterField in ragFiltersField.SubMember )
                {
                    XmlElement ragFilter = existingXmlData.Document.CreateElement( "RagFilter" );

                    Member indexFieldId = ragFilterField.SubMember.FirstOrDefault( item => item.Name == "IndexFieldId" );
                    XmlElement indexFieldIdentifier = existingXmlData.Document.CreateElement( "identifier" );
                    indexFieldIdentifier.InnerText = SetRAGSourceIdentifier( indexFieldId.Value, indexFieldCollection );

                    Member indexFieldValueMember = ragFilterField.SubMember.FirstOrDefault( item => item.Name == "IndexFieldValue" );
                    XmlElement indexFieldValue = existingXmlData.Document.CreateElement( "value" );
                    // If IndexFieldValue exists, a value matching an input variable Id is written
                    // as that variable's name, any other value is written literally, and a blank
                    // value stays empty. If IndexFieldValue is missing, the value comes from
                    // EnrichmentSettings: the Process Name, or else the CustomService Name. If
                    // neither is present, the value stays empty.
                    if( indexFieldValueMember != null )
                    {
                        if( !String.IsNullOrWhiteSpace( indexFieldValueMember.Value ) )
                        {
                            // Overwriting variableifEmpty here is harmless because the input
                            // element was already written from it.
                            variableifEmpty = InputVariables.FirstOrDefault( a => a.Identity.Id == indexFieldValueMember.Value );
                            if( variableifEmpty != null )
                            {
                                indexFieldValue.InnerText = variableifEmpty.Identity.Name;
                            }
                            else
                            {
                                indexFieldValue.InnerText = indexFieldValueMember.Value;
                            }
                        }
                    }
                    else
                    {
                        Member enrichmentSettingsMember = ragFilterField.SubMember.FirstOrDefault( item => item.Name == "EnrichmentSettings" );
                        if( enrichmentSettingsMember != null )
                        {
                            Member processMember = enrichmentSettingsMember.SubMember.FirstOrDefault( item => item.Name == "Process" );
                            if( processMember != null )
                            {
                                Member processCodeMember = processMember.SubMember.FirstOrDefault( item => item.Name == "Name" );
                                indexFieldValue.InnerText = processCodeMember.Value;
                            }
                            else
                            {
                                Member customServiceMember = enrichmentSettingsMember.SubMember.FirstOrDefault(item => item.Name == "CustomService");
                                Member customServiceNameMember = customServiceMember.SubMember.FirstOrDefault( item => item.Name == "Name" );
                                indexFieldValue.InnerText = customServiceNameMember.Value;
                            }
                        }
                    }
                    // Both children are appended even when empty, so every RagFilter has an
                    // identifier and a value.
                    ragFilter.AppendChild( indexFieldIdentifier );
                    ragFilter.AppendChild( indexFieldValue );
                    ragFilters.AppendChild( ragFilter );
                }
            }

            // The RagFilters container is appended even when there is no RagFilters member, and
            // then it has no children.
            activityDataNode.AppendChild( ragFilters );

            XmlElement overwriteNode = null;
            XmlElement suspendOnErrorNode = null;
            // Overwrite and SuspendOnError are copied verbatim, with none of the upper-casing
            // applied to mimetype.
            Member overWriteField = parameters.param[1].Member.Find( x => x.Name == "Overwrite" );
            overwriteNode = existingXmlData.Document.CreateElement( "overwrite" );
            if( !string.IsNullOrWhiteSpace( overWriteField.Value ) )
            {
                overwriteNode.InnerText = overWriteField.Value;
            }

            activityDataNode.AppendChild( overwriteNode );

            Member suspendOnErrorField = parameters.param[1].Member.Find( x => x.Name == "SuspendOnError" );
            suspendOnErrorNode = existingXmlData.Document.CreateElement( "suspendonerror" );
            if( !string.IsNullOrWhiteSpace( suspendOnErrorField.Value ) )
            {
                suspendOnErrorNode.InnerText = suspendOnErrorField.Value;
            }

            activityDataNode.AppendChild( suspendOnErrorNode );

            // Reference Id
            Parameter referenceIdField = parameters.param.SingleOrDefault( param => param.Name == "Return Parameter" );
            // SingleOrDefault throws if more than one param is named "Return Parameter". The
            // param's Value is an output variable ID resolved through outputVariables, not
            // InputVariables, and an unmatched ID leaves referenceId empty.
            XmlElement referenceIdNode = existingXmlData.Document.CreateElement( "referenceId" );
            if( !string.IsNullOrWhiteSpace( referenceIdField.Value ) )
            {
                Variable variableofOutput = this.outputVariables.FirstOrDefault( a => a.Identity.Id == referenceIdField.Value );

                if ( variableofOutput != null )
                {
                    referenceIdNode.InnerText = variableofOutput.Identity.Name;
                }
            }

            // Appending referenceId last completes the fixed child order that the earlier appends
            // set up.
            activityDataNode.AppendChild( referenceIdNode );
        }
    }
}
