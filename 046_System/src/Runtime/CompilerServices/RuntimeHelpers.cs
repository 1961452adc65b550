/*
 * Copies static initialization data into an array's storage and gives a fixed offset of pointer
 * size plus int size.
 */
namespace System.Runtime.CompilerServices {
  using Solvador.Internal;
  
 
  public static class RuntimeHelpers {
        [Solvador.Internal.SkipLocalRootAttribute]
        unsafe public static void InitializeArray(Array array, RuntimeFieldHandle runtimeFieldHandle) {
            byte* dataPointer = null;
            byte* initData = null;
            uint size = 0;
            void* type = TypeInternal.GetTypeInfo(array);
            void* elementType = TypeInternal.GetElementTypeInfo(type);
            if(elementType != null) {
                int elementSize = TypeInternal.GetSize(elementType);
                // The byte count is length times element size in unsigned arithmetic; for example,
                // 5 elements of 4 bytes copy 20 bytes.
                size = (uint) array.Length * (uint) elementSize;
                dataPointer = array.Begin();
                initData = (byte*)FieldInfoInternal.GetInitData(runtimeFieldHandle.m_ptr);
            }
            // If the array has no element type info, or the field yields no init data, nothing is
            // copied and ArgumentException is thrown.
            if(dataPointer!=null && initData!=null) {
                GCInternal.memcpy(dataPointer, initData, size);
                return;
            }
            throw new ArgumentException();
        }
        public static unsafe int OffsetToStringData {
            // On a 64-bit process this is 8 + 4 = 12.
            get { return IntPtr.Size + sizeof(int); }
        }
    }
}
