using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Syritia.Compiler;
using Syritia.Compiler.Model;
using Syritia.Compiler.Model.Pragma;
using Syritia.Compiler.Model.Statements;
using Syritia.Components;
using Xunit;

namespace Syritia.Tests.Compiler
{
    public class CompilerModelTests
    {
        /// <summary>
        /// A library with a data type and a function block, and a program with variables and
        /// ST statements that a configuration's resource runs in a task.
        /// </summary>
        internal static CompilerProject BuildProject()
        {
            // The library holds the structure Point and the function block Counter;
            // SortedUnitsKeepAUnitThatNamesADependencyTwice later makes Main depend on Counter.
            CompilerProject library = new CompilerProject("Lib");
            DataTypeWorksheet types = new DataTypeWorksheet("Types");
            types.DataTypes.Add(new StructureDataType("Point", new Variable("X", "INT"), new Variable("Y", "INT")));
            library.DataTypeWorksheets.Add(types);
            library.ProgramOrganizationUnits.Add(new ProgramOrganizationUnit("Counter", PouKind.FunctionBlock));

            CompilerProject project = new CompilerProject("Plant");
            project.Libraries.Add(library);
            ProgramOrganizationUnit main = new ProgramOrganizationUnit("Main", PouKind.Program);
            // Pos has the type Point, which only the library declares.
            main.VariableWorksheets.Add(new VariableWorksheet("Vars", new Variable("Count", "INT", VariableKind.Local), new Variable("Pos", "Point", VariableKind.Local)));
            Method body = new Method("Main", MethodType.Execution);
            CodeWorksheet code = new CodeWorksheet("Code");
            // Count := Count + 1 is the only statement, at index 0; the continue test appends a
            // second one at index 1.
            code.Statements.Add(new AssignStatement(new SimpleVariableReference("Count"),
                new BinaryExpression(new VariableExpression(new SimpleVariableReference("Count")), new ConstantValueExpression(new ConstantValue("1")), OperatorType.Plus)));
            body.CodeWorksheets.Add(code);
            main.Methods.Add(body);
            project.ProgramOrganizationUnits.Add(main);

            Configuration configuration = new Configuration("Config");
            Resource resource = new Resource("Res", "x86");
            resource.GlobalVariableWorksheets.Add(new VariableWorksheet("Globals", new Variable("Speed", "DINT", VariableKind.Global)));
            Task task = new Task("Fast", TaskType.Cyclic);
            // The instance Prg has the type Main, which CloneKeepsTheTreeAndItsParents reads back
            // from the clone.
            task.ProgramInstances.Add(new ProgramInstance("Prg", "Main"));
            resource.Tasks.Add(task);
            configuration.Resources.Add(resource);
            project.Configurations.Add(configuration);
            return project;
        }

        /// <summary>
        /// Records each visited node as "TypeName:Name", so the list order is the call order that
        /// the tests compare by index.
        /// </summary>
        private class RecordingVisitor : CompilerProjectNodeVisitor
        {
            public readonly List<string> Visited = new List<string>();

            public override void VisitCompilerProjectNode(CompilerProjectNode node)
            {
                Visited.Add(node.GetType().Name + ":" + node.Name);
            }
        }

        [Fact]
        public void VisitorWalksChildrenBeforeTheirOwnerInProjectOrder()
        {
            RecordingVisitor visitor = new RecordingVisitor();
            BuildProject().Accept(visitor);

            List<string> order = visitor.Visited;
            // Owners come after their children, so the root Plant is recorded last.
            Assert.Equal("CompilerProject:Plant", order.Last());
            // The library's nodes come before the project's own units, and Point inside Lib comes
            // before Lib itself.
            Assert.True(order.IndexOf("CompilerProject:Lib") < order.IndexOf("ProgramOrganizationUnit:Main"));
            Assert.True(order.IndexOf("StructureDataType:Point") < order.IndexOf("CompilerProject:Lib"));
            Assert.True(order.IndexOf("ProgramOrganizationUnit:Main") < order.IndexOf("Configuration:Config"));
            Assert.True(order.IndexOf("ProgramInstance:Prg") < order.IndexOf("Task:Fast"));
            Assert.True(order.IndexOf("Task:Fast") < order.IndexOf("Resource:Res"));
            Assert.True(order.IndexOf("Resource:Res") < order.IndexOf("Configuration:Config"));
            Assert.Contains(order, n => n.StartsWith("AssignStatement"));
        }

