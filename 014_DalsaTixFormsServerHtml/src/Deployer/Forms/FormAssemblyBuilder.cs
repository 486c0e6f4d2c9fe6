namespace DalsaTix.FormsServer.Html.Deployer.Forms
{
	using System;
	using System.Globalization;
	using System.Text;

	using Agility.Common;
	using Agility.Common.Validation;
	using DalsaTix.Common;
	using DalsaTix.Common.Assemblies;
	using DalsaTix.Common.CodeGenerators;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.FormsServer.Html.Deployer;

	/// <summary>
	/// Provides all the functionality required for building a form assembly.
	/// </summary>
	public class FormAssemblyBuilder
	{
		#region Private Fields

		/// <summary>
		/// The identity of the form.
		/// </summary>
		private FormIdentity formIdentity;

		/// <summary>
		/// The target device for which the particular type of form has to be
		/// generated.
		/// </summary>
		private FormTargetDevice formTargetDevice;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// The constructor for this class.
		/// </summary>
		/// <param name="formIdentity">
		/// The FormIdentity for the FormAssemblyBuilder..
		/// </param>
		/// <param name="formTargetDevice">Mobile or desktop device</param>
		public FormAssemblyBuilder(FormIdentity formIdentity,
			FormTargetDevice formTargetDevice)
		{
			// The identity is required because its name, id and version later form the assembly
			// name; the target device may be any value.
			ArgumentValidator.ValidateForNotNull(
				"formIdentity", formIdentity);
			this.formIdentity = formIdentity;
			this.formTargetDevice = formTargetDevice;
		}

		#endregion Public Constructors

		#region Public Properties

		/// <summary>
		/// When set, the form name is shortened for generic document or folder forms before it goes
		/// into the assembly name.
		/// </summary>
		public bool IsGenericDocumentOrFolderForm { get; set; }

		#endregion Public Properties

		#region Public Methods

		#region GenerateFormAssembly

		/// <summary>
		/// Generates the form assembly for for form.
		/// </summary>
		/// <param name="deployedEvents">
		/// The serialized events that need to be placed in the form assembly.
		/// </param>
		public void GenerateFormAssembly(string deployedEvents)
		{
			ArgumentValidator.ValidateForNotNull(
				"deployedEvents", deployedEvents);

			// A fresh generator per call, so calling this again never carries code over from an
			// earlier build.
			this.codeGenerator = new CSharpCodeGenerator();

			// The order matters: the using statements, namespace and class must open before the
			// events are written, and close after them, or the source will not compile.
			this.InitialiseAssembly();
			this.AppendDeployedEvents(deployedEvents);
			this.CompleteAssembly();

			string suffix = string.Empty;
			if (this.formTargetDevice == FormTargetDevice.Tablet)
			{
				suffix = "_mobile";
			}
			else if (this.formTargetDevice == FormTargetDevice.HTML5)
			{
				suffix = "_tablet";
			}

			// The shortened name, id, version and device suffix together make up the output
			// assembly name.
			string formName = DeployerHelper.GetTruncatedFormNameForGeneratedFormAssembly(
				this.formIdentity.Name, this.IsGenericDocumentOrFolderForm);

			string assemblyName = AssemblyNameGenerator.GetFormAssemblyName(this.formIdentity.Id, 
				formName, this.formIdentity.Version, suffix);
			// Compilation happens only after the namespace and class are closed, so the whole
			// source is passed in one piece.
			this.CompileAssembly(assemblyName);
		}

		#endregion GenerateFormAssembly

		#endregion Public Methods

		#region Private Methods

		#region Assembly Generation

		/// <summary>
		/// Initialises the assembly
		/// </summary>
		private void InitialiseAssembly()
		{
			this.AddUsingStatements();
			this.AddStartOfNamespace();
			this.AddClass();
		}

		/// <summary>
		/// Appends the deployed events to the class.
		/// </summary>
		/// <param name="deployedEvents">The deployed events</param>
		private void AppendDeployedEvents(string deployedEvents)
		{
			this.codeGenerator.AddNewLine();
			// The events are inserted verbatim as members of EventsExecutor, so they must be valid
			// C# class members that compile against the using statements above.
			this.codeGenerator.Append(deployedEvents);
			this.codeGenerator.AddNewLine();
		}

		/// <summary>
		/// Completes the assembly.
		/// </summary>
		private void CompleteAssembly()
		{
			this.EndClass();
			this.AddEndOfNamespace();
		}

		#region AddUsingStatements

		/// <summary>
		/// Adds the using statements.
		/// </summary>
		private void AddUsingStatements()
		{

			// Event code relies on these namespaces without qualifying its types; removing one can
			// break compilation of events already deployed.
			this.codeGenerator.AddUsingStatement("System");
			this.codeGenerator.AddUsingStatement("System.Collections.Generic");
			this.codeGenerator.AddUsingStatement("System.Text");
			this.codeGenerator.AddUsingStatement("DalsaTix.Common");
			this.codeGenerator.AddUsingStatement("DalsaTix.Common.ErrorHandling");
			this.codeGenerator.AddUsingStatement("DalsaTix.Core.Das");
			this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Enumerations");
			this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Forms.Events");
			this.codeGenerator.AddUsingStatement("DalsaTix.FormsServer.Html.Deployer.Events");

			this.codeGenerator.AddNewLine();
		}

		#endregion AddUsingStatements

		#region AddNamespace

		/// <summary>
		/// Starts the namespace.
		/// </summary>
		private void AddStartOfNamespace()
		{
			// The opening and closing namespace names must match.
			this.codeGenerator.StartNamespace("Galtarix");
		}

		/// <summary>
		/// Ends the namespace.
		/// </summary>
		private void AddEndOfNamespace()
		{
			this.codeGenerator.EndNamespace("Galtarix");
		}

		#endregion AddNamespace

		#region AddClass

		/// <summary>
		/// Generates the class declaration.
		/// </summary>
		private void AddClass()
		{
			// EventsExecutor is the single class that holds all deployed events, and its name is
			// repeated in EndClass.
			string classDeclaration = "public class EventsExecutor";
			this.codeGenerator.StartClass(classDeclaration);
		}

		/// <summary>
		/// Ends the class.
		/// </summary>
		private void EndClass()
		{
			this.codeGenerator.EndClass("EventsExecutor");
		}

		#endregion AddClass

		#region CompileAssembly

		/// <summary>
		/// Compiles the generated code to an assmbly. Throws an exception if there are any
		/// compilation errors.
		/// </summary>
		/// <param name="outputAssemblyFileName">
		/// The file name of the form assembly to be generated
		/// </param>
		private void CompileAssembly(string outputAssemblyFileName)
		{
			System.Collections.Generic.List<ErrorInfo> result = null;
			// Compilation runs on the core form service through a channel, and the factory is
			// disposed as soon as the result is returned.
			using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IFormService> factory =
				CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
			{
				DalsaTix.Core.Model.Interfaces.Services.IFormService service =
					factory.CreateChannel();
				result = service.CompileAssembly(
					this.codeGenerator.Code.ToString(), outputAssemblyFileName);
			}

			// A nonempty result can still be a success when every entry is CS0016.
			if (result.Count > 0)
			{
				StringBuilder errorList = new StringBuilder();
				foreach (ErrorInfo errorInfo in result)
				{
					// CS0016 is not reported as a compilation error.
					if (errorInfo.ErrorNumber != "CS0016")
					{
						errorList.Append(Strings.GetString(StringName.Line) +
							errorInfo.ErrorNumber +
							Strings.GetString(StringName.Column) +
							errorInfo.Line.ToString(CultureInfo.InvariantCulture) +
							Strings.GetString(StringName.Colon) + errorInfo.ErrorText);
					}
				}

				// An exception is thrown only when at least one reported entry is not CS0016.
				if (errorList.Length > 0)
				{
					throw ExceptionHandler.CreateSystemException(
						ErrorCode.FormAssemblyCompilationError, null, errorList.ToString());
				}
			}
		}

		#endregion CompileAssembly

		#endregion Assembly Generation

		#region Code Generator

		/// <summary>
		/// The object for helping to write the file which contain all the events on the server.
		/// </summary>
		private CSharpCodeGenerator codeGenerator;

		#endregion Code Generator

		#endregion Private Methods
	}
}
