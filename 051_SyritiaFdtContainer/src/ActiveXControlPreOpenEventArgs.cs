using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Provides data for the 'ControlPreOpen'-event.
    /// </summary>
    public class ActiveXControlPreOpenEventArgs : EventArgs
    {
        #region Variables

        private IProjectNode projectNode;
        private string functionCall;
        /// <summary>
        /// Writable so a subscriber can claim the open; it starts false, so with no handler setting
        /// it the open is not marked as handled.
        /// </summary>
        private bool handled;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the function call that invoked the ActiveX-Control.
        /// </summary>
        public string FunctionCall
        {
            get { return functionCall; }
        }

        /// <summary>
        /// Gets the ProjectNode.
        /// </summary>
        public IProjectNode ProjectNode
        {
            get { return projectNode; }
        }

        /// <summary>
        /// Gets or sets the handled flag.
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of the 'ActiveXControlPreOpenEventArgs'-class.
        /// 
        /// Set given ProjectNode.
        /// Set given function call that invoked the ActiveX-Control.
        /// </summary>
        /// <param name="projectNode"></param>
        /// <param name="functionCall"></param>
        public ActiveXControlPreOpenEventArgs(IProjectNode projectNode, string functionCall)
        {
            if (projectNode == null)
            {
                throw new ArgumentNullException("projectNode");
            }
            this.projectNode = projectNode;

            // Null and empty function calls both throw ArgumentNullException.
            if (functionCall == null || functionCall.Length <= 0)
            {
                throw new ArgumentNullException("functionCall");
            }
            this.functionCall = functionCall;

            this.handled = false;
        }
    }
}
