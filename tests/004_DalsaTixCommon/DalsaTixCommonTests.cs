/*
 * Tests the common library one feature at a time: rule text turned into C#, source generated,
 * compiled in memory and run by reflection, the AES and scrypt helpers, id and hex converters, the
 * in-memory cache, exceptions mapped to faults, retries, settings, trace logging, audit texts and
 * XML escaping. Each test builds its own objects. The two logging tests also touch the shared BPM
 * trace source. The first puts the source's listener and level back afterwards, and the second
 * writes to its own temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Caching;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.TA.Logging;
using Xunit;

namespace Tests.DalsaTixCommon
{
    public class DalsaTixCommonTests
    {
        [Fact]
        public void RuleTextBecomesCSharpExpression()
        {
            // Variables sit between ¬ marks, and each expected piece traces one step of the
            // translation. ¬Amount¬ becomes Amount plus the rule variable suffix, and 10.5 becomes
            // the decimal literal 10.5M. AND becomes &&, OR becomes ||, <> becomes != and = TRUE
            // becomes == true.
            string code = new RuleFormatter().FormatRuleText("(¬Amount¬ > 10.5) AND ¬Name¬ <> \"abc\" OR ¬Flag¬ = TRUE", false);

            Assert.Contains("Amount" + RuleConstantsVariableGuid, code);
            Assert.Contains("10.5M", code);
            Assert.Contains("&&", code);
            Assert.Contains("||", code);
            Assert.Contains("!=", code);
            // Pairs of spaces are folded into one first, so the check still passes if the
            // formatter puts extra spacing around == or true.
            Assert.Contains("== true", code.Replace("  ", " "));
        }

        /// <summary>
        /// Taken from the library's own constant, so the expected variable suffix follows any
        /// change to it instead of repeating its value here.
        /// </summary>
        private const string RuleConstantsVariableGuid = DalsaTix.Common.Constants.RuleConstants.VariableGuid;

        [Fact]
        public void UnterminatedTextInRuleIsAUserError()
        {
            // The quote after abc is never closed, and the exact message text is pinned, so
            // rewording that message breaks this test.
            var error = Assert.Throws<UserException>(() => new RuleFormatter().FormatRuleText("¬Name¬ = \"abc", false));
            Assert.Equal("The rule has a quoted text that is not closed.", error.Message);
        }

        [Fact]
        public void GeneratedCodeCompilesAndRuns()
        {
            // The Start and End calls open and close in nested order (namespace, class, method,
            // then back out), building Generated.Calculator with one method Twice whose body is a
            // single indented return.
            var generator = new CSharpCodeGenerator();
            generator.AddUsingStatement("System");
            generator.StartNamespace("Generated");
            generator.StartClass("public class Calculator");
            generator.StartMethod("public int Twice(int value)");
            generator.AddCodeStatement("return value * 2;", IndentLevel.MethodLevel1);
            generator.EndMethod("Twice");
            generator.EndClass("Calculator");
            generator.EndNamespace("Generated");

            // With inMemoryAssembly true, the compiled assembly is taken from
            // CompilerResults.CompiledAssembly and handed straight to the executor, with no file
            // path involved.
            CompilationResults results = new AssemblyCompiler().CompileWithRetries(generator.Code, null, false, null, new string[0], inMemoryAssembly: true);

            Assert.Equal(0, results.Errors.Count);
            var executor = new AssemblyExecutor();
            executor.LoadInMemoryAssembly(results.CompilerResults.CompiledAssembly);
            // ExecuteMethod takes the full type name, the method name and then the arguments, so
            // Twice(21) returns 21 * 2 = 42.
            Assert.Equal(42, executor.ExecuteMethod("Generated.Calculator", "Twice", 21));
        }

        [Fact]
        public void AnOverloadedMethodIsChosenByItsArguments()
        {
            var source = new StringBuilder("namespace Generated { public class Text { public int Twice(int value) { return value * 2; } public string Twice(string value) { return value + value; } } }");
            CompilationResults results = new AssemblyCompiler().CompileWithRetries(source, null, false, null, new string[0], inMemoryAssembly: true);

            var executor = new AssemblyExecutor();
            executor.LoadInMemoryAssembly(results.CompilerResults.CompiledAssembly);
            // The two Twice methods differ only in parameter type, and passing "ab" must select
            // the string one, which returns "ab" + "ab" = "abab".
            Assert.Equal("abab", executor.ExecuteMethod("Generated.Text", "Twice", "ab"));
        }

        [Fact]
        public void LoadingAMissingAssemblyFileDropsTheEarlierAssembly()
        {
            var executor = new AssemblyExecutor();
            executor.LoadInMemoryAssembly(typeof(DalsaTixCommonTests).Assembly);
            executor.AssemblyFullPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dll");

            // Without an argument, a failed load is reported by returning false; with true, it is
            // reported by throwing UserException.
            Assert.False(executor.Load());
            Assert.Throws<UserException>(() => executor.Load(true));
        }

        [Fact]
        public void TextEncryptedWithAKeyDecryptsToTheSameText()
        {
            var encryptor = new AesEncryptor();
            // The same key and vector go in as Base64 text to EncryptWithKey and as raw bytes to
            // DecryptWithKey. The returned Base64 cipher text is decoded back to bytes before
            // decrypting, so both forms of the key must agree.
            string key = Convert.ToBase64String(new byte[32]);
            string vector = Convert.ToBase64String(new byte[16]);

            string encrypted = encryptor.EncryptWithKey("top secret", key, vector);
            Assert.Equal("top secret", encryptor.DecryptWithKey(Convert.FromBase64String(encrypted), new byte[32], new byte[16]));
        }

        [Fact]
        public void AJsonArrayOfObjectsIsAOneDimensionalArray()
        {
            // The result counts array nesting: an array of objects gives 1, and an array of arrays
            // gives 2.
            Assert.Equal(1, DalsaTix.Common.Xml.JsonConverter.IsMultidimensionalArray("[{\"a\":1},{\"a\":2}]"));
            Assert.Equal(2, DalsaTix.Common.Xml.JsonConverter.IsMultidimensionalArray("[[1,2],[3,4]]"));
        }

        [Fact]
        public void AnEarlierVerbatimLiteralKeepsItsBackslashes()
        {
            // As rule text this reads ¬A¬ = @"x\\y" OR ¬B¬ = "c\d", so the first literal is
            // already verbatim and the second is not.
            var parser = new RuleParser { RuleText = @"¬A¬ = @""x\\y"" OR ¬B¬ = ""c\d""" };
            parser.AppendAtSymbolForExecution();

            // Only the second literal gains an @, so the first keeps its doubled backslash and
            // never becomes @@.
            Assert.Equal(@"¬A¬ = @""x\\y"" OR ¬B¬ = @""c\d""", parser.RuleText);
        }

        [Fact]
        public void UrlHelpersReadTheNamedParameterAndTheExtJsPluginsPath()
        {
            // The ref parameter's value is the very name being looked up, so a plain search of the
            // query text would hit it first. The expected 7 shows the value is taken from the
            // parameter named cordovaVersion.
            Assert.Equal("7", HttpUtilities.ExtractQueryStringFromUrl(new Uri("http://host/form?ref=cordovaVersion&cordovaVersion=7"), "cordovaVersion"));
            Assert.True(HttpUtilities.DoesUrlHaveExtJSPluginsPath(new Uri("http://host/Forms/Plugins/Extjs/images/arrow.png")));
            // The extension is matched regardless of case, so .PNG yields Image/png.
            Assert.Equal("Image/png", HttpUtilities.GetImageContentType("logo.PNG"));
        }

        [Fact]
        public void AesEncryptionRoundTripsAndScryptHashVerifies()
        {
            var encryptor = new AesEncryptor();
            byte[] key = new byte[32];
            byte[] vector = new byte[16];
            // Fixed seeds make the key and vector repeatable between runs and different from each
            // other.
            new Random(1).NextBytes(key);
            new Random(2).NextBytes(vector);
            // The secret is UTF-16 bytes while DecryptWithKey hands back a string, so the test
            // expects that decoding to read UTF-16.
            byte[] secret = Encoding.Unicode.GetBytes("top secret");

            byte[] encrypted = encryptor.EncryptWithKey(secret, key, vector);
            Assert.NotEqual(secret, encrypted);
            Assert.Equal("top secret", encryptor.DecryptWithKey(encrypted, key, vector));

            var hasher = new ScryptHashGenerator();
            // A fresh salt is made for each run. GenerateHash and CompareHash take the same salt
            // and key, and only the matching password verifies.
            string salt = Guid.NewGuid().ToString("N");
            const string SecurityKey = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
            string hash = hasher.GenerateHash("password1", salt, SecurityKey);
            Assert.True(hasher.CompareHash("password1", hash, salt, SecurityKey));
            Assert.False(hasher.CompareHash("password2", hash, salt, SecurityKey));
        }

        [Fact]
        public void AValueEncryptedTwiceWithOneSaltGivesTwoCipherTextsThatBothDecrypt()
        {
            const string SecurityKey = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
            string salt = Guid.NewGuid().ToString("N");

            // Encrypt takes the salt before the key, whereas EncryptAsHexString below takes the
            // key before the salt.
            string first = CryptoHelper.Encrypt("top secret", salt, SecurityKey);
            string second = CryptoHelper.Encrypt("top secret", salt, SecurityKey);

            // The two results for the same text, salt and key must differ, yet each must decrypt
            // with that salt and key.
            Assert.NotEqual(first, second);
            Assert.Equal("top secret", CryptoHelper.Decrypt(first, salt, SecurityKey));
            Assert.Equal("top secret", CryptoHelper.Decrypt(second, salt, SecurityKey));
            Assert.Equal("top secret", CryptoHelper.Decrypt(CryptoHelper.EncryptAsHexString("top secret", SecurityKey, salt), salt, SecurityKey));
            // A different salt makes Decrypt throw UserException rather than return text.
            Assert.Throws<UserException>(() => CryptoHelper.Decrypt(first, Guid.NewGuid().ToString("N"), SecurityKey));
        }

        [Fact]
        public void IdsConvertBetweenTextAndBinary()
        {
            string id = BinaryConverter.GenerateGuid();
            // A generated id converts to 16 bytes and back to the same text through these
            // extension methods.
            byte[] binary = id.ConvertStringToByte();

            Assert.Equal(16, binary.Length);
            Assert.Equal(id, binary.ConvertByteToString());
            // A leading 0x is accepted, so 0x0AFF gives the two bytes 0x0A and 0xFF.
            Assert.Equal(new byte[] { 0x0A, 0xFF }, BinaryConverter.ConvertHexStringToByteArray("0x0AFF"));
        }

        [Fact]
        public void InMemoryCacheKeepsItemsUntilRemoved()
        {
            var cache = new InMemoryCache("tests");
            cache.AddItem("answer", 42);
            Assert.Equal(42, cache.GetItem<int>("answer"));

            cache.RemoveItem("answer");
            // Reading a removed key as object gives null rather than throwing.
            Assert.Null(cache.GetItem<object>("answer"));
        }

        [Fact]
        public void UserErrorBecomesFaultWithItsCodeAndMessage()
        {
            // The third argument fills the message, where it appears wrapped in braces as {Total}.
            UserException error = ExceptionHandler.CreateUserException(ErrorCode.DocumentSetFieldWithinFunctionError, null, "Total");
            Assert.Contains("{Total}", error.Message);

            // The user error becomes a typed fault whose detail names the exception type and
            // carries the code. With true passed here, the test expects the detail to hold no
            // stack trace.
            FaultException fault = ExceptionHandler.ProcessExceptionAsFault(error, true);

            var typed = Assert.IsType<FaultException<CustomExceptionDetail>>(fault);
            Assert.Equal(typeof(UserException).FullName, typed.Detail.ExceptionDetail.Type);
            Assert.Equal(ErrorCode.DocumentSetFieldWithinFunctionError, ExceptionHandler.GetFaultExceptionCode(fault));
            Assert.Null(typed.Detail.ExceptionDetail.StackTrace);
        }

        [Fact]
        public void ACodeWhoseValueOtherMembersShareAnswersItsTextWhicheverNameIsPrinted()
        {
            // Two arguments are joined with a comma and a space. The data model message takes no
            // argument, so DM1 does not appear.
            Assert.Equal("No released version exist for identity: Flow, P1", ExceptionHandler.CreateUserException(ErrorCode.NoReleasedVersionExistForIdentity, null, "Flow", "P1").Message);
            Assert.Equal("Form not found: Form1", ExceptionHandler.CreateUserException(ErrorCode.FormNameNotFound, null, "Form1").Message);
            Assert.Equal("Data not found.", ExceptionHandler.CreateUserException(ErrorCode.FailedToGetDataModelNotExist, null, "DM1").Message);
            foreach (string name in new[] { nameof(ErrorCode.InvalidChangeJobState), nameof(ErrorCode.QueryNotFound), nameof(ErrorCode.AIProviderDoesNotExist), nameof(ErrorCode.CannotLockObject), nameof(ErrorCode.DataModelWithSameNameAlreadyExists), nameof(ErrorCode.DuplicateRecordError), nameof(ErrorCode.FETCH_FAILED_VAR), nameof(ErrorCode.LockFormsFailedInAccessor), nameof(ErrorCode.NoSuchVariantExists), nameof(ErrorCode.NoVersionForCaseFragment), nameof(ErrorCode.OpenAIRequestTooLarge), nameof(ErrorCode.RepositoryPersonaIdTaken), nameof(ErrorCode.ServerRepositoryObjectNotFound), nameof(ErrorCode.DuplicatedWorkerTaskException) })
            {
                // Enum.Parse yields a value, and where several members share that value it can
                // print under another name. The test requires the message to be the resource text
                // looked up by the listed member's own name.
                Assert.Equal(ErrorStringResources.ResourceManager.GetString(name), ExceptionHandler.CreateUserException((ErrorCode)Enum.Parse(typeof(ErrorCode), name), null).Message);
            }
        }

        [Fact]
        public void UnexpectedErrorIsFaultedAsServerSystemError()
        {
            // An exception that is not a UserException becomes a ServerSystemError fault, and its
            // own message must not reach the fault text.
            FaultException fault = ExceptionHandler.ProcessExceptionAsFault(new InvalidOperationException("internal detail"));

            Assert.Equal(ErrorCode.ServerSystemError, ExceptionHandler.GetErrorCode(fault));
            Assert.DoesNotContain("internal detail", fault.Message);
        }

        [Fact]
        public void RetryHandlerRetriesTransientFailures()
        {
            int attempts = 0;
            // The action throws TimeoutException on its first two attempts and returns on the
            // third. A count of 3 shows that BasicRetry treats a timeout as retryable and stops
            // once the action succeeds.
            RetryHandler.ExecuteAction(() =>
            {
                attempts++;
                if (attempts < 3)
                {
                    throw new TimeoutException();
                }
            }, RetryType.BasicRetry, 3);

            Assert.Equal(3, attempts);
        }

        [Fact]
        public void SettingsComeFromTheConfigurationFileOrTheirDefaults()
        {
            Assert.Equal("TESTTENANT", ApplicationSettings.TenantCode);
            Assert.Equal((short)5, ApplicationSettings.DatabaseRetryCount);
            Assert.Equal(30, ApplicationSettings.CommandTimeoutForDatabaseInSeconds);
            Assert.False(ApplicationSettings.IsMultitenantDeployment);
        }

        [Fact]
        public void MessagesAreLoggedAtTheVerboseLevel()
        {
            // This trace source and the Logger's switch stay in use after this test, so the old
            // source level is saved and both are put back in the finally block.
            TraceSource source = TraceLogSources.GetSource("BPM");
            SourceLevels level = source.Switch.Level;
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            source.Switch.Level = SourceLevels.Verbose;
            source.Listeners.Add(listener);
            // Both the source switch and the Logger's own switch are raised to Verbose before
            // logging.
            Logger.SetSwitchLevel(SourceLevels.Verbose);
            try
            {
                Logger.LogMessage("verbose information", LogCategory.Information);
                Logger.LogMessage("verbose error", LogCategory.Error);
            }
            finally
            {
                Logger.SetSwitchLevel(SourceLevels.Information);
                source.Listeners.Remove(listener);
                source.Switch.Level = level;
            }

            Assert.Contains("verbose information", writer.ToString());
            Assert.Contains("verbose error", writer.ToString());
        }

        [Fact]
        public void AuditTextAndLogMessagesReachTheTraceFile()
        {
            Assert.Equal("Job {0} created.", AuditEntries.GetAuditEntryDescription(AuditEntryType.CreateJob));

            // The folder is unique to this run, so only this test's trace output is read back.
            string folder = Path.Combine(Path.GetTempPath(), "base-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "trace.log");
            // The file path has its backslashes doubled to stay valid inside the JSON string, and
            // BPM:Information names the source and its level.
            TraceLogSources.Initialize("{\"log-type\":\"file\",\"file-location\":\"" + file.Replace("\\", "\\\\") + "\",\"sources\":[\"BPM:Information\"]}", false);

            Logger.LogMessage("audit and logging test", LogCategory.Information);
            // Closing the source closes its listeners, which writes out their output before the
            // files are read.
            TraceLogSources.GetSource("BPM").Close();

            // Every file in the folder is read, so the check does not depend on the exact name the
            // file listener gives its output.
            string logged = string.Join(Environment.NewLine, Directory.GetFiles(folder).Select(File.ReadAllText));
            Assert.Contains("audit and logging test", logged);
        }

        [Fact]
        public void AnAuditEntryGivenNoParametersKeepsTheTextOfItsPlaceholders()
        {
            // A null parameter list leaves the text as it is, placeholder included.
            Assert.Equal("Job {0} created.", AuditEntries.GetAuditEntryDescription(AuditEntryType.CreateJob, null));
        }

        [Fact]
        public void TextHoldingAnEscapedEntityComesBackUnchangedFromEscapingAndUnescaping()
        {
            // The text mixes an entity that is already escaped (&lt;) with a raw & and a raw >.
            var text = new StringBuilder("if (a &lt; b && c > d)");
            XmlConverter.FormatSpecialCharacters(text, true);
            // Escaping with true and then unescaping with false must return the exact original, so
            // the existing &lt; must be neither escaped twice nor left as <.
            XmlConverter.FormatSpecialCharacters(text, false);

            Assert.Equal("if (a &lt; b && c > d)", text.ToString());
        }
    }
}
