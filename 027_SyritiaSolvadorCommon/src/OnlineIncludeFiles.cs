/*
 * Holds a list of file names that XmlSerializer writes as repeated Include elements, with an
 * infinite remoting lifetime.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common
{
    public class OnlineIncludeFiles : MarshalByRefObject
    {
        private List<string> fileList;

        public override object InitializeLifetimeService()
        {
            return null; // null lifetime overrides the .MarshalByRefObject
        }
        
        public OnlineIncludeFiles()
        {
            fileList = new List<string>(); 
        }

        /// <summary>
        /// Getter only; on load XmlSerializer adds into this existing list.
        /// </summary>
        [XmlElement("Include")]
        public List<string> FileList
        {
            get
            {
                return fileList;
            }
        }
    }
}
