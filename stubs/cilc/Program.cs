// Stand-in for cilc, the maker's IEC compiler that CilCompiler.GenerateImage starts. It is no compiler:
// it reads the options file given with -optfile (one option a line, "-exename NAME" first), finds the
// IEC text source NAME.st or NAME.il beside it, checks the options and the source, and answers the way
// GenerateImage reads it: each error as one line on standard error, exit code 0 when there was none and
// 1 otherwise.
// On success it writes NAME.img, the source's bytes, as the "image".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cilc
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            List<string> errors = new List<string>();
            int index = Array.IndexOf(args, "-optfile");
            if (index < 0 || index + 1 >= args.Length)
            {
                Console.Error.WriteLine("cilc: error: no options file given (-optfile FILE)");
                return 1;
            }
            string optionsFile = args[index + 1];
            if (!File.Exists(optionsFile))
            {
                Console.Error.WriteLine("cilc: error: options file '" + optionsFile + "' not found");
                return 1;
            }

            string exeName = null;
            int lineNumber = 0;
            foreach (string rawLine in File.ReadAllLines(optionsFile))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (line.Length == 0)
                    continue;
                string[] parts = line.Split(new[] { ' ' }, 2);
                if (!parts[0].StartsWith("-", StringComparison.Ordinal))
                    errors.Add(string.Format("{0}({1}): error: '{2}' is no option", optionsFile, lineNumber, line));
                else if (parts[0] == "-exename")
                    exeName = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            }
            if (string.IsNullOrEmpty(exeName))
                errors.Add(optionsFile + ": error: -exename missing");

            string directory = Path.GetDirectoryName(Path.GetFullPath(optionsFile));
            // CilCompiler names the source without its extension: an IEC text source, NAME.st or NAME.il.
            string[] sources = string.IsNullOrEmpty(exeName) ? new string[0] : new[] { ".st", ".il" }
                .Select(extension => Path.Combine(directory, exeName + extension)).Where(File.Exists).ToArray();
            string source = sources.Length == 1 ? sources[0] : null;
            if (!string.IsNullOrEmpty(exeName) && sources.Length == 0)
                errors.Add("error: no source for '" + exeName + "'");
            else if (sources.Length > 1)
                errors.Add("error: more than one source for '" + exeName + "': " + string.Join(", ", sources));
            else if (source != null && new FileInfo(source).Length == 0)
                errors.Add(source + "(1): error: the source is empty");

            errors.ForEach(e => Console.Error.WriteLine(e));
            if (errors.Count > 0)
                return 1;
            File.WriteAllBytes(Path.Combine(directory, exeName + ".img"), File.ReadAllBytes(source));
            return 0;
        }
    }
}
