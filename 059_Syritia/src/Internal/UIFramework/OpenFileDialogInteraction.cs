/*
 * Shows a Windows Forms open-file dialog configured from a dictionary of parameters and returns
 * the chosen file paths. Execute first checks the argument through CanExecute. It then requires
 * non-empty "FileFilter" and "InitialDirectory" string entries and throws ArgumentException if
 * either is missing. When the user confirms with at least one file it returns the FileNames array;
 * otherwise it returns null. The dialog allows selecting several files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.Core;

namespace Syritia.Internal.UIFramework
{
    internal class OpenFileDialogInteraction : IInteraction
    {
        /// <summary>
        /// Checks only the argument's type, not its keys, so a dictionary missing "FileFilter"
        /// passes here and fails later in Execute.
        /// </summary>
        public bool CanExecute(object parameters)
        {
            if (parameters == null)
            {
                return false;
            }

            if (!(parameters is IDictionary<string, object>))
            {
                return false;
            }

            return true;
        }

        public object Execute(object parameters)
        {
            if (!this.CanExecute(parameters))
            {
                throw new ArgumentException("Expected a parameter of type IDictionary<string, object>.");
            }

            IDictionary<string, object> dict = parameters as IDictionary<string, object>;

            object fileFilterObject = null;
            // A missing key leaves the out value null, so the `as string` cast and the
            // IsNullOrEmpty check treat a missing key, a non-string value and an empty string the
            // same way.
            dict.TryGetValue("FileFilter", out fileFilterObject);

            string fileFilter = fileFilterObject as string;

            if (string.IsNullOrEmpty(fileFilter))
            {
                throw new ArgumentException("The interaction expected a parameter with the key Syritia.UIFramework.Interaction.Parameters.FileFilter of type string.");
            }

            object initialDirectoryObject = null;
            dict.TryGetValue("InitialDirectory", out initialDirectoryObject);

            string initialDirectory = initialDirectoryObject as string;

            if (string.IsNullOrEmpty(initialDirectory))
            {
                throw new ArgumentException("The interaction expected a parameter with the key Syritia.UIFramework.Interaction.Parameters.InitialDirectory of type string.");
            }

            // FileNames is read inside the using block, before the dialog is disposed.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Multiselect = true;
                openFileDialog.ValidateNames = false;
                openFileDialog.CheckFileExists = true;
                openFileDialog.Filter = fileFilter;
                openFileDialog.InitialDirectory = initialDirectory;

                if (openFileDialog.ShowDialog() == DialogResult.OK && openFileDialog.FileNames.Length > 0)
                {
                    return openFileDialog.FileNames;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
