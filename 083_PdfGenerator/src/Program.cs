/*
 * Parses Key=Value arguments, loads build options and pages from the named JSON files, and writes
 * the PDF built from them to the output file. Any failure is printed to standard error and returns
 * exit code 1; success returns 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galtarix.CEBPM.PdfCreator;
using Newtonsoft.Json;

namespace PdfGenerator
{
    class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                if (args.Length < 3)
                {
                    Console.Error.WriteLine("Incorrect usage");
                    return 1;
                }

                string outFile = null;
                BuildOptions buildOptions = null;
                List<PageData> pages = null;

                foreach (var arg in args)
                {
                    // Splitting into at most two parts keeps any later '=' in the value, so
                    // "OutputFile=a=b.pdf" gives "a=b.pdf"; an argument with no value yields one
                    // part, and the next index throws into the catch.
                    var parts = arg.Split(new[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    var key = parts[0];
                    var value = parts[1];

                    // Keys are case-sensitive, unknown ones are ignored, and a repeated key
                    // overwrites the earlier one.
                    switch (key)
                    {
                        case nameof(BuildOptions):
                            var buildOptionsJson = File.ReadAllText(value);
                            buildOptions = JsonConvert.DeserializeObject<BuildOptions>(buildOptionsJson);
                            break;
                        case "Pages":
                            var pagesJson = File.ReadAllText(value);
                            pages = JsonConvert.DeserializeObject<List<PageData>>(pagesJson);
                            break;
                        case "OutputFile":
                            outFile = value;
                            break;
                    }
                }

                if (string.IsNullOrEmpty(outFile) || buildOptions == null || pages == null) 
                {
                    Console.Error.WriteLine("Incorrect usage");
                    return 1;
                }

                PdfCreator pdfCreator = new PdfCreator(pages);

                // File.Create truncates an existing file, so a build that throws leaves a partial
                // file.
                using (var fileStream = File.Create(outFile))
                {
                    pdfCreator.Build(fileStream, buildOptions);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            return 0;
        }
    }
}
