// Stand-in for the PLC virtual machine's native metadata peer: the handle structs and the per-kind
// accessor functions (SOLVADOR*Wrapper) that the managed reflection wrappers call. Each handle names
// a record of an image loaded by NativeReflection.
using System.Linq;
using Mono.Cecil;
using Syritia.Solvador.Metadata;

namespace Syritia.Solvador.Metadata
{
    /// <summary>Layout shared by all handles: the image and the record's index in it.</summary>
    public struct solvaDorHandle { public int Image; public int Index; }
}

namespace Syritia.Solvador.ExternalInterface
{
    public struct solvaDorAssembly { public solvaDorHandle Handle; }
    public struct solvaDorType { public solvaDorHandle Handle; }
    public struct solvaDorField { public solvaDorHandle Handle; }
    public struct solvaDorMethod { public solvaDorHandle Handle; }
    public struct solvaDorDebugInfoItem { public uint Offset; public uint Line; }

    public static unsafe class SOLVADORAssemblyWrapper
    {
        public static sbyte* GetName(solvaDorAssembly* p)
        {
            AssemblyRec a = Image.Rec<AssemblyRec>(p);
            if (a.NameUtf8 == System.IntPtr.Zero) a.NameUtf8 = Image.Of(p).Utf8(a.Name);
            return (sbyte*)a.NameUtf8;
        }

        public static sbyte* GetVersion(solvaDorAssembly* p)
        {
            AssemblyRec a = Image.Rec<AssemblyRec>(p);
            if (a.VersionUtf8 == System.IntPtr.Zero) a.VersionUtf8 = Image.Of(p).Utf8(a.Version);
            return (sbyte*)a.VersionUtf8;
        }

        public static uint GetMetaSize(solvaDorAssembly* p)
        {
            Image img = Image.Of(p);
            return (uint)Image.Rec<AssemblyRec>(p).Types.ToList().Sum(t => img.MetaSize(t));
        }
    }

    public static unsafe class SOLVADORTypeWrapper
    {
        static TypeRec T(solvaDorType* p) { return Image.Rec<TypeRec>(p); }

        public static sbyte* GetName(solvaDorType* p)
        {
            TypeRec t = T(p);
            if (t.NameUtf8 == System.IntPtr.Zero) t.NameUtf8 = Image.Of(p).Utf8(t.Name);
            return (sbyte*)t.NameUtf8;
        }

        public static sbyte* GetNameSpace(solvaDorType* p)
        {
            TypeRec t = T(p);
            if (t.NamespaceUtf8 == System.IntPtr.Zero) t.NamespaceUtf8 = Image.Of(p).Utf8(t.Namespace);
            return (sbyte*)t.NamespaceUtf8;
        }

        public static uint GetHandle(solvaDorType* p) { return T(p).Token; }
        public static bool IsArray(solvaDorType* p) { return T(p).IsArray; }
        public static bool IsPointer(solvaDorType* p) { return T(p).IsPointer; }
        public static bool IsClass(solvaDorType* p) { TypeRec t = T(p); return t.Def != null ? !t.Def.IsInterface : !t.IsArray && !t.IsPointer && !(t.Namespace == "System" && Image.PrimitiveSizes.ContainsKey(t.Name)); }
        public static bool IsPrimitive(solvaDorType* p) { TypeRec t = T(p); return t.Element == null && t.Namespace == "System" && Image.PrimitiveSizes.ContainsKey(t.Name); }
        public static uint GetSize(solvaDorType* p) { return Image.Of(p).InstanceSize(T(p), false); }
        public static uint GetStaticSize(solvaDorType* p) { return Image.Of(p).InstanceSize(T(p), true); }
        public static uint GetAlign(solvaDorType* p) { return Image.Of(p).Align(T(p)); }
        public static uint GetMetaSize(solvaDorType* p) { return Image.Of(p).MetaSize(T(p)); }

        public static solvaDorType* GetElementType(solvaDorType* p)
        {
            TypeRec t = T(p);
            return t.Element == null ? null : Image.Of(p).Handle(t.Element);
        }

        public static solvaDorType* GetBase(solvaDorType* p)
        {
            TypeRec t = T(p);
            return t.Def == null || t.Def.BaseType == null ? null : Image.Of(p).Handle(Image.Of(p).Type(t.Def.BaseType));
        }

        public static solvaDorAssembly* GetAssembly(solvaDorType* p)
        {
            TypeRec t = T(p);
            return t.Assembly == null ? null : Image.Of(p).Handle(t.Assembly);
        }

        public static uint GetSizeOfInterfaceTable(solvaDorType* p)
        {
            TypeRec t = T(p);
            return t.Def == null ? 0 : (uint)t.Def.Interfaces.Count;
        }

