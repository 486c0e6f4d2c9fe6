using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities
{
        /// <summary>
        /// Workflow step that calls a web service method. It is always created as automatic, and
        /// the core model stores its settings in a separate summary object.
        /// </summary>
        [DataContract(Name = "WebServiceActivity",
                      Namespace = "http://www.galtarix.com/agility/services/sdk")]
        public class WebServiceActivity : Nodes.ActivityNode, ICoreModelConvertible<CoreModel.Nodes.Node>
        {
            public WebServiceActivity()
                : base()
            {
                this.NodeType = (Int16)CoreModel.Enumerations.NodeType.WebServiceActivity;
                this.Automatic = true;
                // The core model's migrated color group, cast to int, sets the color group for
                // this step type.
                this.NodeColorGroup = (int)DalsaTix.Core.Model.Enumerations.NodeColorGroupType.migrated;
            }

            public WebServiceActivity(Processes.ProcessSummary process)
                : base(process)
            {
                
                this.NodeType = (Int16)CoreModel.Enumerations.NodeType.WebServiceActivity;
                this.Automatic = true;
                this.NodeColorGroup = (int)DalsaTix.Core.Model.Enumerations.NodeColorGroupType.migrated;
            }

            [DataMember(Name = "WebServiceId", Order = 1, IsRequired = false)]
            public String WebServiceId
            {
                get
                {
                    return this.webServiceId;
                }
                set
                {
                    this.webServiceId = value;
                    this.OnPropertyChanged("WebServiceId");
                }
            }

            [DataMember(Name = "WebServiceName", Order = 2, IsRequired = false)]
            public String WebServiceName
            {
                get
                {
                    return this.webServiceName;
                }
                set
                {
                    this.webServiceName = value;
                    this.OnPropertyChanged("WebServiceName");
                }
            }

            [DataMember(Name = "ClassName", Order = 3, IsRequired = false)]
            public String ClassName
            {
                get
                {
                    return this.className;
                }
                set
                {
                    this.className = value;
                    this.OnPropertyChanged("ClassName");
                }
            }

            [DataMember(Name = "MethodName", Order = 4, IsRequired = false)]
            public String MethodName
            {
                get
                {
                    return this.methodName;
                }
                set
                {
                    this.methodName = value;
                    this.OnPropertyChanged("MethodName");
                }
            }

            /// <summary>
            /// Tells apart methods that share a name; it is carried through to the core model
            /// unchanged.
            /// </summary>
            [DataMember(Name = "DuplicateMethodNo", Order = 5, IsRequired = false)]
            public Int16 DuplicateMethodNo
            {
                get
                {
                    return this.duplicateMethodNo;
                }
                set
                {
                    this.duplicateMethodNo = value;
                    this.OnPropertyChanged("DuplicateMethodNo");
                }
            }

            /// <summary>
            /// The XML that maps parameters. It is copied as a string and never parsed here.
            /// </summary>
            [DataMember(Name = "ParametersMappingXml", Order = 6, IsRequired = false)]
            [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
            public String ParametersMappingXml
            {
                get
                {
                    return this.parametersMappingXml;
                }
                set
                {
                    this.parametersMappingXml = value;
                    this.OnPropertyChanged("ParametersMappingXml");
                }
            }


            /// <summary>
            /// Maps the properties.
            /// </summary>
            /// <param name="nodeToMap">The node to map.</param>
            public void MapProperties(Nodes.Node nodeToMap)
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

                base.MapProperties(nodeToMap);

                WebServiceActivity webserviceactivitynode = nodeToMap as WebServiceActivity;

                if (webserviceactivitynode != null)
                {
                    this.WebServiceId = webserviceactivitynode.WebServiceId;
                    this.WebServiceName = webserviceactivitynode.WebServiceName;

                    // Overwrites the identity that base.MapProperties may already have set, so
                    // these values from the source come last and win.
                    this.Identity.Id = webserviceactivitynode.Identity.Id;
                    this.Identity.Name = webserviceactivitynode.Identity.Name;

                    this.ClassName = webserviceactivitynode.ClassName;
                    this.MethodName = webserviceactivitynode.MethodName;
                    this.ParametersMappingXml = webserviceactivitynode.ParametersMappingXml;
                    this.DuplicateMethodNo = webserviceactivitynode.DuplicateMethodNo;
                    // Automatic is copied from the source, so it can override the true value set
                    // in the constructor.
                    this.Automatic = webserviceactivitynode.Automatic;
                }
            }

            #region ICoreModelConvertible<Node> Members

            /// <summary>
            /// The node comes from the factory and is then cast. Its WebServiceActivitySummary must
            /// not be null, or the assignments below throw.
            /// </summary>
            public override CoreModel.Nodes.Node ConvertToCoreModel()
            {
                CoreModel.Nodes.Node node = CoreModel.Factories.NodeFactory.CreateNode((CoreModel.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);

                // This object is replaced on the next line and is never used.
                CoreModel.Activities.WebServiceActivity activitynode = new CoreModel.Activities.WebServiceActivity(this.Process.ConvertToCoreModel());

                activitynode = (CoreModel.Activities.WebServiceActivity)this.ConvertToCoreModel(node);

                activitynode.WebServiceActivitySummary.WebServiceId = this.WebServiceId;
                activitynode.WebServiceActivitySummary.WebServiceName = this.WebServiceName;

                activitynode.WebServiceActivitySummary.ClassName = this.ClassName;
                activitynode.WebServiceActivitySummary.MethodName = this.MethodName;
                activitynode.WebServiceActivitySummary.DuplicateMethodNo = this.DuplicateMethodNo;
                activitynode.WebServiceActivitySummary.ParamsMappingXML = ParametersMappingXml;
                
                return activitynode;
            }

            /// <summary>
            /// A non-web-service node, or one whose summary is null, throws a null reference
            /// exception after the base fields are already copied. Automatic is not read back from
            /// the core model.
            /// </summary>
            public override void ConvertFromCoreModel(CoreModel.Nodes.Node coreModelObject)
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

                CoreModel.Activities.WebServiceActivity webserviceactivitynode = coreModelObject as CoreModel.Activities.WebServiceActivity;

                base.ConvertFromCoreModel(coreModelObject);
                this.WebServiceId = webserviceactivitynode.WebServiceActivitySummary.WebServiceId;
                this.WebServiceName = webserviceactivitynode.WebServiceActivitySummary.WebServiceName;
                this.ClassName = webserviceactivitynode.WebServiceActivitySummary.ClassName;
                this.MethodName = webserviceactivitynode.WebServiceActivitySummary.MethodName;
                this.DuplicateMethodNo = webserviceactivitynode.WebServiceActivitySummary.DuplicateMethodNo;
                this.ParametersMappingXml = webserviceactivitynode.WebServiceActivitySummary.ParamsMappingXML;
            }

            #endregion

            #region private fields
            private String webServiceId;
            private String webServiceName;

            private String className;

            private String methodName;

            private Int16 duplicateMethodNo;

            private String parametersMappingXml;
            #endregion
        }
    }
