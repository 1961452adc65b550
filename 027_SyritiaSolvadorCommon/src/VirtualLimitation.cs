/*
 * Holds size limits and warning levels for user code, data and retain data, each serialized by
 * XmlSerializer as an XML attribute. Every value starts at -1 and keeps it when its attribute is
 * missing from a file, because the constructor runs before the attributes are read. The class only
 * stores these numbers; nothing here checks that a warning level lies below its limit.
 */
using System;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common
{
    public class VirtualLimitation : MarshalByRefObject
    {
        private long userCodeSize;
        private long userCodeSizeWarningLevel;
        private long dataSize;
        private long dataSizeWarningLevel;
        private long retainDataSize;
        private long retainDataSizeWarningLevel;

        public VirtualLimitation()
        {
            userCodeSize = -1;
            userCodeSizeWarningLevel = -1;
            dataSize = -1;
            dataSizeWarningLevel = -1;
            retainDataSize = -1;
            retainDataSizeWarningLevel = -1;
        }

        /// <summary>
        /// Returning null keeps a remote reference from expiring, as in ResourceProfile, which
        /// holds an instance of this class.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// No DefaultValue is declared, so each attribute is written even when it still holds -1.
        /// </summary>
        [XmlAttribute]
        public long UserCodeSize
        {
            get
            {
                return userCodeSize;
            }
            set
            {
                userCodeSize = value;
            }
        }

        [XmlAttribute]
        public long UserCodeSizeWarningLevel
        {
            get
            {
                return userCodeSizeWarningLevel;
            }
            set
            {
                userCodeSizeWarningLevel = value;
            }
        }

        [XmlAttribute]
        public long DataSize
        {
            get
            {
                return dataSize;
            }
            set
            {
                dataSize = value;
            }
        }

        [XmlAttribute]
        public long DataSizeWarningLevel
        {
            get
            {
                return dataSizeWarningLevel;
            }
            set
            {
                dataSizeWarningLevel = value;
            }
        }

        [XmlAttribute]
        public long RetainDataSize
        {
            get
            {
                return retainDataSize;
            }
            set
            {
                retainDataSize = value;
            }
        }

        [XmlAttribute]
        public long RetainDataSizeWarningLevel
        {
            get
            {
                return retainDataSizeWarningLevel;
            }
            set
            {
                retainDataSizeWarningLevel = value;
            }
        }
    }
}
