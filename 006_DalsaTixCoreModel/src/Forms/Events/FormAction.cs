/*
 * Serves as the serializable base for form actions and lets a designer find, and later unlink, the
 * form controls and session variables an action refers to. The attribute lists register the
 * concrete action subtypes with both the XmlSerializer and the DataContract serializer, so a
 * FormAction-typed member can round-trip as any of them. The name scan and the clearing routine
 * both switch on Identity.ActionType. Method-driven actions are read from Method.Parameters and
 * their nested member trees, and control-driven actions from the Controls list.
 * IsControlUsedInAction reuses the name scan, while the clearing path relies on IsControlUsed,
 * which matches a control either exactly or as the first dotted segment of a mapping.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Forms.Events
{
	// Each subtype is listed twice, in XmlInclude and in KnownType, because the two serializers
	// read separate lists. A subtype missing from either list fails to serialize through a
	// FormAction reference with that serializer.
	[XmlInclude(typeof(DotNetAction))]
	[XmlInclude(typeof(DisplayRuleAction))]
	[XmlInclude(typeof(SamePageAction))]
	[XmlInclude(typeof(RedirectAction))]
	[XmlInclude(typeof(DBQueryAction))]
	[XmlInclude(typeof(WebServiceAction))]
	[XmlInclude(typeof(RestfulServiceAction))]
	[XmlInclude(typeof(ClearAction))]
	[XmlInclude(typeof(AddTableRowAction))]
	[XmlInclude(typeof(UpdateTableRowAction))]
	[XmlInclude(typeof(BusinessRuleAction))]
	[XmlInclude(typeof(CustomServiceAction))]
	[XmlInclude(typeof(EndConditionAction))]
	[XmlInclude(typeof(CloseAction))]
	[XmlInclude(typeof(ClearSelectionAction))]
	[XmlInclude(typeof(ResetFormVariableAction))]
	[XmlInclude(typeof(SetFocusAction))]
	[XmlInclude(typeof(FileUploadAction))]
	[XmlInclude(typeof(CalculationRuleAction))]
	[XmlInclude(typeof(CreateEntityInstanceAction))]
	[XmlInclude(typeof(SetEntityAttributesAction))]
	[XmlInclude(typeof(GetEntityAttributesAction))]
	[XmlInclude(typeof(FindEntityAction))]
	[XmlInclude(typeof(BeginConditionAction))]
	[XmlInclude(typeof(SetLanguageFromJobAction))]
	[XmlInclude(typeof(FuzzySearchAction))]
	[XmlInclude(typeof(AlternativeExtractionSearchAction))]
	[XmlInclude(typeof(JavaScriptAction))]
	[XmlInclude(typeof(SearchDaxEntityAction))]
	[XmlInclude(typeof(KapowAction))]
	[XmlInclude(typeof(ChangeStackOrderAction))]
	[XmlInclude(typeof(ShowActionMenuAction))]
	[XmlInclude(typeof(HideActionMenuAction))]
	[XmlInclude(typeof(ShowNavigationAction))]
	[XmlInclude(typeof(DeleteTableRowAction))]
	[XmlInclude(typeof(RefreshPageRenditionAction))]
	[XmlInclude(typeof(MFPScanAction))]
	[XmlInclude(typeof(MFPScanSettingsAction))]
	[XmlInclude(typeof(MFPPrintAction))]
	[XmlInclude(typeof(SetDeviceAction))]
	[XmlInclude(typeof(WebCaptureAction))]
	[XmlInclude(typeof(RefreshCaptureFormAction))]
	[XmlInclude(typeof(CompositeAction))]
	[XmlInclude(typeof(UpdateControlAction))]
	[XmlInclude(typeof(UpdateControlPropertiesAction))]
	[XmlInclude(typeof(MessageBoxAction))]
	[XmlInclude(typeof(ElseConditionAction))]
	[XmlInclude(typeof(ApplyValidationAction))]
	[XmlInclude(typeof(FormVariantAction))]
	[XmlInclude(typeof(CaptureClientAction))]
	[XmlInclude(typeof(GenerativeAIAction))]	
	[KnownType(typeof(DotNetAction))]
	[KnownType(typeof(DisplayRuleAction))]
	[KnownType(typeof(SamePageAction))]
	[KnownType(typeof(RedirectAction))]
	[KnownType(typeof(DBQueryAction))]
	[KnownType(typeof(WebServiceAction))]
	[KnownType(typeof(RestfulServiceAction))]
	[KnownType(typeof(ClearAction))]
	[KnownType(typeof(AddTableRowAction))]
	[KnownType(typeof(UpdateTableRowAction))]
	[KnownType(typeof(BusinessRuleAction))]
	[KnownType(typeof(CustomServiceAction))]
	[KnownType(typeof(EndConditionAction))]
	[KnownType(typeof(CloseAction))]
	[KnownType(typeof(ClearSelectionAction))]
	[KnownType(typeof(ResetFormVariableAction))]
	[KnownType(typeof(SetFocusAction))]
	[KnownType(typeof(FileUploadAction))]
	[KnownType(typeof(CalculationRuleAction))]
	[KnownType(typeof(CreateEntityInstanceAction))]
	[KnownType(typeof(SetEntityAttributesAction))]
	[KnownType(typeof(GetEntityAttributesAction))]
	[KnownType(typeof(FindEntityAction))]
	[KnownType(typeof(BeginConditionAction))]
	[KnownType(typeof(SetLanguageFromJobAction))]
	[KnownType(typeof(FuzzySearchAction))]
	[KnownType(typeof(AlternativeExtractionSearchAction))]
	[KnownType(typeof(JavaScriptAction))]
	[KnownType(typeof(SearchDaxEntityAction))]
	[KnownType(typeof(KapowAction))]
	[KnownType(typeof(ChangeStackOrderAction))]
	[KnownType(typeof(ShowActionMenuAction))]
	[KnownType(typeof(HideActionMenuAction))]
	[KnownType(typeof(ShowNavigationAction))]
	[KnownType(typeof(DeleteTableRowAction))]
	[KnownType(typeof(RefreshPageRenditionAction))]
	[KnownType(typeof(SetDeviceAction))]
	[KnownType(typeof(MFPScanAction))]
	[KnownType(typeof(MFPScanSettingsAction))]
	[KnownType(typeof(MFPPrintAction))]
	[KnownType(typeof(WebCaptureAction))]
	[KnownType(typeof(RefreshCaptureFormAction))]
	[KnownType(typeof(CompositeAction))]
	[KnownType(typeof(UpdateControlAction))]
	[KnownType(typeof(UpdateControlPropertiesAction))]
	[KnownType(typeof(MessageBoxAction))]
	[KnownType(typeof(ElseConditionAction))]
	[KnownType(typeof(ApplyValidationAction))]
	[KnownType(typeof(FormVariantAction))]
	[KnownType(typeof(CaptureClientAction))]
	[KnownType(typeof(GenerativeAIAction))]
	[DataContract]
	public class FormAction
	{
		#region Constructors
		/// <summary>
		/// Applies the same defaults as OnDeserializing, so a new instance starts with empty
		/// Method, Languages, Identity and FiringCondition objects instead of nulls. Controls,
		/// Description and EntityDefinitionId stay null.
		/// </summary>
		public FormAction()
		{
			Initialize();
		}
		#endregion
		#region Properties
		/// <summary>
		/// Its ActionType decides both type switches below, which pick the lists each method reads
		/// or clears.
		/// </summary>
		[DataMember]
		public FormActionIdentity Identity { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public Method Method { get; set; }
		[DataMember]
		public EventLanguageCollection Languages { get; set; }
		/// <summary>
		/// Initialize does not create this list, so it is null until assigned, and the methods
		/// below check it for null before use.
		/// </summary>
		[DataMember]
		public ControlIdentityCollection Controls { get; set; }
		[DataMember]
		public ConditionCollection FiringCondition { get; set; }
		[DataMember]
		public string EntityDefinitionId { get; set; }
		
		[DataMember]
		public bool SingleActionBatch { get; set; }
		[DataMember]
		public bool IsReadOnly { get; set; }
		[DataMember]
		public bool IsCapture { get; set; }
		[DataMember]
		public bool ReturnOutputsWithoutProcessing { get; set; }
		[DataMember]
		public bool ExcludeFromVariablesDeployedForm { get; set; }
		#endregion
		#region Methods

		/// <summary>
		/// Returns Boolean value to decide whether the action is fired at middleware or client side to generate the result model.
		/// </summary>
		/// <returns></returns>
		public virtual bool IsServerSideEvent()
		{
			//Default value is false, childs should return correct value
			return false;
		}

		/// <summary>
		/// Fills the two ref collections with the control names and session variable names this
		/// action uses. Names are appended as they are found, so a name used by several parameters
		/// appears more than once. Action types outside both case lists yield two empty
		/// collections.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Validated")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Ref required")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Ref required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InAction", Justification = "this is intended")]
        public virtual void GetSessionAndControlNamesUsedInAction(FormControlCollection formControls, ref StringCollection controlNames, SessionVariableCollection allSessionVariables, ref StringCollection sessionVariables)
		{
			// Replaces whatever the caller passed in, so earlier contents are dropped and the
			// caller gets fresh collections even for action types that add nothing.
			controlNames = new StringCollection();
			sessionVariables = new StringCollection();
			// The choice depends only on Identity.ActionType, not on the runtime subtype, although
			// a subtype can override the whole method.
			switch (Identity.ActionType)
			{
				case FormActionType.DotNet:
				case FormActionType.SamePage:
				case FormActionType.DBQuery:
				case FormActionType.WebService:
				case FormActionType.BusinessRule:
				case FormActionType.AddTableRow:
				case FormActionType.UpdateTableRow:
				case FormActionType.CreateEntityInstance:
				case FormActionType.SetEntityAttributes:
				case FormActionType.GetEntityAttributes:
				case FormActionType.FindEntity:
                case FormActionType.RESTfulService:
				case FormActionType.UpdateControlProperties:
				case FormActionType.RefreshPageRendition:
				case FormActionType.GenerativeAI:
				{
					//If this has already been deserialized from an XML file and deserialization
					//has executed the OnDerserializing function on this class instance, the
					//_method member variable will be set to empty, so until XmlEngine supports
					//the OnDeserializing attribute, just ignore this.
					if (Method != null)
					{
						// A parameter can refer to a name in three independent ways: through Field
						// with Source, through Subfield with SubfieldSource, and through its
						// Member tree. Each of the three is checked.
						if (Method.Parameters != null && Method.Parameters.Count > 0)
						{
							foreach (Parameter p in Method.Parameters)
							{
								// Source is parsed case-insensitively, so "form" and "Form" both
								// count. A Source that is not a ParameterSource name makes
								// Enum.Parse throw ArgumentException out of this method. Form
								// fields go through FormConstants.GetNameForControl, while session
								// fields are added exactly as written.
								if (controlNames != null && !string.IsNullOrEmpty(p.Field)
									&& !string.IsNullOrEmpty(p.Source)  
									&& (ParameterSource)Enum.Parse(typeof(ParameterSource), p.Source, true) == ParameterSource.Form)
								{
									controlNames.Add(FormConstants.GetNameForControl(p.Field));
								}
								else if (sessionVariables != null && !string.IsNullOrEmpty(p.Field)
									&& !string.IsNullOrEmpty(p.Source))
                                {
									// Session and CustomSession land in the same list, and any
									// other source is ignored.
									if ((ParameterSource)Enum.Parse(typeof(ParameterSource), p.Source, true) == ParameterSource.Session ||
										(ParameterSource)Enum.Parse(typeof(ParameterSource), p.Source, true) == ParameterSource.CustomSession)
                                    {
										sessionVariables.Add(p.Field);
                                    }

								}

								// Example: Field "Order" with Source "Session" and Subfield
								// "Customer" with SubfieldSource "Form" adds "Order" to
								// sessionVariables and the GetNameForControl result for "Customer"
								// to controlNames.
								if (controlNames != null && !string.IsNullOrEmpty(p.Subfield)
									 && !string.IsNullOrEmpty(p.SubfieldSource)
									 && (ParameterSource)Enum.Parse(typeof(ParameterSource), p.SubfieldSource, true) == ParameterSource.Form)
								{
									controlNames.Add(FormConstants.GetNameForControl(p.Subfield));
								}
								else if (sessionVariables != null && !string.IsNullOrEmpty(p.Subfield)
									&& !string.IsNullOrEmpty(p.SubfieldSource))
								{
									if ((ParameterSource)Enum.Parse(typeof(ParameterSource), p.SubfieldSource, true) == ParameterSource.Session ||
										(ParameterSource)Enum.Parse(typeof(ParameterSource), p.SubfieldSource, true) == ParameterSource.CustomSession)
									{
										sessionVariables.Add(p.Subfield);
									}
								}

								// The member helpers below recurse into nested members and return
								// only leaf names, which are appended after the flat fields.
								if (controlNames != null && p.Member != null && p.Member.Count > 0)
								{
                                    controlNames.AddRange(GetControlNamesUsedInParameterMembers(p.Member));
								}
								if (sessionVariables != null && p.Member != null && p.Member.Count > 0)
								{
                                    sessionVariables.AddRange(GetSessionVariablesUsedInParameterMembers(p.Member));
								}
							}
						}
					}
					break;
				}
				case FormActionType.ClearSelection:
				case FormActionType.Clear:
				case FormActionType.SetFocus:
				case FormActionType.FileUpload:
				case FormActionType.UpdateControlAction:
				case FormActionType.ResetFormVariables:
				case FormActionType.ChangeStackOrder:
				{
					// Control-driven actions store their targets as ControlIdentity entries whose
					// ControlType plays the role of Source. No string is parsed here, so an
					// unusual source cannot throw.
					if (Controls != null)
					{
						foreach (ControlIdentity identity in Controls)
						{
							if (controlNames != null && identity.ControlType == ParameterSource.Form)
							{
								controlNames.Add(FormConstants.GetNameForControl(identity.ControlName));
							}
							else if (sessionVariables != null)
							{
								if (identity.ControlType == ParameterSource.CustomSession
									|| identity.ControlType == ParameterSource.Session)
								{
									sessionVariables.Add(identity.ControlName);
								}
							}
						}
					}
					break;
				}
				// Any other action type reports nothing and leaves both collections empty.
				default:
					break;
			}
		}

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InAction", Justification = "its intended here")]
        public virtual Boolean IsControlUsedInAction(String controlName)
		{
			StringCollection controlNames = new StringCollection(); 
			StringCollection sessionVariables = new StringCollection();
			// Only the control list is consulted afterwards, so a session variable with the same
			// name does not count as usage.
			GetSessionAndControlNamesUsedInAction(new FormControlCollection(), ref controlNames, new SessionVariableCollection(), ref sessionVariables);

			// The match is exact but case-insensitive against the names produced by
			// GetNameForControl, so "Name1" matches "NAME1". Unlike IsControlUsed, there is no
			// first-segment matching here.
			if (controlNames
				.FirstOrDefault(x => x.Equals(controlName, StringComparison.OrdinalIgnoreCase)) != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Unlinks a control from this action and returns whether anything changed. Method-driven
		/// types blank matching parameter fields in place, control-driven types remove matching
		/// ControlIdentity entries, and the remaining types return false without modifying the
		/// action.
		/// </summary>
		public virtual Boolean ClearControlMappingsInNormalFormAction(String controlName, string controlId, Boolean isDelete)
		{
			switch (Identity.ActionType)
			{
				case FormActionType.DotNet:
				case FormActionType.SamePage:
				case FormActionType.DBQuery:
				case FormActionType.WebService:
				case FormActionType.BusinessRule:
				case FormActionType.AddTableRow:
				case FormActionType.UpdateTableRow:
				case FormActionType.CreateEntityInstance:
				case FormActionType.SetEntityAttributes:
				case FormActionType.GetEntityAttributes:
				case FormActionType.FindEntity:
				case FormActionType.SetLanguageFromJob:
				case FormActionType.RESTfulService:
				case FormActionType.UpdateControlProperties:
				case FormActionType.GenerativeAI:
					{
						return ClearControlMappingsInMethodParameters(controlName);
					}
				case FormActionType.ClearSelection:
				case FormActionType.Clear:
				case FormActionType.SetFocus:
				case FormActionType.FileUpload:
				case FormActionType.UpdateControlAction:
				case FormActionType.ResetFormVariables:
				case FormActionType.WebCapture:
					{
						return ClearControlMappingsInControls(controlName);
					}
				// Kapow actions are left untouched and report false, like the types below.
				case FormActionType.Kapow:
					{
						return false;
					}
				//All these actions do not take any input or output values from the form controls, so just return false
				case FormActionType.Close:
				case FormActionType.CreateDaxEntityInstance:
				case FormActionType.DeleteDaxEntityAttributes:
				case FormActionType.EndCondition:
				case FormActionType.GetDaxEntityAttributes:
				case FormActionType.JavaScript:
				case FormActionType.Redirect:
				case FormActionType.SearchDaxEntity:
				case FormActionType.SetDaxEntityAttributes:
				case FormActionType.ShowActionMenuAction:
				case FormActionType.HideActionMenuAction:
				case FormActionType.ShowNavigationAction:
					{
						return false;
					}
				default:
					{
						break;
					}
			}

			return false;
		}

		/// <summary>
		/// The base implementation is empty, so an action type that does not override it adds
		/// nothing to errorsList.
		/// </summary>
		public virtual void Validate(string sessionId, ArrayList errorsList)
		{
		}
		#endregion
		#region Protected methods

		/// <summary>
		/// Matches a mapped item against a control name, either exactly or by its first
		/// dot-separated segment, using ordinal, case-sensitive comparison. For control "Grid",
		/// "Grid" and "Grid.Col1" match, while "GridX.Col1" and "grid" do not. A null mapped name
		/// matches only when controlName is also null, through the first equality test.
		/// </summary>
		protected Boolean IsControlUsed(String mappedItemName, string controlName)
		{

			Boolean b_isControlUsed = false;

			if (controlName == mappedItemName)
			{
				b_isControlUsed = true;
			}
			else
			{
				// Split returns at least one element, so index zero exists even when the name has
				// no dot; "Grid" splits to just "Grid".
				b_isControlUsed = (mappedItemName == null) ? false : (mappedItemName.Split(new char[] { '.' })[0] == controlName);
			}

			return b_isControlUsed;
		}


		#endregion

		#region Private methods
		/// <summary>
		/// This method is responsible to make all the identities which has mapped to control null.
		/// </summary>
		/// <param name="controlName"></param>
		/// <returns></returns>
		private bool ClearControlMappingsInControls(string controlName)
		{
			// Removes every ControlIdentity whose ControlName matches under IsControlUsed,
			// whatever its ControlType, so a session entry with a matching name is removed too.
			// Returns true when RemoveAll reports at least one removal, and false when Controls is
			// null.
			bool b_isCleared = false;
			var controls = Controls;
			if (controls != null)
			{
				b_isCleared = controls.RemoveAll(x => IsControlUsed(x.ControlName, controlName)) > 0;
			}

			return b_isCleared;
		}

		/// <summary>
		/// This method is responsible to make all the identities(DotNet) which has mapped to control null.
		/// </summary>
		/// <param name="controlName"></param>
		/// <returns></returns>
		private bool ClearControlMappingsInMethodParameters(string controlName)
		{
			// Parameters stay in the list, and only their Field or Subfield text is set to empty.
			// This happens only when the matching source equals "Form" by case-insensitive name,
			// so session mappings with the same name survive. Source is compared as text rather
			// than parsed, so an unrecognised source string is skipped instead of throwing.
			Boolean b_isCleared = false;
			if (Method != null && Method.Parameters != null && Method.Parameters.Count > 0)
			{
				for (int index = 0; index < Method.Parameters.Count; index++)
				{
					Parameter parameter = Method.Parameters[index];
					//Clear the controls used for parameter
					if (IsControlUsed(parameter.Field, controlName))
					{
						if (string.Compare(parameter.Source, nameof(ParameterSource.Form), StringComparison.OrdinalIgnoreCase) == 0)
						{
							parameter.Field = String.Empty;
							b_isCleared = true;
						}
					}

					//Clear the controls used for subfield
					if (IsControlUsed(parameter.Subfield, controlName))
					{
						if (string.Compare(parameter.SubfieldSource, nameof(ParameterSource.Form), StringComparison.OrdinalIgnoreCase) == 0)
						{
							parameter.Subfield = String.Empty;
							b_isCleared = true;
						}
					}
					// For AddTableRow and UpdateTableRow only the flat Field and Subfield are
					// cleared, and their member trees are left unchanged.
					if (Identity.ActionType != FormActionType.AddTableRow && Identity.ActionType != FormActionType.UpdateTableRow)
					{
						if (parameter.Member != null && parameter.Member.Count > 0)
						{
							ClearActionAssociations(parameter.Member, controlName, ref b_isCleared);
						}
					}
				}
			}

			return b_isCleared;
		}

		//This function is to make a user defined collection/ custom object member to be empty, specifically for DotNet actions.
		private void ClearActionAssociations(MemberCollection members, string controlName, ref bool cleared)
		{
			// Walks the member tree depth-first. A member with a non-empty SubMember is treated as
			// a container, and only its children are examined. A leaf has its Field emptied when
			// it maps to the control with a Form source. The cleared flag is only ever set to
			// true, so it accumulates across the caller's parameters and the nested calls.
			if (members != null && members.Count > 0)
			{
				for (int index = 0; index < members.Count; index++)
				{
					Member member = members[index];
					if (member != null && member.SubMember != null && member.SubMember.Count > 0)
					{
						ClearActionAssociations(member.SubMember, controlName, ref cleared);
					}
					else //Clear the controls used for subfield
					if (IsControlUsed(member.Field, controlName))
					{
						if (string.Compare(member.Source, nameof(ParameterSource.Form), StringComparison.OrdinalIgnoreCase) == 0)
						{
							members[index].Field = String.Empty;
							cleared = true;
						}
					}
				}
			}
		}

		//Functions using in this class
		private void Initialize()
		{
			//Initilaize the Method if it is null
			Method = new Method();
			// Runs from both the constructor and OnDeserializing, so every property reset here
			// becomes the default for new and deserialized instances alike. Anything not reset
			// here, such as Controls, stays null.
			Languages = new EventLanguageCollection();
			Identity = new FormActionIdentity();
			FiringCondition = new ConditionCollection();
			SingleActionBatch = false;
			IsReadOnly = false;
			IsCapture = false;
			ReturnOutputsWithoutProcessing = false;
			ExcludeFromVariablesDeployedForm = false;
		}

		/// <summary>
		/// DataContract deserialization does not run the constructor, so this callback applies the
		/// same defaults before member values are read. Members absent from the payload keep these
		/// defaults instead of being null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

        /// <summary>
        /// Gets all the control names that are defined in a method for a form action
        /// </summary>
        /// <param name="members"></param>
        /// <returns></returns>
		private StringCollection GetControlNamesUsedInParameterMembers(MemberCollection members)
		{
			StringCollection controlNames = new StringCollection();

			// Collects leaf members whose Source parses to Form and whose Field is not blank, maps
			// each through GetNameForControl, and recurses into non-empty SubMember lists. A leaf
			// counts only when its SubMember collection exists but is empty, so a member whose
			// SubMember is null is skipped.
			if (members != null && members.Count > 0)
			{
                foreach (var member in members)
                {
					if (member != null && member.SubMember != null && member.SubMember.Count > 0)
					{
						controlNames.AddRange(GetControlNamesUsedInParameterMembers(member.SubMember));
					}
					else if (member.SubMember != null && !String.IsNullOrWhiteSpace(member.Source)
						&& (ParameterSource)Enum.Parse(typeof(ParameterSource), member.Source, true) == ParameterSource.Form
						&& !string.IsNullOrWhiteSpace(member.Field))
					{
						controlNames.Add(FormConstants.GetNameForControl(member.Field));
					}
				}
			}

			return controlNames;
		}

        /// <summary>
        /// Gets all the session names that are defined in a method for a form action
        /// </summary>
        /// <param name="members"></param>
        /// <returns></returns>
        private StringCollection GetSessionVariablesUsedInParameterMembers(MemberCollection members)
		{
			StringCollection controlNames = new StringCollection();

			// Mirrors the control collector but keeps leaves whose Source parses to Session or
			// CustomSession and adds their Field without mapping. The same rule applies that a
			// leaf must have a non-null, empty SubMember, and an unrecognised Source makes
			// Enum.Parse throw.
			if (members != null && members.Count > 0)
			{
                foreach (var member in members)
                {
					if (member != null && member.SubMember != null && member.SubMember.Count > 0)
					{
						controlNames.AddRange(GetSessionVariablesUsedInParameterMembers(member.SubMember));
					}
					else if (member.SubMember != null && !string.IsNullOrWhiteSpace(member.Source))
					{
						if ((ParameterSource)Enum.Parse(typeof(ParameterSource), member.Source, true) == ParameterSource.Session ||
						(ParameterSource)Enum.Parse(typeof(ParameterSource), member.Source, true) == ParameterSource.CustomSession)
						{
						    if (!String.IsNullOrWhiteSpace(member.Field))
						    {
						        controlNames.Add(member.Field);
						    }
						}
					}
				}
			}

			return controlNames;
		}
        #endregion
    }
}
