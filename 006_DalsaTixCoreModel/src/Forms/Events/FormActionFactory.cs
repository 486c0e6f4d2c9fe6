/*
 * Turns a FormActionType value into a new, default-constructed instance of the matching FormAction
 * subclass, so code that holds only a type value gets an object it can then fill in.
 * CreateFormAction holds no state, and each call builds a separate object. A value with no case
 * yields null rather than an exception, so every caller must check the result before using it.
 */
namespace DalsaTix.Core.Model.Forms.Events
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// FormActionFactory class.
	/// </summary>
	[DataContract]
	public static class FormActionFactory
	{
		#region Public methods

		/// <summary>
		/// Create a Form action using the factory metaphor.
		/// </summary>
		/// <param name="formActionType">Form Action Type.</param>
		/// <returns>FormAction object. Null if it doesn't match one of the cases.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cases should be required")]
		public static FormAction CreateFormAction(FormActionType formActionType)
		{
			// Every branch, default included, assigns this, so the single return below needs no
			// initializer.
			FormAction result;

			// Each enum value maps to exactly one class; adding a new FormActionType also needs a
			// case here, or it falls into the default branch.
			switch (formActionType)
			{
					case FormActionType.DotNet:
						result = new DotNetAction();
						break;
					case FormActionType.WebService:
						result = new WebServiceAction();
						break;
					case FormActionType.DBQuery:
						result = new DBQueryAction();
						break;
					case FormActionType.Redirect:
						result = new RedirectAction();
						break;
					case FormActionType.SamePage:
						result = new SamePageAction();
						break;
					case FormActionType.DisplayRule:
						result = new DisplayRuleAction();
						break;
					case FormActionType.Clear:
						result = new ClearAction();
						break;
					case FormActionType.BusinessRule:
						result = new BusinessRuleAction();
						break;
					case FormActionType.CreateEntityInstance:
						result = new CreateEntityInstanceAction();
						break;
					case FormActionType.SetEntityAttributes:
						result = new SetEntityAttributesAction();
						break;
					case FormActionType.FindEntity:
						result = new FindEntityAction();
						break;
					case FormActionType.GetEntityAttributes:
						result = new GetEntityAttributesAction();
						break;
					case FormActionType.ClearSelection:
						result = new ClearSelectionAction();
						break;
					case FormActionType.FileUpload:
						result = new FileUploadAction();
						break;
					case FormActionType.SetFocus:
						result = new SetFocusAction();
						break;
					case FormActionType.CalculationRule:
						result = new CalculationRuleAction();
						break;
					// The class name is singular (ResetFormVariableAction) while the enum value is
					// plural, so a search by the enum name alone will not find it.
					case FormActionType.ResetFormVariables:
						result = new ResetFormVariableAction();
						break;
					case FormActionType.Close:
						result = new CloseAction();
						break;
					case FormActionType.AddTableRow:
						result = new AddTableRowAction();
						break;
					case FormActionType.UpdateTableRow:
						result = new UpdateTableRowAction();
						break;
					case FormActionType.RESTfulService:
						result = new RestfulServiceAction();
						break;
					case FormActionType.BeginCondition:
						result = new BeginConditionAction();
						break;
					case FormActionType.EndCondition:
						result = new EndConditionAction();
						break;
					case FormActionType.ChangeStackOrder:
						result = new ChangeStackOrderAction();
						break;
					// Here the enum value and the class share the same name, ShowNavigationAction,
					// without the extra Action suffix used elsewhere.
					case FormActionType.ShowNavigationAction:
						result = new ShowNavigationAction();
						break;
					case FormActionType.RefreshPageRendition:
						result = new RefreshPageRenditionAction();
						break;
					case FormActionType.WebCapture:
						result = new WebCaptureAction();
						break;
					case FormActionType.CompositeAction:
						result = new CompositeAction();
						break;
					case FormActionType.UpdateControlAction:
						result = new UpdateControlAction();
						break;
					case FormActionType.UpdateControlProperties:
						result = new UpdateControlPropertiesAction();
						break;
					// ShowMessage builds a MessageBoxAction; this is one of the cases whose class
					// name does not follow its enum name.
					case FormActionType.ShowMessage:
						result = new MessageBoxAction();
						break;
					case FormActionType.FormVariant:
						result = new FormVariantAction();
						break;
					case FormActionType.GenerativeAI:
						result = new GenerativeAIAction();
						break;
					// Any value not listed above, including an out-of-range cast integer, ends
					// here and produces null.
					default:
						result = null;
						break;
			}

			// A null result here means the type had no case; callers must handle it rather than
			// expect an exception.
			return result;
		}
		#endregion
	}
}
