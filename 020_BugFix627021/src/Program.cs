/*
 * Overwrites Newtonsoft.Json.dll in the TransformationServer install folder, found through the
 * registry, with bytes embedded as a resource. Main passes the bytes and target path to FileCopier
 * and retries after any exception; a missing install ends the run at once.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace BugFix627021
{
    class Program
    {
        static void Main(string[] args)
        {
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    i++;
                    var fileCopier = new FileCopier();
                    string tsLocation = GetTransformationServerInstallLocation();
                    if (string.IsNullOrEmpty(tsLocation))
                    {
                        Console.WriteLine("TransformationServer is not installed.");
                        // A missing install is not retried, because the registry lookup would give
                        // the same result each time.
                        break;
                    }
                    var fileToReplace = Path.Combine(tsLocation, "Newtonsoft.Json.dll");
                    Console.WriteLine(@"Try #{1}: Replace the file: {0}", fileToReplace, i);
                    fileCopier.Copy(Resource.Newtonsoft_Json, fileToReplace);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(@"Try #{0} failed: {1}", i, ex.Message);
                    // Any failure, including a failed write, moves on to the next attempt.
                    // Reaching the break below means the copy succeeded.
                    continue;
                }
                break;
            }

        }

        private static string GetTransformationServerInstallLocation()
        {
            try
            {
                // If the key is absent, OpenSubKey returns null and GetValue throws; the catch
                // turns that, and a non-string value, into an empty string.
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galtarix\TransformationServer\"))
                {
                    var keyValue = (string)key.GetValue("InstallLocation");
                    return keyValue;
                }
            }
            catch (Exception)
            {

            }

            return string.Empty;
        }
    }

    class FileCopier
    {
         public void Copy(byte[] sourceFile, string fileToReplace)
        {
            // WriteAllBytes creates or overwrites the target; a locked or protected file throws
            // back into Main's retry loop.
            File.WriteAllBytes(fileToReplace, sourceFile);
        }
    }
}
