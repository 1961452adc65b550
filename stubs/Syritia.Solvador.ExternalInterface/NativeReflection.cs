// Stand-in for the PLC virtual machine's native metadata peer (the unmanaged reflection API that
// Syritia.Solvador.Reflection wraps). It is not the VM: it reads a managed image with Mono.Cecil and hands
// out handles to the image's assemblies, types, fields and methods through the pointer API that the
// managed wrappers call. Sizes follow a 32 bit layout (references and pointers take 4 bytes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Syritia.Solvador.ExternalInterface;
using Syritia.Solvador.Metadata;

namespace Syritia.Solvador
{
    /// <summary>Handle of one loaded image.</summary>
    public struct solvaDorReflection { public int Image; }

    /// <summary>Image header: totals over the whole image.</summary>
    public struct solvaDorMetaHeader
    {
        public uint CodeSize;
        public uint MetaSize;
        public uint DataSize;
        public uint RetainSize;
        public uint RetainSignature;
    }

    /// <summary>Entry points of the peer: loading, lookup and release of images.</summary>
    public static unsafe class NativeReflection
    {
        /// <summary>Loads an image; null when it is no managed image.</summary>
        public static solvaDorReflection* Create(byte[] image)
        {
            ModuleDefinition module;
            try
            {
                module = ModuleDefinition.ReadModule(new MemoryStream(image));
            }
            catch (BadImageFormatException)
            {
                return null;
            }
            Image img = new Image(module);
            lock (Image.Images)
            {
                img.Id = Image.Images.Count;
                Image.Images.Add(img);
            }
            solvaDorReflection* p = (solvaDorReflection*)img.Alloc(sizeof(solvaDorReflection));
            p->Image = img.Id;
            return p;
        }

        public static void Destroy(solvaDorReflection* p)
        {
            Image img = Image.Get(p->Image);
            lock (Image.Images)
            {
                Image.Images[p->Image] = null;
            }
            img.Free();
        }

        /// <summary>A header copy of its own, released by ReleaseMetaHeader.</summary>
        public static solvaDorMetaHeader* GetMetaHeader(solvaDorReflection* p)
        {
            Image img = Image.Get(p->Image);
            solvaDorMetaHeader* h = (solvaDorMetaHeader*)Marshal.AllocHGlobal(sizeof(solvaDorMetaHeader));
            *h = img.Header();
            return h;
        }

        public static void ReleaseMetaHeader(solvaDorMetaHeader* h)
        {
            Marshal.FreeHGlobal((IntPtr)h);
        }

        /// <summary>Finds a type by its full name, else by its plain name; null if none.</summary>
        public static solvaDorType* FindType(solvaDorReflection* p, string name)
        {
            Image img = Image.Get(p->Image);
            TypeRec t = img.Types.FirstOrDefault(x => x.FullName == name) ?? img.Types.FirstOrDefault(x => x.Name == name);
            return t == null ? null : img.Handle(t);
        }

        public static uint GetSizeOfAssemblyTable(solvaDorReflection* p)
        {
            return (uint)Image.Get(p->Image).Assemblies.Count;
        }

        public static solvaDorAssembly* GetAssembly(solvaDorReflection* p, uint index)
        {
            Image img = Image.Get(p->Image);
            return img.Handle(img.Assemblies[(int)index]);
        }

        /// <summary>Reads debug information (a portable pdb) for the loaded image.</summary>
        public static bool AddDebugInfo(solvaDorReflection* p, byte[] debugInfo)
        {
            Image img = Image.Get(p->Image);
            try
            {
                img.Module.ReadSymbols(new PortablePdbReaderProvider().GetSymbolReader(img.Module, new MemoryStream(debugInfo)));
            }
            catch (Exception)
            {
                return false;
            }
            return img.Module.HasSymbols;
        }

