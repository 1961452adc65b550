// Example of 070 (Syritia.Solvador.Reflection) over the stand-in metadata peer: reads an image (by default
// Solvador.dll of this build) and prints its header totals and one type's fields and methods.
// Run from the output folder: mono ReflectionExample.exe [image] [type]
using System;
using System.Reflection;
using Syritia.Solvador.Reflection;

internal static class Program
{
    private static void Main(string[] args)
    {
        string image = args.Length > 0 ? args[0] : "Solvador.dll";
        string typeName = args.Length > 1 ? args[1] : "System.Iec61131Lib.IecString";
        using (MetaData metaData = MetaData.Create(image))
        {
            MetaHeader header = metaData.Header;
            Console.WriteLine("{0}: code {1}, meta {2}, data {3}, retain {4} bytes", image, header.CodeSize, header.MetaSize, header.DataSize, header.RetainSize);
            SolvadorType type = metaData.GetType(typeName);
            if (type == null)
            {
                Console.WriteLine("{0} not found", typeName);
                return;
            }
            Console.WriteLine("{0} in {1}: size {2}, static {3}, meta {4}", type.FullName, type.SolvadorAssembly.Name, type.Size, type.StaticSize, type.MetaSize);
            foreach (SolvadorFieldInfo field in type.GetSolvadorFields())
                Console.WriteLine("  field  {0} : {1}{2}", field.Name, field.FieldType.Name, field.IsRetain ? " RETAIN" : "");
            foreach (MethodInfo method in type.GetMethods())
                Console.WriteLine("  method {0} ({1} bytes)", method.Name, ((SolvadorMethodInfo)method).CodeSize);
        }
    }
}
