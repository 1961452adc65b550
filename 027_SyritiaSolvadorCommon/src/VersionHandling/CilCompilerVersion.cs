using System;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
    /// <summary>
    /// CIL Compiler information for a device profile
    /// </summary>
    public class CilCompilerVersion
    {
        /// <summary>
        /// The constructor sets compilerOptions to ArrayBoundaryCheck. An XML file that leaves the
        /// attribute out keeps that option.
        /// </summary>
        string prefix;
        string processorType;
        string programmingModel;
        string version;
        CompilerOptions compilerOptions;

        public CilCompilerVersion()
        {
            this.compilerOptions = Syritia.Solvador.Common.VersionHandling.CompilerOptions.ArrayBoundaryCheck;
        }

        /// <summary>
        /// The prefix of the filename (normally CcFile or Usr)
        /// </summary>
        [XmlAttribute]
        public string Prefix
        {
            set { prefix = value; }
            get { return prefix; }
        }
        /// <summary>
        /// The processor in the target platform
        /// </summary>
        [XmlAttribute]
        public string ProcessorType
        {
            set { processorType = value; }
            get { return processorType; }
        }
        /// <summary>
        /// The programming model used (Synchronous, Tailless, ...)
        /// </summary>
        [XmlAttribute]
        public string ProgrammingModel
        {
            set { programmingModel = value; }
            get { return programmingModel; }
        }
        /// <summary>
        /// The compiler version. Should equal minor.minor.build of the
        /// current runtime version.
        /// </summary>
        [XmlAttribute]
        public string Version
        {
            set { version = value; }
            get { return version; }
        }
        /// <summary>
        /// The compiler options that must be specified for this profile
        /// </summary>
        [XmlAttribute]
        public int CompilerOptions
        {
            set { this.compilerOptions = (CompilerOptions)value; }
            get { return (int)this.compilerOptions; }
        }

        /// <summary>
        /// Builds the appropriate filename for this profile
        /// </summary>
        /// <returns></returns>
        public string GetFileName()
        {
            return string.Format("{0}-{1}-{2}-v{3}.exe",
                prefix,
                processorType,
                programmingModel,
                version);
        }
    }
}
