/*
 * Numbers the nodes of a project tree by visiting it and filling a caller-supplied dictionary that
 * maps each ID to its node.
 */
namespace Syritia.Compiler
{
    using System;
    using System.Collections.Generic;
    using Syritia.Compiler.Model;
    using System.Dynamic;
    using Syritia.Components;
    using System.CodeDom;
    using System.Security.Cryptography;
    using System.Runtime.Serialization.Formatters.Binary;
    using Syritia.Solvador.CilGenerator;
    [Serializable]
    internal class NodeIDVisitor : CompilerProjectNodeVisitor
    {
        private int m_nIdCount;
        public IDictionary<int, CompilerProjectNode> m_pNodeIDList;
        /// <summary>
        /// Clears the dictionary and restarts at 1, so IDs run 1, 2, 3 in visiting order and a
        /// repeated run renumbers from scratch. The incrementing counter keeps Add from meeting a
        /// duplicate key.
        /// </summary>
        public void GenerateNodeIDs(CompilerProjectNode node, IDictionary<int, CompilerProjectNode> pNodeIDList)
        {
            m_pNodeIDList = pNodeIDList;
            pNodeIDList.Clear();
            m_nIdCount = 1;
            node.Accept(this);
        }

        /// <summary>
        /// Every node reaches this hook once, in visiting order, and gets the next number.
        /// </summary>
        public override void VisitCompilerProjectNode(CompilerProjectNode compilerProjectNode)
        {
            m_pNodeIDList.Add(m_nIdCount++, compilerProjectNode);
        }
    }
}