        [Fact]
        public void VisitorStopsWhenCanceled()
        {
            RecordingVisitor visitor = new RecordingVisitor();
            // Canceled before Accept, the visitor must record nothing, not even the root.
            visitor.IsCanceled = true;
            BuildProject().Accept(visitor);
            Assert.Empty(visitor.Visited);
        }

        [Fact]
        public void CloneKeepsTheTreeAndItsParents()
        {
            // Assert.Same checks identity, so the clone's Parent links must point into the clone
            // rather than into the original tree.
            CompilerProject clone = (CompilerProject)BuildProject().Clone();

            Resource resource = clone.Configurations["Config"].Resources["Res"];
            Assert.Same(clone.Configurations["Config"], resource.Parent);
            Assert.Equal("Main", resource.Tasks[0].ProgramInstances[0].Type);
            Assert.Same(clone, clone.Libraries[0].Parent);
        }

        [Fact]
        public void CloneKeepsContinueStatementsAndPragmaParents()
        {
            CompilerProject project = BuildProject();
            project.PragmaDefinitions.Add(new PragmaDefinition("Hidden", PragmaTargets.Variables));
            CodeWorksheet code = project.ProgramOrganizationUnits["Main"].Methods[0].CodeWorksheets[0];
            // Lands at index 1 after the assignment, where the clone is checked for a
            // ContinueStatement.
            code.Statements.Add(new ContinueStatement());

            CompilerProject clone = (CompilerProject)project.Clone();

            Assert.Same(clone, clone.PragmaDefinitions["Hidden"].Parent);
            Assert.IsType<ContinueStatement>(clone.ProgramOrganizationUnits["Main"].Methods[0].CodeWorksheets[0].Statements[1]);
        }

        [Fact]
        public void SortedUnitsKeepAUnitThatNamesADependencyTwice()
        {
            CompilerProject project = BuildProject();
            // Counter is named twice; both enumerations must still list each unit once, the
            // dependency first: Counter, then Main.
            project.ProgramOrganizationUnits["Main"].Dependencies.Add("Counter");
            project.ProgramOrganizationUnits["Main"].Dependencies.Add("Counter");

            Assert.Equal(new[] { "Counter", "Main" }, new ProgramOrganizationUnitEnumerable(project, true).Select(p => p.Name));
            Assert.Equal(new[] { "Counter", "Main" }, IecTypeEnumerable.CreateProgramOrganizationUnitEnumerable(project, true).Select(p => p.Name));
        }