        /// <summary>Returns the image with the file embedded as a resource; empty on failure.</summary>
        public static byte[] AppendFile(byte[] image, string fileName, byte[] file)
        {
            try
            {
                ModuleDefinition module = ModuleDefinition.ReadModule(new MemoryStream(image));
                module.Resources.Add(new EmbeddedResource(fileName, ManifestResourceAttributes.Public, file));
                MemoryStream result = new MemoryStream();
                module.Write(result);
                return result.ToArray();
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }
    }

    internal class AssemblyRec
    {
        public string Name;
        public string Version;
        public List<TypeRec> Types = new List<TypeRec>();
        public IntPtr Handle;
        public IntPtr NameUtf8;
        public IntPtr VersionUtf8;
    }

    internal class TypeRec
    {
        public string Name;
        public string Namespace;
        public TypeDefinition Def;
        public TypeRec Element;
        public bool IsArray;
        public bool IsPointer;
        public AssemblyRec Assembly;
        public uint Token;
        public IntPtr Handle;
        public IntPtr NameUtf8;
        public IntPtr NamespaceUtf8;
        public string FullName { get { return Namespace + "." + Name; } }
    }

    internal class FieldRec
    {
        public FieldDefinition Def;
        public TypeRec Type;
        public TypeRec Declaring;
        public IntPtr Handle;
        public IntPtr NameUtf8;
    }

    internal class MethodRec
    {
        public MethodDefinition Def;
        public TypeRec Declaring;
        public bool Used;
        public IntPtr Handle;
        public IntPtr NameUtf8;
    }

    /// <summary>One loaded image with the records and the unmanaged memory handed out for it.</summary>
    internal unsafe class Image
    {
        public static readonly List<Image> Images = new List<Image>();

        public int Id;
        public ModuleDefinition Module;
        public List<AssemblyRec> Assemblies = new List<AssemblyRec>();
        public List<TypeRec> Types = new List<TypeRec>();
        public Dictionary<TypeDefinition, List<FieldRec>> Fields = new Dictionary<TypeDefinition, List<FieldRec>>();
        public Dictionary<TypeDefinition, List<MethodRec>> Methods = new Dictionary<TypeDefinition, List<MethodRec>>();
        public List<object> Handles = new List<object>();
        List<IntPtr> allocations = new List<IntPtr>();

        public static Image Get(int id)
        {
            lock (Images)
            {
                Image img = id < Images.Count ? Images[id] : null;
                if (img == null)
                    throw new ObjectDisposedException("solvaDorReflection");
                return img;
            }
        }

        public Image(ModuleDefinition module)
        {
            Module = module;
            AssemblyRec own = new AssemblyRec();
            own.Name = module.Assembly != null ? module.Assembly.Name.Name : module.Name;
            own.Version = module.Assembly != null ? module.Assembly.Name.Version.ToString() : "0.0.0.0";
            Assemblies.Add(own);
            foreach (TypeDefinition def in module.GetTypes().Where(x => x.Name != "<Module>"))
            {
                TypeRec t = new TypeRec { Name = def.Name, Namespace = TopNamespace(def), Def = def, Assembly = own, Token = def.MetadataToken.ToUInt32() };
                Types.Add(t);
                own.Types.Add(t);
            }
            foreach (TypeDefinition def in module.GetTypes().Where(x => x.Name != "<Module>"))
            {
                TypeRec declaring = Types.First(x => x.Def == def);
                Fields[def] = def.Fields.Select(f => new FieldRec { Def = f, Declaring = declaring, Type = Type(f.FieldType) }).ToList();
                Methods[def] = def.Methods.Select(m => new MethodRec { Def = m, Declaring = declaring }).ToList();
            }
            HashSet<MethodDefinition> called = new HashSet<MethodDefinition>();
            foreach (MethodDefinition m in module.GetTypes().SelectMany(x => x.Methods).Where(x => x.HasBody))
                foreach (Instruction i in m.Body.Instructions)
                {
                    MethodReference r = i.Operand as MethodReference;
                    if (r != null && r.Module == module)
                    {
                        MethodDefinition d = r.Resolve();
                        if (d != null)
                            called.Add(d);
                    }
                }
            foreach (MethodRec m in Methods.Values.SelectMany(x => x))
                m.Used = called.Contains(m.Def) || m.Def.IsVirtual || m.Def.IsConstructor || m.Def == module.EntryPoint;
        }

