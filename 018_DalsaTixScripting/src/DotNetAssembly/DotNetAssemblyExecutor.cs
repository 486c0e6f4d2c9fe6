using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Scripting.Utilities;
using System.Security;

namespace DalsaTix.Scripting.DotNetAssembly
{
	/// <summary>
	/// This class is used to encapsulate all logic related to Executing methods of a .NET assembly
	/// </summary>
	[System.Security.SecuritySafeCritical]
	public class DotNetAssemblyExecutor
    {
        /// <summary>
        /// This is the future home of the Execute CLR Component logic
        /// </summary>
        /// <param name="methodInputs">The input parameters for the .Net automation method</param>
        /// <param name="path">The path where the automation assembly resides.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public AssemblyOutput InternalExecuteClrComponent(AssemblyMethodParameters methodInputs, String path)
        {
            AssemblyOutput assemblyOutput = null;

            //If there are no inputs, do nothing
            if (methodInputs != null)
            {
                //Needed for Emailer block, Given an Automation name it uses Reflection to find the Automation from within the deployed binaries
                //Load the assembly DLL
                try
                {
                    //if the id contains a full path then we will use that
                    String fileName = Path.GetFileName(methodInputs.ClrCompId);
                    String filePath = Path.Combine(path, fileName);

                    //This first one just handles DLL names with no paths, should use physical path.
                    if (methodInputs.ClrCompId.Contains(":")) //handles Windows physical paths
                    {
                        methodInputs.ProcessedVariables.Assembly = Assembly.LoadFrom(methodInputs.ClrCompId);
                    }
                    else
                    {
                        try
                        {
                            methodInputs.ProcessedVariables.Assembly = Assembly.Load(methodInputs.ClrCompId);
                        }
                        catch (Exception) //this handles when a DLL is specified but the path to the dll is not set (IT components handle this in preprocessing)
                        {
                            // Fallback when the id is a bare DLL name that cannot be resolved as
                            // an assembly name.
                            methodInputs.ProcessedVariables.Assembly = Assembly.LoadFrom(filePath);
                        }
                    }

                    // GetTypes throws ReflectionTypeLoadException when dependencies are missing,
                    // which the handler below turns into a detailed message.
                    methodInputs.ProcessedVariables.AssemblyTypes = methodInputs.ProcessedVariables.Assembly.GetTypes();
                }
                catch (Exception ex)
                {
                    // This always throws for a non-null exception, so execution only continues
                    // when loading succeeded.
                    ProcessAssemblyLoadException(ex, methodInputs.UseDefaultProxy);
                }

                Type type = methodInputs.ProcessedVariables.AssemblyType;
                AssemblyHelper.GetAssemblyType(methodInputs.ClrTypeId, methodInputs.ProcessedVariables.AssemblyTypes, ref type);
                if (type == null)
                {
                    throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.Automation_TypeNotFound, null, methodInputs.ClrTypeId);
                }
                else
                {
                    methodInputs.ProcessedVariables.AssemblyType = type;
                    // Needs a public parameterless constructor; the instance is created even for
                    // static methods.
                    methodInputs.ProcessedVariables.ObjCreated = Activator.CreateInstance(methodInputs.ProcessedVariables.AssemblyType);

                    // Must run before input processing, which reads the parameters from the method
                    // found here.
                    GetMethodInformation(methodInputs);
                    try
                    {
                        ProcessMethodInputs(methodInputs);
                        assemblyOutput = ExecuteMethod(methodInputs);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.LogException(ex);
                        // Reflection wraps errors raised inside the called method in
                        // TargetInvocationException, so the inner exception is rethrown to surface
                        // the method's own error.
                        if (ex.InnerException != null)
                        {
                            throw ex.InnerException;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }

            return assemblyOutput;
        }

        /// <summary>
        /// This method is used to process the IT inputs such that we can use them to call the assembly method
        /// </summary>
        /// <param name="methodParameters">The parameters to the method.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "ok")]
        [SecuritySafeCritical]
        public void ProcessMethodInputs(AssemblyMethodParameters methodParameters)
        {
            // Validate input
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);

			//This gets the params on the method.....not to be confused with methodParameters
			methodParameters.ProcessedVariables.ParametersInfo = methodParameters.ProcessedVariables.MethodInformation.GetParameters();

			//This should be the actual number of inputs for the Method we will be calling
			methodParameters.ProcessedVariables.MethodInputs = new object[methodParameters.ProcessedVariables.ParametersInfo.GetLength(0)];

			//Determine if this method has a return, || this method is a public void, if it is, we will test this later.  We only return if there is a return
			int numOfMethodParams = methodParameters.ProcessedVariables.ParametersInfo.GetLength(0);
			Type isVoid = Type.GetType("System.Void");
			// The return counts as one extra mapped column; for example two parameters plus a
			// return need three input columns.
			if (methodParameters.ProcessedVariables.MethodInformation.ReturnType != isVoid)
			{
				//If we get here then there IS a return
				methodParameters.ProcessedVariables.HasReturn = true;
				numOfMethodParams++;
			}

			//This is the total number of parameters mapped to this method call, also double check the total mapped variables.  This is the actual number of outputs (i.e. inputs that are byRef)  so we can size the outputs appropriately, we could just check byRef in the inputs, but this saves another complete walk of the inputs
			int clrCompInputsLength = 0;
			if (methodParameters.ClrCompInputs != null)
			{
				// Column count of the mapping table; row 2 holds the values, rows 0 and 1 are
				// copied into the outputs.
				clrCompInputsLength = ((Array)methodParameters.ClrCompInputs).GetLength(1);
			}

			// A mismatch in either direction stops the call before anything is invoked.
			if (numOfMethodParams != clrCompInputsLength)
			{
				//Looks like the length is off, perhaps that the value is null for output fields we can perhaps handle this later, just throw an exception for now....perhaps we should check this further down in the loop
				throw new Exception("Number of mapped variables do not match the number of method parameters");
			}

			//Now process each of the Mapped Variable into the Actual Method inputs appropriately so we can execute the method using reflection or dynamic invocation
			for (int j = 0; j < methodParameters.ProcessedVariables.ParametersInfo.GetLength(0); j++)
			{
				//Get the method param input data type
				methodParameters.ProcessedVariables.MethodInputs[j] = ((Array)methodParameters.ClrCompInputs).GetValue(2, j);

				//Process arrays accordingly, these are byref parameters on the method too
				AssemblyHelper.Handle64BitLongData(ref methodParameters.ProcessedVariables.MethodInputs[j]);
				if (methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType.IsArray)
				{
					//Process the actual inputs such that they are in the format (i.e. object, rank, dimensions) that the method will accept, currently the run time is sending inputs exactly how it will accept outputs which is not quite what is needed. Need to do the following 2 things for the array inputs.

					//Build my prefix just like how they build my return array
					String arrayInputTypeString = methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType.ToString();
					bool isSimpleArrayType = DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType));
					if (isSimpleArrayType)
					{
						arrayInputTypeString = methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType.GetElementType().ToString();
						if (methodParameters.ProcessedVariables.MethodInputs[j] != null)
						{
							//This version of the Hydrate Simple Array Types is used for the method inputs, it hydrates arrays in a somewhat odd manner.   We use this for Inputs and we use another one to hydrate Outputs
							methodParameters.ProcessedVariables.MethodInputs[j] = AssemblyHelper.PopulateSimpleArrayTypeValues(arrayInputTypeString, methodParameters.ProcessedVariables.MethodInputs[j]);
						}
					}
					else  //must be a jagged array
					{
						//only do it if the inputs are not null, also only do it if the current Rank is not greater than 1
						if (methodParameters.ProcessedVariables.MethodInputs[j] != null && ((Array)methodParameters.ProcessedVariables.MethodInputs[j]).Rank <= 1)
						{
							ArrayList collection = new ArrayList();
							// A single wrapped item is unwrapped into an array typed by its first
							// element; this throws if that first element is null or the outer
							// array is empty.
							if (((Array)methodParameters.ProcessedVariables.MethodInputs[j]).Length <= 1)
							{
								object element = ((Array)methodParameters.ProcessedVariables.MethodInputs[j]).GetValue(0);
								if (element is Array)
								{
									Type type = ((Array)element).GetValue(0).GetType();
									for (int i = 0; i < ((Array)element).Length; i++)
									{
										 collection.Add(((Array)element).GetValue(i));
									}

									methodParameters.ProcessedVariables.MethodInputs[j] = collection.ToArray(type);
								}
							}
							else
							{
								Type type = null;
								bool itemFound = false;
								// Takes only the first element of each inner array and stops at
								// the first item that is not an array; the array is typed by the
								// last inner element seen.
								foreach (Object obj in (Array)methodParameters.ProcessedVariables.MethodInputs[j])
								{
									if (obj is Array)
									{
										type = ((Array)obj).GetValue(0).GetType();
										collection.Add(((Array)obj).GetValue(0));
										itemFound = true;
									}
									else
									{
										break;
									}
								}

								if (itemFound)
								{
									methodParameters.ProcessedVariables.MethodInputs[j] = collection.ToArray(type); 
								}
								else
								{
									//see if all items in the array are null, if so set to null
									bool itemNull = false;
									// Only an array whose items are all null becomes null; an
									// empty array leaves itemNull false and stays as it is.
									foreach (Object obj in (Array)methodParameters.ProcessedVariables.MethodInputs[j])
									{
										if (obj != null)
										{
											itemNull = false;
											break;
										}
										else
										{
											itemNull = true;
										}
									}

									if (itemNull)
									{
										methodParameters.ProcessedVariables.MethodInputs[j] = null;
									}
								}	
							}
						}
					}
				}
				else if (methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType.IsEnum)
				{
					//Convert the input into the enum value expected by the parameter
					try
					{
						// Parsing the string form accepts both names and numeric text; a null
						// input throws and is left unchanged by the catch.
						string enumString = methodParameters.ProcessedVariables.MethodInputs[j].ToString();
						methodParameters.ProcessedVariables.MethodInputs[j] = Enum.Parse(methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType, enumString);
					}
					catch (Exception) 
					{
						//leave the input as it is if it cannot be converted
					}
				}

				//test parameter if it is output variable byRef parameter increment the number of outputs, determines the size of the method outputs array
				if (methodParameters.ProcessedVariables.ParametersInfo[j].ParameterType.IsByRef)
				{
					methodParameters.ProcessedVariables.NumberOfOutputs++;
				}
			}
        }

