/*
 * Sends assembly-inspection and execution requests to a separate .NET Core helper process over a
 * named pipe, and turns its binary replies back into model objects. The public methods other than
 * GetAssemblyVersionForCoreDll each build a DotNetCoreRequest from an action type and an input.
 * When the reference type is 3, they first resolve the stored assembly through
 * DotNetController.WriteAssemblyFromStore, and then block on CallDotNetCoreExeAndGetResult. That
 * call starts the helper if no process of its name is running, connects to the pipe, sends a
 * length line and then the serialized request in chunks, and reads the reply until an empty or
 * short read. A reply flagged as an exception becomes a user exception, and because callers block
 * on .Result, it arrives wrapped in AggregateException and is merged by ReturnAggregateException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using DalsaTix.Core;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.DotNetCore;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.Constants;
using DotNetCoreConstants = DalsaTix.Integration.Common.Constants.DotNetCoreConstants;


namespace DalsaTix.Core
{
    /// <summary>
    /// Holds no fields; each call creates its own DotNetController and its own pipe connection.
    /// </summary>
    public class DotNetCoreExecutor
    {   
        /// <summary>
        /// Reads the file at referencePath only when no bytes are supplied, then loads the assembly
        /// in this process to read its TargetFrameworkAttribute. If that throws
        /// FileNotFoundException, the bytes are sent to the helper with
        /// GetAssemblyTargetedVersions, and its response text is parsed as the framework version.
        /// </summary>
        public decimal? GetAssemblyVersionForCoreDll(string referencePath, byte[] assemblyBytes)
        {
            TargetFrameworkAttribute targetFrameworkAttribute;

            // GetTempFileName creates an empty file on disk, and the finally block deletes it on
            // every exit, including the early return from the fallback branch.
            string tempPath = Path.GetTempFileName();

            try
            {
                if (assemblyBytes == null)
                {
                    assemblyBytes = File.ReadAllBytes(referencePath);
                }
                Assembly assembly = Assembly.Load(assemblyBytes);

                 targetFrameworkAttribute = assembly.GetCustomAttribute<TargetFrameworkAttribute>();
                
            }
            catch (FileNotFoundException)
            {
                DotNetCoreRequest dotNetCoreRequest = new DotNetCoreRequest
                {
                    ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.GetAssemblyTargetedVersions,
                    InputData = assemblyBytes,
                };

                try
                {

                    // .Result blocks until the pipe exchange finishes. A response such as "6.0" is
                    // parsed with invariant culture, so the dot is read as the decimal separator
                    // whatever the server locale, giving 6.0m.
                    decimal frameworkVersion = Convert.ToDecimal(((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result).Response, CultureInfo.InvariantCulture);

                    return frameworkVersion;
                }
                catch (AggregateException aggExp)
                {
                    // Exceptions raised inside the async pipe call reach this point wrapped in
                    // AggregateException, and their messages are merged into one user exception.
                    throw this.ReturnAggregateException(aggExp);
                }
                catch (System.Exception exp)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(exp);
                }
            }
            finally
            {
                File.Delete(tempPath);
            }

            return null;

        }

        /// <summary>
        /// Asks the helper for the classes of the component named by reference type and id, and
        /// deserializes the reply bytes into an object array.
        /// </summary>
        public object GetClrComponentClasses(short clrCompleteReferenceType, string clrCompId)
        {
            try
            {
                var dotNetCoreResponse = new DotNetCoreResponseData();
                object output = new object();


                DotNetController dotNetController = new DotNetController();
                // Reference type 3 takes the store path named in the comment below. The id is
                // replaced by the value WriteAssemblyFromStore returns and the type is reset to 0
                // before the input is built, so the helper receives the rewritten pair.
                if (clrCompleteReferenceType == 3)
                {
                    //store, get from store and write local on server

                    string tempPath = "";
                    clrCompleteReferenceType = 0;
                    
                    clrCompId = dotNetController.WriteAssemblyFromStore(clrCompId, null, ref tempPath);
                }

                DotNetCoreClrClassesInput inputData = new DotNetCoreClrClassesInput
                {
                    ClrCompleteReferenceType = clrCompleteReferenceType,
                    ClrCompId = clrCompId
                };



                var dotNetCoreRequest = new DotNetCoreRequest
                {
                    ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.GetClrComponentClasses,
                    InputData = inputData
                };

              // The helper's Response is read as a serialized byte array; the as cast yields null
              // instead of throwing when Response has another type.
              return Model.Common.BinarySerializer.Deserialize<object[]>(((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result).Response as byte[]);

            }
            catch (AggregateException aggExp)
            {
                throw this.ReturnAggregateException(aggExp);
            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
           
        }
       
        /// <summary>
        /// Sends the component to the helper for inspection and returns a new ClrComponent
        /// deserialized from the reply, not the caller's instance.
        /// </summary>
        public ClrComponent InterrogateClrComponent(DalsaTix.Core.Model.Component.ClrComponent component)
        {
            ArgumentValidator.ValidateForNotNull("component", component);
            try
            {

                var dotNetCoreResponse = new DotNetCoreResponseData();

                // InputData holds a reference to component, so the store rewrite below still
                // changes what is sent, because serialization happens only later inside
                // CallDotNetCoreExeAndGetResult.
                DotNetCoreRequest dotNetCoreRequest = new DotNetCoreRequest
                {
                   ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.InterrogateClrComponent,
                   InputData = component
                };

                DotNetController dotNetController = new DotNetController();
                //store, get from store and write local on server
                if (component.CompleteReferenceType == 3)
                {
                    string tempPath = "";
                    // The caller's component is changed in place: after this call it carries
                    // reference type 0 and the id returned from the store.
                    component.CompleteReferenceType = 0;

                    component.ComponentId = dotNetController.WriteAssemblyFromStore(component.ComponentId, null, ref tempPath);
                }

                return Model.Common.BinarySerializer.Deserialize<ClrComponent>(((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result).Response as byte[]);

            }
            catch (AggregateException aggExp)
            {
                throw this.ReturnAggregateException(aggExp);
            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
           
        }

        /// <summary>
        /// Follows the InterrogateClrComponent flow for a single method. The request wraps
        /// componentMethod by reference, a type-3 reference is rewritten on that same object before
        /// sending, and the reply bytes become a new ClrComponentMethod.
        /// </summary>
        public ClrComponentMethod InterrogateClrComponentMethod(ClrComponentMethod componentMethod)
        {
            ArgumentValidator.ValidateForNotNull("componentMethod", componentMethod);
            try
            {

                var dotNetCoreResponse = new DotNetCoreResponseData();

                DotNetCoreRequest dotNetCoreRequest = new DotNetCoreRequest
                {
                    ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.InterrogateClrComponentMethod,
                    InputData = componentMethod
                };

                DotNetController dotNetController = new DotNetController();
                //store, get from store and write local on server
                if (componentMethod.CompleteReferenceType == 3)
                {
                    string tempPath = "";
                    componentMethod.CompleteReferenceType = 0;

                    componentMethod.ComponentId = dotNetController.WriteAssemblyFromStore(componentMethod.ComponentId, null, ref tempPath);
                }

                return Model.Common.BinarySerializer.Deserialize<ClrComponentMethod>(((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result).Response as byte[]);

            }
            catch (AggregateException aggExp)
            {
                throw this.ReturnAggregateException(aggExp);
            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }

        }

        /// <summary>
        /// Follows the same flow for a class identity; here the store case is keyed on
        /// ComponentReferenceType, and the returned DotNetClass is built from the helper's reply.
        /// </summary>
        public DotNetClass InterrogateDotNetClass(DotNetClassIdentity dotNetClassIdentity)
        {
            ArgumentValidator.ValidateForNotNull("dotNetClassIdentity", dotNetClassIdentity);
            try
            {

                var dotNetCoreResponse = new DotNetCoreResponseData();

                DotNetCoreRequest dotNetCoreRequest = new DotNetCoreRequest
                {
                    ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.InterrogateDotNetClass,
                    InputData = dotNetClassIdentity
                };

                DotNetController dotNetController = new DotNetController();
                //store, get from store and write local on server
                if (dotNetClassIdentity.ComponentReferenceType == 3)
                {
                    string tempPath = "";
                    dotNetClassIdentity.ComponentReferenceType = 0;

                    dotNetClassIdentity.ComponentId = dotNetController.WriteAssemblyFromStore(dotNetClassIdentity.ComponentId, null, ref tempPath);
                }
                
                return Model.Common.BinarySerializer.Deserialize<DotNetClass>(((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result).Response as byte[]);

            }
            catch (AggregateException aggExp)
            {
                throw this.ReturnAggregateException(aggExp);
            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
           
        }

        /// <summary>
        /// Runs an activity in the helper and replaces the contents of outputParameters with the
        /// variables it returns. The collection instance itself is kept, so holders of it see the
        /// new values. Only outputParameters and activity are null-checked; inputParameters is
        /// passed on unchecked.
        /// </summary>
        public void ExecuteDotNet(VariableCollection inputParameters, DotNetActivity activity, bool isTestDebugMode, bool processException, VariableCollection outputParameters)
        {
            ArgumentValidator.ValidateForNotNull("VariableCollection", outputParameters);
            ArgumentValidator.ValidateForNotNull("activity", activity);
            try
            {

                var dotNetCoreResponse = new DotNetCoreResponseData();
                DotNetCoreExecutionInput dotNetCoreInput = new DotNetCoreExecutionInput
                {
                    InputParameters = inputParameters,
                    Activity = activity,
                    OutputParameters = outputParameters,
                    IsTestDebugMode = isTestDebugMode,
                    ProcessException = processException
                };

                DotNetCoreRequest dotNetCoreRequest = new DotNetCoreRequest
                {
                    ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.ExecuteDotNet,
                    InputData = dotNetCoreInput
                };

                DotNetController dotNetController = new DotNetController();
                //store, get from store and write local on server
                if (activity.AssemblyLoadType == 3)
                {
                    string tempPath = "";
                    // The activity is rewritten after it was placed in the request; this still
                    // takes effect because dotNetCoreInput keeps a reference and is serialized
                    // only when sent.
                    activity.AssemblyLoadType = 0;

                    activity.AssemblyId = dotNetController.WriteAssemblyFromStore(activity.AssemblyId, null, ref tempPath);
                }


                var resultvc = ((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result);

                // The clear runs before the reply is deserialized, so if deserialization throws,
                // the caller is left with an empty collection.
                outputParameters.Clear();
                foreach (var v in Model.Common.BinarySerializer.Deserialize<VariableCollection>(resultvc.Response as byte[]))
                {
                    outputParameters.Add(v);
                }

            }
            catch (AggregateException aggExp)
            {
                throw this.ReturnAggregateException(aggExp);
            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
            
            
        }

        /// <summary>
        /// Invokes a component method in the helper. Inputs arrive as a two-dimensional object
        /// array and are sent as a jagged array. The helper's jagged result comes back through
        /// clrCompOutputs as a one-element array holding a two-dimensional array.
        /// </summary>
        public void ExecuteDotNetCoreComponent(bool useDefaultProxy, short assemblyLocation, string assemblyName, string className
                                                , string methodName, string parameterXml, short duplicateMethodNo, short propertyInfo, object cLRCompInputs
                                                , ref object clrCompOutputs)
        {

            ArgumentValidator.ValidateForNotNull("cLRCompInputs", cLRCompInputs);
            try
            {
                DotNetController dotNetController = new DotNetController();
               
                // Location 3 resolves the assembly from the store first. The rewritten name and
                // location 0 are copied into the input below, so this step must run before that
                // input is built.
                if (assemblyLocation == 3)
                {
                    string tempPath = "";
                    assemblyLocation = 0;

                    assemblyName = dotNetController.WriteAssemblyFromStore(assemblyName, null, ref tempPath);
                }

                var dotNetCoreResponse = new DotNetCoreResponseData();

                // ConvertMultiDimToJagged yields null when cLRCompInputs is not an object[,], so
                // other input shapes pass the null check but send no inputs.
                var dotNetFormActionExecutionInput = new DotNetFormActionExecutionInput
                {
                    UseDefaultProxy = useDefaultProxy,
                    AssemblyLocation = assemblyLocation,
                    AssemblyName = assemblyName,
                    ClassName = className,
                    MethodName = methodName,
                    ParameterXml = parameterXml,
                    DuplicateMethodNo = duplicateMethodNo,
                    PropertyInfo = propertyInfo,
                    CLRCompInputs = ConvertMultiDimToJagged(cLRCompInputs)
                };

                DotNetCoreRequest dotNetCoreRequest = new DotNetCoreRequest
                {
                    ActionType = DalsaTix.Core.Model.Enumerations.DotNetCoreActionType.ExecuteDotNetCoreComponent,
                    InputData = dotNetFormActionExecutionInput
                };

                var result = ((DotNetCoreResponseData)CallDotNetCoreExeAndGetResult(dotNetCoreRequest).Result);
                // The direct cast requires the helper to answer with object[][]; a null Response
                // becomes an empty object array in ConvertJaggedToObjectArray.
                clrCompOutputs = ConvertJaggedToObjectArray((object[][])result.Response);

            }
            catch (AggregateException aggExp)
            {
                throw this.ReturnAggregateException(aggExp);
            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
        }

        /// <summary>
        /// Reads the reply in buffer-sized pieces until a read returns nothing or fills less than
        /// the buffer, then deserializes the collected bytes. With a buffer of N bytes, a reply of
        /// 2.5N bytes arrives as reads of N, N and 0.5N. If no bytes arrive, the dotNetCoreResponse
        /// passed in is returned unchanged.
        /// </summary>
        private async Task<DotNetCoreResponseData> GetResponseFromNamedPipe(DotNetCoreResponseData dotNetCoreResponse, NamedPipeClientStream client)
        {
            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                var responseBytes = new byte[DotNetCoreConstants.ChunkMaxBufferSize];
                var list = new List<byte>();
                // One timeout covers the whole read loop; when it elapses, the pending ReadAsync
                // is cancelled and the resulting exception propagates to the caller.
                cancellationTokenSource.CancelAfter(DotNetCoreConstants.CancelAfter);
                while (true)
                {
                    int count = await client.ReadAsync(responseBytes, 0, responseBytes.Length, cancellationTokenSource.Token);
                    if (count <= 0)
                        break;
                    // The buffer is reused for every read, so only the first count bytes of each
                    // read are copied.
                    list.AddRange(responseBytes.Take(count));
                    // A short read is taken as the end of the reply. A reply whose length is an
                    // exact multiple of the buffer size therefore ends only on a read that returns
                    // 0, or on cancellation.
                    if (count < DotNetCoreConstants.ChunkMaxBufferSize)
                        break;
                }
                if (list.Count > 0)
                    dotNetCoreResponse = Model.Common.BinarySerializer.Deserialize<DotNetCoreResponseData>(list.ToArray());
            }
            return dotNetCoreResponse;
        }

        /// <summary>
        /// Starts the helper through CreateNewDotNetCoreProcess only when no process with the exe's
        /// file name (without extension) is running; any existing process of that name is reused as
        /// the pipe server.
        /// </summary>
        private void CreateInstanceForDotNetCoreExe(string exeName)
        {
            var dnCoreProcessesByName = System.Diagnostics.Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeName));
            
            if (dnCoreProcessesByName.Length == 0)
            {
                using (SafeAssemblyExecutor executor = new SafeAssemblyExecutor())
                {
                    executor.CreateNewDotNetCoreProcess(exeName);
                }
            }
        }

        /// <summary>
        /// Frames the request for the helper. The byte length goes first as a text line through
        /// writer, then the raw bytes go straight to the pipe in flushed chunks of at most
        /// ChunkMaxBufferSize. With chunk size N, a 2.5N payload is written as N, N and 0.5N.
        /// </summary>
        private void PassInputInChunks(NamedPipeClientStream client, StreamWriter writer, byte[] serializedInput)
        {
            var chunkSize = DotNetCoreConstants.ChunkMaxBufferSize;
            int inputPayloadSize = serializedInput.Length;
            writer.WriteLine(inputPayloadSize);
            // writer and client write to the same stream, so flushing here keeps the length line
            // ahead of the payload bytes.
            writer.Flush();
            //Break serializedInput into chunks to pass
            int offset = 0;
            while(offset < inputPayloadSize)
            {
                int remaining = inputPayloadSize - offset;
                var countToCopyInNextChunk = Math.Min(chunkSize, remaining);
                client.Write(serializedInput, offset, countToCopyInNextChunk);
                offset += countToCopyInNextChunk;
                client.Flush();
            }
        }

        /// <summary>
        /// Performs one request and response exchange: ensure the helper exists, connect, send,
        /// read, then return the response. When IsException is set, it throws a user exception
        /// built from the response text instead. Every failure, that user exception included,
        /// passes through ExceptionHandler.ProcessExceptionAsFault and is stored in the returned
        /// task.
        /// </summary>
        private async Task<object> CallDotNetCoreExeAndGetResult(DotNetCoreRequest request)
        {
            try
            {
                CreateInstanceForDotNetCoreExe(GeneralConstants.DotNetCoreExeName);

                DotNetCoreResponseData dotNetCoreResponse = new DotNetCoreResponseData();
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", GeneralConstants.TungstenAgilityPipeRunDotNetCore, PipeDirection.InOut,PipeOptions.Asynchronous))
                {
                    // Waits up to 3000 milliseconds for the pipe server; a helper that was just
                    // started must have its pipe ready within that time, or Connect throws
                    // TimeoutException.
                    client.Connect(3000);


                    // Both wrappers use leaveOpen true, so disposing them does not close the pipe,
                    // which the client using block owns.
                    using (StreamWriter writer = new StreamWriter(client, Encoding.UTF8, GeneralConstants.DotNetCoreStreamBufferSize, true) { AutoFlush = true})
                    using (StreamReader reader = new StreamReader(client, Encoding.UTF8, false, GeneralConstants.DotNetCoreStreamBufferSize, true))
                    {
                        byte[] serializedInput = Model.Common.BinarySerializer.Serialize(request);
                        PassInputInChunks(client, writer, serializedInput);
                        dotNetCoreResponse = await GetResponseFromNamedPipe(dotNetCoreResponse, client);
                        
                        if (!dotNetCoreResponse.IsException)
                        {
                            return dotNetCoreResponse;
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(Convert.ToString(dotNetCoreResponse.Response, CultureInfo.InvariantCulture));
                        }

                    }
               
                }


            }
            catch (System.Exception exp)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exp);
            }
        }
        /// <summary>
        /// Copies an object[,] row by row into a jagged array of the same shape; for example, a 2x3
        /// input gives 2 rows of 3 elements. Any other input, null included, returns null.
        /// </summary>
        private object[][] ConvertMultiDimToJagged(object input)
        {
            var multiDimArray = input as object[,];
            if (multiDimArray != null)
            {
                int rowCount = multiDimArray.GetLength(0);
                int colCount = multiDimArray.GetLength(1);

                var jaggedArray = new object[rowCount][];
                for (int i = 0; i < rowCount; i++)
                {
                    jaggedArray[i] = new object[colCount];
                    for (int j = 0; j < colCount; j++)
                    {
                        jaggedArray[i][j] = multiDimArray[i, j];
                    }
                }
                return jaggedArray;
            }
            return null;
        }


        /// <summary>
        /// Rebuilds a two-dimensional array from a jagged one and wraps it as the only element of
        /// an object array. The width comes from the first row: rows of 3 and 3 items give
        /// object[2,3], longer later rows are cut to that width, and shorter ones make the copy
        /// throw IndexOutOfRangeException. Null or empty input returns an empty array.
        /// </summary>
        private object[] ConvertJaggedToObjectArray(object[][] jaggedArray)
        {
            if (jaggedArray == null || jaggedArray.Length == 0)
                return new object[0];

            int rowCount = jaggedArray.Length;
            int colCount = jaggedArray[0]?.Length ?? 0; // Get column count from the first row

            var multiDimArray = new object[rowCount, colCount];

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    multiDimArray[i, j] = jaggedArray[i][j];
                }
            }
            return new object[] { multiDimArray };
        }
        /// <summary>
        /// Builds one user exception from all inner exceptions, one line each, using the inner
        /// exception's own inner message when it has one. For inner exceptions A (wrapping X) and
        /// B, the text is the error-string header line, then X's message, then B's message.
        /// </summary>
        private UserException ReturnAggregateException(AggregateException exception)
        {
            StringBuilder stringError = new StringBuilder();
            foreach (System.Exception exp in exception.InnerExceptions)
            {
                if (exp.InnerException != null)
                {
                    stringError.AppendLine(exp.InnerException.Message);
                }
                else
                {
                    stringError.AppendLine(exp.Message);
                }
            }
                       

            // Inserting at index 0 puts the header above the lines gathered in the loop.
            stringError.Insert(0, ErrorStrings.GetErrorString(ErrorCode.DotNetAssemblyLoadBuildOrRuntimeErrorsEncountered) + Environment.NewLine);

            return ExceptionHandler.CreateUserException(stringError.ToString());
        }
       
    }
}