        static string TopNamespace(TypeReference t)
        {
            while (t.DeclaringType != null)
                t = t.DeclaringType;
            return t.Namespace;
        }

        /// <summary>The record of a type reference; types outside the image get a record without members.</summary>
        public TypeRec Type(TypeReference r)
        {
            if (r.IsByReference || r.IsPointer || r.IsArray)
            {
                TypeRec element = Type(((TypeSpecification)r).ElementType);
                string suffix = r.IsArray ? "[]" : "*";
                TypeRec found = Types.FirstOrDefault(x => x.Element == element && x.IsArray == r.IsArray);
                if (found == null)
                {
                    found = new TypeRec { Name = element.Name + suffix, Namespace = element.Namespace, Element = element, IsArray = r.IsArray, IsPointer = !r.IsArray, Assembly = element.Assembly, Token = 0x1B000000u | (uint)Types.Count };
                    Types.Add(found);
                }
                return found;
            }
            if (r.IsGenericInstance)
                r = ((GenericInstanceType)r).ElementType;
            TypeRec t = Types.FirstOrDefault(x => x.Element == null && x.Name == r.Name && x.Namespace == TopNamespace(r));
            if (t == null)
            {
                string assembly = r.Scope != null ? r.Scope.Name : "";
                AssemblyNameReference an = r.Scope as AssemblyNameReference;
                AssemblyRec a = Assemblies.FirstOrDefault(x => x.Name == (an != null ? an.Name : assembly));
                if (a == null)
                {
                    a = new AssemblyRec { Name = an != null ? an.Name : assembly, Version = an != null ? an.Version.ToString() : "0.0.0.0" };
                    Assemblies.Add(a);
                }
                t = new TypeRec { Name = r.Name, Namespace = TopNamespace(r), Assembly = a, Token = r.MetadataToken.ToUInt32() };
                Types.Add(t);
                a.Types.Add(t);
            }
            return t;
        }

        public IntPtr Alloc(int size)
        {
            IntPtr p = Marshal.AllocHGlobal(size);
            allocations.Add(p);
            return p;
        }

        public IntPtr Utf8(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
            IntPtr p = Alloc(bytes.Length);
            Marshal.Copy(bytes, 0, p, bytes.Length);
            return p;
        }

        public void Free()
        {
            foreach (IntPtr p in allocations)
                Marshal.FreeHGlobal(p);
            allocations.Clear();
        }

        IntPtr NewHandle(object rec)
        {
            solvaDorHandle* h = (solvaDorHandle*)Alloc(sizeof(solvaDorHandle));
            h->Image = Id;
            h->Index = Handles.Count;
            Handles.Add(rec);
            return (IntPtr)h;
        }

        public solvaDorType* Handle(TypeRec t)
        {
            if (t.Handle == IntPtr.Zero) t.Handle = NewHandle(t);
            return (solvaDorType*)t.Handle;
        }

        public solvaDorField* Handle(FieldRec f)
        {
            if (f.Handle == IntPtr.Zero) f.Handle = NewHandle(f);
            return (solvaDorField*)f.Handle;
        }

        public solvaDorMethod* Handle(MethodRec m)
        {
            if (m.Handle == IntPtr.Zero) m.Handle = NewHandle(m);
            return (solvaDorMethod*)m.Handle;
        }

        public solvaDorAssembly* Handle(AssemblyRec a)
        {
            if (a.Handle == IntPtr.Zero) a.Handle = NewHandle(a);
            return (solvaDorAssembly*)a.Handle;
        }

        public static T Rec<T>(void* handle) where T : class
        {
            solvaDorHandle* h = (solvaDorHandle*)handle;
            return (T)Get(h->Image).Handles[h->Index];
        }