        /// <summary>
        /// Keeps each separately written node in memory under a generated name; ReadSeperateStream
        /// only finds names written by the same instance.
        /// </summary>
        private class StreamHelper : ISerializationHelper
        {
            private readonly Dictionary<string, byte[]> streams = new Dictionary<string, byte[]>();
            public bool OnlyEmptyCodeWorksheets { get { return false; } }
            public string WriteSeperateStream(CompilerProjectNode node)
            {
                MemoryStream stream = new MemoryStream();
                new BinaryFormatter().Serialize(stream, node);
                // The name comes from the count before the add: the first write gets S0, the
                // second S1, and since nothing is removed the names stay unique.
                string name = "S" + streams.Count;
                streams.Add(name, stream.ToArray());
                return name;
            }
            public CompilerProjectNode ReadSeperateStream(string streamName)
            {
                return (CompilerProjectNode)new BinaryFormatter().Deserialize(new MemoryStream(streams[streamName]));
            }
            public Method RoundTrip(Method method)
            {
                // Passes this helper as the context's additional object, with all context states
                // set.
                BinaryFormatter formatter = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.All, this));
                MemoryStream stream = new MemoryStream();
                formatter.Serialize(stream, method);
                // Rewinds the stream after writing; without it Deserialize would start reading at
                // the end.
                stream.Position = 0;
                return (Method)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void CodeWorksheetsLoadedOnDemandKeepTheirNamesAndContent()
        {
            Method method = new Method("Body", MethodType.Execution);
            method.CodeWorksheets.Add(new CodeWorksheet("A"));
            method.CodeWorksheets.Add(new CodeWorksheet("B"));
            method.CodeWorksheets.Add(new CodeWorksheet("C"));

            // After the round trip, A is removed and C is looked up by name, then Z is inserted at
            // the front and B is looked up, so name lookup must hold while indexes shift.
            Method loaded = new StreamHelper().RoundTrip(method);
            loaded.CodeWorksheets.RemoveAt(0);
            Assert.Equal("C", loaded.CodeWorksheets["C"].Name);
            loaded.CodeWorksheets.Insert(0, new CodeWorksheet("Z"));
            Assert.Equal("B", loaded.CodeWorksheets["B"].Name);

            // Each round trip uses a fresh helper, so the second trip can only read streams
            // written during that trip; the names and their order A, B, C must survive both.
            Method saved = new StreamHelper().RoundTrip(new StreamHelper().RoundTrip(method));
            Assert.Equal(new[] { "A", "B", "C" }, saved.CodeWorksheets.Select(w => w.Name));

            // A method without worksheets must stay empty through a round trip and still take a
            // new worksheet afterwards.
            Method empty = new Method("Empty", MethodType.Execution);
            Assert.Empty(empty.CodeWorksheets);
            empty = new StreamHelper().RoundTrip(empty);
            empty.CodeWorksheets.Add(new CodeWorksheet("New"));
            Assert.Equal("New", empty.CodeWorksheets["New"].Name);
        }

        [Fact]
        public void CompileResultInfoRoundTrips()
        {
            CompileResultInfo info = new CompileResultInfo();
            info.ResourceName = "Res";
            info.CodeSize = 1234;
            info.OutputFiles.Add("Res.img");
            info.ExtendedInformation["Compiler"] = "cilc";
            // Reads from a new stream over a copy of the written bytes, so reading starts at
            // position 0.
            MemoryStream stream = new MemoryStream();
            info.Write(stream);

            CompileResultInfo read = CompileResultInfo.Read(new MemoryStream(stream.ToArray()));

            Assert.Equal("Res", read.ResourceName);
            Assert.Equal(1234, read.CodeSize);
            Assert.Equal(new[] { "Res.img" }, read.OutputFiles);
            Assert.Equal("cilc", read.ExtendedInformation["Compiler"]);
        }

        /// <summary>
        /// Per the data, an underscore may lead or sit singly between characters; a double or
        /// trailing underscore and a leading digit fail, Ö passes only with AllowUnicodeLetters,
        /// and + passes only with AllowExtendedIdentifiers, which still rejects INT#5.
        /// </summary>
        [Theory]
        [InlineData("Motor_1", IdentifierType.Iec, true)]
        [InlineData("_a1_b", IdentifierType.Iec, true)]
        [InlineData("a__b", IdentifierType.Iec, false)]
        [InlineData("a_", IdentifierType.Iec, false)]
        [InlineData("1a", IdentifierType.Iec, false)]
        [InlineData("Öl", IdentifierType.Iec, false)]
        [InlineData("Öl", IdentifierType.AllowUnicodeLetters, true)]
        [InlineData("a+b", IdentifierType.Iec, false)]
        [InlineData("a+b", IdentifierType.AllowExtendedIdentifiers, true)]
        [InlineData("INT#5", IdentifierType.AllowExtendedIdentifiers, false)]
        public void IdentifierRules(string value, IdentifierType type, bool valid)
        {
            Assert.Equal(valid, IdentifierHelper.IsIdentifier(value, type));
        }

