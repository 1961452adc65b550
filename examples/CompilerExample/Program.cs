// Example of 048 (Syritia.CompilerImpl): builds a small compiler project, walks it with a visitor, writes
// and reads a CompileResultInfo, and generates an image through CilCompiler and the cilc stand-in.
// Run from the output folder: mono CompilerExample.exe
using System;
using System.IO;
using Syritia.Compiler;
using Syritia.Compiler.Model;
using Syritia.Compiler.Model.Statements;

internal static class Program
{
    /// <summary>
    /// Overrides only the general visit method and prints the type and name of each node it
    /// receives.
    /// </summary>
    private class PrintingVisitor : CompilerProjectNodeVisitor
    {
        public override void VisitCompilerProjectNode(CompilerProjectNode node)
        {
            Console.WriteLine("  visited {0} {1}", node.GetType().Name, node.Name);
        }
    }

    private static void Main()
    {
        CompilerProject project = new CompilerProject("Plant");
        CompilerProject library = new CompilerProject("Lib");
        library.ProgramOrganizationUnits.Add(new ProgramOrganizationUnit("Counter", PouKind.FunctionBlock));
        // Lib goes into Libraries, not into the project's own units.
        project.Libraries.Add(library);
        ProgramOrganizationUnit main = new ProgramOrganizationUnit("Main", PouKind.Program);
        // The variable type is given by its name as text.
        main.VariableWorksheets.Add(new VariableWorksheet("Vars", new Variable("Count", "INT", VariableKind.Local)));
        Method body = new Method("Main", MethodType.Execution);
        CodeWorksheet code = new CodeWorksheet("Code");
        code.Statements.Add(new AssignStatement(new SimpleVariableReference("Count"), new ConstantValueExpression(new ConstantValue("1"))));
        body.CodeWorksheets.Add(code);
        main.Methods.Add(body);
        project.ProgramOrganizationUnits.Add(main);
        Configuration configuration = new Configuration("Config");
        Resource resource = new Resource("Res", "x86");
        Task task = new Task("Fast", TaskType.Cyclic);
        // The instance refers to the unit by its name, so "Main" must match the
        // ProgramOrganizationUnit above.
        task.ProgramInstances.Add(new ProgramInstance("Prg", "Main"));
        resource.Tasks.Add(task);
        configuration.Resources.Add(resource);
        project.Configurations.Add(configuration);
        project.Accept(new PrintingVisitor());

        string folder = Path.Combine(Path.GetTempPath(), "CompilerExample");
        // Does nothing when the folder already exists.
        Directory.CreateDirectory(folder);
        CompileResultInfo info = new CompileResultInfo();
        info.ResourceName = resource.Name;
        info.CodeSize = 42;
        info.Write(Path.Combine(folder, "Res.cri"));
        // The printed code size comes from the object written, not from the one read back.
        Console.WriteLine("CompileResultInfo read back: {0}, code size {1}", CompileResultInfo.Read(Path.Combine(folder, "Res.cri")).ResourceName, info.CodeSize);

        string source = Path.Combine(folder, "Res.il");
        File.WriteAllText(source, ".assembly Res {}");
        // cilc.exe is expected in the folder of the running executable.
        CilCompiler compiler = new CilCompiler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cilc.exe"));
        Console.WriteLine("GenerateImage: {0}", compiler.GenerateImage(source, null, "-target x86"));
        // The source file does not exist, so this prints what GenerateImage returns when its input
        // is missing.
        Console.WriteLine("GenerateImage of a missing source: {0}", compiler.GenerateImage(Path.Combine(folder, "None.il"), null));
    }
}
