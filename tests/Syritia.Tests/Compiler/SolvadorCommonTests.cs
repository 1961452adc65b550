/*
 * Tests the shared Solvador library. It covers resource profiles written to XML and read back into
 * a type manager that finds function blocks, POU lists saved as gzipped XML, device profiles
 * deserialized from XML, metadata read from a compiled image, and a resource appended to an image
 * held in a stream. Tests that need files use copies of the DLLs from the test output folder in a
 * temporary folder of their own. Only the missing-file test leaves its folder empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Syritia.Solvador.Common;
using Syritia.Solvador.Common.PouInfo;
using Syritia.Solvador.Common.VersionHandling;
using Syritia.Solvador.Reflection;
using Xunit;

namespace Syritia.Tests.Compiler
{
    public class SolvadorCommonTests
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        private static string TempFolder()
        {
            // The "N" format gives 32 hex digits without dashes, so every call gets its own folder
            // name. The folders are not deleted afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "syritia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ResourceProfileWithTheFunctionBlockLibrariesRoundTripsAndListsTheirPous()
        {
            string folder = TempFolder();
            ResourceProfile profile = new ResourceProfile();
            profile.DeviceProfileName = "Stand-in";
            Library library = new Library();
            library.Name = "Libraries";
            // Two names lack the .dll extension and one has it. The copy adds ".dll" only when it
            // is missing, so each assembly file lands in the profile's folder under its file name.
            foreach (string name in new[] { "Solvador", "SELVOZA.Managed.dll", "com.ixbeza.MotionWorksIEC" })
            {
                library.AssemblyList.Add(new AssemblyVersion { Name = name });
                File.Copy(Path.Combine(Bin, name.EndsWith(".dll") ? name : name + ".dll"), Path.Combine(folder, name.EndsWith(".dll") ? name : name + ".dll"));
            }
            profile.LibraryList.Add(library);
            string file = Path.Combine(folder, "Resource.xml");

            Assert.True(profile.WriteToFile(file));
            ResourceProfile loaded = ResourceProfile.CreateFromFile(file);

            Assert.Equal("Stand-in", loaded.DeviceProfileName);
            // After the round trip, "SELVOZA.Managed.dll" comes back as "SELVOZA.Managed", so the
            // stored names carry no extension.
            Assert.Equal(new[] { "Solvador", "SELVOZA.Managed", "com.ixbeza.MotionWorksIEC" }, loaded.LibraryList[0].AssemblyList.Select(a => a.Name));
            DotNetTypeManager types = loaded.CreateTypeManager();
            types.UpdatePouList();
            // The attribute is matched by its type name. Any type of SELVOZA.Managed carrying a
            // FUNCTION_BLOCK attribute will do.
            Type fb = types.TypeList.Values.First(t => t.Assembly.GetName().Name == "SELVOZA.Managed" && t.GetCustomAttributes(true).Any(a => a.GetType().Name == "FUNCTION_BLOCK"));
            // The lookup key is the upper-cased type name, and it must give back the same Type
            // object.
            Assert.Same(fb, types.GetPouFromList(fb.Name.ToUpperInvariant()));
            // A profile with no libraries gives null instead of a type manager.
            Assert.Null(new ResourceProfile().CreateTypeManager());
        }

        [Fact]
        public void PouInfoListRoundTripsThroughGZippedXml()
        {
            PouInfoList list = new PouInfoList();
            list.Add("Main", "ProConOS_solvaDor.Main", PouType.Program);
            // Adding the same POU a second time is expected to raise its instance count to 2
            // instead of adding a second entry.
            list.Add("Main", "ProConOS_solvaDor.Main", PouType.Program);
            list.Add("Counter", "ProConOS_solvaDor.Counter", PouType.FunctionBlock);
            MemoryStream stream = new MemoryStream();
            list.SaveToGZippedXML(stream);

            // The saved bytes are read back through a new stream, which starts at position 0.
            PouInfoList loaded = PouInfoList.CreateFromGZippedXML(new MemoryStream(stream.ToArray()));

            Assert.Equal(new[] { "Main", "Counter" }, loaded.Pous.Select(p => p.Name));
            Assert.Equal(2, loaded.Pous[0].NumberOfInstances);
            Assert.Equal(PouType.FunctionBlock, loaded.Pous[1].Type);
            // Three bytes that are not gzip data give null rather than an exception.
            Assert.Null(PouInfoList.CreateFromGZippedXML(new MemoryStream(new byte[] { 1, 2, 3 })));
        }

        [Fact]
        public void DeviceProfileReadsFromXml()
        {
            // The first assembly name carries ".dll" and the second has no Version. No UpdateType
            // attribute is given.
            string xml = "<DeviceProfile Name=\"PLC\" InternalVersion=\"1.2\" IsDefault=\"true\">" +
                "<CILCompiler Prefix=\"Usr\" ProcessorType=\"x86\" Version=\"3.1.0\" />" +
                "<Assembly Name=\"Solvador.dll\" Version=\"1.0\" /><Assembly Name=\"SELVOZA.Managed\" /></DeviceProfile>";

            DeviceProfile profile = (DeviceProfile)new XmlSerializer(typeof(DeviceProfile)).Deserialize(new StringReader(xml));

            Assert.Equal("PLC", profile.Name);
            Assert.True(profile.IsDefault);
            Assert.Equal("x86", profile.CilCompilerVersion.ProcessorType);
            // The ".dll" of "Solvador.dll" is stripped on reading.
            Assert.Equal(new[] { "Solvador", "SELVOZA.Managed" }, profile.AssemblyList.Select(a => a.Name));
            // With no UpdateType in the XML, the profile is expected to default to AskUser.
            Assert.Equal(UpdateType.AskUser, profile.UpdateType);
        }

        [Fact]
        public void MetaDataParserReportsAMissingFile()
        {
            string file = Path.Combine(TempFolder(), "missing.txt");

            Assert.Throws<FileNotFoundException>(() => new Syritia.Solvador.Common.MetaData.MetaDataParser().LoadMetaData(file));
        }

        [Fact]
        public void MetaDataReadsTypesFieldsAndMethodsOfAnImage()
        {
            MetaData metaData = MetaData.Create(Path.Combine(Bin, "Syritia.Solvador.Common.dll"));
            SolvadorType type = metaData.GetType("Syritia.Solvador.Common.VersionHandling.AssemblyVersion");

            Assert.Equal("AssemblyVersion", type.Name);
            Assert.Equal("Syritia.Solvador.Common", type.SolvadorAssembly.Name);
            Assert.True(type.IsClass);
            Assert.Equal("MarshalByRefObject", type.BaseType.Name);
            // The fields come in declaration order, by the names of their private fields.
            Assert.Equal(new[] { "name", "path", "version", "isNative" }, type.GetSolvadorFields().Select(f => f.Name));
            // Three string references and a bool, on the 32 bit layout.
            Assert.Equal(13u, type.Size);
            Assert.NotNull(type.GetMethod("set_Name"));
            Assert.Equal("Boolean", ((System.Reflection.MethodInfo)type.GetMethod("get_IsNative")).ReturnType.Name);
            Assert.True(metaData.Header.CodeSize > 0);
            Assert.True(metaData.GetType("No.Such.Type") == null);

            metaData.Dispose();
            // Once the MetaData is disposed, a type taken from it earlier throws
            // ObjectDisposedException when read.
            Assert.Throws<ObjectDisposedException>(() => type.Name);
            // Three bytes are no image, and the test expects ExecutionEngineException for them.
            Assert.Throws<ExecutionEngineException>(() => MetaData.Create(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void MetaDataMarksAccessorsAsSpecialNames()
        {
            MetaData metaData = MetaData.Create(Path.Combine(Bin, "Syritia.Solvador.Common.dll"));
            SolvadorType type = metaData.GetType("Syritia.Solvador.Common.VersionHandling.AssemblyVersion");

            // Property accessors such as set_Name must report IsSpecialName.
            Assert.True(type.GetMethod("set_Name").IsSpecialName);
            metaData.Dispose();
        }

        [Fact]
        public void AppendFileReplacesTheImageInItsStream()
        {
            MemoryStream image = new MemoryStream();
            byte[] original = File.ReadAllBytes(Path.Combine(Bin, "Syritia.Solvador.Common.dll"));
            image.Write(original, 0, original.Length);
            // The position goes back to 0 after writing, so AppendFile sees the image from its
            // first byte.
            image.Position = 0;

            // AppendFile writes the changed image back into the same stream, which is then read in
            // full with Cecil.
            Assert.True(MetaData.AppendFile(image, "Notes.txt", new MemoryStream(new byte[] { 1, 2, 3 })));

            // ToArray copies the whole buffer whatever the stream's position, so Cecil gets the
            // complete image.
            Mono.Cecil.ModuleDefinition module = Mono.Cecil.ModuleDefinition.ReadModule(new MemoryStream(image.ToArray()));
            Assert.Contains(module.Resources, r => r.Name == "Notes.txt");
        }
    }
}
