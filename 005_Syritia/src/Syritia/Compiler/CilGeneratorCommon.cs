/*
 * Serializes a compiler project to a byte array and back with BinaryFormatter. It also computes
 * the index path that locates a code worksheet inside the project tree.
 * InternalCilGenerator.ReplaceWorksheets consumes that path, walking the same Libraries,
 * ProgramOrganizationUnits, Methods and CodeWorksheets lists to put a worksheet back at that
 * position in a deserialized copy.
 */
namespace Syritia.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using Syritia.Components;
    using System.CodeDom;
    using System.Security.Cryptography;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using Syritia.Compiler.Model;
    using Syritia.Solvador.CilGenerator;
    public partial class CilGeneratorCommon
    {
        /// <summary>
        /// Walks up from the worksheet and pushes its index in the method, the method's index in
        /// its unit, and the unit's index in its project. Then, for each enclosing project, it
        /// pushes the child library's index in Libraries. Building the list from the stack puts the
        /// outermost index first: worksheet 3 in method 1 of unit 0 in library 2 of the root gives
        /// [2, 0, 1, 3]. A parent of an unexpected type ends the walk early with a shorter list,
        /// and an item not found contributes -1.
        /// </summary>
        public static List<int> GetPathIndices(CodeWorksheet codeWorksheet)
        {
            Stack<int> stack = new Stack<int>();
            Method method = codeWorksheet.Parent as Method;
            if (method != null)
            {
                stack.Push(method.CodeWorksheets.IndexOf(codeWorksheet));
                ProgramOrganizationUnit parent = method.Parent as ProgramOrganizationUnit;
                if (parent != null)
                {
                    stack.Push(parent.Methods.IndexOf(method));
                    CompilerProjectNode node = parent;
                    CompilerProject project;
                    project = (parent.Parent as CompilerProject);
                    if (project != null)
                    {
                        do
                        {
                            // Only the first pass records the unit's position; later passes record
                            // where the previous project sits among its parent's libraries.
                            if (node == parent)
                                stack.Push(project.ProgramOrganizationUnits.IndexOf(parent));
                            else
                            {
                                CompilerProject library = node as CompilerProject;
                                stack.Push(project.Libraries.IndexOf(library));
                            }
                            node = project;
                            project = (project.Parent as CompilerProject);
                        } while (project != null);
                    }
                }
            }
            return new List<int>(stack);
        }
        private CilGeneratorCommon()
        {
        }
        public static byte[] SerializeCompilerProjectWithoutCodeWorksheets(CompilerProject compilerProject, ISerializationHelper helper)
        {
            byte[] result = null;
            MemoryStream memoryStream = new MemoryStream();
            try
            {
                // The helper travels as the streaming context's additional state, where
                // serialization code of the model types can read it.
                StreamingContext context = new StreamingContext(StreamingContextStates.All, helper);
                new BinaryFormatter(null, context).Serialize(memoryStream, compilerProject);
                result = memoryStream.ToArray();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (memoryStream != null)
                    memoryStream.Dispose();
            }
            return result;
        }
        public static CompilerProject DeserializeCompilerProjectWithoutCodeWorksheets(byte[] buffer)
        {
            CompilerProject compilerProject = null;
            MemoryStream memoryStream = new MemoryStream(buffer);
            try
            {
                // No context is passed here, and the as-cast yields null when the stream holds
                // some other type.
                compilerProject = (new BinaryFormatter().Deserialize(memoryStream) as CompilerProject);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (memoryStream != null)
                    memoryStream.Dispose();
            }
            return compilerProject;
        }
    }
}