        public static Image Of(void* handle)
        {
            return Get(((solvaDorHandle*)handle)->Image);
        }

        public static readonly Dictionary<string, uint> PrimitiveSizes = new Dictionary<string, uint>
        {
            { "Boolean", 1 }, { "Byte", 1 }, { "SByte", 1 }, { "Int16", 2 }, { "UInt16", 2 }, { "Char", 2 },
            { "Int32", 4 }, { "UInt32", 4 }, { "Single", 4 }, { "IntPtr", 4 }, { "UIntPtr", 4 },
            { "Int64", 8 }, { "UInt64", 8 }, { "Double", 8 }
        };

        /// <summary>Size of a value of the type where it is stored: references and pointers take 4 bytes.</summary>
        public uint StorageSize(TypeRec t)
        {
            if (t.IsArray || t.IsPointer)
                return 4;
            uint size;
            if (t.Namespace == "System" && PrimitiveSizes.TryGetValue(t.Name, out size))
                return size;
            if (t.Def != null && t.Def.IsValueType)
                return t.Def.IsEnum ? StorageSize(Type(t.Def.Fields.First(f => !f.IsStatic).FieldType)) : InstanceSize(t, false);
            return 4;
        }

        public uint Align(TypeRec t)
        {
            if (t.Def == null || !t.Def.IsValueType || t.Def.IsEnum)
                return Math.Min(StorageSize(t), 4u);
            uint align = 1;
            foreach (FieldRec f in Fields[t.Def].Where(x => !x.Def.IsStatic))
                align = Math.Max(align, Align(f.Type));
            return align;
        }

        /// <summary>Sum of the instance (or static) fields, each aligned to its own alignment.</summary>
        public uint InstanceSize(TypeRec t, bool statics)
        {
            if (t.Def == null)
                return t.Element == null ? StorageSize(t) : 4;
            uint size = 0;
            foreach (FieldRec f in Fields[t.Def].Where(x => x.Def.IsStatic == statics && !x.Def.IsLiteral))
            {
                uint align = Align(f.Type);
                size = (size + align - 1) / align * align + StorageSize(f.Type);
            }
            return size;
        }

        /// <summary>Metadata kept for a type: a 16 byte row, 8 per field, 12 per method, and the names.</summary>
        public uint MetaSize(TypeRec t)
        {
            uint size = 16 + (uint)Encoding.UTF8.GetByteCount(t.FullName) + 1;
            if (t.Def != null)
            {
                foreach (FieldRec f in Fields[t.Def])
                    size += 8 + (uint)Encoding.UTF8.GetByteCount(f.Def.Name) + 1;
                foreach (MethodRec m in Methods[t.Def])
                    size += 12 + (uint)Encoding.UTF8.GetByteCount(m.Def.Name) + 1;
            }
            return size;
        }

        public static bool IsRetain(FieldDefinition f)
        {
            return f.CustomAttributes.Any(a => a.AttributeType.Name.StartsWith("RETAIN", StringComparison.OrdinalIgnoreCase));
        }

        public solvaDorMetaHeader Header()
        {
            solvaDorMetaHeader h = new solvaDorMetaHeader();
            uint crc = 0xFFFFFFFF;
            foreach (TypeRec t in Types.Where(x => x.Def != null).ToList())
            {
                h.MetaSize += MetaSize(t);
                h.DataSize += InstanceSize(t, true);
                foreach (MethodRec m in Methods[t.Def].Where(x => x.Def.HasBody))
                    h.CodeSize += (uint)m.Def.Body.CodeSize;
                foreach (FieldRec f in Fields[t.Def].Where(x => IsRetain(x.Def)))
                {
                    h.RetainSize += StorageSize(f.Type);
                    foreach (byte b in Encoding.UTF8.GetBytes(t.FullName + "." + f.Def.Name + ":" + f.Type.FullName))
                    {
                        crc ^= b;
                        for (int k = 0; k < 8; k++)
                            crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                    }
                }
            }
            h.RetainSignature = ~crc;
            return h;
        }
    }
}
