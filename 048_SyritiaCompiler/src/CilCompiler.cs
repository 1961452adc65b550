using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Syritia.Components;
using System.Text;

namespace Syritia.Compiler
{
    /// <summary>
    /// Represents a cil compiler, that is a compiler that emits code in Common Intermediate Language (CIL),
    /// also called Microsoft intermediate language (MSIL) or just IL.
    /// </summary>
    public class CilCompiler : ICilCompiler
    {
        #region private fields

        /// <summary>
        /// The same file name is hardcoded in the process arguments below, so both must change
        /// together.
        /// </summary>
        private const string OptionsFileName = "cilc.opt";
        private string compilerExe;

        #endregion // private fields

        #region ctor

        /// <summary>
        /// Initializes an instance of a <see cref="CilCompiler"/>.
        /// </summary>
        /// <param name="compilerExe">The fully qualified path to the cilc executable used to generate cil images.</param>
        public CilCompiler(string compilerExe)
        {
            this.compilerExe = compilerExe;
        }

        #endregion // ctor

        #region ICilCompiler Members

        /// <summary>
        /// Generates a cil image. 
        /// </summary>
        /// <param name="source">The IECSource file that is the source file for the compilation.</param>
        /// <param name="messageLog">The message log that receives messages emitted during image generation.</param>
        /// <param name="parameters">The parameters for the image generation, when null default parameters are used.</param>
        /// <returns>True, when the image was generated successfully, false, if not.</returns>
        public bool GenerateImage(string source, IMessageLog messageLog, params string[] parameters)
        {
            bool result = false;
            try
            {
                // A missing source file returns false without starting the compiler or logging
                // anything.
                if(File.Exists(source))
                {
                    // The options file is written next to the source. FileMode.Create truncates
                    // the file left by any earlier run.
                    string optionsFile = Path.Combine(Path.GetDirectoryName(source), OptionsFileName);
                    using (FileStream optStream = new FileStream(optionsFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        BinaryWriter bw = new BinaryWriter(optStream);
                        // The first option names the output after the source file without its
                        // extension, so "C:\p\main.st" gives "-exename main".
                        string temp = String.Format(CultureInfo.InvariantCulture, "-exename {0}", Path.GetFileNameWithoutExtension(source)) + Environment.NewLine;
                        // hardcoded utf-8 encoding
                        bw.Write(Encoding.UTF8.GetBytes(temp));
                        if (parameters != null)
                        {
                            // Each parameter becomes one line of the options file, and an empty
                            // array adds nothing.
                            parameters.ToList().ForEach(parameter => bw.Write(Encoding.UTF8.GetBytes(parameter + Environment.NewLine)));
                        }
                        bw.Flush();
                    }
                    using (Process process = new Process())
                    {
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.CreateNoWindow = true;
                        process.StartInfo.RedirectStandardError = true;
                        process.StartInfo.FileName = this.compilerExe;
                        // This relative name resolves against the working directory set below,
                        // which is the folder the options file was written to.
                        process.StartInfo.Arguments = "-optfile cilc.opt";
                        process.StartInfo.WorkingDirectory = Path.GetDirectoryName(source);
                        List<string> errorMessages = new List<string>();
                        // The handler runs on a reader thread and drops blank lines. The list is
                        // read only after WaitForExit.
                        process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
                        {
                            if (!string.IsNullOrEmpty(e.Data))
                            {
                                errorMessages.Add(e.Data);
                            }
                        };
                        process.Start();
                        if (Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX)
                        {
                            process.BeginErrorReadLine();
                        }
                        else
                        {
                            // async read causes a lot of errors on mono, so on Unix and Mac the
                            // lines are read here, up to the end of the stream.
                            string line;
                            while ((line = process.StandardError.ReadLine()) != null)
                            {
                                if (!string.IsNullOrEmpty(line))
                                {
                                    errorMessages.Add(line);
                                }
                            }
                        }
                        // There is no timeout. The call blocks until the tool exits, and the
                        // parameterless overload also waits for pending error-line callbacks.
                        process.WaitForExit();
                        if (Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.MacOSX)
                        {
                            // Reading is only cancelled where it was begun, because
                            // CancelErrorRead throws when no asynchronous read is active.
                            process.CancelErrorRead();
                        }
                        // Messages are logged only when a log is given. The result still depends
                        // on the exit code alone.
                        if (messageLog != null)
                        {
                            FilterMessages(errorMessages);
                            errorMessages.ForEach(temp => messageLog.Message(temp, MessageSeverity.Error));
                        }
                        // Only exit code 0 counts as success, even if error lines were printed.
                        result = process.ExitCode == 0;
                    }
                }
            }
            catch(Exception)
            {   
                // the exception is converted into an compiler error by the caller, so we just ignore it here
            }
            // Any exception, including failure to start the tool, ends here as false.
            return result;
        }

        /// <summary>
        /// Drops repeated lines, keeping the first of each.
        /// </summary>
        private static void FilterMessages(List<string> errorMessages)
        {
            List<string> distinct = errorMessages.Distinct().ToList();
            errorMessages.Clear();
            errorMessages.AddRange(distinct);
        }

        #endregion
    }
}
