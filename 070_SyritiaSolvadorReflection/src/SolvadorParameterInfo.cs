using System;
using System.Reflection;
using Syritia.Solvador.ExternalInterface;
using Syritia.Solvador.Metadata;

namespace Syritia.Solvador.Reflection
{
    /// <summary>
    /// Represents information of an Solvador parameter
    /// </summary>
    public class SolvadorParameterInfo : ParameterInfo
    {
        /// <summary>
        /// May be null; ParameterType then returns null instead of a wrapper.
        /// </summary>
        private unsafe solvaDorType * m_pSolvadorType;		//! Type of the parameter
        MetaData m_pMetaData;						//! MetaData object that owns the parameter info

        /// <summary>
        /// Creates a instance of SolvadorParameterInfo, given solvaDorType structure
        /// </summary>
        public unsafe SolvadorParameterInfo(MetaData pMetaData,solvaDorType *pSolvadorType)
        {
            m_pMetaData = pMetaData;
            m_pSolvadorType = pSolvadorType;
        }

        public override string Name
        {
            get 
            {
                // The native metadata gives no parameter name, so an empty string is always
                // returned.
                return "";
            }
        }

        public override unsafe Type ParameterType
        {
            get 
            {

                Type objRet = null;

                m_pMetaData.CheckDisposed();

                objRet = null;

                // A null type pointer yields a null ParameterType.
                if (m_pSolvadorType != null)
                {
                    objRet = new SolvadorType(m_pMetaData,m_pSolvadorType);
                }
                return objRet;
            }
        }
    }
}
