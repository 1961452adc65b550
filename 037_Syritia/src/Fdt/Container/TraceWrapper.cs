/*
 * Turns resource keys and values into log entries on TraceSource objects that callers pass in, and
 * passes selected messages on to the user interface through static events. Each logging form does
 * nothing for a null source or for a level the source's switch rejects. Otherwise it first
 * announces the source through EvaluateTraceSource, then builds the text with the matching
 * CreateMessageString, writes the entry with id 0, and raises ErrorOccured for Error or Critical
 * entries. A key with no resource text is reported as a warning on the class's own source, through
 * a call back into the zero-value form. The WriteMessageToLogDebug forms only forward their
 * arguments, and callers built without DEBUG drop those calls. Defining TRACE here keeps the
 * TraceEvent and TraceData calls compiled in, because the framework marks those methods
 * conditional on TRACE.
 */
#define TRACE

using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Kapselungsklasse fuer globale Tracesource des FDT Container
    /// </summary>
    public static class TraceWrapper
    {
        #region Variablen

        /// <summary>
        /// Source named after this class that receives the warnings CreateMessageString writes when
        /// a resource key has no text. Inside CreateMessageString this name refers to this field,
        /// while in each WriteMessageToLog the parameter of the same name hides it. Its level is
        /// SourceLevels.Error, so ShouldTrace(Warning) is false and those warnings are dropped
        /// unless its Switch level is changed to include warnings.
        /// </summary>
        [System.NonSerialized]
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.TraceWrapper", SourceLevels.Error);

        /// <summary>
        /// Sources already announced through TraceSourceAdded. Only EvaluateTraceSource adds to it,
        /// and the TraceSources property hands it out directly. A source enters the list only if
        /// TraceSourceAdded has a handler when the source is used. A source used before anyone
        /// subscribes is therefore announced on its first use after a subscription.
        /// </summary>
        private static IList<TraceSource> traceSources = new List<TraceSource>();

        #endregion

        #region Events

        /// <summary>
        /// Event zum Aufruf des Benutzer-Interfaces <br/>
        /// should be used to warn the user in particular situations (FDT Container Mdul only)
        /// </summary>
        public static event System.EventHandler<UserMessageEventArgs> UserMessage;

        /// <summary>
        /// Event, das gemeldet wird, wenn eine neue Tracesource verwendet wird
        /// </summary>
        public static event System.EventHandler<TraceSourceAddedEventArgs> TraceSourceAdded;

        /// <summary>
        /// Raised with a null sender and a new EventArgs after each Error or Critical entry that a
        /// WriteMessageToLog form actually writes. An entry the switch filters out, or one written
        /// at Warning or below, raises nothing. The args carry no detail, so a handler must look in
        /// the log to learn which message caused it.
        /// </summary>
        public static event System.EventHandler<System.EventArgs> ErrorOccured;

        #endregion

        #region Methoden

        #region WriteMessageToLog

        /// <summary>
        /// schreibt Nachricht in ein log (8 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4, string resourceKey5, string value5, string resourceKey6, string value6, string resourceKey7, string value7,
                                                string resourceKey8, string value8,
                                                TraceEventType logLevel)
        {
            // A null source makes the whole call a no-op: no text is built, no source is announced
            // and ErrorOccured is not raised.
            if (traceSource != null)
            {
                // Checking the switch before anything else keeps the eight resource lookups and
                // the string joining out of calls at levels the source would discard. It also
                // means an Error entry that the switch filters out raises no ErrorOccured.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // The source is announced before its entry is written, so a TraceSourceAdded
                    // handler that adds listeners to the source receives this first entry as well.
                    EvaluateTraceSource(traceSource);
                    // Keys and values are joined in the order key1, value1, key2, value2 and so on
                    // up to value8, with no separators. The level goes along so that
                    // missing-resource warnings are skipped for Verbose entries.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2,
                                                                resourceKey3, value3,
                                                                resourceKey4, value4,
                                                                resourceKey5, value5,
                                                                resourceKey6, value6,
                                                                resourceKey7, value7,
                                                                resourceKey8, value8);
                    // The event id is 0 in every form here. The level sets the entry type, and
                    // listener filters on the source may still reject the entry after the switch
                    // has passed it.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Critical and Error take separate branches that do the same thing, so each
                    // entry written at either level raises ErrorOccured once.
                    if (logLevel == TraceEventType.Critical)
                    {
                        // The null check skips raising when nobody has subscribed. Handlers run
                        // synchronously on the caller's thread, after TraceEvent has returned.
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        // Same notification as for Critical, so a handler cannot tell the two
                        // levels apart from the event alone.
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (7 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4, string resourceKey5, string value5, string resourceKey6, string value6, string resourceKey7, string value7,
                                                TraceEventType logLevel)
        {
            // Seven-pair form of the same sequence: null check, switch, announce, build, write,
            // notify. A null source again does nothing at all.
            if (traceSource != null)
            {
                // The switch check guards the seven lookups. With the switch at
                // SourceLevels.Error, for example, a Warning call returns here without touching
                // the ResourceManager.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // Only calls that pass the switch announce their source, so a source whose
                    // level rejects every call never reaches TraceSourceAdded or the TraceSources
                    // list.
                    EvaluateTraceSource(traceSource);
                    // The seven-pair builder produces key1 text, value1, and so on through value7,
                    // all run together.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2,
                                                                resourceKey3, value3,
                                                                resourceKey4, value4,
                                                                resourceKey5, value5,
                                                                resourceKey6, value6,
                                                                resourceKey7, value7);
                    // Written with id 0. Since the text was built before this call, its cost is
                    // only paid for levels the switch accepts.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Only Critical and Error lead to ErrorOccured. Warning, Information and
                    // Verbose entries are written without notice.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (6 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4, string resourceKey5, string value5, string resourceKey6, string value6,
                                                TraceEventType logLevel)
        {
            // Six-pair form of the same flow. The checks, the announcement and the notification
            // behave exactly as in the eight-pair form.
            if (traceSource != null)
            {
                // A rejected level returns before any lookup, so a ResourceManager that would
                // throw is never reached for filtered calls.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // The announcement happens at most once per source while a TraceSourceAdded
                    // handler exists; later calls only pay for the list lookup.
                    EvaluateTraceSource(traceSource);
                    // Keys one to six are resolved. A key with no text in the ResourceManager
                    // stays in the message as the raw key.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2,
                                                                resourceKey3, value3,
                                                                resourceKey4, value4,
                                                                resourceKey5, value5,
                                                                resourceKey6, value6);
                    // Entry type and text come from this call alone, and the id is again 0.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Only Error and Critical notify. Both branches raise the same event with
                    // empty args.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (5 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4, string resourceKey5, string value5,
                                                TraceEventType logLevel)
        {
            // Five-pair form. A null source ends the call before anything else happens.
            if (traceSource != null)
            {
                // The switch is consulted on the source passed in, not on the class's own source,
                // so each caller's configuration decides its own filtering.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // Announcing before writing keeps the TraceSources list in step with every
                    // source that has actually written something, as long as a handler was
                    // attached.
                    EvaluateTraceSource(traceSource);
                    // Five pairs joined without separators. For example, keys resolving to "A "
                    // and "B " with values "1" and "2", and the rest empty, give "A 1B 2".
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2,
                                                                resourceKey3, value3,
                                                                resourceKey4, value4,
                                                                resourceKey5, value5);
                    // The entry goes to all listeners of the given source through TraceEvent with
                    // id 0.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Errors and critical entries notify ErrorOccured subscribers after the write.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (5 Werte)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4, string resourceKey5, string value5,
                                                TraceEventType logLevel)
        {
            // Forwards unchanged, level included, to the five-pair WriteMessageToLog. Because the
            // method is marked Conditional("DEBUG"), a caller compiled without the DEBUG symbol
            // drops the call entirely, including the evaluation of its arguments. The plain form,
            // in contrast, always runs.
            WriteMessageToLog(traceSource,
                                resourceManager,
                                    resourceKey1, value1,
                                    resourceKey2, value2,
                                    resourceKey3, value3,
                                    resourceKey4, value4,
                                    resourceKey5, value5,
                                    logLevel);
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (4 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4,
                                                TraceEventType logLevel)
        {
            // Four-pair form. As with the others, a null source writes and raises nothing.
            if (traceSource != null)
            {
                // Filtering by level happens before the four lookups and before the announcement.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // A source seen here for the first time is added to the list and announced if
                    // a TraceSourceAdded handler exists.
                    EvaluateTraceSource(traceSource);
                    // Keys one to four are resolved and interleaved with their values; a null
                    // value adds nothing.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2,
                                                                resourceKey3, value3,
                                                                resourceKey4, value4);
                    // Writes the built text with id 0 at the caller's level.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Critical and Error entries go on to notify; all other levels end the call
                    // here.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (4 Werte)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                string resourceKey4, string value4,
                                                TraceEventType logLevel)
        {
            // Debug counterpart of the four-pair form. It disappears from callers built without
            // DEBUG; otherwise it behaves exactly like the plain form at the level given.
            WriteMessageToLog(traceSource,
                                resourceManager,
                                    resourceKey1, value1,
                                    resourceKey2, value2,
                                    resourceKey3, value3,
                                    resourceKey4, value4,
                                    logLevel);
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (3 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                TraceEventType logLevel)
        {
            // Three-pair form, with the same order of checks and steps as the larger forms.
            if (traceSource != null)
            {
                // When the level fails the switch, no resource lookup, no announcement and no
                // event occur.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // The source is announced before its first written entry, which lets handlers
                    // prepare it.
                    EvaluateTraceSource(traceSource);
                    // Three keys resolved and joined with three values, with no spacing added. Any
                    // spacing must be in the resource texts or the values.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2,
                                                                resourceKey3, value3);
                    // The entry is written once here, at the caller's level and with id 0.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Error-level and critical entries raise ErrorOccured after they are written.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (3 Werte)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                TraceEventType logLevel)
        {
            // Conditional on DEBUG at the call site; it forwards to the three-pair form, keeping
            // the caller's level.
            WriteMessageToLog(traceSource,
                                resourceManager,
                                    resourceKey1, value1,
                                    resourceKey2, value2,
                                    resourceKey3, value3,
                                    logLevel);
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (2 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2,
                                                TraceEventType logLevel)
        {
            // Two-pair form. A null source means the call has no effect.
            if (traceSource != null)
            {
                // The switch on the given source decides everything that follows, including
                // whether ErrorOccured can fire.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // First use of a source with a subscriber present adds it to the announced
                    // list.
                    EvaluateTraceSource(traceSource);
                    // For example, key1 resolving to "Opened ", value1 "p.xml", key2 null and
                    // value2 "x" give "Opened p.xmlx".
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey1, value1,
                                                                resourceKey2, value2);
                    // Same write as the larger forms: id 0, the caller's level, and the built
                    // text.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Only the two error levels notify.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (2 Werte)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey1, string value1, string resourceKey2, string value2,
                                                TraceEventType logLevel)
        {
            // Compiled out at call sites without DEBUG. In debug builds it is identical to calling
            // the two-pair form.
            WriteMessageToLog(traceSource,
                                resourceManager,
                                    resourceKey1, value1,
                                    resourceKey2, value2,
                                    logLevel);
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (1 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey, string value,
                                                TraceEventType logLevel)
        {
            // One-pair form, also the target of the level-less one-value overload further down,
            // which uses Error.
            if (traceSource != null)
            {
                // Cheap level test first, so filtered calls do not look up the single key.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // Announces the source on its first successful use while a handler is
                    // attached.
                    EvaluateTraceSource(traceSource);
                    // The result is the resolved key text followed directly by the value, or the
                    // raw key if the lookup failed.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey, value);
                    // Written with id 0 at the requested level.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Error or Critical also raises ErrorOccured; other levels do not.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (1 Werte)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey, string value,
                                                    TraceEventType logLevel)
        {
            // Debug-only forwarder for one pair. Callers without DEBUG lose both the call and the
            // evaluation of its arguments.
            WriteMessageToLog(traceSource,
                                resourceManager,
                                    resourceKey, value,
                                    logLevel);
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (0 Werte)
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey,
                                                TraceEventType logLevel)
        {
            // Zero-value form. It is also the one CreateMessageString calls back into, with the
            // class's own source and a null ResourceManager, to report missing resource texts.
            if (traceSource != null)
            {
                // For those missing-resource warnings this check runs against the class's own
                // source at Warning level, which its Error default rejects.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // When a warning does get through, this announces the class's own source like
                    // any other.
                    EvaluateTraceSource(traceSource);
                    // With a null ResourceManager, as in the missing-resource warnings, the key
                    // itself is the whole message. No lookup runs, so that call cannot trigger yet
                    // another warning, and it never goes more than one level deep.
                    string messageString = CreateMessageString(resourceManager, logLevel,
                                                                resourceKey);
                    // Writes the single resolved or raw key with id 0.
                    traceSource.TraceEvent(logLevel, 0, messageString);
                    // Error and Critical notify. The Warning-level call-backs from
                    // CreateMessageString never do.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (0 Werte)
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey,
                                                    TraceEventType logLevel)
        {
            // Debug forwarder for the key-only form, keeping the caller's level; it is removed at
            // call sites without DEBUG.
            WriteMessageToLog(traceSource,
                                resourceManager,
                                    resourceKey,
                                    logLevel);
        }


        /// <summary>
        /// Forms without a level, as the XML wrappers call them: an error entry, and a verbose one
        /// for the debug form.
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey)
        {
            // Uses Error, so a written entry also raises ErrorOccured.
            WriteMessageToLog(traceSource, resourceManager, resourceKey, TraceEventType.Error);
        }

        /// <summary>
        /// Writes one key and one value as an Error entry through the one-pair form: the key's text
        /// followed directly by the value.
        /// </summary>
        public static void WriteMessageToLog(TraceSource traceSource, ResourceManager resourceManager, string resourceKey, string value)
        {
            WriteMessageToLog(traceSource, resourceManager, resourceKey, value, TraceEventType.Error);
        }

        /// <summary>
        /// Writes at Verbose, which the switch passes only when it is set to Verbose or All.
        /// Verbose also stops CreateMessageString from warning about a key with no resource text.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, ResourceManager resourceManager, string resourceKey)
        {
            WriteMessageToLog(traceSource, resourceManager, resourceKey, TraceEventType.Verbose);
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (0-8 Werte)
        /// </summary>
        /// <remarks>to be used in all case, but the FDT Container modules<br/>
        ///as this uses the correct resource manager for the emitted log entry</remarks>
        public static void WriteMessageToLog(TraceSource traceSource, string resourceKey,
                                                TraceEventType logLevel, params object[] parameters)
        {
            // Unlike the ResourceManager forms, this one does no lookup. The raw key goes out with
            // the "@FDTResources" suffix, and resolving it is left to the listeners on the source.
            if (traceSource != null)
            {
                // The switch still comes first, so filtered levels neither announce the source nor
                // raise ErrorOccured.
                if (traceSource.Switch.ShouldTrace(logLevel))
                {
                    // Sources used only through this form are announced the same way as those used
                    // through the ResourceManager forms.
                    EvaluateTraceSource(traceSource);
                    // TraceData receives this three-element array itself as its data, so listeners
                    // see three items: the literal "1", the suffixed key, and the caller's
                    // parameters array nested whole as the third item rather than spread out. A
                    // call with no extra arguments passes an empty parameters array.
                    traceSource.TraceData(logLevel, 0, new object[] { "1", resourceKey + "@FDTResources", parameters });
                    // As in the other forms, Error and Critical entries raise ErrorOccured once
                    // after TraceData returns.
                    if (logLevel == TraceEventType.Critical)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                    else if (logLevel == TraceEventType.Error)
                    {
                        if (ErrorOccured != null)
                        {
                            ErrorOccured(null, new System.EventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// schreibt Nachricht in ein log  (0-8 Werte)
        /// </summary>
        /// <remarks>to be used in all case, but the FDT Container modules<br/>
        ///as this uses the correct resource manager for the emitted log entry</remarks>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteMessageToLogDebug(TraceSource traceSource, string resourceKey,
                                                    TraceEventType logLevel, params object[] parameters)
        {
            // Passes the parameters array on as an object[], which matches the params parameter
            // directly, so it is not wrapped a second time; the call is dropped without DEBUG.
            WriteMessageToLog(traceSource,
                                resourceKey,
                                    logLevel,
                                    parameters);
        }
        #endregion

        #region UserMessage
        /// <summary>
        /// meldet Nachricht an den Benutzer  (0-8 Werte)
        /// </summary>
        public static void WriteMessageToUser(string resourceKey, TraceEventType logLevel, params object[] parameters)
        {
            // The table of keys that may reach the user is filled on the first call, while it is
            // still empty. Dictionary.Add throws on a repeated key, and the emptiness check keeps
            // these three keys from being added again.
            if (userMessageResourceKeys.Count == 0)
            {
                // Each key maps to the code that becomes the fragment of its help locator. For
                // example, DtmManager.OnDtmInstanceLimitReached gives a locator ending in #0006.
                userMessageResourceKeys.Add("SyritiaFdtContainer.VerifyProject.DtmNotFound", "0003");
                userMessageResourceKeys.Add("DtmManager.OnDtmInstanceLimitReached", "0006");
                userMessageResourceKeys.Add("DtmManager.OnDtmInstanceLimitReaching", "0007");
            }
            // Keys not in the table are ignored without any log entry. The lookup is
            // case-sensitive, because the dictionary uses the default string comparer.
            if (userMessageResourceKeys.ContainsKey(resourceKey))
            {
                // No switch or trace source applies here: the level is only passed on in the event
                // args. Without a UserMessage subscriber the call does nothing.
                if (UserMessage != null)
                {
                    // The locator is a fixed prefix plus the mapped code after '#', so only the
                    // fragment differs between the three keys.
                    string syritiaMessageHelpLocator = "SyritiaMsgHelp://Syritia.FDTContainer#" + userMessageResourceKeys[resourceKey];
                    // Like the params log form, the event carries the key with the "@FDTResources"
                    // suffix rather than resolved text, along with the level, the locator as a Uri
                    // and the caller's parameters. The sender is null.
                    UserMessage(null, new UserMessageEventArgs(resourceKey + "@FDTResources", logLevel, new System.Uri(syritiaMessageHelpLocator), parameters));
                }
            }
        }
        #endregion

        #region CreateMessageString

        /// <summary>
        /// Builds the entry text for eight pairs. Each non-empty key is replaced by its
        /// ResourceManager string when that string exists and is non-empty, and then every piece is
        /// concatenated with nothing in between. Each key is handled in its own try block, so a
        /// failed lookup for one key does not stop the others from resolving.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                    string resourceKey4, string value4, string resourceKey5, string value5, string resourceKey6, string value6, string resourceKey7, string value7,
                                                    string resourceKey8, string value8)
        {
            // Without a ResourceManager no key is looked up or blanked: keys go into the text as
            // given, and a null key adds nothing, because C# concatenation treats null as empty.
            if (resourceManager != null)
            {
                // A null or empty key becomes the empty string, so its pair adds only its value.
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    // GetString can throw, for example MissingManifestResourceException when no
                    // resources are found for the culture. The empty catch swallows that, and
                    // anything thrown by the warning call below, leaving the raw key in the text
                    // with no warning.
                    try
                    {
                        // No culture is passed, so the lookup uses the current UI culture of the
                        // calling thread.
                        resourcestring = resourceManager.GetString(resourceKey1);
                        // An empty resource string counts as missing, so the key is kept rather
                        // than replaced with nothing.
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            // Verbose entries skip the warning, so debug-level messages built from
                            // keys with no resource text do not add a warning for each such key.
                            if (logLevel != TraceEventType.Verbose)
                            {
                                // Calls back into the zero-value WriteMessageToLog on the class's
                                // own source with a null ResourceManager, so the warning text is
                                // just the key, such as "Some.Key". At Warning level it never
                                // raises ErrorOccured.
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    // Only reached when a ResourceManager is given. Without one, an empty key is
                    // left as it is, which adds the same nothing to the result.
                    resourceKey1 = string.Empty;
                }

                // Key two follows the same rules as key one. A failure on key one has already been
                // absorbed by its own catch.
                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }

                // Third key: resolved, kept raw with a possible warning, or blanked when null or
                // empty.
                if ((resourceKey3 != null) && (resourceKey3.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey3);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey3 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey3, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey3 = string.Empty;
                }

                // Fourth key, same handling; the loop is written out by hand, one block per key.
                if ((resourceKey4 != null) && (resourceKey4.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey4);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey4 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey4, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey4 = string.Empty;
                }

                // Fifth key, resolved the same way.
                if ((resourceKey5 != null) && (resourceKey5.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey5);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey5 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey5, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey5 = string.Empty;
                }

                // Sixth key; the number of warnings one call can emit equals the number of
                // unresolved non-empty keys, here up to eight.
                if ((resourceKey6 != null) && (resourceKey6.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey6);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey6 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey6, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey6 = string.Empty;
                }
                // Seventh key, same handling.
                if ((resourceKey7 != null) && (resourceKey7.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey7);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey7 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey7, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey7 = string.Empty;
                }
                // Eighth and last key, after which all keys are either resolved text, raw keys or
                // empty.
                if ((resourceKey8 != null) && (resourceKey8.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey8);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey8 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey8, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey8 = string.Empty;
                }
            }
            // Null values become empty strings, whether or not a ResourceManager was given.
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            if (value3 == null)
            {
                value3 = string.Empty;
            }
            if (value4 == null)
            {
                value4 = string.Empty;
            }
            if (value5 == null)
            {
                value5 = string.Empty;
            }
            if (value6 == null)
            {
                value6 = string.Empty;
            }
            if (value7 == null)
            {
                value7 = string.Empty;
            }
            if (value8 == null)
            {
                value8 = string.Empty;
            }
            // Plain concatenation. For key1 "A" with value "1", an empty key2 with value "2", key3
            // "B" with a null value and the rest empty, the result is "A12B".
            return resourceKey1 + value1 + resourceKey2 + value2 + resourceKey3 + value3 + resourceKey4 + value4 + resourceKey5 + value5 + resourceKey6 + value6 + resourceKey7 + value7 + resourceKey8 + value8;
        }

        /// <summary>
        /// Seven-pair builder. Per-key handling is identical to the eight-pair one; only the count
        /// differs.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                    string resourceKey4, string value4, string resourceKey5, string value5, string resourceKey6, string value6, string resourceKey7, string value7)
        {
            if (resourceManager != null)
            {
                // A null or empty first key is blanked only inside this branch, that is, only when
                // a ResourceManager exists.
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        // The lookup uses the current UI culture; exceptions end only this key's
                        // block.
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            // The warning depends on the level of the entry being built, not on
                            // the switch of any source.
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    // A blanked key leaves the pair to contribute its value alone.
                    resourceKey1 = string.Empty;
                }

                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }

                if ((resourceKey3 != null) && (resourceKey3.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey3);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey3 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey3, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey3 = string.Empty;
                }

                if ((resourceKey4 != null) && (resourceKey4.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey4);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey4 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey4, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey4 = string.Empty;
                }

                if ((resourceKey5 != null) && (resourceKey5.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey5);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey5 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey5, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey5 = string.Empty;
                }

                if ((resourceKey6 != null) && (resourceKey6.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey6);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey6 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey6, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey6 = string.Empty;
                }
                if ((resourceKey7 != null) && (resourceKey7.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey7);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey7 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey7, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey7 = string.Empty;
                }
            }
            // Values are normalised after all the keys, independently of them.
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            if (value3 == null)
            {
                value3 = string.Empty;
            }
            if (value4 == null)
            {
                value4 = string.Empty;
            }
            if (value5 == null)
            {
                value5 = string.Empty;
            }
            if (value6 == null)
            {
                value6 = string.Empty;
            }
            if (value7 == null)
            {
                value7 = string.Empty;
            }
            // Fourteen pieces joined in pair order with no separators.
            return resourceKey1 + value1 + resourceKey2 + value2 + resourceKey3 + value3 + resourceKey4 + value4 + resourceKey5 + value5 + resourceKey6 + value6 + resourceKey7 + value7;
        }

        /// <summary>
        /// Six-pair builder, used only by the six-pair logging form; same rules as the larger
        /// builders.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                    string resourceKey4, string value4, string resourceKey5, string value5, string resourceKey6, string value6)
        {
            // Keys pass through unchanged when no ResourceManager is given.
            if (resourceManager != null)
            {
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey1);
                        // A null or empty lookup result keeps the raw key in the output.
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            // Non-Verbose entries report each unresolved key once per build
                            // through the class's own source.
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }

                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }

                if ((resourceKey3 != null) && (resourceKey3.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey3);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey3 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey3, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey3 = string.Empty;
                }

                if ((resourceKey4 != null) && (resourceKey4.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey4);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey4 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey4, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey4 = string.Empty;
                }

                if ((resourceKey5 != null) && (resourceKey5.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey5);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey5 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey5, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey5 = string.Empty;
                }

                if ((resourceKey6 != null) && (resourceKey6.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey6);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey6 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey6, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey6 = string.Empty;
                }
            }
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            if (value3 == null)
            {
                value3 = string.Empty;
            }
            if (value4 == null)
            {
                value4 = string.Empty;
            }
            if (value5 == null)
            {
                value5 = string.Empty;
            }
            if (value6 == null)
            {
                value6 = string.Empty;
            }
            // Twelve pieces joined in pair order, with no separators added.
            return resourceKey1 + value1 + resourceKey2 + value2 + resourceKey3 + value3 + resourceKey4 + value4 + resourceKey5 + value5 + resourceKey6 + value6;
        }


        /// <summary>
        /// Five-pair builder for the five-pair form and its debug forwarder.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                    string resourceKey4, string value4, string resourceKey5, string value5)
        {
            // All five key lookups happen only inside this branch.
            if (resourceManager != null)
            {
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        // A thrown exception leaves the key raw and produces no warning; a null
                        // result keeps it raw with a warning.
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            // Verbose builds never warn, whatever the outcome of the lookup.
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }

                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }

                if ((resourceKey3 != null) && (resourceKey3.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey3);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey3 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey3, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey3 = string.Empty;
                }

                if ((resourceKey4 != null) && (resourceKey4.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey4);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey4 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey4, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey4 = string.Empty;
                }

                if ((resourceKey5 != null) && (resourceKey5.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey5);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey5 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey5, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey5 = string.Empty;
                }
            }
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            if (value3 == null)
            {
                value3 = string.Empty;
            }
            if (value4 == null)
            {
                value4 = string.Empty;
            }
            if (value5 == null)
            {
                value5 = string.Empty;
            }
            // Ten pieces in pair order, such as key1 text, value1, key2 text, value2.
            return resourceKey1 + value1 + resourceKey2 + value2 + resourceKey3 + value3 + resourceKey4 + value4 + resourceKey5 + value5;
        }

        /// <summary>
        /// Four-pair builder with the same per-key rules.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3,
                                                    string resourceKey4, string value4)
        {
            // Skipped entirely with a null ResourceManager, leaving the keys verbatim.
            if (resourceManager != null)
            {
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        // Same culture and exception behaviour as in the larger builders.
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            // The warning goes to the class's own source regardless of which
                            // source the entry itself is for.
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }

                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }

                if ((resourceKey3 != null) && (resourceKey3.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey3);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey3 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey3, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey3 = string.Empty;
                }

                if ((resourceKey4 != null) && (resourceKey4.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey4);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey4 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey4, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey4 = string.Empty;
                }
            }
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            if (value3 == null)
            {
                value3 = string.Empty;
            }
            if (value4 == null)
            {
                value4 = string.Empty;
            }
            // Eight pieces joined in pair order.
            return resourceKey1 + value1 + resourceKey2 + value2 + resourceKey3 + value3 + resourceKey4 + value4;
        }

        /// <summary>
        /// Three-pair builder.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2, string resourceKey3, string value3)
        {
            // Resolution happens only when a ResourceManager is supplied.
            if (resourceManager != null)
            {
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            // Verbose skips the warning; other levels report the raw key.
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }

                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }

                if ((resourceKey3 != null) && (resourceKey3.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey3);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey3 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey3, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey3 = string.Empty;
                }
            }
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            if (value3 == null)
            {
                value3 = string.Empty;
            }
            // Six pieces joined in pair order with no separators.
            return resourceKey1 + value1 + resourceKey2 + value2 + resourceKey3 + value3;
        }

        /// <summary>
        /// Two-pair builder.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1, string resourceKey2, string value2)
        {
            // Two independent key lookups, each in its own try block.
            if (resourceManager != null)
            {
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }

                if ((resourceKey2 != null) && (resourceKey2.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey2);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey2 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey2, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey2 = string.Empty;
                }
            }
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            if (value2 == null)
            {
                value2 = string.Empty;
            }
            // Four pieces: key1 text, value1, key2 text, value2.
            return resourceKey1 + value1 + resourceKey2 + value2;
        }

        /// <summary>
        /// One-pair builder behind the one-pair form and the level-less one-value overload.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1, string value1)
        {
            if (resourceManager != null)
            {
                // Same rules: resolve when text exists, otherwise keep the raw key, and blank a
                // null or empty key.
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }
            }
            if (value1 == null)
            {
                value1 = string.Empty;
            }
            // The key text followed directly by the value; a null value adds nothing.
            return resourceKey1 + value1;
        }

        /// <summary>
        /// Key-only builder. It serves ordinary key-only entries and, with a null ResourceManager,
        /// the missing-resource warnings, where it returns the key untouched.
        /// </summary>
        private static string CreateMessageString(ResourceManager resourceManager, TraceEventType logLevel, string resourceKey1)
        {
            // In the warning path this is false, which ends that chain of calls here.
            if (resourceManager != null)
            {
                if ((resourceKey1 != null) && (resourceKey1.Length > 0))
                {
                    string resourcestring = null;
                    try
                    {
                        resourcestring = resourceManager.GetString(resourceKey1);
                        if ((resourcestring != null) && (resourcestring.Length > 0))
                        {
                            resourceKey1 = resourcestring;
                        }
                        else
                        {
                            if (logLevel != TraceEventType.Verbose)
                            {
                                WriteMessageToLog(traceSource, null, resourceKey1, TraceEventType.Warning);
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    resourceKey1 = string.Empty;
                }
            }
            // Returns the resolved text, the raw key if the lookup failed, an empty string for a
            // null or empty key when a ResourceManager is given, or the key as passed, possibly
            // null, when none is given.
            return resourceKey1;
        }

        #endregion

        /// <summary>
        /// Evaluate the trace source and raise the TraceSourceAdded event
        /// </summary>
        /// <param name="traceSource"></param>
        private static void EvaluateTraceSource(TraceSource traceSource)
        {
            // Contains is a linear scan of the announced list. A source already in the list
            // returns at once, so each source is announced at most once while the list holds it.
            if (!traceSources.Contains(traceSource))
            {
                // Without a TraceSourceAdded handler the source is not recorded either, so a later
                // call checks it again and announces it once a handler exists.
                if (TraceSourceAdded != null)
                {
                    // Recorded before raising, so a handler that logs through the same source
                    // comes back here, finds it in the list and does not trigger a second
                    // announcement.
                    traceSources.Add(traceSource);
                    // The sender is null. The args carry the source so that a handler can inspect
                    // it or add listeners to it.
                    TraceSourceAdded(null, new TraceSourceAddedEventArgs(traceSource));
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the internal list itself, not a copy. Callers see later additions, and any
        /// change they make alters which sources EvaluateTraceSource treats as already announced.
        /// </summary>
        public static IList<TraceSource> TraceSources
        {
            get { return traceSources; }
        }

        /// <summary>
        /// Maps each user-message resource key to the code used in its help locator. It stays empty
        /// until the first WriteMessageToUser call fills it.
        /// </summary>
        private static Dictionary<string, string> userMessageResourceKeys = new Dictionary<string, string>();
    }
}
