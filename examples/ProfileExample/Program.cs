// Example of 027 (Syritia.Solvador.Common): a resource profile whose library holds the function-block
// libraries of this build is saved and loaded again, and DotNetTypeManager lists their POUs; then a POU
// info list round trip. Run from the output folder: mono ProfileExample.exe
using System;
using System.IO;
using System.Linq;
using Syritia.Solvador.Common;
using Syritia.Solvador.Common.PouInfo;
using Syritia.Solvador.Common.VersionHandling;

internal static class Program
{
    private static void Main()
    {
        ResourceProfile profile = new ResourceProfile();
        profile.DeviceProfileName = "Example";
        Library library = new Library();
        library.Name = "FunctionBlocks";
        foreach (string name in new[] { "Solvador", "SELVOZA.Managed", "com.ixbeza.MotionWorksIEC" })
            library.AssemblyList.Add(new AssemblyVersion { Name = name });
        profile.LibraryList.Add(library);
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExampleResource.xml");
        profile.WriteToFile(file);

        DotNetTypeManager types = ResourceProfile.CreateFromFile(file).CreateTypeManager();
        types.UpdatePouList();
        foreach (string kind in new[] { "FUNCTION_BLOCK", "FUNCTION", "PROGRAM" })
        {
            string[] pous = types.TypeList.Values.Where(t => t.GetCustomAttributes(true).Any(a => a.GetType().Name == kind))
                .Select(t => t.Name).OrderBy(n => n).ToArray();
            Console.WriteLine("{0} ({1}): {2}", kind, pous.Length, string.Join(", ", pous.Take(8)) + (pous.Length > 8 ? ", ..." : ""));
        }

        PouInfoList list = new PouInfoList();
        list.Add("Main", "ProConOS_solvaDor.Main", PouType.Program);
        MemoryStream stream = new MemoryStream();
        list.SaveToGZippedXML(stream);
        PouInfo pou = PouInfoList.CreateFromGZippedXML(new MemoryStream(stream.ToArray())).Pous[0];
        Console.WriteLine("POU info list: {0} {1} x{2}", pou.Type, pou.Name, pou.NumberOfInstances);
    }
}
