/*
 * Wraps one delegate call so it can be queued and run later, possibly on another thread. The
 * constructor copies the arguments into a list. Invoke passes that list to the delegate as an
 * array, stores the result in ReturnValue and then raises MethodExecuted with the same result.
 */
namespace Syritia.Internal.Fdt.Container
{
    using System;
    using Syritia.Fdt.Container;
    using System.Collections.Generic;

    /// <summary> Eintrag in der Abarbeitungsschlange zur kompletten Methodenausführung auf einem anderen Thread
    /// </summary>
    public class MethodExecutionQueryEntry
    {
        #region " Events "

        /// <summary>
        /// Raised by Invoke once the delegate has returned; handlers run synchronously on whichever
        /// thread called Invoke.
        /// </summary>
        public event EventHandler<MethodExecutedEventEventArgs> MethodExecuted;

        #endregion " Events "

        #region " Membervariablen "

        private readonly MethodExecutionCall methodExecutionCall;
        /// <summary>
        /// Own copy of the sequence passed to the constructor, so later changes to the caller's
        /// sequence do not reach the call; Parameters exposes this list itself, so its items can
        /// still be changed before Invoke.
        /// </summary>
        private readonly List<Object> parameters;
        private Object returnValue;

        #endregion " Membervariablen "

        #region " Eigenschaften "

        public MethodExecutionCall MethodExecutionCall
        {
            get
            {
                return this.methodExecutionCall;
            }
        }

        public IList<Object> Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        /// <summary>
        /// Reads the string "Exec" until Invoke stores the delegate's result; the setter lets
        /// outside code overwrite the value at any time.
        /// </summary>
        public Object ReturnValue
        {
            get
            {
                return this.returnValue;
            }
            set
            {
                this.returnValue = value;
            }
        }

        #endregion " Eigenschaften "

        #region " Konstruktoren "

        /// <summary>
        /// Throws ArgumentNullException for a null delegate before the arguments are copied.
        /// </summary>
        public MethodExecutionQueryEntry(MethodExecutionCall methodExecutionCall, IEnumerable<object> parameters)
        {
            this.methodExecutionCall = methodExecutionCall;
            if (this.methodExecutionCall == null)
            {
                throw new ArgumentNullException("methodExecutionCall");
            }
            this.parameters = new List<Object>(parameters);
            if (this.parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            this.returnValue = "Exec";
        }

        #endregion " Konstruktoren "

        #region " Methoden "

        /// <summary>
        /// Methode zum Aufruf von DTM-Funktionen
        /// </summary>
        public void Invoke()
        {
            // The array is built from the list at call time, and ReturnValue is assigned before
            // the event fires, so handlers reading ReturnValue see the same result as the event
            // arguments.
            returnValue = this.methodExecutionCall(this.parameters.ToArray());
            OnMethodExecuted(new MethodExecutedEventEventArgs(returnValue));
        }


        #endregion " Methoden "

        #region " Methoden für Events "

        /// <summary>
        /// Does nothing when no handler is attached; derived classes can override it to change how
        /// or whether the event is raised.
        /// </summary>
        protected virtual void OnMethodExecuted(MethodExecutedEventEventArgs arg)
        {
            if (this.MethodExecuted != null)
            {
                this.MethodExecuted(this, arg);
            }
        }

        #endregion " Methoden für Events "
    }
}
