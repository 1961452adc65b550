using Solvador.Internal;
using System.Collections;

namespace System
{
    /// <summary>
    /// Provides methods for creating, manipulating, searching, and sorting arrays, and serves as the base class for all arrays.
    /// </summary>
    public abstract class Array : ICloneable, IList, ICollection, IEnumerable
    {
        /// <summary>
        /// Holds the element count as a pointer-sized word right before the element data; Length
        /// narrows it to int.
        /// </summary>
        private unsafe void *m_length;

        /// <summary>
        /// Element data starts one pointer width past the unboxed start, skipping the length word.
        /// </summary>
        internal unsafe byte *Begin()
        {
            // sizeof(length from array class) and Length are the same
            return (byte *)Unbox() + sizeof(void *);
        }

        /// <summary>
        /// Enumerates a range that may wrap, so that Current reduces the index modulo the array
        /// length.
        /// </summary>
        public class ArrayEnumerator : IEnumerator
        {
            /// <summary>
            /// The array being enumerated.
            /// </summary>
            private Array _array;

            /// <summary>
            /// The pointer to where this enumerator is in the array.
            /// </summary>
            internal int _index;

            /// <summary>
            /// The index one past the end of the array.
            /// </summary>
            private int _endIndex;

            /// <summary>
            /// The index at where to start the enumeration.
            /// </summary>
            private int _startIndex;
            
            /// <summary>
            /// The array length of the array being enumerated.
            /// </summary>
            private int _arrayLength;

            /// <summary>
            /// Create an enumerator that reads all elements in the array.
            /// </summary>
            /// <param name="array">    Array to be enumerated. </param>
            internal ArrayEnumerator(Array array)
            {
                _array = array;
                _arrayLength = _array.Length;
                _endIndex = _arrayLength;
                _startIndex = 0;
                // Starts at -1 so that the first MoveNext lands on index 0.
                _index = -1;
            }   // ArrayEnumerator()

            /// <summary>
            /// Create an enumerator that reads the specified elements in the array.
            /// Use the index from startIndex all the way to and not include endIndex.
            /// startIndex and endIndex must be between -1 and Length.
            /// MoveNext() will move from startIndex to endIndex upward,
            /// wrapping past Length if endIndex is > Length.
            /// </summary>
            /// <param name="array">        Array to be enumerated. </param>
            /// <param name="startIndex">   Index in array to start enumeration. </param>
            /// <param name="endIndex">     Index in array to end enumeration. </param>
            internal ArrayEnumerator(Array array, int startIndex, int endIndex)
            {
                _array = array;
                _arrayLength = _array.Length;
                _endIndex = endIndex;
                _startIndex = startIndex;
                // Example: startIndex 3, endIndex 7, length 5 gives indexes 3, 4, 5, 6, which
                // Current maps to 3, 4, 0, 1.
                _index = _startIndex - 1;
            }   // ArrayEnumerator

            /// <summary>
            /// Move to the next element in the array.
            /// </summary>
            /// <returns> True if the enumerator is on an element. </returns>
            public virtual bool MoveNext()
            {
                // Once the end is reached the index stops growing, so repeated calls keep
                // returning false.
                if (_index < _endIndex)
                {
                    _index++;
                    return (_index < _endIndex);
                }
                return false;
            }   // MoveNext()

            /// <summary>
            /// Retrieve the current element in the array.
            /// </summary>
            public object Current
            {
                get
                {
                    // On an empty array this takes a modulo by zero.
                    return _array.GetValue(_index % _arrayLength);
                }
            }   // Current
            
            /// <summary>
            /// Reset the enumerator, so that the first index it returns is the value
            /// originally passed into the constructor
            /// </summary>
            public virtual void Reset()
            {
                _index = _startIndex - 1;
            }   // Reset()
        }   // class ArrayEnumerator

