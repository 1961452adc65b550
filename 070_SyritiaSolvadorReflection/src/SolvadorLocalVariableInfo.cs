using System;

namespace Syritia.Solvador.Reflection
{
    /// <summary>
    /// Represents the information of a local variable
    /// </summary>
    public class SolvadorLocalVariableInfo
    {
        /// <summary>
        /// Plain holder of values given by the caller; nothing is checked or read from native
        /// metadata.
        /// </summary>
        public SolvadorLocalVariableInfo(Type solvadorType, int index, int offset)
        {
            m_solvadorType = solvadorType;
            m_index = index;
            m_offset = offset;
        }

		public int LocalIndex
		{
			get { return m_index; }
		}

		public int LocalOffset
		{
			get { return m_offset; }
		}

		public System.Type LocalType
		{
			get { return m_solvadorType; }
		}

        private System.Type m_solvadorType; // Type of the variable
        /// <summary>
        /// Index of the variable's stack slot.
        /// </summary>
        private int m_index;			// Stack Index of the variable
        /// <summary>
        /// Offset taken from debug information.
        /// </summary>
        private int m_offset;			// Debug Offset information.
    }
}