        public static solvaDorType* GetInterface(solvaDorType* p, uint index)
        {
            return Image.Of(p).Handle(Image.Of(p).Type(T(p).Def.Interfaces[(int)index].InterfaceType));
        }

        public static uint GetSizeOfFieldTable(solvaDorType* p)
        {
            TypeRec t = T(p);
            return t.Def == null ? 0 : (uint)Image.Of(p).Fields[t.Def].Count;
        }

        public static solvaDorField* GetField(solvaDorType* p, uint index)
        {
            return Image.Of(p).Handle(Image.Of(p).Fields[T(p).Def][(int)index]);
        }

        public static uint GetSizeOfMethodTable(solvaDorType* p)
        {
            TypeRec t = T(p);
            return t.Def == null ? 0 : (uint)Image.Of(p).Methods[t.Def].Count;
        }

        public static solvaDorMethod* GetMethod(solvaDorType* p, uint index)
        {
            return Image.Of(p).Handle(Image.Of(p).Methods[T(p).Def][(int)index]);
        }
    }

    public static unsafe class SOLVADORFieldWrapper
    {
        static FieldRec F(solvaDorField* p) { return Image.Rec<FieldRec>(p); }

        public static sbyte* GetName(solvaDorField* p)
        {
            FieldRec f = F(p);
            if (f.NameUtf8 == System.IntPtr.Zero) f.NameUtf8 = Image.Of(p).Utf8(f.Def.Name);
            return (sbyte*)f.NameUtf8;
        }

        public static solvaDorType* GetType(solvaDorField* p) { return Image.Of(p).Handle(F(p).Type); }
        public static solvaDorType* GetDeclaringType(solvaDorField* p) { return Image.Of(p).Handle(F(p).Declaring); }
        public static bool IsStatic(solvaDorField* p) { return F(p).Def.IsStatic; }
        public static bool IsLiteral(solvaDorField* p) { return F(p).Def.IsLiteral; }
        public static bool IsRetain(solvaDorField* p) { return Image.IsRetain(F(p).Def); }
    }

    public static unsafe class SOLVADORMethodWrapper
    {
        static MethodRec M(solvaDorMethod* p) { return Image.Rec<MethodRec>(p); }

        public static sbyte* GetName(solvaDorMethod* p)
        {
            MethodRec m = M(p);
            if (m.NameUtf8 == System.IntPtr.Zero) m.NameUtf8 = Image.Of(p).Utf8(m.Def.Name);
            return (sbyte*)m.NameUtf8;
        }

        public static uint GetHandle(solvaDorMethod* p) { return M(p).Def.MetadataToken.ToUInt32(); }
        public static uint GetCodeSize(solvaDorMethod* p) { MethodDefinition d = M(p).Def; return d.HasBody ? (uint)d.Body.CodeSize : 0; }
        public static bool IsDebug(solvaDorMethod* p) { return M(p).Def.DebugInformation.HasSequencePoints; }
        public static bool IsVirtual(solvaDorMethod* p) { return M(p).Def.IsVirtual; }
        public static bool IsStatic(solvaDorMethod* p) { return M(p).Def.IsStatic; }
        public static bool IsSpecialName(solvaDorMethod* p) { return M(p).Def.IsSpecialName; }
        public static bool IsStaticConstructor(solvaDorMethod* p) { MethodDefinition d = M(p).Def; return d.IsConstructor && d.IsStatic; }
        public static bool IsEntryMethod(solvaDorMethod* p) { return M(p).Def == M(p).Def.Module.EntryPoint; }
        public static bool IsNative(solvaDorMethod* p) { MethodDefinition d = M(p).Def; return d.IsPInvokeImpl || d.IsNative || d.IsInternalCall; }
        public static bool IsUnused(solvaDorMethod* p) { return !M(p).Used; }
        public static bool IsInterfaceImpl(solvaDorMethod* p) { MethodDefinition d = M(p).Def; return d.HasOverrides || d.IsVirtual && d.IsFinal && d.IsNewSlot; }
        public static solvaDorType* GetDeclaringType(solvaDorMethod* p) { return Image.Of(p).Handle(M(p).Declaring); }

        /// <summary>The return type; null for void.</summary>
        public static solvaDorType* GetReturnParameter(solvaDorMethod* p)
        {
            TypeReference r = M(p).Def.ReturnType;
            return r.MetadataType == MetadataType.Void ? null : Image.Of(p).Handle(Image.Of(p).Type(r));
        }

        public static uint GetSizeOfParameterTable(solvaDorMethod* p) { return (uint)M(p).Def.Parameters.Count; }

        public static solvaDorType* GetParameter(solvaDorMethod* p, uint index)
        {
            return Image.Of(p).Handle(Image.Of(p).Type(M(p).Def.Parameters[(int)index].ParameterType));
        }
    }
}
