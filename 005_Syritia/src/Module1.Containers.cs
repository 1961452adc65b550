/*
 * Implements vector, tree and iterator operations over native memory read as 32-bit words. Each
 * vector keeps begin, end and capacity-end pointers at offsets 12, 16 and 20, and element strides
 * are 44 for Edge, 52 for Link, 72 for Vertex and 4 for uint. The copy-assign methods choose one
 * of three paths by comparing the source size with the target's size and capacity, and they rely
 * on the range-copy helpers and Allocate* routines defined here. Tree helpers expose node fields
 * by offset. Destroy*Subtree frees a tree by recursing into right children and looping down left
 * children until a node's nil flag is set.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ATL;
using std;

internal partial class Module1
{
	/// <summary>
	/// Copy-assigns one Edge vector into another and returns self. Count is the byte span divided
	/// by the 44-byte stride. For example, a 132-byte source holds 3 edges. Self-assignment returns
	/// at once without changing anything.
	/// </summary>
	internal unsafe static EdgeVector* CopyAssignEdgeVector(EdgeVector* self, EdgeVector* _Right)
	{
		if ((int)self != (int)_Right)
		{
			int rightEnd = *(int*)((int)_Right + 16);
			int rightBegin = *(int*)((int)_Right + 12);
			uint rightCount = (uint)((rightEnd - rightBegin) / 44);
			if (rightCount == 0)
			{
				// An empty source hands self to dwf instead of copying anything.
				dwf(self);
			}
			else
			{
				int selfEnd = *(int*)((int)self + 16);
				int selfBegin = *(int*)((int)self + 12);
				uint selfCount = (uint)((selfEnd - selfBegin) / 44);
				// The source fits in the live elements. For example, with 3 source edges and 5
				// live edges, 3 are overwritten and the 2 left over, starting at copiedEnd, are
				// passed to dsz.
				if (rightCount <= selfCount)
				{
					Edge* copiedEnd = dwd((Edge*)rightBegin, (Edge*)rightEnd, (Edge*)selfBegin);
					Edge* oldEnd = (Edge*)*(int*)((int)self + 16);
					Edge* edge;
					for (edge = copiedEnd; (int)edge != (int)oldEnd; edge = (Edge*)((int)edge + 44))
					{
						dsz(edge);
					}
					*(int*)((int)self + 16) = (((*(int*)((int)_Right + 16) - *(int*)((int)_Right + 12)) / 44) * 44) + *(int*)((int)self + 12);
				}
				else
				{
					int capacity;
					// A null begin means no buffer has been allocated, so capacity is 0 and no
					// subtraction is made against a null pointer.
					if (selfBegin == 0)
					{
						capacity = 0;
					}
					else
					{
						int capacityBytes = *(int*)((int)self + 20) - selfBegin;
						capacity = capacityBytes / 44;
					}
					uint selfCapacity = (uint)capacity;
					// The source fits in spare capacity. The first selfCount source edges
					// overwrite the live ones, and dvx writes the rest past the old end. dvx's
					// return value becomes the new end.
					if (rightCount <= selfCapacity)
					{
						int sourceBegin = *(int*)((int)_Right + 12);
						// split is the source edge that lines up with self's old end, at selfCount
						// * 44 bytes past the source begin.
						Edge* split = (Edge*)((int)selfCount * 44 + sourceBegin);
						dwd((Edge*)sourceBegin, split, (Edge*)selfBegin);
						*(int*)((int)self + 16) = (int)dvx(self, split, (Edge*)*(int*)((int)_Right + 16), (Edge*)*(int*)((int)self + 16));
					}
					else
					{
						// The source exceeds capacity. Every live edge goes through dsz before the
						// buffer is deleted, so nothing is left behind in the old storage.
						if (selfBegin != 0)
						{
							Edge* oldEnd = (Edge*)selfEnd;
							Edge* edge;
							for (edge = (Edge*)selfBegin; (int)edge != (int)oldEnd; edge = (Edge*)((int)edge + 44))
							{
								dsz(edge);
							}
							delete((void*)*(int*)((int)self + 12));
						}
						uint count = (uint)((*(int*)((int)_Right + 16) - *(int*)((int)_Right + 12)) / 44);
						// The end pointer is only written when AllocateEdges reports success.
						if (AllocateEdges(self, count))
						{
							*(int*)((int)self + 16) = (int)dvx(self, (Edge*)*(int*)((int)_Right + 12), (Edge*)*(int*)((int)_Right + 16), (Edge*)*(int*)((int)self + 12));
						}
					}
				}
			}
		}
		return self;
	}

	/// <summary>
	/// Constructs a Vertex at _Ptr from _Val through dgy, doing nothing when _Ptr is null. If dgy
	/// throws, flag stays false and the finally block passes the storage to delete before the
	/// exception propagates.
	/// </summary>
	internal unsafe static void ConstructVertexAt(VertexAllocator* self, Vertex* _Ptr, Vertex* _Val)
	{
		Vertex* ptr = _Ptr;
		void* @void = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr != null)
			{
				dgy(_Ptr, (Vertex*)_Val);
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, @void);
			}
		}
	}

	/// <summary>
	/// Copy-assigns a Link vector with the same three-way logic as the Edge version, but with a
	/// 52-byte stride. It uses dwl for an empty source, dtl for surplus elements, CopyLinkRange for
	/// overwriting and dwg to fill memory past the old end.
	/// </summary>
	internal unsafe static LinkList* CopyAssignLinkVector(LinkList* self, LinkList* _Right)
	{
		if ((int)self != (int)_Right)
		{
			int rightEnd = *(int*)((int)_Right + 16);
			int rightBegin = *(int*)((int)_Right + 12);
			uint rightCount = (uint)((rightEnd - rightBegin) / 52);
			if (rightCount == 0)
			{
				dwl(self);
			}
			else
			{
				int selfEnd = *(int*)((int)self + 16);
				int selfBegin = *(int*)((int)self + 12);
				uint selfCount = (uint)((selfEnd - selfBegin) / 52);
				if (rightCount <= selfCount)
				{
					// CopyLinkRange returns the end of the copied prefix, so any live elements
					// from there to the old end are surplus.
					Link* copiedEnd = CopyLinkRange((Link*)rightBegin, (Link*)rightEnd, (Link*)selfBegin);
					Link* oldEnd = (Link*)*(int*)((int)self + 16);
					Link* link;
					for (link = copiedEnd; (int)link != (int)oldEnd; link = (Link*)((int)link + 52))
					{
						dtl(link);
					}
					*(int*)((int)self + 16) = (((*(int*)((int)_Right + 16) - *(int*)((int)_Right + 12)) / 52) * 52) + *(int*)((int)self + 12);
				}
				else
				{
					int capacity;
					if (selfBegin == 0)
					{
						capacity = 0;
					}
					else
					{
						int capacityBytes = *(int*)((int)self + 20) - selfBegin;
						capacity = capacityBytes / 52;
					}
					uint selfCapacity = (uint)capacity;
					if (rightCount <= selfCapacity)
					{
						int sourceBegin = *(int*)((int)_Right + 12);
						// split marks the first source link beyond the selfCount links already
						// live in self. The links from split onward go through dwg into spare
						// capacity.
						Link* split = (Link*)((int)selfCount * 52 + sourceBegin);
						CopyLinkRange((Link*)sourceBegin, split, (Link*)selfBegin);
						*(int*)((int)self + 16) = (int)dwg(self, split, (Link*)*(int*)((int)_Right + 16), (Link*)*(int*)((int)self + 16));
					}
					else
					{
						if (selfBegin != 0)
						{
							Link* oldEnd = (Link*)selfEnd;
							Link* link;
							for (link = (Link*)selfBegin; (int)link != (int)oldEnd; link = (Link*)((int)link + 52))
							{
								dtl(link);
							}
							delete((void*)*(int*)((int)self + 12));
						}
						uint count = (uint)((*(int*)((int)_Right + 16) - *(int*)((int)_Right + 12)) / 52);
						// AllocateLinks receives the source count; the end pointer is set only if
						// it succeeds.
						if (AllocateLinks(self, count))
						{
							*(int*)((int)self + 16) = (int)dwg(self, (Link*)*(int*)((int)_Right + 12), (Link*)*(int*)((int)_Right + 16), (Link*)*(int*)((int)self + 12));
						}
					}
				}
			}
		}
		return self;
	}

	/// <summary>
	/// Returns the address of element _Pos, computed as begin + _Pos * 52; position 2 is begin +
	/// 104. Any position at or beyond the element count reaches _invalid_parameter_noinfo first.
	/// </summary>
	internal unsafe static Link* GetLinkAt(LinkList* self, uint _Pos)
	{
		if (_Pos >= (uint)((*(int*)((int)self + 16) - *(int*)((int)self + 12)) / 52))
		{
			_invalid_parameter_noinfo();
		}
		return (Link*)((int)(_Pos * 52) + *(int*)((int)self + 12));
	}

	/// <summary>
	/// Computes the address as begin + _Pos * 72 and checks it against the count the same way. For
	/// example, position 1 is begin + 72.
	/// </summary>
	internal unsafe static Vertex* GetVertexAt(VertexVector* self, uint _Pos)
	{
		if (_Pos >= (uint)((*(int*)((int)self + 16) - *(int*)((int)self + 12)) / 72))
		{
			_invalid_parameter_noinfo();
		}
		return (Vertex*)((int)(_Pos * 72) + *(int*)((int)self + 12));
	}

	/// <summary>
	/// Assigns each Link in [_First, _Last) to the same offset from _Dest through dsf, moving
	/// forward. It returns _Dest plus the whole-element byte span, computed before the loop.
	/// </summary>
	internal unsafe static Link* CopyLinkRange(Link* _First, Link* _Last, Link* _Dest)
	{
		Link* ptr = (Link*)(((int)_Last - (int)_First) / 52 * 52 + (int)_Dest);
		Link* ptr2;
		for (ptr2 = _First; (int)ptr2 != (int)_Last; ptr2 = (Link*)((int)ptr2 + 52))
		{
			dsf((Link*)((int)_Dest - (int)_First + (int)ptr2), ptr2);
		}
		return ptr;
	}

	/// <summary>
	/// Resets an Edge in place. It zeroes the word at 0, hands the three string slots at 4, 8 and
	/// 12 to FreeStringBuffer, stores -1 at 16, and passes the embedded LinkList at 20 to dwl. That
	/// list's 24 bytes end the 44-byte edge.
	/// </summary>
	internal unsafe static void InitializeEdge(Edge* self)
	{
		*(int*)self = 0;
		FreeStringBuffer((AtlAtom*)((int)self + 4));
		FreeStringBuffer((AtlAtom*)((int)self + 8));
		FreeStringBuffer((AtlAtom*)((int)self + 12));
		*(int*)((int)self + 16) = -1;
		dwl((LinkList*)((int)self + 20));
	}

	/// <summary>
	/// Both buffer wrappers pass their argument, reinterpreted as a NativeRecord, to ReleaseString.
	/// </summary>
	internal unsafe static void ReleaseBuffer(nz* self)
	{
		ReleaseString((NativeRecord*)self);
	}

	internal unsafe static void ReleaseOwnedBuffer(oa* self)
	{
		ReleaseString((NativeRecord*)self);
	}

	/// <summary>
	/// Counts the public methods of pTargetFunction whose name compares equal to the native string.
	/// Overloads are counted separately, and a null type gives 0. The managed string is rebuilt
	/// from GetStringPointer on each pass.
	/// </summary>
	internal unsafe static uint CountMethodsNamed(NativeRecord* sTargetMethodName, Type pTargetFunction)
	{
		uint num = 0u;
		if (pTargetFunction != null)
		{
			System.Reflection.MethodInfo[] methods = pTargetFunction.GetMethods();
			int i;
			for (i = 0; i < ((ICollection)methods).Count; i++)
			{
				if (methods[i].Name.CompareTo(new string(GetStringPointer((AtlAtom*)sTargetMethodName))) == 0)
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// True only when exactly one public method has the name. No match or several overloads both
	/// give false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasSingleMethodNamed(NativeRecord* sTargetMethodName, Type pTargetFunction)
	{
		int result;
		if (CountMethodsNamed(sTargetMethodName, pTargetFunction) == 1)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Returns the parameter types of the first public method whose name matches. The result is
	/// null when the type is null or nothing matches, and an empty array when the method takes no
	/// parameters.
	/// </summary>
	internal unsafe static Type[] GetMethodParameterTypes(NativeRecord* sTargetMethodName, Type pTargetFunction)
	{
		Type[] array = null;
		if (pTargetFunction != null)
		{
			System.Reflection.MethodInfo[] methods = pTargetFunction.GetMethods();
			int i;
			int Count2;
			for (i = 0; i < ((ICollection)methods).Count; i++)
			{
				System.Reflection.MethodInfo methodInfo;
				methodInfo = methods[i];
				System.Reflection.ParameterInfo[] parameters;
				Type type;
				if (methodInfo.Name.CompareTo(new string(GetStringPointer((AtlAtom*)sTargetMethodName))) == 0)
				{
					parameters = methodInfo.GetParameters();
					Count2 = ((ICollection)parameters).Count;
					array = new Type[Count2];
					for (i = 0; i < Count2; i++)
					{
						type = parameters[i].ParameterType;
						array.SetValue(type, i);
					}
					// The search stops at the first match, so later overloads are never inspected.
					break;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// True when CompareStrings returns 0 for the stored string and the C string.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreCStringsEqual(NativeRecord* str1, sbyte* psz2)
	{
		int result;
		if (CompareStrings(str1, psz2) == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Forwards to eam and returns its Vertex pointer.
	/// </summary>
	internal unsafe static Vertex* GetFront(fq* self)
	{
		return eam(self);
	}

	/// <summary>
	/// Fills the iterator from the container. Its first word is the container's first word, and its
	/// second word is the node pointer stored at self+24.
	/// </summary>
	internal unsafe static nm.iterator* MakeBeginIterator(nm* self, nm.iterator* iterator)
	{
		*(int*)((int)iterator + 4) = *(int*)((int)self + 24);
		*(int*)iterator = *(int*)self;
		return iterator;
	}

	/// <summary>
	/// Empty means the count word at offset 28 is zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEmptyContainer(ny* self)
	{
		return (byte)((*(int*)((int)self + 28) == 0) ? 1 : 0) != 0;
	}

	/// <summary>
	/// PushBackLink and PopBackLink treat the container as an oe and forward to ebk and ebl.
	/// </summary>
	internal unsafe static void PushBackLink(ny* self, Link* _Val)
	{
		ebk((oe*)self, _Val);
	}

	internal unsafe static void PopBackLink(ny* self)
	{
		ebl((oe*)self);
	}

	/// <summary>
	/// Copy-assigns a uint vector with the same three paths, using 4-byte elements. Element counts
	/// are byte spans shifted right by 2, so 12 bytes is 3 values. Old storage is deleted without
	/// per-element cleanup because the elements are plain integers.
	/// </summary>
	internal unsafe static LsSequence* CopyAssignIntVector(LsSequence* self, LsSequence* _Right)
	{
		if ((int)self != (int)_Right)
		{
			int rightEnd = *(int*)((int)_Right + 16);
			int rightBegin = *(int*)((int)_Right + 12);
			int rightCount = (rightEnd - rightBegin) >> 2;
			if (rightCount == 0)
			{
				dza(self);
			}
			else
			{
				int selfBegin = *(int*)((int)self + 12);
				int selfCount = (*(int*)((int)self + 16) - selfBegin) >> 2;
				if (rightCount <= selfCount)
				{
					// Overlap is allowed here because MoveUintRange copies with memmove_s.
					MoveUintRange((uint*)rightBegin, (uint*)rightEnd, (uint*)selfBegin);
					*(int*)((int)self + 16) = ((*(int*)((int)_Right + 16) - *(int*)((int)_Right + 12) >> 2) * 4) + *(int*)((int)self + 12);
				}
				else
				{
					int capacity;
					if (selfBegin == 0)
					{
						capacity = 0;
					}
					else
					{
						int capacityBytes = *(int*)((int)self + 20) - selfBegin;
						capacity = capacityBytes >> 2;
					}
					// The first selfCount values overwrite the live ones. The rest go past the old
					// end, and MoveUintRangeWithCapacity returns the new end.
					if (rightCount <= capacity)
					{
						int sourceBegin = *(int*)((int)_Right + 12);
						uint* split = (uint*)(selfCount * 4 + sourceBegin);
						MoveUintRange((uint*)sourceBegin, split, (uint*)selfBegin);
						*(int*)((int)self + 16) = (int)MoveUintRangeWithCapacity(self, split, (uint*)*(int*)((int)_Right + 16), (uint*)*(int*)((int)self + 16));
					}
					else
					{
						if (selfBegin != 0)
						{
							delete((void*)selfBegin);
						}
						uint count = (uint)(*(int*)((int)_Right + 16) - *(int*)((int)_Right + 12) >> 2);
						// AllocateIntBuffer resets the three pointers and returns false for a zero
						// count. The source count reaching this point is never zero, because an
						// empty source takes the dza path.
						if (AllocateIntBuffer(self, count))
						{
							*(int*)((int)self + 16) = (int)MoveUintRangeWithCapacity(self, (uint*)*(int*)((int)_Right + 12), (uint*)*(int*)((int)_Right + 16), (uint*)*(int*)((int)self + 12));
						}
					}
				}
			}
		}
		return self;
	}

	/// <summary>
	/// Masking with -4 drops the low two bits of the byte span, so the vector is empty when the
	/// span holds no whole uint.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEmptyIntVector(LsSequence* self)
	{
		int result;
		if (((*(int*)((int)self + 16) - *(int*)((int)self + 12)) & -4) == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Returns the word at offset 24 as the size.
	/// </summary>
	internal unsafe static uint GetSize(nn* self)
	{
		return (uint)(*(int*)((int)self + 24));
	}

	/// <summary>
	/// Writes a pair with the byte at offset 0 and the 32-bit value at offset 4. The bytes between
	/// them are padding.
	/// </summary>
	internal unsafe static og* InitializeBytePair(og* self, byte* _Val1, uint* _Val2)
	{
		*(byte*)self = *(byte*)_Val1;
		*(int*)((int)self + 4) = *(int*)(_Val2);
		return self;
	}

	/// <summary>
	/// The first word of an iterator is its owning container. A zero owner, or owners that differ
	/// between the two iterators, reaches _invalid_parameter_noinfo. The result compares only the
	/// position words at offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEquals(nm.const_iterator* self, nm.const_iterator* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) != *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Uses the same owner check and inequality as IteratorNotEquals, applied to nq.nr iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RangeIteratorNotEquals(nq.nr* self, nq.nr* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) != *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Uses the same owner check and inequality again, applied to nu iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NodeIteratorNotEquals(nu* self, nu* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) != *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Each Release*Storage method deletes the block whose address is held in the first word of
	/// self. For ot, pf and pi, that block comes from the matching Allocate*Holder. The word itself
	/// is left unchanged.
	/// </summary>
	internal unsafe static void ReleaseOtStorage(ot* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleaseOuStorage(ou* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleaseOvStorage(ov* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleaseOwStorage(ow* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleasePfStorage(pf* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleasePiStorage(pi* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleasePjStorage(pj* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleasePnStorage(pn* self)
	{
		delete((void*)*(int*)self);
	}

	/// <summary>
	/// Calls dkb, then deletes the buffer at offset 20 and zeroes the pointer, so a later reset
	/// deletes nothing twice.
	/// </summary>
	internal unsafe static void ResetLvBuffer(lv* self)
	{
		dkb(self);
		delete((void*)*(int*)((int)self + 20));
		*(int*)((int)self + 20) = 0;
	}

	internal unsafe static ot* AllocateOtHolder(ot* self, om* _Al)
	{
		void* @void = @new(4u);
		_Aux_cont* ptr;
		_Aux_cont* p = (_Aux_cont*)@void;
		bool flag = default(bool);
		try
		{
			if (@void != null)
			{
				*(int*)@void = (int)self;
				ptr = (_Aux_cont*)@void;
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(p, @void);
			}
		}
		*(int*)self = (int)ptr;
		return self;
	}

	/// <summary>
	/// po nodes have left at 0, parent at 4, right at 8, a value at 12, one byte flag at 20 and the
	/// nil flag at 21.
	/// </summary>
	internal unsafe static sbyte* GetNodeIsNilFlag(po._Node* _Pnode)
	{
		return (sbyte*)((int)_Pnode + 20);
	}

	internal unsafe static sbyte* GetNodeIsRootFlag(po._Node* _Pnode)
	{
		return (sbyte*)((int)_Pnode + 21);
	}

	internal unsafe static po._Node** GetNodeLeftSlot(po._Node* _Pnode)
	{
		return (po._Node**)_Pnode;
	}

	internal unsafe static po._Node** GetNodeParentSlot(po._Node* _Pnode)
	{
		return (po._Node**)((int)_Pnode + 4);
	}

	internal unsafe static po._Node** GetNodeRightSlot(po._Node* _Pnode)
	{
		return (po._Node**)((int)_Pnode + 8);
	}

	/// <summary>
	/// The head node's address is stored at self+24, and the root is read from the head's parent
	/// slot at offset 4.
	/// </summary>
	internal unsafe static po._Node** GetRootSlot(nm* self)
	{
		return (po._Node**)(*(int*)((int)self + 24) + 4);
	}

	/// <summary>
	/// Releases the node block; _Count is not read.
	/// </summary>
	internal unsafe static void DeallocateNode(ps* self, po._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Releases only the string value at offset 12 of the node, not the node memory.
	/// </summary>
	internal unsafe static void DestroyNodeValue(ps* self, po._Node* _Ptr)
	{
		oa* ptr = (oa*)((int)_Ptr + 12);
		ReleaseString((NativeRecord*)ptr);
	}

	/// <summary>
	/// Orders pairs by the byte first and then by the unsigned value at offset 4. For example,
	/// (1,9) &lt; (2,0) is true, (2,5) &lt; (2,7) is true and (2,7) &lt; (2,5) is false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ComparePairLess(ll* self, og* _Left, og* _Right)
	{
		byte value = *(byte*)_Left;
		byte b = *(byte*)_Right;
		int result;
		if (value < b || (b >= value && (uint)(*(int*)((int)_Left + 4)) < (uint)(*(int*)((int)_Right + 4))))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Clears begin, end and capacity-end before anything else, so a false return leaves an empty
	/// vector.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocateIntBuffer(LsSequence* self, uint _Capacity)
	{
		*(int*)((int)self + 12) = 0;
		*(int*)((int)self + 16) = 0;
		*(int*)((int)self + 20) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		// 0x3FFFFFFF is the largest count whose byte size, count * 4 = 0xFFFFFFFC, still fits in
		// 32 bits. Larger counts go to dpx.
		if (_Capacity > 0x3FFFFFFF)
		{
			dpx();
		}
		// A new buffer starts empty, with end equal to begin and capacity-end at begin + _Capacity
		// * 4.
		uint* value = dpz((UintAllocatorMx*)((int)self + 8), _Capacity);
		*(int*)((int)self + 12) = (int)value;
		*(int*)((int)self + 16) = (int)value;
		*(int*)((int)self + 20) = (int)value + ((int)_Capacity * 4);
		return true;
	}

	/// <summary>
	/// Follows the same holder pattern as AllocateOtHolder: a 4-byte block pointing back to self,
	/// stored in self's first word.
	/// </summary>
	internal unsafe static pf* AllocatePfHolder(pf* self, pa* _Al)
	{
		void* @void = @new(4u);
		_Aux_cont* ptr;
		_Aux_cont* p = (_Aux_cont*)@void;
		bool flag = default(bool);
		try
		{
			if (@void != null)
			{
				*(int*)@void = (int)self;
				ptr = (_Aux_cont*)@void;
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(p, @void);
			}
		}
		*(int*)self = (int)ptr;
		return self;
	}

	internal unsafe static void DeallocatePtNode(pt* self, pp._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Applies the same owner check as the inequality helpers. It returns true when the position
	/// words at offset 4 match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool MapIteratorEquals(nm.const_iterator* self, nm.const_iterator* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) == *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Uses the same holder pattern, here for pi.
	/// </summary>
	internal unsafe static pi* AllocatePiHolder(pi* self, VertexAllocator* _Al)
	{
		void* @void = @new(4u);
		_Aux_cont* ptr;
		_Aux_cont* p = (_Aux_cont*)@void;
		bool flag = default(bool);
		try
		{
			if (@void != null)
			{
				*(int*)@void = (int)self;
				ptr = (_Aux_cont*)@void;
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(p, @void);
			}
		}
		*(int*)self = (int)ptr;
		return self;
	}

	/// <summary>
	/// pr nodes have left at 0, parent at 4, right at 8, a color byte at 16 and the nil flag at 17.
	/// </summary>
	internal unsafe static sbyte* GetTreeIsNilFlag(pr._Node* _Pnode)
	{
		return (sbyte*)((int)_Pnode + 17);
	}

	internal unsafe static pr._Node** GetTreeLeftSlot(pr._Node* _Pnode)
	{
		return (pr._Node**)_Pnode;
	}

	internal unsafe static pr._Node** GetTreeRightSlot(pr._Node* _Pnode)
	{
		return (pr._Node**)((int)_Pnode + 8);
	}

	/// <summary>
	/// Returns the root slot for an nt tree: the parent slot of the head node read from self+24.
	/// </summary>
	internal unsafe static pr._Node** GetTreeRootSlot(nt* self)
	{
		return (pr._Node**)(*(int*)((int)self + 24) + 4);
	}

	/// <summary>
	/// Uses the owner check, then tests whether the position words of two nt iterators are equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TreeIteratorEquals(nt.const_iterator* self, nt.const_iterator* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) == *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Builds an iterator at begin. It reaches _invalid_parameter_noinfo if begin is above end,
	/// then stores the container's first word and the begin pointer.
	/// </summary>
	internal unsafe static HandleIterator* CreateBeginIntIterator(LsSequence* self, HandleIterator* iterator)
	{
		uint* ptr = (uint*)*(int*)((int)self + 12);
		*(int*)iterator = 0;
		if (!((uint)ptr <= (uint)(*(int*)((int)self + 16))))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)self;
		*(int*)((int)iterator + 4) = (int)ptr;
		return iterator;
	}

	/// <summary>
	/// Builds an iterator at end after the same begin-not-above-end check.
	/// </summary>
	internal unsafe static HandleIterator* CreateEndIntIterator(LsSequence* self, HandleIterator* iterator)
	{
		uint* ptr = (uint*)*(int*)((int)self + 16);
		*(int*)iterator = 0;
		if (!((uint)(*(int*)((int)self + 12)) <= (uint)ptr))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = *(int*)self;
		*(int*)((int)iterator + 4) = (int)ptr;
		return iterator;
	}

	internal unsafe static void DeallocatePqNode(py* self, pq._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	internal unsafe static sbyte* GetTreeColorFlag(pr._Node* _Pnode)
	{
		return (sbyte*)((int)_Pnode + 16);
	}

	internal unsafe static pr._Node** GetTreeParentSlot(pr._Node* _Pnode)
	{
		return (pr._Node**)((int)_Pnode + 4);
	}

	internal unsafe static void DeallocatePrNode(pz* self, pr._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	internal unsafe static void DeallocateFeNode(pk* self, EmptyPair* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Constructs an LsSequence at _Ptr from _Val through dyw, skipping a null _Ptr. It deletes the
	/// storage if dyw throws.
	/// </summary>
	internal unsafe static void ConstructIntVectorAt(om* self, LsSequence* _Ptr, LsSequence* _Val)
	{
		LsSequence* ptr = _Ptr;
		void* @void = _Ptr;
		bool flag = default(bool);
		try
		{
			if (_Ptr != null)
			{
				dyw(_Ptr, _Val);
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, @void);
			}
		}
	}

	/// <summary>
	/// Frees a subtree. It recurses into each right child, then steps to the left child before
	/// deleting the current node, so the left pointer is read while the node is still valid.
	/// Recursion depth follows right links only, and the loop ends at a node whose nil flag at 17
	/// is nonzero.
	/// </summary>
	internal unsafe static void DestroyTreeSubtree(nt* self, pr._Node* _Rootnode)
	{
		pr._Node* ptr = _Rootnode;
		if (*(sbyte*)((int)_Rootnode + 17) == 0)
		{
			do
			{
				DestroyTreeSubtree(self, (pr._Node*)(*(int*)((int)ptr + 8)));
				ptr = (pr._Node*)*(int*)ptr;
				delete(_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((int)ptr + 17) == 0);
		}
	}

	/// <summary>
	/// Uses the same traversal as DestroyTreeSubtree with the nil flag at 21. It also releases the
	/// string at offset 12 before each node is deleted.
	/// </summary>
	internal unsafe static void DestroyNodeSubtree(nm* self, po._Node* _Rootnode)
	{
		po._Node* ptr = _Rootnode;
		if (*(sbyte*)((int)_Rootnode + 21) == 0)
		{
			do
			{
				DestroyNodeSubtree(self, (po._Node*)(*(int*)((int)ptr + 8)));
				oa* ptr2 = (oa*)((int)_Rootnode + 12);
				ReleaseString((NativeRecord*)ptr2);
				ptr = (po._Node*)*(int*)ptr;
				delete(_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((int)ptr + 21) == 0);
		}
	}

	/// <summary>
	/// Byte count is the whole number of uints times 4. Because memmove_s tolerates overlap, source
	/// and destination may share a buffer. The return value is _Dest plus that byte count, and an
	/// empty range skips the copy.
	/// </summary>
	internal unsafe static uint* MoveUintRange(uint* _First, uint* _Last, uint* _Dest)
	{
		int num = (int)((int)_Last - (int)_First >> 2) * 4;
		uint* ptr = (uint*)(num + (int)_Dest);
		if (num > 0)
		{
			memmove_s((void*)_Dest, (uint)num, (void*)_First, (uint)num);
		}
		return ptr;
	}

	/// <summary>
	/// Same copy as MoveUintRange, into raw memory at _Ptr. It returns the new end pointer; self is
	/// not read.
	/// </summary>
	internal unsafe static uint* MoveUintRangeWithCapacity(LsSequence* self, uint* _First, uint* _Last, uint* _Ptr)
	{
		uint value = (uint)((int)((int)_Last - (int)_First >> 2) * 4);
		uint* ptr = (uint*)((int)value + (int)_Ptr);
		if (value > 0)
		{
			int value2 = (int)value;
			memmove_s((void*)_Ptr, (uint)value2, (void*)_First, (uint)value2);
		}
		return ptr;
	}

	/// <summary>
	/// Copies 4-byte records from the last to the first. This order stays correct when the
	/// destination overlaps the source at a higher address. _Dest is the end of the destination,
	/// and the return value is its start, _Dest minus count * 4.
	/// </summary>
	internal unsafe static NativeRecord* CopyStringRangeBackward(NativeRecord* _First, NativeRecord* _Last, NativeRecord* _Dest)
	{
		NativeRecord* ptr = (NativeRecord*)((int)_Dest - (((int)_Last - (int)_First >> 2) << 2));
		NativeRecord* ptr2;
		for (ptr2 = _Last; (int)ptr2 != (int)_First; )
		{
			ptr2 = (NativeRecord*)((int)ptr2 - 4);
			AssignString((NativeRecord*)((int)_Dest - (int)_Last + (int)ptr2), ptr2);
		}
		return ptr;
	}

	/// <summary>
	/// Moves a block of pointers with memmove_s and returns the destination end. _Al is not read.
	/// </summary>
	internal unsafe static lr** MoveLrPointerRange(lr** _First, lr** _Last, lr** _Dest, pv* _Al)
	{
		int num = (int)((int)_Last - (int)_First >> 2) * 4;
		lr** ptr = (lr**)(num + (int)_Dest);
		if (num > 0)
		{
			memmove_s((void*)_Dest, (uint)num, (void*)_First, (uint)num);
		}
		return ptr;
	}

	internal unsafe static Link** MoveLinkPointerRange(Link** _First, Link** _Last, Link** _Dest, px* _Al)
	{
		int num = (int)((int)_Last - (int)_First >> 2) * 4;
		Link** ptr = (Link**)(num + (int)_Dest);
		if (num > 0)
		{
			memmove_s((void*)_Dest, (uint)num, (void*)_First, (uint)num);
		}
		return ptr;
	}

	/// <summary>
	/// Passes the range to eet with a forward_iterator_tag.
	/// </summary>
	internal unsafe static void InsertLvRange(lv* self, lv.VectorIteratorLw _Where, lv.VectorIteratorLw _First, lv.VectorIteratorLw _Last)
	{
		forward_iterator_tag s = default(forward_iterator_tag);
		eet(self, _Where, _First, _Last, s);
	}

	/// <summary>
	/// Vertices are 72 bytes apart, so a 216-byte span gives 3.
	/// </summary>
	internal unsafe static uint GetVertexCount(NetworkGraph* self)
	{
		return (uint)((*(int*)((int)self + 16) - *(int*)((int)self + 12)) / 72);
	}

	/// <summary>
	/// Resets a Vertex in place. It clears the words at 0 and 16 and the three string slots, and
	/// passes the two 24-byte Edge vectors at 20 and 44 to dwf. It then sets the byte at 68 to -1
	/// and the byte at 69 to 0.
	/// </summary>
	internal unsafe static void InitializeVertex(Vertex* self)
	{
		*(int*)self = 0;
		FreeStringBuffer((AtlAtom*)((int)self + 4));
		FreeStringBuffer((AtlAtom*)((int)self + 8));
		FreeStringBuffer((AtlAtom*)((int)self + 12));
		*(int*)((int)self + 16) = 0;
		dwf((EdgeVector*)((int)self + 20));
		dwf((EdgeVector*)((int)self + 44));
		*(sbyte*)((int)self + 68) = -1;
		*(sbyte*)((int)self + 69) = 0;
	}

	internal unsafe static UcToken* InitializeUcToken(UcToken* self)
	{
		*(int*)self = 0;
		*(int*)((int)self + 4) = 0;
		return self;
	}

	/// <summary>
	/// Stores the file name as text at offset 4. It returns 0 when IsStringEmpty reports the stored
	/// text non-empty, and -2147024809 otherwise. No file is opened here.
	/// </summary>
	internal unsafe static int LoadDebugDataFile(CUtlDebugData* self, sbyte* pszFileName)
	{
		bool flag = true;
		CUtlDebugData* ptr = (CUtlDebugData*)((int)self + 4);
		AssignNarrowText((NativeRecord*)ptr, pszFileName);
		if (IsStringEmpty((AtlAtom*)ptr) != flag)
		{
			return 0;
		}
		return -2147024809;
	}

	/// <summary>
	/// Fills a qd iterator from the container's first word and the node pointer at self+24.
	/// </summary>
	internal unsafe static qd.iterator* MakeQdBeginIterator(qd* self, qd.iterator* iterator)
	{
		*(int*)((int)iterator + 4) = *(int*)((int)self + 24);
		*(int*)iterator = *(int*)self;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool QueueIteratorEquals(qd.const_iterator* self, qd.const_iterator* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) == *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool QueueIteratorNotEquals(qd.const_iterator* self, qd.const_iterator* _Right)
	{
		uint num = (uint)(*(int*)self);
		int result;
		if (num == 0)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		if ((byte)result == 0 || (byte)(((int)num == *(int*)_Right) ? 1 : 0) == 0)
		{
			_invalid_parameter_noinfo();
		}
		return (byte)((*(int*)((int)self + 4) != *(int*)((int)_Right + 4)) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Copies the byte into offset 0, then passes the qg member at offset 4 and _Val2, both as qe,
	/// to ehk.
	/// </summary>
	internal unsafe static ListSource* InitializeQhPair(ListSource* self, byte* _Val1, qg* _Val2)
	{
		*(byte*)self = *(byte*)_Val1;
		qg* ptr = (qg*)((int)self + 4);
		ehk((qe*)ptr, (qe*)_Val2);
		return self;
	}

	internal unsafe static void ReleaseQmStorage(qm* self)
	{
		delete((void*)*(int*)self);
	}

	internal unsafe static void ReleaseQnStorage(qn* self)
	{
		delete((void*)*(int*)self);
	}

	/// <summary>
	/// qo nodes keep left at 0, right at 8, a value at 12 and the nil flag at 49.
	/// </summary>
	internal unsafe static sbyte* GetMapIsNilFlag(qo._Node* _Pnode)
	{
		return (sbyte*)((int)_Pnode + 49);
	}

	internal unsafe static qo._Node** GetMapLeftSlot(qo._Node* _Pnode)
	{
		return (qo._Node**)_Pnode;
	}

	internal unsafe static qo._Node** GetMapRightSlot(qo._Node* _Pnode)
	{
		return (qo._Node**)((int)_Pnode + 8);
	}

	/// <summary>
	/// Uses the same right-recursive, left-looping teardown as the other Destroy helpers, stopping
	/// at nil flag 49. Each node's value at offset 12 goes to egi before the node is deleted.
	/// </summary>
	internal unsafe static void DestroyMapSubtree(qd* self, qo._Node* _Rootnode)
	{
		qo._Node* ptr = _Rootnode;
		if (*(sbyte*)((int)_Rootnode + 49) == 0)
		{
			do
			{
				DestroyMapSubtree(self, (qo._Node*)(*(int*)((int)ptr + 8)));
				ptr = (qo._Node*)*(int*)ptr;
				egi((ListValue*)((int)_Rootnode + 12));
				delete(_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((int)ptr + 49) == 0);
		}
	}

	internal unsafe static qo._Node** GetMapRootSlot(qd* self)
	{
		return (qo._Node**)(*(int*)((int)self + 24) + 4);
	}

	/// <summary>
	/// qp nodes keep left at 0, right at 8 and the nil flag at 21.
	/// </summary>
	internal unsafe static sbyte* GetQpIsNilFlag(qp._Node* _Pnode)
	{
		return (sbyte*)((int)_Pnode + 21);
	}

	internal unsafe static qp._Node** GetQpLeftSlot(qp._Node* _Pnode)
	{
		return (qp._Node**)_Pnode;
	}

	internal unsafe static qp._Node** GetQpRightSlot(qp._Node* _Pnode)
	{
		return (qp._Node**)((int)_Pnode + 8);
	}

	/// <summary>
	/// Frees a qp subtree with the same traversal, deleting nodes without any per-value cleanup.
	/// </summary>
	internal unsafe static void DestroyQpSubtree(qe* self, qp._Node* _Rootnode)
	{
		qp._Node* ptr = _Rootnode;
		if (*(sbyte*)((int)_Rootnode + 21) == 0)
		{
			do
			{
				DestroyQpSubtree(self, (qp._Node*)(*(int*)((int)ptr + 8)));
				ptr = (qp._Node*)*(int*)ptr;
				delete(_Rootnode);
				_Rootnode = ptr;
			}
			while (*(sbyte*)((int)ptr + 21) == 0);
		}
	}

	/// <summary>
	/// Reads the root from the parent slot of the head node stored at self+24.
	/// </summary>
	internal unsafe static qp._Node** GetQpRootSlot(qe* self)
	{
		return (qp._Node**)(*(int*)((int)self + 24) + 4);
	}
}
