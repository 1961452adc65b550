/*
 * Trace listener that writes to a log file named after the application config file. If the folder
 * is not writable, it falls back to the user application-data folder, and it tries numbered names
 * when a file is busy. Every trace override passes its source through InsertIndent. Each Start
 * event indents the following entries by two spaces, and the matching Stop event removes that
 * indent.
 */
namespace Syritia.Internal.Components
{
    using System;
    using System.Diagnostics;
    using System.IO;

    using Syritia.Components;

    public class LogFileTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Number of Start events not yet matched by a Stop event; the check in InsertIndent keeps
        /// it from going below zero.
        /// </summary>
        private int indentCounter;

        public LogFileTraceListener()
            : base(CreateWriter(), "Syritia.LogFileTraceListener")
        {
        }

        #region overrides
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            source = this.InsertIndent(eventType, source);
            base.TraceEvent(eventCache, source, eventType, id, format, args);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            source = this.InsertIndent(eventType, source);
            base.TraceEvent(eventCache, source, eventType, id, message);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
        {
            source = this.InsertIndent(eventType, source);
            base.TraceEvent(eventCache, source, eventType, id);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            source = this.InsertIndent(eventType, source);
            base.TraceData(eventCache, source, eventType, id, data);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            source = this.InsertIndent(eventType, source);
            base.TraceData(eventCache, source, eventType, id, data);
        }

        /// <summary>
        /// Transfers are indented as Verbose events, so they never change the indent depth.
        /// </summary>
        public override void TraceTransfer(TraceEventCache eventCache, string source, int id, string message, Guid relatedActivityId)
        {
            source = this.InsertIndent(TraceEventType.Verbose, source);
            base.TraceTransfer(eventCache, source, id, message, relatedActivityId);
        }
        #endregion overrides

        /// <summary>
        /// Both extensions are stripped, so "Tool.exe.config" becomes "Tool". The candidates are
        /// then "Tool.log", "Tool_2.log" and so on up to "Tool_100.log".
        /// </summary>
        private static StreamWriter CreateWriter()
        {
            string configName = Path.ChangeExtension(
                Path.ChangeExtension(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null), null);
            StreamWriter writer = null;
            // Ensures the switch to the user application-data folder happens at most once.
            bool left = false;
            const int MaxCount = 100;

            for (int i = 1; i <= MaxCount; i++)
            {
                string tryLogName = configName;

                if (i == 1)
                {
                    tryLogName += ".log";
                }
                else
                {
                    tryLogName += string.Format("_{0}.log", i);
                }

                try
                {
                    writer = new StreamWriter(tryLogName);
                }
                catch (UnauthorizedAccessException)
                {
                    // happens when application is not writable, e.g. in Program Files
                    if (left == false)
                    {
                        left = true;
                        string simpleLogName = Path.GetFileName(configName);
                        configName = Path.Combine(ApplicationPaths.UserAppDataPath, simpleLogName);
                        // Retries the same number in the new folder; continue would otherwise
                        // advance to the next name.
                        i--;
                        continue;
                    }
                }
                catch (IOException)
                {
                }

                if (writer != null)
                {
                    break;
                }
            }

            // All 100 names have failed, so no listener can be created.
            if (writer == null)
            {
                throw new GeneralSyritiaException("Not possible to generate a log file for this application instance.");
            }

            return writer;
        }

        /// <summary>
        /// Example: a Start event at depth 0 is written unindented and raises the depth to 1. The
        /// next Information event gets two leading spaces. The matching Stop event lowers the depth
        /// to 0 first, so it lines up with its Start.
        /// </summary>
        private string InsertIndent(TraceEventType eventType, string source)
        {
            if (eventType == TraceEventType.Stop && this.indentCounter > 0)
            {
                this.indentCounter--;
            }

            for (int i = 0; i < this.indentCounter; i++)
            {
                source = source.Insert(0, "  ");
            }

            if (eventType == TraceEventType.Start)
            {
                this.indentCounter++;
            }

            return source;
        }
    }

}