        [Fact]
        public void DeviceDescriptionStopsReadingAtAnEmptyAssembliesList()
        {
            // The Assemblies list is empty; parsing must stop there and still return the quoted
            // MaxDataSize of 100.
            var description = (DeviceDescription)new DeviceDescriptionTypeConverter().ConvertFrom("( MaxDataSize := '100', Assemblies := () )");
            Assert.Equal(100, description.MaxDataSize);
        }

        [Fact]
        public void IecStringsEscapeDollarBeforeQuote()
        {
            // The apostrophe becomes $27 and the dollar $24, so "it's $5" becomes "it$27s $245";
            // the third check escapes "$27" to "$2427", which must unescape back to "$27" and not
            // to an apostrophe.
            Assert.Equal("it$27s $245", IecStringHelper.Escape("it's $5"));
            Assert.Equal("it's $5", IecStringHelper.Unescape("it$27s $245"));
            Assert.Equal("$27", IecStringHelper.Unescape(IecStringHelper.Escape("$27")));
        }

        /// <summary>
        /// Keeps only the text of error-severity messages from the two-argument Message overload;
        /// every other overload discards its message.
        /// </summary>
        private class ListLog : IMessageLog
        {
            public readonly List<string> Errors = new List<string>();
            public void Message(string messageText, MessageSeverity severity) { if (severity == MessageSeverity.Error) Errors.Add(messageText); }
            public void Message(string messageText, Uri jumpUri, MessageSeverity severity) { }
            public void Message(string messageText, Uri jumpUri) { }
            public void Message(string messageText) { }
            public void Message(string messageText, object tag) { }
            public void Message(string messageText, object tag, Uri jumpUri) { }
            public void Message(string messageText, object tag, MessageSeverity severity) { }
            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity) { }
            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity) { }
            public void FormattedMessage(string messageText, params object[] parameters) { }
            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters) { }
            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) { }
            public void LocalizableMessage(string resourceIdentifier, params object[] parameters) { }
            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters) { }
            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) { }
        }

        [Fact]
        public void CilCompilerRunsCilcAndLogsItsErrorLines()
        {
            // A Guid in the folder name keeps repeated or parallel runs from sharing sources and
            // images.
            string folder = Path.Combine(Path.GetTempPath(), "syritia-cilc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string source = Path.Combine(folder, "Res.il");
            File.WriteAllText(source, ".assembly Res {}");
            // cilc.exe is expected in the test's output directory.
            CilCompiler compiler = new CilCompiler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cilc.exe"));
            ListLog log = new ListLog();

            Assert.True(compiler.GenerateImage(source, log, "-target x86"));
            Assert.True(File.Exists(Path.Combine(folder, "Res.img")));
            Assert.Empty(log.Errors);
            Assert.False(compiler.GenerateImage(Path.Combine(folder, "Missing.il"), log));

            Assert.False(compiler.GenerateImage(source, log, "bad option"));
            Assert.Contains(log.Errors, e => e.Contains("'bad option' is no option"));
        }

        [Fact]
        public void CilcWritesEachImageFromItsOwnSource()
        {
            string folder = Path.Combine(Path.GetTempPath(), "syritia-cilc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            CilCompiler compiler = new CilCompiler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cilc.exe"));
            // The names differ, so each NAME has exactly one source, and both the .il and the .st
            // extension are exercised.
            foreach (string name in new[] { "Res.il", "Main.st" })
            {
                string source = Path.Combine(folder, name);
                // Writes an empty CompileResultInfo as NAME.cri beside the source before
                // compiling.
                new CompileResultInfo().Write(Path.ChangeExtension(source, ".cri"));
                File.WriteAllText(source, "(* " + name + " *)");

                Assert.True(compiler.GenerateImage(source, null));
                Assert.Equal("(* " + name + " *)", File.ReadAllText(Path.ChangeExtension(source, ".img")));
            }
        }
    }
}
