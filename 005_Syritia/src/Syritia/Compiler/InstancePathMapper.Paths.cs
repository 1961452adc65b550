namespace Syritia.Compiler
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Compiler.Model;

    /// <summary>
    /// The mapping itself. An IEC instance path names a global variable of a resource
    /// ([configuration.]resource.variable...) or a variable of a program instance
    /// ([configuration.]resource.[task.]instance.variable...). In the runtime a global variable
    /// is a field of the global variables class, and a program instance a field of its task's
    /// class "__" + task name, both in the runtime namespace. Names are matched ignoring case
    /// and written as declared; parts that match nothing are kept as given.
    /// </summary>
    public partial class InstancePathMapper
    {
        static InstancePathMapper()
        {
            ProconosNamespace = "ProConOS_solvaDor";
            GlobalVarsClass = "ResGlobalVars";
        }

        private const string TaskClassPrefix = "__";

        /// <summary>
        /// Maps one IEC instance path to the runtime's symbol path; a path naming no resource is
        /// returned unchanged.
        /// </summary>
        public string MapInstancePath(string iecPath)
        {
            string[] parts = iecPath.Split('.');
            Resource resource = this.GetResource(parts[0]);
            int index = 1;
            if (resource == null && parts.Length > 1)
            {
                resource = this.GetResource(parts[0], parts[1]);
                index = 2;
            }
            if (resource == null || index >= parts.Length)
            {
                return iecPath;
            }

            List<string> result = new List<string>();
            result.Add(ProconosNamespace);
            Variable global = GetVariable(new VariableEnumerable(resource), parts[index]);
            ProgramInstance instance = null;
            if (global == null && index + 1 < parts.Length)
            {
                instance = GetProgramInstance(resource, parts[index], parts[index + 1]);
                if (instance != null)
                {
                    index++;
                }
            }
            if (global == null && instance == null)
            {
                instance = GetProgramInstance(resource, parts[index]);
            }

            IEnumerable<Variable> variables;
            if (instance != null)
            {
                result.Add(TaskClassPrefix + instance.Parent.Name);
                result.Add(instance.Name);
                index++;
                ProgramOrganizationUnit program = this.GetProgram(instance.Type);
                variables = program != null ? new VariableEnumerable(program) : new Variable[0];
            }
            else
            {
                result.Add(GlobalVarsClass);
                variables = new VariableEnumerable(resource);
            }

            // Each further part names a variable, then a field of its structure type.
            for (; index < parts.Length; index++)
            {
                Variable variable = GetVariable(variables, parts[index]);
                result.Add(variable != null ? variable.Name : parts[index]);
                StructureDataType structure = variable != null ? GetIecType(new IecTypeEnumerable(this.compilerProject), variable.DataType) as StructureDataType : null;
                variables = structure != null ? structure.Fields : new Variable[0];
            }
            return String.Join(".", result.ToArray());
        }

        /// <summary>
        /// Maps one runtime symbol path back to the full IEC instance path
        /// configuration.resource[.task.instance].variable...; a path outside the runtime
        /// namespace, or naming nothing of the project, is returned unchanged.
        /// </summary>
        public string UnmapInstancePath(string runtimePath)
        {
            string[] parts = runtimePath.Split('.');
            if (parts.Length < 3 || String.Compare(parts[0], ProconosNamespace, StringComparison.Ordinal) != 0)
            {
                return runtimePath;
            }
            foreach (Configuration configuration in this.compilerProject.Configurations)
            {
                foreach (Resource resource in configuration.Resources)
                {
                    string prefix = null;
                    int index = 2;
                    if (String.Compare(parts[1], GlobalVarsClass, StringComparison.Ordinal) == 0)
                    {
                        if (GetVariable(new VariableEnumerable(resource), parts[2]) != null)
                        {
                            prefix = configuration.Name + "." + resource.Name;
                        }
                    }
                    else if (parts[1].StartsWith(TaskClassPrefix, StringComparison.Ordinal))
                    {
                        string taskName = parts[1].Substring(TaskClassPrefix.Length);
                        ProgramInstance instance = GetProgramInstance(resource, taskName, parts[2]);
                        if (instance != null)
                        {
                            prefix = configuration.Name + "." + resource.Name + "." + instance.Parent.Name + "." + instance.Name;
                            index = 3;
                        }
                    }
                    if (prefix != null)
                    {
                        return String.Join(".", new string[] { prefix }.Concat(parts.Skip(index)).ToArray());
                    }
                }
            }
            return runtimePath;
        }

        /// <summary>
        /// Maps runtime symbol paths back to IEC instance paths, in input order.
        /// </summary>
        public string[] UnmapInstancePaths(IEnumerable runtimePaths)
        {
            List<string> list = new List<string>();
            foreach (object runtimePath in runtimePaths)
            {
                list.Add(this.UnmapInstancePath(runtimePath.ToString()));
            }
            return list.ToArray();
        }
    }
}
