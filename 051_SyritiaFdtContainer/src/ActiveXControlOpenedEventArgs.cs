using System;
using System.Windows.Forms;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ControlOpened'-event.
	/// </summary>
	public class ActiveXControlOpenedEventArgs : EventArgs
	{
		#region Variables

		private object control;
		private IProjectNode projectNode;
		private string invokeId;
		private string functionCall;
        /// <summary>
        /// Only the five-argument constructor can set this; the four-argument one always leaves it
        /// false.
        /// </summary>
        private bool openAsDialog;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the opened ActiveX-Control.
		/// </summary>
		public object Control
		{
			get { return control; }
		}

		/// <summary>
		/// Gets the invoke id.
		/// </summary>
		public string InvokeId
		{
			get { return invokeId; }
		}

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
        /// Gets if the ActiveX-Control is a dialog
        /// </summary>
        public bool OpenAsDialog
        {
            get { return openAsDialog; }
        }

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ActiveXControlOpenedEventArgs'-class with given parameters.
		/// 
		/// Set given ProjectNode.
		/// Set given ActiveX-Control.
		/// Set given function call that invoked the ActiveX-Control.
		/// Set given invoke id.
		/// </summary>
		/// <param name="projectNode"></param>
		/// <param name="control"></param>
		/// <param name="functionCall"></param>
		/// <param name="invokeId"></param>
		public ActiveXControlOpenedEventArgs(IProjectNode projectNode, object control, string functionCall, string invokeId)
		{
			// Each argument is checked and stored in turn, so the first invalid argument in
			// parameter order is the one reported.
			if (projectNode == null)
			{
				throw new ArgumentNullException("projectNode");
			}
			this.projectNode = projectNode;

			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			this.control = control;

			// An empty function call counts as missing and throws ArgumentNullException, the same
			// as null.
			if (functionCall == null || functionCall.Length <= 0)
			{
				throw new ArgumentNullException("functionCall");
			}
			this.functionCall = functionCall;

			// Length < 1 is the same rule as Length <= 0 above: empty ids are refused.
			if (invokeId == null || invokeId.Length < 1)
			{
				throw new ArgumentNullException("invokeId");
			}
			this.invokeId = invokeId;

            // The shorter constructor always reports a non-dialog open.
            this.openAsDialog = false;
            
		}

        /// <summary>
        /// Initializes a new instance of the 'ActiveXControlOpenedEventArgs'-class with given parameters.
        /// 
        /// Set given ProjectNode.
        /// Set given ActiveX-Control.
        /// Set given function call that invoked the ActiveX-Control.
        /// Set given invoke id.
        /// </summary>
        /// <param name="projectNode"></param>
        /// <param name="control"></param>
        /// <param name="functionCall"></param>
        /// <param name="invokeId"></param>
		/// <param name="openAsDialog"></param>
        public ActiveXControlOpenedEventArgs(IProjectNode projectNode, object control, string functionCall, string invokeId, bool openAsDialog)
        {
            // Same validation order and rules as the four-argument constructor; only openAsDialog
            // differs.
            if (projectNode == null)
            {
                throw new ArgumentNullException("projectNode");
            }
            this.projectNode = projectNode;

            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            this.control = control;

            if (functionCall == null || functionCall.Length <= 0)
            {
                throw new ArgumentNullException("functionCall");
            }
            this.functionCall = functionCall;

            if (invokeId == null || invokeId.Length < 1)
            {
                throw new ArgumentNullException("invokeId");
            }
            this.invokeId = invokeId;

            this.openAsDialog = openAsDialog;
        }

	}
}
