/*
 * Registers or unregisters the DLLs in one folder by running the system regsvr32 once per matching
 * file. Main echoes its arguments, checks how many there are, then parses /path, /pre and /u in
 * any order. It then builds the regsvr32 switches and runs regsvr32 on each matching file in turn,
 * waiting for it to finish and printing its result. OutputHelp prints the usage text after a wrong
 * argument count or a parse error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;


namespace ComReg
{
    class Program
    {
        private enum RegistationMode
        {
            Register,
            Unregister
        }

        static void Main(string[] args)
        {
           string argData =  args.Aggregate(string.Empty, (current, argument) =>
            {
                return current + argument + " ";
            });

            Console.WriteLine(argData);


            // Only 2, 4 or 5 arguments pass, e.g. "/path C:\x" is 2, adding "/pre Foo" makes 4,
            // and adding "/u" makes 5.
            if(args.Length != 2 && args.Length !=4 && args.Length != 5) 
            {
                OutputHelp();
                return;
            }

            string path = string.Empty;
            string argumentPrefix = string.Empty;
            // Register is the default and only the /u switch changes it.
            RegistationMode mode = RegistationMode.Register;

            try
            {
                // Switches are matched case-insensitively and any other token is ignored; a switch
                // that takes a value consumes the next argument by advancing i.
                for (int i = 0; i < args.Length; i++)
                {
                    var argument = args[i];

                    if (argument.ToLower() == "/u")
                    {
                        mode = RegistationMode.Unregister;
                    }
                    else if(argument.ToLower() == "/path")
                    {
                        if(i + 1 < args.Length)
                        {
                            path = args[i + 1];
                            i++;
                        }
                        else
                        {
                            throw new Exception("Missing argument for path (/path)");
                        }

                    }else if(argument.ToLower() == "/pre")
                    {
                        if(i + 1 < args.Length)
                        {
                            argumentPrefix = args[i + 1];
                            i++;
                        }
                        else
                        {
                            throw new Exception("Missing argument for dll prefix (/pre)");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Usage is printed first, then the exception is rethrown, so the program ends
                // without touching any file.
                OutputHelp();
                throw ex;
            }

            // Quote characters are removed so that a path passed with embedded quotes can still be
            // found by Directory.Exists.
            path = path.Replace("\"","");

            Console.Write("Destination path: " + path);

            if (!Directory.Exists(path))
            {
                Console.Write("Directory does not exist: " + path);
                return;
            }

            // The /s switch runs regsvr32 silently, without message boxes, and adding /u makes it
            // unregister instead.
            string regArgument = "/s ";
            if(mode == RegistationMode.Unregister)
            {
                regArgument = regArgument + "/u ";
            }

            var dir = new DirectoryInfo(path);

            // With prefix "Foo" the pattern is "Foo*.dll", while an empty prefix matches every DLL
            // in the folder.
            foreach (var file in dir.GetFiles(argumentPrefix + "*.dll"))
            {
                Process process = new System.Diagnostics.Process();
                // The file name is wrapped in quotes so a path containing spaces reaches regsvr32
                // as one argument.
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = Path.Combine(Environment.SystemDirectory, "regsvr32.exe"),
                    Arguments = regArgument + "\"" + file.FullName + "\"",
                    UseShellExecute = true,
                    CreateNoWindow = true
                };
                process.StartInfo = startInfo;
                // regsvr32 is waited for, so the printed result reflects its exit code.
                var success = process.Start();
                // If Start returns false, the file counts as a failure and there is no wait.
                if (success)
                {
                    process.WaitForExit();
                    success = process.ExitCode == 0;
                }

                Console.WriteLine("Process exit: " + (success? "success" : "No success"));

                //results might be wrong -  this may "help" while system is still registering
                if (success ==false)
                {
                    // Each failed file delays the next one by five seconds.
                    Thread.Sleep(5000);
                }
                process.Dispose();
            }
        }

        static void OutputHelp()
        {
            Console.WriteLine("/path - required path where the dlls are");
            Console.WriteLine("/pre - optional prefix used for prefix*.dll to register dlls");
            Console.WriteLine("/u - optional unregister");
        }
    }
}
