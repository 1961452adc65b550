/*
 * Routes unexpected exceptions from three sources through one path: the application domain's
 * unhandled-exception event, the Windows Forms thread-exception event and the component
 * framework's UnexpectedException event. Each handler first traces the exception and then calls
 * the shared ShowDialog. The constructor wires the first two sources, and
 * AnnounceComponentFramework must be called afterwards to wire the third. ShowDialog either prints
 * to the console, when the static WriteAllExceptionToConsole is set, or shows a message box. A Yes
 * answer to a recoverable error ends the process and sets the static exit flag, so later reports
 * are dropped.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Syritia.Components;
using System.Threading;
using System.Diagnostics;

namespace ALROTRA.SensorStudio
{
    /// <summary>
    /// This class handles all UnexpectedExceptions like
    /// - OutOfMemoryException
    /// - NullReferenceException
    /// - ExecutionEngineException
    /// 
    /// </summary>
    public class UnexpectedExceptionHandling
    {
        #region public

        /// <summary>
        /// Default Constructor.
        /// Activates UnhandledException.
        /// If an exception occurs a MessageBox will be opened.
        /// The application is terminated.
        /// </summary>
        public UnexpectedExceptionHandling()
        {
            // Domain-level exceptions cannot be recovered, so their handler passes willTerminate
            // true; the UI-thread handler below passes false and lets the user choose.
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            // force loading of configuration section mapping files
            ConfigurationManager.GetSection("DoesNotExist");
        }

        /// <summary>
        /// Announce the SyritiaComponentFramework. 
        /// </summary>
        /// <param name="componentFramework">A reference to the component framework instance.</param>
        public void AnnounceComponentFramework(SyritiaComponentFramework componentFramework)
        {
            if (componentFramework == null) throw new ArgumentNullException("componentFramework");

            componentFramework.UnexpectedException += new SyritiaComponentFramework.UnexpectedExceptionEventHandler(componentFramework_UnexpectedException);
        }

        /// <summary>
        /// if false, a MessageBox will be opened to inform the 
        /// User on crash.
        /// </summary>
        public static bool WriteAllExceptionToConsole = false;

        #endregion

        #region private
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            TraceException(e.ExceptionObject);
            ShowDialog( true, e.ExceptionObject,null);
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            TraceException(e.Exception);
            ShowDialog(false, e.Exception,null);
        }

        private void componentFramework_UnexpectedException(object sender, SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
        {
            TraceException(e.Exception);
            // The framework supplies its own message, which ShowDialog uses instead of the
            // exception's Message.
            ShowDialog(false, e.Exception,e.Message);
        }

        private static void ShowDialog(bool willTerminate, object exception, string message)
        {
            // Once a Yes answer has started Environment.Exit, exceptions raised during shutdown
            // are ignored instead of opening more dialogs.
            if (exit)
            {
                return;
            }

            if (message == null)
            {
                Exception ex = exception as Exception;
                if (ex != null)
                {
                    message = ex.Message; 
                }
                else
                {
                    // The domain event's ExceptionObject need not derive from Exception, so the
                    // text falls back to a fixed note.
                    message = "Native exception occured.";
                }
            }

            // Console mode returns before any form is looked up, so no dialog blocks an unattended
            // run such as the catalog update.
            if (WriteAllExceptionToConsole)
            {
                Console.WriteLine(message);
                return;
            }

            Form messageBoxParentWindow = null;

            // The loop has no break, so the last TopMost form in OpenForms becomes the owner; with
            // none, the box has no owner.
            foreach (Form child in Application.OpenForms)
            {
                if (child.TopMost)
                {
                    messageBoxParentWindow = child;
                }
            }


            Func<DialogResult> msgBoxFunc;
            
            if (willTerminate)
            {
                string messageText =
@"Unhandled Exception. The application will shutdown."
+ "\n\n"
+ message
+ "\nDetails:\n"
+ exception.ToString();

                msgBoxFunc =
                delegate
                {
                    return MessageBox.Show(messageBoxParentWindow, messageText, "Internal Error");
                };
            }
            else
            {
                string messageText = 
@"Unhandled Exception. Shutdown?"
+ "\n\n"
+ message
+ "\nDetails:\n"
+ exception.ToString();

                msgBoxFunc =
                delegate
                {
                    return
                        MessageBox.Show(
                        messageBoxParentWindow,
                        messageText,
                        "Internal Error",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Hand);
                };
            }

            DialogResult result;

            // When the owner form belongs to another thread, the box is shown on that form's
            // thread through Invoke, which returns the DialogResult as object.
            if (messageBoxParentWindow != null && messageBoxParentWindow.InvokeRequired)
            {
                result = (DialogResult)messageBoxParentWindow.Invoke(msgBoxFunc);
            }
            else
            {
                result = msgBoxFunc();
            }

            // The terminating variant shows only OK, so this check matters only for the Yes/No
            // box; exit code 1 marks the abnormal end.
            if (result == DialogResult.Yes && !willTerminate)
            {
                exit = true;
                Environment.Exit(1);
            }
        }

        private static bool exit = false;

        private static void TraceException(object exception)
        {   
            Tracing.SyritiaException.TraceInformation("Unexpected Exception:");
            Tracing.SyritiaException.TraceInformation(exception.ToString());
            Tracing.SyritiaException.TraceInformation("Loaded Assemblies:");

            // Every module file of the current process is listed after the exception text, so the
            // trace shows which assemblies and native libraries were loaded at that moment.
            foreach (ProcessModule processModule in Process.GetCurrentProcess().Modules)
            {
                Tracing.SyritiaException.TraceInformation(processModule.FileName);
            }
        }

        #endregion
    }
}
