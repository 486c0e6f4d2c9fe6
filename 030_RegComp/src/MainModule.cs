/*
 * Registers or unregisters three COM DLLs by running regsvr32 silently inside a hidden cmd.exe,
 * one DLL at a time. Main first scans the command line for an unregister switch and a version
 * value. It then builds each DLL path from a shared components folder under the common program
 * files directory and that version, and runs the commands in turn. If the folder does not exist,
 * nothing is run.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace RegComp
{
    internal static class MainModule
    {
        private const AppWinStyle CmdAppWinStyle = AppWinStyle.Hide;
        private const string CmdCommand = "c";
        [STAThread]
        public static void Main()
        {
            string str = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\Tungsten\\Components";
            bool flag = false;
            // The version is placed into each file name as Name.version.dll, so "/v 2" gives
            // CscProj.2.dll.
            string str2 = string.Empty;
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            int index = 0;
            checked
            {
                int num = commandLineArgs.Length - 1;
                for (int index2 = index; index2 <= num; ++index2)
                {
                    // Only an exact /u, in any letter case, switches all three commands to
                    // unregister mode.
                    if (Operators.CompareString(commandLineArgs[index2].ToLower(), "/u", false) == 0)
                        flag = true;
                    // Any argument starting with /v takes the next argument as the version and
                    // skips past it. A trailing /v with no value throws.
                    if (commandLineArgs[index2].ToLower().StartsWith("/v"))
                    {
                        if (index2 + 1 < commandLineArgs.Length)
                        {
                            ++index2;
                            str2 = commandLineArgs[index2];
                        }
                        else
                        {
                            throw new Exception("Missing argument for version (/v).");
                        }
                    }
                }
            }
            if (System.IO.Directory.Exists(str))
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(str + Conversions.ToString(System.IO.Path.DirectorySeparatorChar) + "CscProj." + str2 + ".dll");
                string str3;
                if (!flag)
                    str3 = "regsvr32.exe /s \"" + fileInfo.FullName + "\"";
                else
                    str3 = "regsvr32.exe /u /s \"" + fileInfo.FullName + "\"";
                // The true argument makes Shell wait for the process to exit, and -1 sets no
                // timeout, so each command finishes before the next starts.
                Interaction.Shell("cmd.exe /c \"" + str3 + "\"", AppWinStyle.Hide, true, -1);
                fileInfo = new System.IO.FileInfo(str + System.IO.Path.DirectorySeparatorChar + "CscXDoc." + str2 + ".dll");
                if (!flag)
                    str3 = "regsvr32.exe /s \"" + fileInfo.FullName + "\"";
                else
                    str3 = "regsvr32.exe /u /s \"" + fileInfo.FullName + "\"";
                Interaction.Shell("cmd.exe /c \"" + str3 + "\"", AppWinStyle.Hide, true, -1);
                fileInfo = new System.IO.FileInfo(str + System.IO.Path.DirectorySeparatorChar + "CscImg." + str2 + ".dll");
                if (!flag)
                    str3 = "regsvr32.exe /s \"" + fileInfo.FullName + "\"";
                else
                    str3 = "regsvr32.exe /u /s \"" + fileInfo.FullName + "\"";
                Interaction.Shell("cmd.exe /c \"" + str3 + "\"", AppWinStyle.Hide, true, -1);
            }
        }
    }
}
