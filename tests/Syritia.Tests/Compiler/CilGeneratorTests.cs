/*
 * Tests three compiler helpers against this build's output: mapping IEC instance paths to runtime
 * symbols and back, writing an XML cache of the managed assemblies found in a folder, and looking
 * up methods in an assembly through Cecil and through reflection. The path test uses the project
 * model that CompilerModelTests builds. The other tests work on Syritia.Solvador.Common.dll from
 * the test output folder, and the cache test works on a copy of it in a fresh temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Syritia.Compiler;
using Syritia.Solvador.VersionHandling;
using Xunit;

namespace Syritia.Tests.Compiler
{
    public class CilGeneratorTests
    {
        [Fact]
        public void InstancePathsMapToRuntimeSymbolsAndBack()
        {
            InstancePathMapper mapper = new InstancePathMapper(CompilerModelTests.BuildProject());

            // The inputs differ in case and in whether they start with the configuration name, and
            // "Other.Var" names nothing in the project.
            string[] mapped = mapper.MapInstancePaths(new[] { "res.speed", "Config.Res.Fast.prg.count", "RES.PRG.pos.x", "Other.Var" });

            // Paths are expected to come back spelled as the project spells them, with the
            // resource's globals under ResGlobalVars and the program under its task "__Fast". The
            // unknown path passes through unchanged.
            Assert.Equal(new[]
            {
                "ProConOS_solvaDor.ResGlobalVars.Speed",
                "ProConOS_solvaDor.__Fast.Prg.Count",
                "ProConOS_solvaDor.__Fast.Prg.Pos.X",
                "Other.Var"
            }, mapped);
            // The round trip does not give back the input strings: it gives full paths with the
            // configuration and resource names in the project's case.
            Assert.Equal(new[] { "Config.Res.Speed", "Config.Res.Fast.Prg.Count", "Config.Res.Fast.Prg.Pos.X", "Other.Var" },
                mapper.UnmapInstancePaths(mapped));
        }

        [Fact]
        public void VersionCacheListsTheAssembliesOfAFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "syritia-versions-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "Syritia.Solvador.Common.dll"), Path.Combine(folder, "Syritia.Solvador.Common.dll"));
            // This file has a .dll name but is not an assembly. Single() below then proves it is
            // left out of the cache.
            File.WriteAllText(Path.Combine(folder, "native.dll"), "no assembly");
            string cache = Path.Combine(folder, "cache.xml");

            Assert.True(new MSILv2AssemblyVersionGatherer(null, folder, "x86").CreateLocalAssemblyCache(folder, cache));

            LocalAssemblyVersionList list;
            using (StreamReader reader = new StreamReader(cache))
            {
                list = (LocalAssemblyVersionList)new XmlSerializer(typeof(LocalAssemblyVersionList)).Deserialize(reader);
            }
            LocalAssemblyVersion version = list.Versions.Single();
            Assert.Equal("Syritia.Solvador.Common.dll", version.FileName);
            // The cached version must equal the assembly version as AssemblyName reads it from the
            // copied file.
            Assert.Equal(AssemblyName.GetAssemblyName(Path.Combine(folder, version.FileName)).Version.ToString(), version.Version);
            // 32 characters is the hex form of a 128-bit MD5 hash.
            Assert.Equal(32, version.MD5Sum.Length);
            // A source folder that does not exist makes the call return false.
            Assert.False(new MSILv2AssemblyVersionGatherer(null, folder, "x86").CreateLocalAssemblyCache(Path.Combine(folder, "none"), cache));
        }

        [Fact]
        public void AssemblyReadersFindMethodsInAssembliesOfThisBuild()
        {
            string library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Syritia.Solvador.Common.dll");
            CecilAssemblyReader cecil = new CecilAssemblyReader(new MethodPath(library, "Syritia.Solvador.Common.VersionHandling.ResourceProfile", "WriteToFile"), new[] { typeof(string) });
            ReflectionAssemblyReader reflection = new ReflectionAssemblyReader();

            Assert.Equal("WriteToFile", cecil.GetMethodInfo().Name);
            Assert.Equal(library, cecil.getLibPath());
            // The parameter types pick the overload, so asking for WriteToFile(int) finds nothing
            // and gives null.
            Assert.Null(new CecilAssemblyReader(new MethodPath(library, "Syritia.Solvador.Common.VersionHandling.ResourceProfile", "WriteToFile"), new[] { typeof(int) }).GetMethodInfo());
            Assert.Equal("CreateFromFile", reflection.getMethodInfo(library, "Syritia.Solvador.Common.VersionHandling.ResourceProfile", "CreateFromFile").Name);
            // Repeated calls with the same path must give the very same Assembly object.
            Assert.Same(reflection.getAsmLib(library), reflection.getAsmLib(library));
            Assert.Null(reflection.getMethodInfo(library, "No.Such.Type", "Run"));
        }
    }
}
