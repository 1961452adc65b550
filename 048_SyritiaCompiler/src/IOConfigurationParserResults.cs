using System;
using System.Collections.Generic;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Contains the results of the ioConfiguration parsing process.
    /// </summary>
    [Serializable]
    public class IOConfigurationParserResults
    {
        #region Constructors

        /// <summary>
        /// The lists are stored as given, without copying or null checks.
        /// </summary>
        public IOConfigurationParserResults(IList<IOGroup> inputIOGroups, IList<IOGroup> outputIOGroups, int errorCount, int warningCount)
        {
            InputIOGroups = inputIOGroups;
            OutputIOGroups = outputIOGroups;
            ErrorCount = errorCount;
            WarningCount = warningCount;            
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the IO configuration groups which represent the inputs.
        /// </summary>
        /// <value>The IO groups.</value>
        public IList<IOGroup> InputIOGroups { get; private set; }
        /// <summary>
        /// Gets the IO configuration groups which represent the outputs.
        /// </summary>
        /// <value>The IO groups.</value>
        public IList<IOGroup> OutputIOGroups { get; private set; }
        /// <summary>
        /// Gets the number of parsing errors
        /// </summary>
        /// <value>The number of parsing errors.</value>
        public int ErrorCount { get; private set; }
        /// <summary>
        /// Gets the number of parsing warnings.
        /// </summary>
        /// <value>The number of parsing warnings.</value>
        public int WarningCount { get; private set; }

        #endregion
    }

}
