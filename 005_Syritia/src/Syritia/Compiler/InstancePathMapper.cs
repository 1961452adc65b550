/*
 * Resolves IEC instance paths against the compiler project given at construction. The private
 * helpers look up configurations, resources, tasks, program instances, program units, variables
 * and types by name, case-insensitively. Each lookup takes the first match in enumeration order
 * and returns null when nothing matches.
 */
namespace Syritia.Compiler
{
    using System;
    using System.CodeDom;
    using System.Collections;
    using System.Collections.Generic;
    using Syritia.Compiler.Model;
    using Syritia.Components;
    using Syritia.Online.Services;
    public partial class InstancePathMapper : SyritiaComponent, IInstancePathMapper
    {
        /// <summary>
        /// Root searched by the configuration, resource and program lookups.
        /// </summary>
        private CompilerProject compilerProject;
        private static string ProconosNamespace;
        private static string GlobalVarsClass;
        public InstancePathMapper(CompilerProject compilerProject)
        {
            this.compilerProject = compilerProject;
        }
        public override void Initialize()
        {
        }
        /// <summary>
        /// Turns each element into a string with ToString and maps it, keeping the input order. An
        /// empty sequence gives an empty array, and a null element throws when ToString is called
        /// on it.
        /// </summary>
        public string[] MapInstancePaths(IEnumerable iecPaths)
        {
            List<string> list = new List<string>();
            IEnumerator enumerator = iecPaths.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    list.Add(this.MapInstancePath(enumerator.Current.ToString()));
                }
                while (enumerator.MoveNext());
            }
            return list.ToArray();
        }
        /// <summary>
        /// Linear scan with an ordinal, case-insensitive comparison, so "Speed" matches "SPEED".
        /// When names repeat the first match wins, and null means not found.
        /// </summary>
        private static Variable GetVariable(IEnumerable<Variable> variables, string variableName)
        {
            Variable result = null;
            using (IEnumerator<Variable> variableEnumerator = variables.GetEnumerator())
            {
                while (variableEnumerator.MoveNext())
                {
                    if (String.Compare(variableEnumerator.Current.Name, variableName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        result = variableEnumerator.Current;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same first-match, case-insensitive scan as GetVariable, applied to type names.
        /// </summary>
        private static IecType GetIecType(IEnumerable<IecType> iecTypes, string iecTypeName)
        {
            IecType result = null;
            using (IEnumerator<IecType> iecTypeEnumerator = iecTypes.GetEnumerator())
            {
                while (iecTypeEnumerator.MoveNext())
                {
                    if (String.Compare(iecTypeEnumerator.Current.Name, iecTypeName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        result = iecTypeEnumerator.Current;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Searches the resources only of configurations whose name matches. If a matching
        /// configuration lacks the resource, the search goes on to any later configuration of the
        /// same name and stops at the first hit.
        /// </summary>
        private Resource GetResource(string configurationName, string resourceName)
        {
            Resource result = null;
            IEnumerator<Configuration> configurationEnumerator = this.compilerProject.Configurations.GetEnumerator();
            if (configurationEnumerator.MoveNext())
            {
                do
                {
                    if (String.Compare(configurationEnumerator.Current.Name, configurationName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        using (IEnumerator<Resource> resourceEnumerator = configurationEnumerator.Current.Resources.GetEnumerator())
                        {
                            while (resourceEnumerator.MoveNext())
                            {
                                if (String.Compare(resourceEnumerator.Current.Name, resourceName, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    result = resourceEnumerator.Current;
                                    break;
                                }
                            }
                        }
                    }
                }
                while (result == null && configurationEnumerator.MoveNext());
            }
            return result;
        }
        /// <summary>
        /// Ignores configuration names and returns the first resource with the given name across
        /// all configurations in enumeration order, so equal resource names in two configurations
        /// resolve to the earlier one.
        /// </summary>
        private Resource GetResource(string resourceName)
        {
            Resource result = null;
            IEnumerator<Configuration> configurationEnumerator = this.compilerProject.Configurations.GetEnumerator();
            if (configurationEnumerator.MoveNext())
            {
                do
                {
                    using (IEnumerator<Resource> resourceEnumerator = configurationEnumerator.Current.Resources.GetEnumerator())
                    {
                        while (resourceEnumerator.MoveNext())
                        {
                            if (String.Compare(resourceEnumerator.Current.Name, resourceName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                result = resourceEnumerator.Current;
                                break;
                            }
                        }
                    }
                }
                while (result == null && configurationEnumerator.MoveNext());
            }
            return result;
        }
        /// <summary>
        /// Same pattern as GetResource(configurationName, resourceName), one level lower: only
        /// tasks whose name matches are searched for the program instance. The search moves on to
        /// later tasks of the same name until one holds it.
        /// </summary>
        private static ProgramInstance GetProgramInstance(Resource resource, string taskName, string programInstanceName)
        {
            ProgramInstance result = null;
            IEnumerator<Task> taskEnumerator = resource.Tasks.GetEnumerator();
            if (taskEnumerator.MoveNext())
            {
                do
                {
                    if (String.Compare(taskEnumerator.Current.Name, taskName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        using (IEnumerator<ProgramInstance> programInstanceEnumerator = taskEnumerator.Current.ProgramInstances.GetEnumerator())
                        {
                            while (programInstanceEnumerator.MoveNext())
                            {
                                if (String.Compare(programInstanceEnumerator.Current.Name, programInstanceName, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    result = programInstanceEnumerator.Current;
                                    break;
                                }
                            }
                        }
                    }
                }
                while (result == null && taskEnumerator.MoveNext());
            }
            return result;
        }
        /// <summary>
        /// Looks through the program instances of every task of the resource in order and returns
        /// the first with the given name, whatever task holds it.
        /// </summary>
        private static ProgramInstance GetProgramInstance(Resource resource, string programInstanceName)
        {
            ProgramInstance result = null;
            IEnumerator<Task> taskEnumerator = resource.Tasks.GetEnumerator();
            if (taskEnumerator.MoveNext())
            {
                do
                {
                    using (IEnumerator<ProgramInstance> programInstanceEnumerator = taskEnumerator.Current.ProgramInstances.GetEnumerator())
                    {
                        while (programInstanceEnumerator.MoveNext())
                        {
                            if (String.Compare(programInstanceEnumerator.Current.Name, programInstanceName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                result = programInstanceEnumerator.Current;
                                break;
                            }
                        }
                    }
                }
                while (result == null && taskEnumerator.MoveNext());
            }
            return result;
        }
        /// <summary>
        /// Enumerates the project's program organization units through
        /// ProgramOrganizationUnitEnumerable with an empty kind array and returns the first whose
        /// name matches case-insensitively.
        /// </summary>
        private ProgramOrganizationUnit GetProgram(string programName)
        {
            ProgramOrganizationUnit result = null;
            using (IEnumerator<ProgramOrganizationUnit> programEnumerator = new ProgramOrganizationUnitEnumerable(this.compilerProject, new PouKind[0]).GetEnumerator())
            {
                while (programEnumerator.MoveNext())
                {
                    if (String.Compare(programEnumerator.Current.Name, programName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        result = programEnumerator.Current;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Frees nothing itself; it only tells the garbage collector not to run a finalizer for
        /// this object.
        /// </summary>
        public void ReleaseMapperResources()
        {
            GC.SuppressFinalize(this);
        }
    }
}