		/// <summary>
		/// This is the method that is used to process any exceptions occurred while trying to load a dotnet assembly
		/// </summary>
		/// <param name="systemException">The actual exception that was caught prior to trying to handle this type of exception.</param>
		/// <param name="useDefaultProxy">Indicates whether to throw the file not file exception with default proxy exception or not</param>
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
		[SecuritySafeCritical]
		public void ProcessAssemblyLoadException(Exception systemException, bool useDefaultProxy)
		{
			if (systemException != null)
			{
				if (systemException is ReflectionTypeLoadException)
				{
					ReflectionTypeLoadException typeLoadException = systemException as ReflectionTypeLoadException;
					StringBuilder errorMessages = new StringBuilder();
					// Collects every loader error, plus the fusion log for missing files, so the
					// user sees all unresolved dependencies in one message.
					foreach (Exception e in typeLoadException.LoaderExceptions) 
					{
						errorMessages.AppendLine(e.Message);

						FileNotFoundException notFoundException = e as FileNotFoundException;
						if (notFoundException != null)
						{
							if (!string.IsNullOrEmpty(notFoundException.FusionLog))
							{
								errorMessages.AppendLine(notFoundException.FusionLog);
							}
						}

						errorMessages.AppendLine();
					}

					string completeErrorMessage = errorMessages.ToString();
					// The default-proxy flag only chooses which error code is raised; the message
					// is the same.
					if (useDefaultProxy)
					{
						throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.Automation_DefaultDotNetUnableToLoadAutomation, typeLoadException, completeErrorMessage);
					}
					else
					{
						throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.Automation_UnableToLoadAutomation, typeLoadException, completeErrorMessage);
					}
				}
				else
				{
					if (useDefaultProxy)
					{
						throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.Automation_DefaultDotNetUnableToLoadAutomation, systemException, systemException.Message);
					}
					else
					{
						throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.Automation_UnableToLoadAutomation, systemException, systemException.Message);
					}
				}
			}
		}

		/// <summary>
		/// This is the method that gets called to invoke the DotNet automation inputs,
		/// </summary>
		/// <param name="methodParameters">The parameters to the method.</param>
		/// <returns>The method output.</returns>
		[SecuritySafeCritical]
		public AssemblyOutput ExecuteMethod(AssemblyMethodParameters methodParameters)
        {
            AssemblyOutput methodOutput = new AssemblyOutput();

            // Validate input
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);

            //Invoke the method using reflection and keep its result
			methodParameters.ProcessedVariables.MethodOutputs = methodParameters.ProcessedVariables.MethodInformation.Invoke(methodParameters.ProcessedVariables.ObjCreated, methodParameters.ProcessedVariables.MethodInputs);

			//process my outputs so that I can return them to the method for the post-execution steps
			ProcessOutputs(methodParameters);

            //set the outputs
            methodOutput.OutputVariables = methodParameters.ClrCompOutputs;

            return methodOutput;
        }

        /// <summary>
        /// This method sets on AssemblyMethodParameters object the proper MethodInfo object to be used in the method invokation
        /// </summary>
        /// <param name="methodParameters">The parameters to the method.</param>
        [SecuritySafeCritical]
        public void GetMethodInformation(AssemblyMethodParameters methodParameters)
        {
            // Validate input
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);

            MethodInfo methodInfo = null;

            //Determine the correct method info for this method
            if (methodParameters.PropertyInfo == 0)
            {
                AssemblyHelper.GetTypeMethod(methodParameters.ProcessedVariables.AssemblyType,
                    methodParameters.ClrMethodId,
                    methodParameters.DuplicateMethodNo,
                    ref methodInfo);
            }
            else
            {
                AssemblyHelper.GetPropertyInfoMethod(methodParameters.ProcessedVariables.AssemblyType,
                    methodParameters.ClrMethodId,
                    methodParameters.DuplicateMethodNo,
                    methodParameters.PropertyInfo,
                    ref methodInfo);
            }

			methodParameters.ProcessedVariables.MethodInformation = methodInfo;

            if (methodParameters.ProcessedVariables.MethodInformation == null)
            {
				throw ExceptionHandler.CreateUserException(Common.ErrorHandling.ErrorCode.Automation_CouldntFindMethodInAssembly, null, methodParameters.ClrMethodId);
            }
        }

		/// <summary>
		/// This method is used to process the outputs from the method such that we can use it to return the proper outputs
		/// </summary>
		/// <param name="methodParameters">The parameters to the method.</param>
		public void ProcessOutputs(AssemblyMethodParameters methodParameters)
		{
			if (methodParameters != null)
			{
				//Process Return first
				Object methodOutput = methodParameters.ProcessedVariables.MethodOutputs;

				AssemblyHelper.Handle64BitLongData(ref methodOutput);
				methodParameters.ProcessedVariables.MethodOutputs = methodOutput;

				//If there is a return adjust the NumberOfOutputs so we account for it
				if (methodParameters.ProcessedVariables.HasReturn)
				{
					// Counted here rather than during input processing so the return occupies the
					// last output column.
					methodParameters.ProcessedVariables.NumberOfOutputs++;
				}


				//if there are any outputs to add, set them accordingly based on types to allow us to send these as a response
				if (methodParameters.ProcessedVariables.NumberOfOutputs != 0)
				{
					//Size my Final Outputs appropriately
					SetupOutputs(methodParameters); 
				}
			}
		}

		/// <summary>
		/// This method builds the final outputs from the by reference parameters and the return value
		/// </summary>
		/// <param name="methodParameters">The parameters to the method.</param>
		[SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "ok")]
		private void SetupOutputs(AssemblyMethodParameters methodParameters)
		{
            int j = 0;

            //Need to setup a 3 row X  numberOfOutputs column outputs array between post processing of the inputs and post processing of the resulting outputs from the method execution phase.
            //First walk the inputs,  the outputs must be the exact number and types of parameters that are not in, they are reference parameters that we need to return.
            Object[,] finalOutputs = new Object[3, methodParameters.ProcessedVariables.NumberOfOutputs];
			for (int i = 0; i < methodParameters.ProcessedVariables.ParametersInfo.GetLength(0); i++)
			{
				//Determine my type, we only want to process the parameters that are not readonly
				Type parameterIn = methodParameters.ProcessedVariables.ParametersInfo[i].ParameterType;
				if (parameterIn.IsByRef)
				{
					finalOutputs[0, j] = ((Array)methodParameters.ClrCompInputs).GetValue(0, i);
					finalOutputs[1, j] = ((Array)methodParameters.ClrCompInputs).GetValue(1, i);
					finalOutputs[2, j] = methodParameters.ProcessedVariables.MethodInputs[i];
					j++;
				}
			}

			//Now walk the method outputs
			if (methodParameters.ProcessedVariables.HasReturn)
			{
				//Get the length of the clrCompInputs which is the total number of parameter inputs including any return or outputs from the inputs.
				int clrCompInputsLength = ((Array)methodParameters.ClrCompInputs).GetLength(1);
				// The return takes the last column of both tables, matching the extra column
				// counted for it on input.
				finalOutputs[0, finalOutputs.GetLength(1) - 1] = ((Array)methodParameters.ClrCompInputs).GetValue(0, clrCompInputsLength - 1);
				finalOutputs[1, finalOutputs.GetLength(1) - 1] = ((Array)methodParameters.ClrCompInputs).GetValue(1, clrCompInputsLength - 1);
				finalOutputs[2, finalOutputs.GetLength(1) - 1] = methodParameters.ProcessedVariables.MethodOutputs;

				//Perform my post-processing on the method outputs
				if (methodParameters.ProcessedVariables.MethodOutputs != null)
				{
					Type methodOutputs = methodParameters.ProcessedVariables.MethodOutputs.GetType();
					if (DataTypeHelper.IsCollectionType(methodOutputs))
					{
						//simple array returns (other than byte arrays) are returned as arrays of strings
						if (DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(methodParameters.ProcessedVariables.MethodOutputs.GetType())) && methodOutputs != typeof(byte[]))
						{
							//String Output Handling For Scripting Nodes
							DotNetGenericCollection methodOutputList = new DotNetGenericCollection(methodParameters.ProcessedVariables.MethodOutputs);
							Object[] methodOutputListString = null;

							methodOutputListString = new Object[methodOutputList.Count];
							for (int k = 0; k < methodOutputList.Count; k++)
							{
								if (methodOutputList[k] != null)
								{
									methodOutputListString[k] = methodOutputList[k].ToString();
								}
							}

							finalOutputs[2, finalOutputs.GetLength(1) - 1] = methodOutputListString;
						}
					}                    
				}
			}
            methodParameters.ClrCompOutputs = finalOutputs;
		}
	}
}
