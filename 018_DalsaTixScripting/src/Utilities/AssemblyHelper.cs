/*
 * Reflection helpers used by scripting code to find types, methods and property accessors by name,
 * to reshape argument values before or after a call, and to run a method of a compiled script
 * assembly. Lookups take a 1-based occurrence number so a caller can pick one among several
 * same-named public instance members. They try a direct reflection lookup first and scan the
 * member list only when that lookup is ambiguous. The conversion helpers turn loosely typed arrays
 * into typed primitive arrays, clamp Int64 values to the Int32 range and transpose rectangular
 * arrays into jagged ones. The class is static and has no fields, so its methods share no state
 * and need no call order.
 */
namespace DalsaTix.Scripting.Utilities
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Reflection;
	using System.Security;

	using Agility.Common.Validation;
	using DalsaTix.Common.Assemblies;
	using DalsaTix.Common.ErrorHandling;
	using static DalsaTix.Scripting.DotNetAssembly.SecuredEnums;
	using DalsaTix.Scripting.ExpressionNode;

	/// <summary>
	/// Contains Assembly Reflection helper functions
	/// </summary>
	[SecuritySafeCritical]
	public static class AssemblyHelper
	{
		/// <summary>
		/// Populates the simple array type values.
		/// </summary>
		/// <param name="variableType">Type of the variable.</param>
		/// <param name="methodInputs">The method inputs.</param>
		/// <returns>populated simple array method inputs.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
		public static object PopulateSimpleArrayTypeValues(string variableType, object methodInputs)
		{
			// Converts an untyped array into a typed array of the primitive named by variableType,
			// element by element through each element's string form. Any failure in any element is
			// swallowed and the whole result becomes null, so the conversion is all-or-nothing;
			// failures include a non-array input, a null element outside the string case, or a
			// value that does not parse or overflows. A variableType not listed here returns
			// methodInputs unchanged. Example: {"1","2"} with "System.Int32" gives int[] {1, 2},
			// while {"1","x"} gives null.
			try
			{
				// A null input passes this cast but fails on Length in any listed case, which is
				// caught and returns null; a two-dimensional array fails in GetValue(int) the same
				// way.
				Array methodInputsArray = (Array)methodInputs;
				switch (variableType)
				{
					case "System.String":
						string[] milstrParametersArray = null;
						milstrParametersArray = new String[methodInputsArray.Length];
						// Records whether at least one element was non-null; null elements stay
						// null in the result, and an empty array or one holding only nulls yields
						// null rather than an empty string array.
						bool lboolSimpleArrayIsNotEmpty = false;
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							if (methodInputsArray.GetValue(lintloopCount) != null)
							{
								milstrParametersArray[lintloopCount] = methodInputsArray.GetValue(lintloopCount).ToString();
								lboolSimpleArrayIsNotEmpty = true;
							}
						}

						if (lboolSimpleArrayIsNotEmpty)
						{
							methodInputs = milstrParametersArray;
						}
						else
						{
							methodInputs = null;
						}

						break;
					case "System.Int16":
						short[] lint16ParametersArray = null;
						lint16ParametersArray = new short[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							// Elements are formatted with ToString, so a null element throws here
							// and makes the whole result null; "40000" overflows Int16 and does
							// the same.
							lint16ParametersArray[lintloopCount] = Convert.ToInt16(methodInputsArray.GetValue(lintloopCount).ToString(), CultureInfo.InvariantCulture);
						}

						methodInputs = lint16ParametersArray;
						break;
					case "System.Int32":
						int[] lint32ParametersArray = null;
						lint32ParametersArray = new Int32[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							lint32ParametersArray[lintloopCount] = Convert.ToInt32(methodInputsArray.GetValue(lintloopCount).ToString(), CultureInfo.InvariantCulture);
						}

						methodInputs = lint32ParametersArray;
						break;
					case "System.Int64":
						long[] lint64ParametersArray = null;
						lint64ParametersArray = new Int64[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							lint64ParametersArray[lintloopCount] = Convert.ToInt64(methodInputsArray.GetValue(lintloopCount).ToString(), CultureInfo.InvariantCulture);
						}

						methodInputs = lint64ParametersArray;
						break;
					case "System.Single":
						float[] lsingleParametersArray = null;
						lsingleParametersArray = new float[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							// The Single, Decimal, DateTime and Double cases format each element
							// with the invariant culture before parsing it with the same culture,
							// so a boxed 1.5 round-trips as "1.5" whatever the current culture is;
							// a null element becomes an empty string, which fails to parse and
							// yields null.
							lsingleParametersArray[lintloopCount] = Convert.ToSingle(Convert.ToString(methodInputsArray.GetValue(lintloopCount), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						}

						methodInputs = lsingleParametersArray;
						break;
					case "System.Decimal":
						decimal[] ldecimalParametersArray = null;
						ldecimalParametersArray = new decimal[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							ldecimalParametersArray[lintloopCount] = Convert.ToDecimal(Convert.ToString(methodInputsArray.GetValue(lintloopCount), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						}

						methodInputs = ldecimalParametersArray;
						break;
					case "System.DateTime":
						DateTime[] ldatetimeParametersArray = null;
						ldatetimeParametersArray = new DateTime[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							ldatetimeParametersArray[lintloopCount] = Convert.ToDateTime(Convert.ToString(methodInputsArray.GetValue(lintloopCount), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						}

						methodInputs = ldatetimeParametersArray;
						break;
					case "System.Double":
						double[] ldoubleParametersArray = null;
						ldoubleParametersArray = new double[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							ldoubleParametersArray[lintloopCount] = Convert.ToDouble(Convert.ToString(methodInputsArray.GetValue(lintloopCount), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
						}

						methodInputs = ldoubleParametersArray;
						break;
					case "System.Byte":
						byte[] lbyteParametersArray = null;
						lbyteParametersArray = new byte[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							// Values outside 0 to 255, such as "300", overflow and make the whole
							// result null.
							lbyteParametersArray[lintloopCount] = Convert.ToByte(methodInputsArray.GetValue(lintloopCount).ToString(), CultureInfo.InvariantCulture);
						}

						methodInputs = lbyteParametersArray;
						break;
					case "System.Boolean":
						bool[] lboolParametersArray = null;
						lboolParametersArray = new bool[methodInputsArray.Length];
						for (int lintloopCount = 0; lintloopCount < methodInputsArray.Length; lintloopCount++)
						{
							// Boolean parsing accepts only "True" or "False" in any letter case,
							// so "1" or "yes" fails and makes the result null.
							lboolParametersArray[lintloopCount] = Convert.ToBoolean(methodInputsArray.GetValue(lintloopCount).ToString(), CultureInfo.InvariantCulture);
						}

						methodInputs = lboolParametersArray;
						break;
				}
			}
			catch (Exception)
			{
				// Conversion errors from every branch land here, so a null return means either
				// that conversion failed or, for strings, that no element was non-null.
				methodInputs = null;
			}

			return methodInputs;
		}

		/// <summary>
		/// Gets the type of the method.
		/// </summary>
		/// <param name="assemblyType">Type of the assembly.</param>
		/// <param name="clrMethodId">The CLR method id.</param>
		/// <param name="duplicateMethodNumber">The duplicate method number.</param>
		/// <param name="methodInfo">The method info.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public static void GetTypeMethod(Type assemblyType, string clrMethodId, short duplicateMethodNumber, ref MethodInfo methodInfo)
		{
			// Finds the public instance method named clrMethodId that is the
			// duplicateMethodNumber-th (1-based) of its name and writes it to methodInfo. For
			// number 1 a direct GetMethod is tried first; it assigns methodInfo even when it finds
			// nothing, and only an AmbiguousMatchException from overloads falls through to the
			// scan. The scan counts the number down on each same-named method, so with three
			// overloads and number 2 the first match makes it 1 and the second match is chosen.
			// The index follows the order in which GetMethods returns the methods, and methodInfo
			// is left untouched when the scan finds no match.
			ArgumentValidator.ValidateForNotNull("assemblyType", assemblyType);
			bool isMethodNotFound = true;
			bool isReflectionAmbiguousMatchNotHappened = true;

			// A null clrMethodId skips the direct lookup, since GetMethod rejects a null name; the
			// scan then compares names against null and never matches.
			if (duplicateMethodNumber == 1 && clrMethodId != null)
			{
				isReflectionAmbiguousMatchNotHappened = false;
				try
				{
					methodInfo = assemblyType.GetMethod(clrMethodId, BindingFlags.Instance | BindingFlags.Public);
				}
				catch (AmbiguousMatchException)
				{
					isReflectionAmbiguousMatchNotHappened = true;
				}
			}

			if (isReflectionAmbiguousMatchNotHappened)
			{
				MethodInfo[] assemblyMethods = assemblyType.GetMethods(BindingFlags.Instance | BindingFlags.Public);
				// The non-short-circuit & still ends the loop once isMethodNotFound turns false,
				// so the first match reached at count 1 wins and later overloads are not
				// inspected.
				for (int methodCount = 0; methodCount < assemblyMethods.GetLength(0) & isMethodNotFound; methodCount++)
				{
					MethodInfo assemblyMethod = assemblyMethods[methodCount];
					if (assemblyMethod.Name == clrMethodId)
					{
						if (duplicateMethodNumber == 1)
						{
							methodInfo = assemblyMethod;
							isMethodNotFound = false;
						}

						// Zero or negative numbers never select anything but keep counting down on
						// each match; a match arriving when the counter is already Int16.MinValue
						// throws instead of letting the short wrap around.
						if (duplicateMethodNumber == Int16.MinValue)
						{
							throw ExceptionHandler.CreateSystemException(ErrorCode.AssemblyInvalidLogicRouterMethodId, null);
						}

						duplicateMethodNumber--;
					}
				}
			}
		}

		/// <summary>
		/// Gets the type of the method.
		/// </summary>
		/// <param name="assemblyType">Type of the assembly.</param>
		/// <param name="clrMethodId">The CLR method id.</param>
		/// <param name="duplicateMethodNumber">The duplicate method number.</param>
		/// <param name="property">The property.</param>
		/// <param name="methodInfo">The method info.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public static void GetPropertyInfoMethod(Type assemblyType, string clrMethodId, short duplicateMethodNumber, short property, ref MethodInfo methodInfo)
		{
			// Selects the duplicateMethodNumber-th public instance property named clrMethodId in
			// the same way GetTypeMethod selects a method, then writes its public get or set
			// accessor to methodInfo according to property. The short is cast to PropertyInfoType,
			// and any value other than GetProperty or SetProperty leaves methodInfo unchanged. If
			// the chosen accessor is not public, GetGetMethod or GetSetMethod returns null and
			// methodInfo becomes null.
			ArgumentValidator.ValidateForNotNull("assemblyType", assemblyType);
			PropertyInfo property1 = null;
			bool isMethodNotFound = true;
			bool isReflectionAmbiguousMatchNotHappened = true;
			PropertyInfoType logicalPropertyInfo = (PropertyInfoType)property;

			if (duplicateMethodNumber == 1)
			{
				isReflectionAmbiguousMatchNotHappened = false;
				try
				{
					// For number 1 only an AmbiguousMatchException, such as from overloaded
					// indexers sharing a name, falls through to the scan; a null result here is
					// final.
					property1 = assemblyType.GetProperty(clrMethodId, BindingFlags.Instance | BindingFlags.Public);
				}
				catch (AmbiguousMatchException)
				{
					isReflectionAmbiguousMatchNotHappened = true;
				}
			}

			if (isReflectionAmbiguousMatchNotHappened)
			{
				PropertyInfo[] assemblyProperties = assemblyType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
				for (int methodCount = 0; methodCount < assemblyProperties.GetLength(0) & isMethodNotFound; methodCount++)
				{
					PropertyInfo assemblyProperty = assemblyProperties[methodCount];
					if (assemblyProperty.Name == clrMethodId)
					{
						if (duplicateMethodNumber == 1)
						{
							property1 = assemblyProperty;
							isMethodNotFound = false;
						}

						duplicateMethodNumber--;
					}
				}
			}

			// A property found by either route goes on to accessor selection; if none is found,
			// methodInfo keeps the value passed in.
			if (property1 != (PropertyInfo)null)
			{
				if (logicalPropertyInfo == PropertyInfoType.GetProperty)
				{
					methodInfo = property1.GetGetMethod();
				}
				else if (logicalPropertyInfo == PropertyInfoType.SetProperty)
				{
					methodInfo = property1.GetSetMethod();
				}
			}
		}

		/// <summary>
		/// Gets the type of the assembly.
		/// </summary>
		/// <param name="clrTypeId">The CLR type id.</param>
		/// <param name="assemblyTypes">Type of the assembly.</param>
		/// <param name="assemblyType">Type of the assembly exe.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "ok")]
		public static void GetAssemblyType(string clrTypeId, Type[] assemblyTypes, ref Type assemblyType)
		{
			// Scans assemblyTypes for the first type whose FullName equals clrTypeId exactly,
			// case-sensitively and with '+' before nested type names, and that also passes
			// EnsureTypeIsValid, then writes it to assemblyType. If no type qualifies,
			// assemblyType keeps its incoming value, so a caller that passes null can test it
			// afterwards. assemblyTypes is not null-checked and must be non-null.
			bool isTypeNotFound = true;
			for (int typeCount = 0; typeCount < assemblyTypes.GetLength(0) & isTypeNotFound; typeCount++)
			{
				Type assemblyType1 = assemblyTypes[typeCount];
				if (assemblyType1.FullName == clrTypeId && EnsureTypeIsValid(assemblyType1))
				{
					assemblyType = assemblyType1;
					isTypeNotFound = false;
				}
			}
		}

		/// <summary>
		/// Ensures the type is valid.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>True or False</returns>
		public static bool EnsureTypeIsValid(this Type type)
		{
			// Accepts only concrete top-level public classes. Interfaces, structs and enums fail
			// IsClass, static and abstract classes fail IsAbstract, and nested types fail IsPublic
			// even when they are declared public. A null type returns false, so the extension can
			// be called on a null reference.
			bool returnType = false;
			if (type != (Type)null)
			{
				if (type.IsClass && type.IsPublic && !type.IsAbstract)
				{
					returnType = true;
				}
			}

			return returnType;
		}

		/// <summary>
		/// Handles to convert long data 64-bit to 32-bit.
		/// </summary>
		/// <param name="data">The data.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "ok")]
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
		public static void Handle64BitLongData(ref object data)
		{
			// Clamps Int64 values to the Int32 range through ConvertLong64To32: a scalar is
			// replaced through the ref parameter, and each element of a one- or two-dimensional
			// array is rewritten in place. Null and arrays of rank three or more are left as they
			// are. In an object[] the boxed longs become boxed ints; in a long[] SetValue widens
			// the int back, so the values are clamped but the element type stays Int64.
			if (data != null)
			{
				if (data is Array)
				{
					int rankValue = ((Array)data).Rank;
					if (rankValue == 1)
					{
						for (int count = 0; count < ((Array)data).GetLength(0); count++)
						{
							object uint32BitData = null;
							uint32BitData = ((Array)data).GetValue(count);
							uint32BitData = ConvertLong64To32(uint32BitData);
							((Array)data).SetValue(uint32BitData, count);
							uint32BitData = null;
						}
					}
					else if (rankValue == 2)
					{
						// Both dimensions are walked with zero-based indexes up to GetLength,
						// which assumes the array has zero lower bounds.
						for (int j = 0; j < ((Array)data).GetLength(0); j++)
						{
							for (int k = 0; k < ((Array)data).GetLength(1); k++)
							{
								object uint32BitData = null;
								uint32BitData = ((Array)data).GetValue(j, k);
								uint32BitData = ConvertLong64To32(uint32BitData);
								((Array)data).SetValue(uint32BitData, j, k);
								uint32BitData = null;
							}
						}
					}
				}
				else
				{
					data = ConvertLong64To32(data);
				}
			}
		}

		/// <summary>
		/// Converts 64 bit data to 32 bit.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns>returns 32 bit data</returns>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
		public static object ConvertLong64To32(object data)
		{
			// Only a value whose runtime type is exactly Int64 changes; ints, ulongs, null and
			// everything else come back unchanged. Out-of-range longs saturate, so 5000000000
			// becomes 2147483647 and -5000000000 becomes Int32.MinValue. In-range values such as
			// -3 pass through a string round trip to become an Int32.
			if (data != null)
			{
				if (data.GetType() == typeof(Int64))
				{
					if ((Int64)data > Int32.MaxValue)
					{
						data = Int32.MaxValue;
					}
					else if ((Int64)data < Int32.MinValue)
					{
						data = Int32.MinValue;
					}
					else
					{
						data = Int32.Parse(data.ToString(), CultureInfo.InvariantCulture);
					}
				}
			}

			return data;
		}

		/// <summary>
		/// Dispose the Object.
		/// </summary>
		/// <param name="data">data</param>
		public static void DisposeObjectIfNeeded(object data)
		{
			// Calls Dispose on data only when it implements IDisposable, and ignores null, so the
			// caller must not use a disposed object afterwards.
			if (data != null)
			{
				IDisposable disposable = data as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				else
				{
					data = null;
				}
			}
		}

		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="myAssembly">My assembly.</param>
		/// <param name="className">Name of the class.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <returns>Methodinfo</returns>
		public static MethodInfo GetMethod(Assembly myAssembly, string className, string methodName)
		{
			// Looks up className in myAssembly with throwOnError set, so an unknown class raises
			// TypeLoadException instead of returning null, while a null assembly returns null.
			// GetMethod(methodName) searches public members only, throws AmbiguousMatchException
			// if methodName is overloaded, and returns null when no such method exists.
			MethodInfo methodObj = null;
			if (myAssembly != (Assembly)null)
			{
				Type type = myAssembly.GetType(className, true);
				methodObj = type.GetMethod(methodName);
			}

			return methodObj;
		}

		/// <summary>
		/// This method converts two [x,y] two dimensional array to jagged array.
		/// </summary>
		/// <param name="array2D">two dimensional array.</param>
		/// <returns>Jagged Array.</returns>
		[SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
		public static object[][] Convert2DArrayToJaggedArray(object[,] array2D)
		{
			// Transposes while converting: each inner array holds one column, so result[i][j]
			// equals array2D[j, i]. Example: a 3-by-2 input yields 2 inner arrays of 3 elements
			// each. Null input returns null; a zero-length second dimension gives an empty outer
			// array, and a zero-length first dimension gives empty inner arrays.
			object[][] arrayReturn = null;

			if (array2D != null)
			{
				int singleColCount = array2D.GetLength(0);
				int colCount = array2D.GetLength(1);
				arrayReturn = new object[colCount][];

				for (int i = 0; i < colCount; i++)
				{
					object[] arraySingleCol = new object[singleColCount];
					for (int j = 0; j < singleColCount; j++)
					{
						arraySingleCol.SetValue(array2D.GetValue(j, i), j);
					}

					arrayReturn.SetValue(arraySingleCol, i);
				}
			}

			return arrayReturn;
		}

		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="ownerType">Type of the owner.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>Property Infor.</returns>
		public static PropertyInfo GetProperty(Type ownerType, string propertyName)
		{
			// Returns the public property named propertyName, or null when ownerType is null or no
			// such property exists. The first lookup includes inherited members; if the
			// DeclaredOnly retry is also ambiguous, that exception reaches the caller.
			PropertyInfo propInfo = null;
			if (ownerType != (Type)null)
			{
				try
				{
					propInfo = ownerType.GetProperty(propertyName);
				}
				catch (AmbiguousMatchException)
				{
					// We know this is going to happen for certain properties, simply use more explicit select.
					propInfo = ownerType.GetProperty(
						propertyName,
						BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				}
			}

			return propInfo;
		}

		/// <summary>
		/// Does the assembly contain ta public key.
		/// </summary>
		/// <param name="fullAssemblyName">Name of the full assembly.</param>
		/// <returns>True/False based on assembly contians TA public key.</returns>
		public static bool DoesAssemblyContainTAPublicKey(string fullAssemblyName)
		{
			// Checks case-insensitively, by lowering both sides, whether the full display name
			// contains one fixed publickeytoken entry. Null or empty names, and names whose token
			// is null or different, return false. The match is a plain substring test, so the
			// entry may appear anywhere in the name.
			if (!string.IsNullOrEmpty(fullAssemblyName))
			{
				string lowerCaseFullAssemblyName = fullAssemblyName.ToLower(CultureInfo.CurrentCulture);

				if (lowerCaseFullAssemblyName.Contains("publickeytoken=d86c87abe4a71948".ToLower(CultureInfo.CurrentCulture)))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Executes the method.
		/// </summary>
		/// <param name="assemblyPath">The assembly path.</param>
		/// <param name="className">Name of the class.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <param name="expressionVariables">The expression variables.</param>
		/// <param name="results">The Compilation results object.</param>
		/// <param name="inMemoryAssembly">If set to <c>true</c> [in memory assembly].</param>
		/// <returns>computed variables.</returns>
		public static ExpressionNodeVariableCollection ExecuteMethod(
			string assemblyPath,
			string className,
			string methodName,
			ExpressionNodeVariableCollection expressionVariables,
			CompilationResults results,
			bool inMemoryAssembly)
		{
			// Loads the assembly compiled in memory from results only when results is non-null and
			// inMemoryAssembly is true; otherwise it loads from assemblyPath, so inMemoryAssembly
			// set with null results still uses the path. The executor receives expressionVariables
			// as the only element of the argument array. A non-null return is cast to
			// ExpressionNodeVariableCollection, so any other return type raises
			// InvalidCastException, and a null return gives null.
			AssemblyExecutor executor = new AssemblyExecutor();
			if (results != null && inMemoryAssembly)
			{
				executor.LoadInMemoryAssembly(results.CompilerResults.CompiledAssembly);
			}
			else
			{
				executor.AssemblyFullPath = assemblyPath;
				executor.Load(true);
			}

			object objReturn = executor.ExecuteMethod(className, methodName, new object[] { expressionVariables });

			if (objReturn != null)
			{
				return ((ExpressionNodeVariableCollection)objReturn);
			}

			return null;
		}

		/// <summary>
		/// Gets the name of the assembly from assembly full name.
		/// </summary>
		/// <param name="fullAssemblyName">Name of the full assembly.</param>
		/// <returns>assembly name</returns>
		public static string GetAssemblyNameFromAssemblyFullName(string fullAssemblyName)
		{
			// Returns the text before the first comma, which is the simple name in a display name,
			// so "MyLib, Culture=neutral" yields "MyLib" with no trimming. A name without a comma,
			// a null name or an empty name is returned unchanged, and a leading comma yields an
			// empty string.
			if (!string.IsNullOrEmpty(fullAssemblyName))
			{
				string[] assemblyNameKeyValues = fullAssemblyName.Split(new char[] { ',' });
				if (assemblyNameKeyValues != null && assemblyNameKeyValues.Length > 1)
				{
					return assemblyNameKeyValues[0];
				}
			}

			return fullAssemblyName;
		}
	}
}
