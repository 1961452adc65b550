/*
 * Visits a compiler project and, while no error message is recorded, converts each code worksheet
 * of each method into a network-graph worksheet through the compiler utility service. It records
 * each new worksheet together with the one it came from.
 */
namespace Syritia.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using Syritia.Compiler.Model;
    using Syritia.Components;
    using System.Dynamic;
    using System.CodeDom;
    using System.Security.Cryptography;
    using Syritia.Solvador.CilGenerator;
    [Serializable]
    internal class TransformCodeWorksheetVisitor : CompilerProjectNodeVisitor
    {
        private ICompilerUtilityService m_pCompilerUtilityService;
        private CompilerProject m_pCompilerProject;
        private List<KeyValuePair<CompilerProjectNode, string>> m_pErrorMessages;
        /// <summary>
        /// Pairs of (transformed worksheet, original worksheet) in visiting order; this visitor
        /// does not put the new worksheets into the methods.
        /// </summary>
        private List<KeyValuePair<CodeWorksheet, CodeWorksheet>> m_pReplacedWorksheets;
        public TransformCodeWorksheetVisitor(ICompilerUtilityService pCompilerUtilityService)
        {
            m_pCompilerUtilityService = pCompilerUtilityService;
            m_pErrorMessages = new List<KeyValuePair<CompilerProjectNode, string>>();
            m_pReplacedWorksheets = new List<KeyValuePair<CodeWorksheet, CodeWorksheet>>();
        }
        /// <summary>
        /// Remembers the project so each transformation receives it, then returns the live error
        /// list rather than a copy.
        /// </summary>
        public List<KeyValuePair<CompilerProjectNode, string>> TransformCodeWorksheets(CompilerProject node)
        {
            m_pCompilerProject = node;
            node.Accept(this);
            return m_pErrorMessages;
        }
        public override void VisitMethod(Method method)
        {
            int index = 0;
            if (0 < method.CodeWorksheets.Count)
            {
                do
                {
                    CodeWorksheet codeWorksheet = method.CodeWorksheets[index];
                    // Once an error message exists, the remaining worksheets are skipped, though
                    // the loop still runs to the end.
                    if (m_pErrorMessages.Count == 0)
                    {
                        CodeWorksheet codeWorksheet1 = this.m_pCompilerUtilityService.TransformToNetworkGraph(codeWorksheet, this.m_pCompilerProject);
                        // The new worksheet takes over the original's timestamp.
                        DateTime dateTime = codeWorksheet.TimeStamp;
                        codeWorksheet1.TimeStamp = dateTime;
                        m_pReplacedWorksheets.Add(new KeyValuePair<CodeWorksheet, CodeWorksheet>(codeWorksheet1, codeWorksheet));
                    }
                    index += 1;
                }
                while (index < method.CodeWorksheets.Count);
            }
        }
        /// <summary>
        /// Returns the same list instance the visitor keeps filling, so a later visit adds to what
        /// callers already hold.
        /// </summary>
        public List<KeyValuePair<CodeWorksheet, CodeWorksheet>> GetReplacedWorksheets()
        {
            return m_pReplacedWorksheets;
        }
    }
}
