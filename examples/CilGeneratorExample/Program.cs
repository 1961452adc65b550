// Example of 005 (Syritia.Solvador.CilGenerator): maps IEC instance paths of a small project to runtime
// symbols and back through the CilGenerator component's InstancePathMapper, and writes the assembly
// version cache of the output folder. Run from the output folder: mono CilGeneratorExample.exe
using System;
using System.IO;
using Syritia.Compiler;
using Syritia.Compiler.Model;
using Syritia.Online.Services;
using Syritia.Solvador.VersionHandling;

internal static class Program
{
    private static void Main()
    {
        CompilerProject project = new CompilerProject("Plant");
        ProgramOrganizationUnit main = new ProgramOrganizationUnit("Main", PouKind.Program);
        main.VariableWorksheets.Add(new VariableWorksheet("Vars", new Variable("Count", "INT", VariableKind.Local)));
        project.ProgramOrganizationUnits.Add(main);
        Configuration configuration = new Configuration("Config");
        Resource resource = new Resource("Res", "x86");
        resource.GlobalVariableWorksheets.Add(new VariableWorksheet("Globals", new Variable("Speed", "DINT", VariableKind.Global)));
        Task task = new Task("Fast", TaskType.Cyclic);
        task.ProgramInstances.Add(new ProgramInstance("Prg", "Main"));
        resource.Tasks.Add(task);
        configuration.Resources.Add(resource);
        project.Configurations.Add(configuration);

        IInstancePathMapper mapper = new CilGenerator().GetInstancePathMapper(project);
        string[] runtime = mapper.MapInstancePaths(new[] { "res.speed", "res.fast.prg.count" });
        string[] iec = mapper.UnmapInstancePaths(runtime);
        for (int i = 0; i < runtime.Length; i++)
            Console.WriteLine("{0} <-> {1}", runtime[i], iec[i]);

        string cache = Path.Combine(Path.GetTempPath(), "AssemblyVersions.xml");
        string bin = AppDomain.CurrentDomain.BaseDirectory;
        if (new MSILv2AssemblyVersionGatherer(null, bin, "x86").CreateLocalAssemblyCache(bin, cache))
            Console.WriteLine("Assembly versions of {0} written to {1}", bin, cache);
    }
}