        public unsafe object Clone()
        {
            Array arrNew = null;
            int cnt = 0;
            // The length word is read directly; the new array has the same runtime type and the
            // same count.
            cnt = (int)m_length;
            arrNew = GCInternal.Newarr(GetRttHandle(), cnt);
            // Copy rejects different element types, which cannot happen here because the type is
            // shared.
            Copy(this, arrNew, cnt);
            return arrNew;
        }

        #region ICollection

        int ICollection.Count
        {
            get { return Length; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public void CopyTo(Array array, int index)
        {
            // Throws unless the destination has room for every element starting at index.
            Copy(this, 0, array, index, this.Length);
        }

        #endregion ICollection

        #region IEnumerable

        public IEnumerator GetEnumerator()
        {
            return new ArrayEnumerator(this);
        }

        #endregion IEnumerable

        #region IList Members

        public bool IsFixedSize
        {
            get { return true; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return GetValue(index); }
            set { SetValue(value, index); }
        }

        /// <summary>
        /// Arrays are fixed size, so any call that would change the count throws.
        /// </summary>
        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            // Clears every element but keeps the length; the array is fixed size.
            Clear(this, 0, Length);
        }

        bool IList.Contains(object value)
        {
            // IndexOf throws on a null value, so Contains(null) throws rather than returning
            // false.
            return (Array.IndexOf(this, value) >= 0);
        }

        int IList.IndexOf(object value)
        {
            return Array.IndexOf(this, value);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>Gets the total number of elements in all the dimensions of the array.</summary>
        public unsafe int Length
        {
            get { return (int)m_length; }
        }

        public long LongLength
        {
            // Only widens Length; the count never exceeds int.
            get { return Length; }
        }

        /// <summary>Gets the rank (number of dimensions) of the array.</summary>
        public int Rank
        {
            // Only one-dimensional arrays exist here.
            get { return 1; }
        }

        /// <summary>Searches a sorted one-dimensional array for a specific element.</summary>
        public static int BinarySearch(Array array, object value)
        {
            return BinarySearch(array, value, System.Collections.Comparer.Default);
        }

        /// <summary>Searches a sorted one-dimensional array for a specific element, using a specified System.Collections.IComparer interface.</summary>
        public static int BinarySearch(Array array, object value, IComparer comparer)
        {
            // A null comparer falls back to the default comparer.
            if (comparer == null)
                comparer = System.Collections.Comparer.Default;

            return BinarySearch(array, 0, array.Length, value, comparer);
        }

        /// <summary>Searches a range of elements in a sorted one-dimensional array for a value, using the System.IComparable interface implemented by each element of the array and by the specified value.</summary>
        public static int BinarySearch(Array array, int index, int length, object value)
        {
            return BinarySearch(array, index, length, value, System.Collections.Comparer.Default);
        }

        /// <summary>Searches a range of elements in a sorted one-dimensional array for a value, using a specified System.Collections.IComparer interface.</summary>
        public static int BinarySearch(Array array, int index, int length, object value, IComparer comparer)
        {
            if (comparer == null)
                comparer = System.Collections.Comparer.Default;

            // Only the upper end is checked here; negative index or length is not rejected.
            if (index + length > array.Length) {
                throw new ArgumentOutOfRangeException();
            }

            int lo = index;
            // The range is inclusive: index 2 with length 3 gives lo 2 and hi 4.
            int hi = index + length - 1;
	
            // The array has already been dereferenced above, so a null array throws a
            // NullReferenceException before reaching this check.
            if (comparer == null || array == null) {
                throw new ArgumentNullException();
            }


            while (lo <= hi) {
                // Shifting the sum halves it but can overflow for very large indexes.
                int i = (lo+hi)>>1;

                int order = comparer.Compare(array.GetValue(i), value);

                if (order == 0) {
                    return i;
                } else if (order < 0) {
                    lo = i + 1;
                } else {
                    hi = i - 1;
                }
            }
            // When the value is not found, returns the bitwise complement of the insertion point;
            // for example ~3 is -4, and the caller can apply ~ again to recover 3.
            return ~lo;
        }

        /// <summary>
        /// Returns the object of the specified position in the System.Array.
        /// </summary>
        /// <param name="index">
        /// The index containing the desired element.
        /// </param>
        /// <returns>
        /// The object at the specified position in the System.Array.
        /// </returns>
        public object GetValue(long index)
        {
            // Indexes beyond the int range make the conversion throw instead of being truncated.
            return GetValue(Convert.ToInt32(index));
        }
    
        /// <summary>
        /// Returns the object of the specified position in the System.Array.
        /// </summary>
        /// <param name="index">
        /// The index containing the desired element.
        /// </param>
        /// <returns>
        /// The object at the specified position in the System.Array.
        /// </returns>
        public unsafe object GetValue(int index)
        {
            if (index >= Length || index < 0)
            {
                throw new IndexOutOfRangeException();
            }

            // A zero length already fails the bound check above, so this branch cannot be reached.
            if (Length == 0)
            {
                throw new IndexOutOfRangeException();
            }

            object o = null;
            // Reference arrays are read directly; the path below boxes a value element from its
            // raw bytes.
            if (this is object[])
            { // it's an object array
                object[] objArray = (object [])(object) this;
                o = objArray[index];
            }
            else
            { // it's a primitive array

                // Get the runtime class handle for the element type
                void* pElementClassHandle = GetRttHandle();

                // 1) Extract the type from the class handle
                // 2) get the underlying type if this is wrapped as an enumerator
                // 3) get size within array for this primitive.  Primitives are sign extended to fill 4 bytes
                void* pElementType = TypeInternal.GetElementTypeInfo(pElementClassHandle);

                if (pElementType != null)
                {
                    // Get the size and new an instance of the type.
                    int typeSize = TypeInternal.GetSize(pElementType);

                    // allocate containing box of type pElementType
                    o = GCInternal.Newobj(pElementType);

                    // Get a pointer to the index'th element in the array
                    byte *pValueSlot = Begin() + typeSize * index;

                    // Get a pointer to the new 32- or 64-bit value
                    void *pBox;
                    // Value types aligned wider than a pointer are unboxed through the 64-bit
                    // accessor, so the payload lands at the right offset.
                    if (TypeInternal.GetAlignment(pElementType) <= sizeof(void *))
                        pBox = o.Unbox();
                    else
                        pBox = o.Unbox64();
                    switch (typeSize)
                    {
                        case 1:
                            *(byte *)pBox = *pValueSlot;
                            break;
                        case 2:
                            *(ushort *)pBox = *(ushort *)pValueSlot;
                            break;
                        case 4:
                            *(int *)pBox = (int)*(uint *)pValueSlot;
                            break;
                        case 8:
                            *(long *)pBox = *(long *)pValueSlot;
                            break;
                        default:
                            // Structs of other sizes are copied byte for byte.
                            GCInternal.memcpy(pBox, pValueSlot, (uint) typeSize);
                            break;
                    }

                }
                else
                {
                    // Thrown when the runtime cannot describe the element type.
                    throw new ArgumentException();
                }
            }
            return o;
        }
    
        /// <summary>
        /// Sets an object at the specified position in the specified System.Array.
        /// </summary>
        /// <param name="obj"> The value to be set. </param>
        /// <param name="index"> The index position of the object in the System.Array. </param>
        public unsafe void SetValue(object obj, int index)
        {
            if (index >= Length || index < 0)
            {
                throw new IndexOutOfRangeException();
            }

            if (this is object[]) 
            { // it's an object array
                object[] objArray = (object [])(object) this;
                objArray[index] = obj;
            }
            else
            {
                // Get the runtime class handle for the element type

                void* pThisType = TypeInternal.GetTypeInfo(this);
                // A null obj reaches this call on a value array.
                void* pObjType = TypeInternal.GetTypeInfo(obj);

                // 1) Extract the type from the class handle
                // 2) get the underlying type if this is wrapped as an enumerator
                // 3) get size within array for this primitive.  Primitives are sign extended to fill 4 bytes
                void* pElementType = TypeInternal.GetElementTypeInfo(pThisType);

                // The boxed type must match the element type exactly; for example an int box
                // cannot be stored into a long array.
                if (pElementType != null && pElementType == pObjType)
                {
                    // Get the size and new an instance of the type.
                    int typeSize = TypeInternal.GetSize(pElementType);

                    // Get a pointer to the index'th element in the array
                    byte* pValueSlot = Begin() + typeSize * index;

                    // Get pointer to old 32- or 64-bit value on stack
                    void* pVariant = obj.Unbox();

                    // Copy from pOldValue to pValueSlot
                    GCInternal.memcpy(pValueSlot, pVariant, (uint) typeSize);
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Sets a range of elements in the Array to zero or null, depending on the element type.
        /// </summary>
        /// <param name="array"> The System.Array whose elements need to be cleared. </param>
        /// <param name="index"> The starting index of the range of elements to be cleared. </param>
        /// <param name="length"> The number of the elements to clear. </param>
        public unsafe static void Clear(Array ary, int index, int length)
        {
            if (ary == null)
            {
                throw new ArgumentNullException();
            }

            if (index < 0 || length < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Example: length 10, index 8, count 3 gives 11 > 10, so it throws. A sum past
            // int.MaxValue wraps negative and passes.
            if ((index + length) > ary.Length)
            {
                throw new ArgumentOutOfRangeException();
            }

            // A zero-length clear of an empty array is a no-op once the bounds have passed.
            if (ary.Length > 0)
            {
                if (ary is Object[])
                {
                    Object[] objArray = (Object[])(Object)ary;

                    // Reference slots are nulled one by one; the value path below clears the whole
                    // range with a single memset.
                    for (int i = index; i < index + length; i++)
                    {
                        objArray[i] = null;
                    }
                }
                else
                {
                    // Prepare to access the array's as bytes
                    // 1) Extract the type from the class handle
                    // 2) get the underlying type if this is wrapped as an enumerator
                    // 3) get size within array for this primitive.  Primitives are sign extended to fill 4 bytes

                    void* pThisType = TypeInternal.GetTypeInfo(ary);
                    void* pElementType = TypeInternal.GetElementTypeInfo(pThisType);

                    if (pElementType != null)
                    {
                        // Get the element size in the array
                        int typeSizeInArray = TypeInternal.GetSize(pElementType);

                        // Get a pointer to the starting element in the array
                        byte* pStartElement = ary.Begin() + typeSizeInArray * index;

                        // Clear the total size
                        GCInternal.memset(pStartElement, 0, (uint)(typeSizeInArray * length));
                    }
                    else
                    {
                        throw new ArgumentException();
                    }
                }
            }

            return ;
        }

        /// <summary>
        /// Dimension 0 is the only valid one; a negative dimension is not rejected and also returns
        /// Length.
        /// </summary>
        public int GetLength(int dimension)
        { // Array.GetLength(0) is throw by inlined code optimization.
            // So here is the single dim check, which caller did not do it.
            if (dimension > 0)
            {
                throw new NotSupportedException();
            }
            return this.Length;
        }

        public long GetLongLength(int dimension)
        {
            return GetLength(dimension);
        }
    
        public int GetLowerBound(int dimension)
        { // remember, MDArray allows lowerbound !=0.
            // but SzArray does not allow it.
            // but GetLowerBound() does not say it's only for MDArray.

            // In IL, get lower bound from the array opcode always returns 0.

            if (dimension != 0)
            {
                throw new IndexOutOfRangeException();
            }
            return 0;
        }
    
        public int GetUpperBound(int dimension)
        { // the same comment in GetLowerBound() applies here.

            if (dimension != 0)
            {
                throw new IndexOutOfRangeException();
            }

            // An empty array returns -1.
            return Length - 1;
        }
    
        /// <summary>
        /// Only single-dimension, zero-based arrays are created.
        /// </summary>
        public static unsafe Array CreateInstance(Type elementType, int length)
        { // throws an exception if elementType isn't a type accepted by the runtime.

            if (elementType == null)
            {
                throw new ArgumentNullException();
            }

            if (length < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            Array arry = null;

            // Convert from aType to pRtt.  The overhead of comapct framework isn't worth caching
            void* pElemTypeInfo = TypeInternal.GetTypeInfoFromType(elementType);

            void* pArrayTypeInfo = TypeInternal.GetArrayTypeInfoByElement(pElemTypeInfo);

            if (pArrayTypeInfo != null)
            {

                // Allocate the array and call the array constructor
                arry = GCInternal.Newarr(pArrayTypeInfo, length);

            }

            // An unsupported element type leaves arry null and ends up here.
            if (arry == null)
            {
                throw new Exception();
            }

            return arry;
        }
    
        /// <summary>Copies the values of one one-dimensional System.Array overwriting the data in the other one-dimensional System.Array.</summary>
        public unsafe static void Copy(
            Array srcArray,
            Array dstArray,
            int length)
        {
            Copy(
                srcArray, 
                0,
                dstArray, 
                0,
                length);
        }
    
        /// <summary>Copies the values of a specified number of consecutive elements from one one-dimensional System.Array overwriting the data in the other one-dimensional System.Array.</summary>
        public unsafe static void Copy(
            Array srcArray,
            int srcIndex,
            Array dstArray,
            int dstIndex,
            int length)
        {

            // check arguments
            if (dstArray == null || srcArray == null)
            {
                throw new ArgumentNullException();
            }
            if (length < 0 || srcIndex < 0 || dstIndex < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // The checks are written as subtractions so a large index plus length cannot wrap.
            if (length > dstArray.Length - dstIndex || length > srcArray.Length - srcIndex)
            {
                throw new ArgumentOutOfRangeException();
            }

            if ( (dstArray.Length > 0) && (srcArray.Length > 0) && (length > 0) )
            {
                // With a positive length and the check above, this cannot be true; it is kept as
                // an extra guard.
                if ( ((dstIndex >= dstArray.Length) || (srcIndex >= srcArray.Length)) )
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (length > 0)
                {

                    // Extract the class handle from the array and access the type.
                    void *pDstType = TypeInternal.GetTypeInfo(dstArray);
                    void *pSrcType = TypeInternal.GetTypeInfo(srcArray);

                    // Extract the actual element type from the runtime array type
                    void *pSrcElement = TypeInternal.GetElementTypeInfo(pSrcType),
                         pDstElement = TypeInternal.GetElementTypeInfo(pDstType);

                    // The raw types must match
                    if (pDstElement != pSrcElement)
                        throw new ArrayTypeMismatchException();

                    // Gets the size of the type within the array, it can differ from value size if the type is sign extended.
                    int elementSize = TypeInternal.GetSize(pDstElement);

                    // Example: 3 elements of 4 bytes copy 12 bytes.
                    int byteLength = length * elementSize;

                    // Get pointers to the start of copying in both arrays
                    byte *pDst = dstArray.Begin() + elementSize * dstIndex;
                    byte *pSrc = srcArray.Begin() + elementSize * srcIndex;

                    // memove handles SrcArray and DestArray being the same.
                    GCInternal.memmove(pDst, pSrc, (uint) byteLength);
                }
            }
            
            return ;
        }

        /// <summary>Returns the index of the first occurrence of a given value in a one-dimensional Array.</summary>
        public static int IndexOf(Array ary, object obj)
        {
            // Throws a NullReferenceException on a null array, before the null check of the
            // four-argument overload.
            return IndexOf(ary, obj, 0, ary.Length);
        }
    
        /// <summary>Returns the index of the first occurrence of a given value in a range of a one-dimensional Array.</summary>
        public static int IndexOf(Array ary, object obj, int startIndex)
        {
            return IndexOf(ary, obj, startIndex, ary.Length - startIndex);
        }

        /// <summary>Returns the index of the first occurrence of a given value in a one-dimensional Array.</summary>
        /// <param name="ary">The Array to search.</param>
        /// <param name="obj">The object to search for.</param>
        /// <param name="startIndex">The starting index of the range.</param>
        /// <param name="count">The length of the range.</param>
        /// <returns>The index of the first occurrence of a given value in a given range.</returns>
        public static unsafe int IndexOf(Array ary, object obj, int startIndex, int count)
        {
            // A null value is rejected outright, even for a reference array.
            if (ary == null || obj == null)
            {
                throw new ArgumentNullException();
            }
            if (startIndex < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (startIndex + count > ary.Length)
            {
                throw new ArgumentOutOfRangeException();
            }

            if ( (ary.Length == 0) || (count == 0) )
            {
                return -1;
            }

            int endIndex = startIndex + count;

            // Reference arrays compare with Object.Equals; value arrays compare raw bytes.
            if (ary is Object[])
            {
                object o = null;
                for (int i = startIndex; i < endIndex; i++)
                {
                    o = ary.GetValue(i);

                    if (Object.Equals(o, obj))
                    {
                        return i;
                    }
                }
            }
            else
            {
                // Extract the class handle from the array and access the type.
                void *pArrayType = TypeInternal.GetTypeInfo(ary);

                // Extract the actual element type from the runtime array type
                void *pElementType = TypeInternal.GetElementTypeInfo(pArrayType);

                // Gets the size of the type within the array, it can differ from value size if the type is sign extended.
                int elementSize = TypeInternal.GetSize(pElementType);
            
                for (int i = startIndex; i < endIndex; i++)
                {
                    // Get a pointer to the element in the array
                    byte *pValueSlot = ary.Begin() + elementSize * i;

                    // Get a 32- or 64-bit value for compare
                    void *pVariant = obj.Unbox();

                    // Compare to obj
                    if (0 == GCInternal.memcmp(pValueSlot, pVariant, (uint) elementSize))
                    {
                        // match
                        return i;
                    }
                }	
            }
        
            return -1 ;
        }

        /// <summary>
        /// An empty array passes startIndex -1 with count 0 and is rejected as out of range.
        /// </summary>
        public static int LastIndexOf(Array ary, object obj)
        {
            if (ary == null)
            {
                throw new ArgumentNullException();
            }

            int len = ary.Length;

            return LastIndexOf(ary, obj, len - 1, len);
        }
    
        public static int LastIndexOf(Array ary, object obj, int startIndex)
        {
            // Searches from startIndex back to index 0.
            return LastIndexOf(ary, obj, startIndex, startIndex + 1);
        }

        public static unsafe int LastIndexOf(Array ary, object obj, int startIndex, int count)
        {
            if (ary == null || obj == null)
            {
                throw new ArgumentNullException();
            }

            if (startIndex < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The search runs downward, so count may not pass index 0. The upper end is not
            // checked against Length.
            if (count > startIndex + 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            if ((ary.Length == 0) || (count == 0))
            {
                return -1;
            }
            // Exclusive lower stop: for example startIndex 5 with count 3 scans 5, 4, 3.
            int endIndex = startIndex - count;

            if (ary is Object[])
            {
                object o = null;
                for (int i = startIndex; i > endIndex; i--)
                {
                    o = ary.GetValue(i);

                    if (Object.Equals(o, obj))
                    {
                        return i;
                    }
                }
            }
            else
            {
                // Extract the class handle from the array and access the type.
                void *pArrayType = TypeInternal.GetTypeInfo(ary);

                // Extract the actual element type from the runtime array type
                void *pElementType = TypeInternal.GetElementTypeInfo(pArrayType);

                // Gets the size of the type within the array, it can differ from value size if the type is sign extended.
                int elementSize = TypeInternal.GetSize(pElementType);
 
                for (int i = startIndex; i > endIndex; i--)
                {
                    // Get a pointer to the element in the array
                    byte *pValueSlot = ary.Begin() + elementSize * i;

                    // Get a 32- or 64-bit value for compare
                    void *pVariant = obj.Unbox();

                    // Compare to obj
                    if (0 == GCInternal.memcmp(pValueSlot, pVariant, (uint) elementSize))
                    {
                        // match
                        return i;
                    }
                }
            }
        
            return -1;
        }

        public static void Sort(Array items)
        {
            IComparer comparer = System.Collections.Comparer.Default;

            Sort(items, 0, items.Length, comparer);
        }

        public static void Sort(Array items, IComparer comparer)
        {
            Sort(items, 0, items.Length, comparer);
        }
    
        public static void Sort(Array items, int index, int length)
        {
            Sort(items, index, length, System.Collections.Comparer.Default);
        }

        public static void Sort(Array items, int index, int length, IComparer comparer)
        {
            if (items == null) {
                throw new ArgumentNullException();
            }

            if ((index < 0) || (length < 0)) {
                throw new ArgumentOutOfRangeException();
            }

            // The test is written as a subtraction so that index plus length cannot overflow.
            if (((items.Length - index) < length)) {
                throw new ArgumentException();
            }

            // Sorting zero or one element does nothing; the range is never checked for being that
            // short.
            if (items.Length > 1) {
                // Check for comparers.
                if (comparer == null) {
                    // With no comparer, every element of the whole array must be IComparable, not
                    // just those in the range.
                    for (int i=0; i < items.Length; i++) {
                        if (!(items.GetValue(i) is IComparable)) { 
                            throw new InvalidOperationException();
                        }
                    }
                }

                int lo = index;
                int hi = index + length - 1;
                try
                {
                    qsort(items, lo, hi, comparer);
                }
                catch (InvalidOperationException)
                {
                    // Rethrown as is so it is not wrapped a second time below.
                    throw;
                }
                catch (Exception e)
                {
                    // We could catch specific exceptions here, but didn't want to 
                    // deal with the cascade of checks that would go along with it since
                    // SOLVADOR isn't going to have stack overflow exceptions...  so this tells
                    // use that we got the wrong kind of exception to catch
                    throw new InvalidOperationException("Comparer throws exception (see inner exception)", e);
                }
            }
        }

        public static void Reverse(Array ary)
        {
            if (ary == null) {
                throw new ArgumentNullException();
            }

            Reverse(ary, 0, ary.Length);
        }
    
        public static void Reverse(Array ary, int index, int count)
        {
            if (ary == null) {
                throw new ArgumentNullException();
            }

            // A zero count is rejected, so Reverse of an empty array throws rather than returning.
            if (index < 0 || count < 1) {
                throw new ArgumentOutOfRangeException();
            }

            if (index + count > ary.Length) {
                throw new ArgumentOutOfRangeException();
            }

            if (ary.Length == 0 || count == 1) {
                return;
            }
            // Example: index 0 with count 5 gives mid 2 and max_index 4, which swaps (0,4) and
            // (1,3) and leaves 2 in place.
            int mid = index + (count / 2);
            int max_index = index + count - 1;

            int counter = 0;
            for (int i = index; i < mid; i++) {
                swap(ary, i, max_index - counter);
                counter++;
            }
            return;  
        }

        /// <summary>
        /// Only shrinks the array; the slots past the new length are not cleared.
        /// </summary>
        internal unsafe void SetLengthInternal(int newLength)
        {
            // should we zero out the upper portion of the array somehow?  If so, we cannot use the
            // GCInternal version of this
            if (newLength > Length)
            {
                throw new ArgumentOutOfRangeException();
            }

            m_length = (void *)newLength;
        }
     
        //Private helper procedures for sort.
        private static void qsort(Array keys, int low0, int high0, IComparer comparer)
        {
            int lo = low0;
            int hi = high0;
            // The pivot is the middle element, which is read once, so swaps during the pass do not
            // change it.
            int mid = lo + ((hi - lo) / 2);
            
            object objKey = keys.GetValue(mid);
            IComparable comparableKey = objKey as IComparable;

            while (true) {
                if (comparer != null) {
                    // Each scan stops at the partition edge, so a comparer that always reports
                    // greater cannot run past the range.
                    while (lo < high0 && comparer.Compare(objKey, keys.GetValue(lo)) > 0) {
                        lo++;
                    }

                    while (hi > low0 && comparer.Compare(objKey, keys.GetValue(hi)) < 0) {
                        hi--; 
                    }
                } else {
                    // With no comparer, null is a pivot of its own: null elements are grouped on
                    // the low side.
                    if (objKey == null) {
                        while (hi > low0 && keys.GetValue(hi) != null) {
                            hi--;
                        }

                        while (lo < high0 && keys.GetValue(lo) == null) {
                            lo++;
                        }
                    } else {

                        // A null element passed to CompareTo is handled by the key's own
                        // implementation.
                        while (lo < high0 && comparableKey.CompareTo(keys.GetValue(lo)) > 0) {
                            lo++;
                        }

                        while (hi > low0 && comparableKey.CompareTo(keys.GetValue(hi)) < 0) {
                            hi--;  
                        }
                    }
                }
     
                // When the scans cross, the partition is complete. Otherwise the pair is swapped
                // and both scans step inward.
                if (lo > hi) {
                    break;
                }

                swap(keys, lo, hi);
                
                lo++;
                hi--;
            }   

            // Recurses into each side; the depth grows with bad pivots.
            if (low0 < hi) {
               qsort(keys, low0, hi, comparer);
            }
                        
            if (lo < high0) {
                qsort(keys, lo, high0, comparer);
            }
        }

        /// <summary>
        /// Goes through GetValue and SetValue, so value elements are boxed on every swap.
        /// </summary>
        private static void swap(Array keys, int i, int j) {
            object temp = keys.GetValue(i);
            keys.SetValue(keys.GetValue(j), i);
            keys.SetValue(temp, j);            
        }
    }

    /// <summary>
    /// Enumerates a generic array through IEnumerable&lt;T&gt;.
    /// </summary>
    internal class ArrayAdapter<T> : System.Collections.Generic.IEnumerable<T>
    {
        private T[] array;

        internal ArrayAdapter(T[] array)
        {
            if (array == null)
                throw new ArgumentNullException();

            this.array = array;
        } 

        #region IEnumerable<T> Members

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        internal class Enumerator : System.Collections.Generic.IEnumerator<T>
        {
            private T[] array;
            private int position;

            internal Enumerator(ArrayAdapter<T> array)
            {
                this.array = array.array;
                position = -1;
            }

            #region IEnumerator<T> Members

            public T Current
            {
                get
                {
                    // Throws before the first MoveNext and after the end.
                    if (position < 0 || position >= array.Length)
                        throw new InvalidOperationException();

                    return array[position];
                }
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                // do nothing
            }

            #endregion

            #region IEnumerator Members

            public bool MoveNext()
            {
                // Stops at the last index, so position never passes array.Length - 1 and Current
                // then stays on the last element.
                if (position < (array.Length - 1))
                {
                    position++;
                    return true;
                }

                return false;
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            public void Reset()
            {
                position = -1;
            }

            #endregion
        }
    }

}
