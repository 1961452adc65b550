/*
 * Reads and manages native memory laid out as words at fixed offsets for a graph of vertices,
 * edges and links, several node trees, string sets and a resource manager. Each growable sequence
 * keeps three pointers in words 3, 4 and 5: the first element, the end of the used elements and
 * the end of the capacity. Allocation sets all three, release destroys every element, frees the
 * buffer and zeroes them, and the move helpers copy elements of fixed size between such buffers.
 * Tree helpers return the address of a field inside a node and free whole subtrees, and the
 * iterator comparisons check that both iterators carry the same nonzero container word first.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
		/// <summary>
		/// Fills a two-word range: word 0 copies the sequence's word 0 and word 1 is the used-end
		/// pointer from word 3. If the first pointer lies past the used end,
		/// _invalid_parameter_noinfo is called before the range is filled.
		/// </summary>
		internal static unsafe EdgeRange* GetEdgeVectorBounds(EdgeVector* self, EdgeRange* result) {
			Edge* last;
			*(int*)result = 0;
			last = (Edge*)*((int*)self + 4);
			if (!((uint)(*((int*)self + 3)) <= (uint)last)) {
				_invalid_parameter_noinfo();
			}
			*(int*)result = *(int*)self;
			*((int*)result + 1) = (int)last;
			return result;
		}

		/// <summary>
		/// Zeroes the three pointers first, so a capacity of 0 leaves an empty sequence and returns
		/// false. Above 97612893 elements it throws, since 97612893 * 44 = 4294967292 is the
		/// largest byte size that still fits in 32 bits. The buffer comes from the allocator at
		/// word 2, and the capacity end is placed 44 bytes per element past the start, for example
		/// 10 elements give buffer + 440.
		/// </summary>
		internal static unsafe bool AllocateEdges(EdgeVector* self, uint _Capacity) {
			*((int*)self + 3) = 0;
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
			if (_Capacity == 0) {
				return false;
			}
			if (97612893u < _Capacity) {
				ThrowEdgeVectorTooLong();
			}
			Edge* buffer = AllocateEdgeBuffer((EdgeAllocator*)((int*)self + 2), _Capacity);
			*((int*)self + 3) = (int)buffer;
			*((int*)self + 4) = (int)buffer;
			*((int*)self + 5) = (int)(_Capacity * 44 + (uint)buffer);
			return true;
		}

		/// <summary>
		/// Destroys each 44-byte edge from the first pointer up to the used end, frees the buffer
		/// and zeroes all three pointers. A null first pointer skips both the destruction and the
		/// free, but the pointers are still zeroed.
		/// </summary>
		internal static unsafe void ReleaseEdges(EdgeVector* self) {
			Edge* current, end;
			uint first = (uint)(*((int*)self + 3));
			if (first != 0) {
				end = (Edge*)*((int*)self + 4);
				current = (Edge*)first;
				if (current != end) {
					do {
						DestroyEdge(current);
						current = (Edge*)((int)current + 44);
					} while (current != end);
				}
				delete(*((int*)self + 3));
			}
			*((int*)self + 3) = 0;
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
		}

		internal static unsafe void DeallocateTreeNode(TreeAllocatorMr* self, TreeNodeMq._Node* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		/// <summary>
		/// Writes the value at _Val into _Count consecutive 4-byte slots and returns the slot just
		/// past them. For _Count 3 it writes three slots and returns _Ptr + 12; for 0 it writes
		/// nothing and returns _Ptr.
		/// </summary>
		internal static unsafe uint* CopyUintRange(LsSequence* self, uint* _Ptr, uint _Count, uint* _Val) {
			uint* dest;
			uint remaining = _Count;
			dest = _Ptr;
			if (0 < _Count) {
				do {
					*(int*)dest = *(int*)_Val;
					remaining--;
					dest = (uint*)((int)dest + 4);
				} while (0 < remaining);
			}
			return (uint*)((int)(_Count * 4) + (int)_Ptr);
		}

		internal static unsafe sbyte* GetKcNodeValue(TreeNodeKc._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 21);
		}

		internal static unsafe TreeNodeKc._Node** GetKcNodeLinks(TreeNodeKc._Node* _Pnode) {
			return (TreeNodeKc._Node**)_Pnode;
		}

		internal static unsafe TreeNodeKc._Node** GetKcNodeRightLink(TreeNodeKc._Node* _Pnode) {
			return (TreeNodeKc._Node**)((int*)_Pnode + 2);
		}

		/// <summary>
		/// Reads the head node pointer from word 6 of the set and returns the address 4 bytes into
		/// that head node, which is a link field of the head and not the head itself.
		/// </summary>
		internal static unsafe TreeNodeKc._Node** GetNodeSetIoHead(IoSequence* self) {
			return (TreeNodeKc._Node**)(*((int*)self + 6) + 4);
		}

		internal static unsafe sbyte* GetMnNodeColor(TreeNodeMn._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 20);
		}

		internal static unsafe sbyte* GetMnNodeIsNil(TreeNodeMn._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 21);
		}

		internal static unsafe TreeNodeMn._Node** GetMnNodeParentLink(TreeNodeMn._Node* _Pnode) {
			return (TreeNodeMn._Node**)_Pnode;
		}

		internal static unsafe TreeNodeMn._Node** GetMnNodeLeftLink(TreeNodeMn._Node* _Pnode) {
			return (TreeNodeMn._Node**)((int*)_Pnode + 1);
		}

		internal static unsafe TreeNodeMn._Node** GetMnNodeRightLink(TreeNodeMn._Node* _Pnode) {
			return (TreeNodeMn._Node**)((int*)_Pnode + 2);
		}

		internal static unsafe TreeNodeMn._Node** GetNodeSetLfHead(NodeSetLf* self) {
			return (TreeNodeMn._Node**)(*((int*)self + 6) + 4);
		}

		internal static unsafe void DeallocateMnNode(TreeAllocatorMs* self, TreeNodeMn._Node* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		/// <summary>
		/// Only the string held at word 3 of the node is released; the node memory is freed
		/// separately by DeallocateMnNode.
		/// </summary>
		internal static unsafe void DestroyMnNodeValue(TreeAllocatorMs* self, TreeNodeMn._Node* _Ptr) {
			AtlEntryLq* value = (AtlEntryLq*)((int*)_Ptr + 3);
			ReleaseString((NativeRecord*)value);
		}

		/// <summary>
		/// The container word must be nonzero and equal in both iterators, otherwise
		/// _invalid_parameter_noinfo is called; only then are the position words (word 1) compared.
		/// </summary>
		internal static unsafe bool NodeSetLfIteratorEquals(NodeSetLf.const_iterator* self, NodeSetLf.const_iterator* _Right) {
			int hasContainer;
			uint container;
			container = (uint)(*(int*)self);
			if (container == 0) {
				hasContainer = 0;
			}
			else {
				hasContainer = 1;
			}
			if ((sbyte)hasContainer == 0 || (int)container != *(int*)_Right) {
				_invalid_parameter_noinfo();
			}
			return *((int*)self + 1) == *((int*)_Right + 1);
		}

		internal static unsafe sbyte* GetMoNodeIsNil(TreeNodeMo._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 17);
		}

		internal static unsafe TreeNodeMo._Node** GetMoNodeParentLink(TreeNodeMo._Node* _Pnode) {
			return (TreeNodeMo._Node**)_Pnode;
		}

		internal static unsafe TreeNodeMo._Node** GetMoNodeRightLink(TreeNodeMo._Node* _Pnode) {
			return (TreeNodeMo._Node**)((int*)_Pnode + 2);
		}

		internal static unsafe TreeNodeMo._Node** GetNodeSetLjHead(LjSequence* self) {
			return (TreeNodeMo._Node**)(*((int*)self + 6) + 4);
		}

		internal static unsafe bool NodeSetLkIteratorEquals(LkValue.const_iterator* self, LkValue.const_iterator* _Right) {
			int hasContainer;
			uint container;
			container = (uint)(*(int*)self);
			if (container == 0) {
				hasContainer = 0;
			}
			else {
				hasContainer = 1;
			}
			if ((sbyte)hasContainer == 0 || (int)container != *(int*)_Right) {
				_invalid_parameter_noinfo();
			}
			return *((int*)self + 1) == *((int*)_Right + 1);
		}

		internal static unsafe void DeallocateEdge(EdgeAllocator* self, Edge* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		internal static unsafe sbyte* GetMmNodeIsNil(TreeNodeMm._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 25);
		}

		internal static unsafe TreeNodeMm._Node** GetMmNodeParentLink(TreeNodeMm._Node* _Pnode) {
			return (TreeNodeMm._Node**)_Pnode;
		}

		internal static unsafe TreeNodeMm._Node** GetMmNodeLeftLink(TreeNodeMm._Node* _Pnode) {
			return (TreeNodeMm._Node**)((int*)_Pnode + 1);
		}

		internal static unsafe TreeNodeMm._Node** GetMmNodeRightLink(TreeNodeMm._Node* _Pnode) {
			return (TreeNodeMm._Node**)((int*)_Pnode + 2);
		}

		/// <summary>
		/// Word 1 of the iterator receives the set's head pointer from word 6 and word 0 receives
		/// the set's container word.
		/// </summary>
		internal static unsafe NodeSetLi.iterator* GetNodeSetLiBegin(NodeSetLi* self, NodeSetLi.iterator* result) {
			*((int*)result + 1) = *((int*)self + 6);
			*(int*)result = *(int*)self;
			return result;
		}

		internal static unsafe TreeNodeMm._Node** GetNodeSetLiHead(NodeSetLi* self) {
			return (TreeNodeMm._Node**)(*((int*)self + 6) + 4);
		}

		internal static unsafe void DeallocateMmNode(TreeAllocatorMt* self, TreeNodeMm._Node* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		internal static unsafe sbyte* GetKcNodeIsNil(TreeNodeKc._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 20);
		}

		internal static unsafe TreeNodeKc._Node** GetKcNodeLeftLink(TreeNodeKc._Node* _Pnode) {
			return (TreeNodeKc._Node**)((int*)_Pnode + 1);
		}

		internal static unsafe void DeallocateKcNode(TreeAllocatorKm* self, TreeNodeKc._Node* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		internal static unsafe sbyte* GetMoNodeColor(TreeNodeMo._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 16);
		}

		internal static unsafe TreeNodeMo._Node** GetMoNodeLeftLink(TreeNodeMo._Node* _Pnode) {
			return (TreeNodeMo._Node**)((int*)_Pnode + 1);
		}

		internal static unsafe void DeallocateMoNode(TreeAllocatorMu* self, TreeNodeMo._Node* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		internal static unsafe TreeNodeMp._Node** GetMpNodeParentLink(TreeNodeMp._Node* _Pnode) {
			return (TreeNodeMp._Node**)_Pnode;
		}

		internal static unsafe TreeNodeMp._Node** GetMpNodeLeftLink(TreeNodeMp._Node* _Pnode) {
			return (TreeNodeMp._Node**)((int*)_Pnode + 1);
		}

		internal static unsafe TreeNodeMp._Node** GetMpNodeRightLink(TreeNodeMp._Node* _Pnode) {
			return (TreeNodeMp._Node**)((int*)_Pnode + 2);
		}

		internal static unsafe void DeallocateMpNode(TreeAllocatorMv* self, TreeNodeMp._Node* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		internal static unsafe sbyte* GetMmNodeValue(TreeNodeMm._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 24);
		}

		/// <summary>
		/// Frees the subtree rooted at _Rootnode: for each node it recurses into the child at word
		/// 2, then moves on to the node at word 0 and frees the node it left. The loop stops at a
		/// node whose byte 25 is nonzero, so that node is never freed here.
		/// </summary>
		internal static unsafe void DestroyMmTree(NodeSetLi* self, TreeNodeMm._Node* _Rootnode) {
			TreeNodeMm._Node* current = _Rootnode;
			if (*((sbyte*)_Rootnode + 25) == 0) {
				do {
					DestroyMmTree(self, (TreeNodeMm._Node*)*((int*)current + 2));
					current = (TreeNodeMm._Node*)*(int*)current;
					delete((void*)_Rootnode);
					_Rootnode = current;
				} while (*((sbyte*)current + 25) == 0);
			}
		}

		internal static unsafe void DeallocateUintBuffer(UintAllocatorMx* self, uint* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		internal static unsafe sbyte* GetMpNodeIsNil(TreeNodeMp._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 21);
		}

		internal static unsafe TreeNodeMp._Node** GetNodeSetLkHead(LkValue* self) {
			return (TreeNodeMp._Node**)(*((int*)self + 6) + 4);
		}

		internal static unsafe bool NodeSetLiIteratorEquals(NodeSetLi.const_iterator* self, NodeSetLi.const_iterator* _Right) {
			int hasContainer;
			uint container;
			container = (uint)(*(int*)self);
			if (container == 0) {
				hasContainer = 0;
			}
			else {
				hasContainer = 1;
			}
			if ((sbyte)hasContainer == 0 || (int)container != *(int*)_Right) {
				_invalid_parameter_noinfo();
			}
			return *((int*)self + 1) == *((int*)_Right + 1);
		}

		/// <summary>
		/// Same walk as DestroyMmTree, but the stop flag is byte 21 and the string at word 3 of
		/// each node is released before its memory is freed.
		/// </summary>
		internal static unsafe void DestroyMnTree(NodeSetLf* self, TreeNodeMn._Node* _Rootnode) {
			TreeNodeMn._Node* current = _Rootnode;
			if (*((sbyte*)_Rootnode + 21) == 0) {
				do {
					DestroyMnTree(self, (TreeNodeMn._Node*)*((int*)current + 2));
					current = (TreeNodeMn._Node*)*(int*)current;
					AtlEntryLq* value = (AtlEntryLq*)((int*)_Rootnode + 3);
					ReleaseString((NativeRecord*)value);
					delete((void*)_Rootnode);
					_Rootnode = current;
				} while (*((sbyte*)current + 21) == 0);
			}
		}

		/// <summary>
		/// Same walk as DestroyMmTree, with the stop flag at byte 17 and no value to release.
		/// </summary>
		internal static unsafe void DestroyMoTree(LjSequence* self, TreeNodeMo._Node* _Rootnode) {
			TreeNodeMo._Node* current = _Rootnode;
			if (*((sbyte*)_Rootnode + 17) == 0) {
				do {
					DestroyMoTree(self, (TreeNodeMo._Node*)*((int*)current + 2));
					current = (TreeNodeMo._Node*)*(int*)current;
					delete((void*)_Rootnode);
					_Rootnode = current;
				} while (*((sbyte*)current + 17) == 0);
			}
		}

		internal static unsafe sbyte* GetMpNodeColor(TreeNodeMp._Node* _Pnode) {
			return (sbyte*)((int)_Pnode + 20);
		}

		/// <summary>
		/// Same walk as DestroyMnTree, except the released string sits at word 4, one word into the
		/// value that starts at word 3.
		/// </summary>
		internal static unsafe void DestroyMpTree(LkValue* self, TreeNodeMp._Node* _Rootnode) {
			TreeNodeMp._Node* current = _Rootnode;
			if (*((sbyte*)_Rootnode + 21) == 0) {
				do {
					DestroyMpTree(self, (TreeNodeMp._Node*)*((int*)current + 2));
					current = (TreeNodeMp._Node*)*(int*)current;
					CompareMg* value = (CompareMg*)((int*)_Rootnode + 3);
					ReleaseString((NativeRecord*)((int*)value + 1));
					delete((void*)_Rootnode);
					_Rootnode = current;
				} while (*((sbyte*)current + 21) == 0);
			}
		}

		internal static unsafe void DestroyMpNodeValue(TreeAllocatorMv* self, TreeNodeMp._Node* _Ptr) {
			CompareMg* value = (CompareMg*)((int*)_Ptr + 3);
			ReleaseString((NativeRecord*)((int*)value + 1));
		}

		/// <summary>
		/// Copies 52-byte links from the back of the source toward the front so that the range ends
		/// at _Dest, and returns the new start. With two links, _Last - _First is 104 bytes and the
		/// result is _Dest - 104. Copying from the last element first keeps an overlapping
		/// destination that lies higher in memory from being overwritten before it is read.
		/// </summary>
		internal static unsafe Link* MoveLinksBackward(Link* _First, Link* _Last, Link* _Dest) {
			Link* source, offset;
			Link* result = (Link*)((int)_Dest - ((int)_Last - (int)_First) / 52 * 52);
			source = _Last;
			if (_First != _Last) {
				// The constant byte distance between each source element and its target lets one
				// pointer drive both.
				offset = (Link*)((int)_Dest - (int)_Last);
				do {
					source = (Link*)((int)source - 52);
					AssignLink((Link*)((int)offset + (int)source), source);
				} while (source != _First);
			}
			return result;
		}

		/// <summary>
		/// Moves the 4-byte values from [_First, _Last) to _Ptr with memmove_s, so overlapping
		/// ranges are handled, and returns the end of the written range, for example _Ptr + 12 for
		/// three values. An empty range copies nothing.
		/// </summary>
		internal static unsafe uint* MoveUintRangeForward(LsSequence* self, uint* _First, uint* _Last, uint* _Ptr) {
			int byteCount;
			uint count;
			count = (uint)(((int)_Last - (int)_First) >> 2);
			byteCount = (int)count * 4;
			int result = byteCount + (int)_Ptr;
			if (count > 0) {
				memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
			}
			return (uint*)result;
		}

		/// <summary>
		/// Places the values so that they end at _Dest and returns the start of the written range,
		/// for example _Dest - 8 for two values.
		/// </summary>
		internal static unsafe uint* MoveUintRangeBackward(uint* _First, uint* _Last, uint* _Dest) {
			int byteCount;
			int count;
			uint* result;
			count = ((int)_Last - (int)_First) >> 2;
			byteCount = count * 4;
			result = (uint*)((int)_Dest - byteCount);
			if (count > 0) {
				memmove_s(result, (uint)byteCount, _First, (uint)byteCount);
			}
			return result;
		}

		internal static unsafe void DestroyCompareMgValue(CompareMg* self) {
			ReleaseString((NativeRecord*)((int*)self + 1));
		}

		internal static unsafe void DeallocateNaBuffer(AllocatorNa* self) {
			delete(*(int*)self);
		}

		/// <summary>
		/// Frees the buffer without per-element destruction, since the elements are plain 4-byte
		/// values, then zeroes the three pointers.
		/// </summary>
		internal static unsafe void ReleaseUintVector(LsSequence* self) {
			uint first = (uint)(*((int*)self + 3));
			if (first != 0) {
				delete(first);
			}
			*((int*)self + 3) = 0;
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
		}

		/// <summary>
		/// Copy-constructs the edge in memory that is already allocated. If the copy throws, the
		/// flag stays false and the finally block calls the two-pointer delete on the target before
		/// the exception continues. A null _Ptr skips the copy but still counts as constructed.
		/// </summary>
		internal static unsafe void ConstructEdgeAt(EdgeAllocator* self, Edge* _Ptr, Edge* _Val) {
			Edge* target;
			void* memory = _Ptr;
			target = _Ptr;
			bool constructed = false;
			try {
				if (_Ptr != null) {
					CopyConstructEdge(_Ptr, _Val);
				}
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete((void*)target, memory);
				}
			}
		}

		/// <summary>
		/// Assigning a set to itself changes nothing. Elements are 4-byte string handles, so counts
		/// are byte distances shifted right by 2.
		/// </summary>
		internal static unsafe SetCx* AssignSet(SetCx* self, SetCx* _Right) {
			if (self != _Right) {
				int myBegin;
				NativeRecord* destroyCursor, trailCursor;
				int rightCount;
				NativeRecord* destroyEnd, copySplit;
				int sourceBegin, myCapacity;
				NativeRecord* oldEnd, newEnd;
				int myCount, myEnd, rightBegin;
				int rightEnd = *((int*)_Right + 4);
				rightBegin = *((int*)_Right + 3);
				rightCount = (rightEnd - rightBegin >> 2);
				// An empty source clears this set instead of copying.
				if (rightCount == 0) {
					ClearSet(self);
				}
				else {
					myEnd = *((int*)self + 4);
					myBegin = *((int*)self + 3);
					myCount = myEnd - myBegin >> 2;
					// When the source fits in the current elements, the first rightCount elements
					// are overwritten and the leftover tail is released. For example, 5 current
					// and 3 source release the last 2.
					if ((uint)rightCount <= (uint)myCount) {
						newEnd = MoveAtlRangeBackward((NativeRecord*)rightBegin, (NativeRecord*)rightEnd, (NativeRecord*)myBegin);
						oldEnd = (NativeRecord*)*((int*)self + 4);
						trailCursor = newEnd;
						if (newEnd != oldEnd) {
							do {
								ReleaseString(trailCursor);
								trailCursor = (NativeRecord*)((int)trailCursor + 4);
							} while (trailCursor != oldEnd);
						}
						*((int*)self + 4) = (*((int*)_Right + 4) - *((int*)_Right + 3) >> 2) * 4 + *((int*)self + 3);
					}
					else {
						if (myBegin == 0) {
							myCapacity = 0;
						}
						else {
							myCapacity = *((int*)self + 5) - myBegin >> 2;
						}
						// If the source fits in the spare capacity, the current elements are
						// overwritten by assignment and only the remaining source elements are
						// built in the uninitialized space after them.
						if ((uint)rightCount <= (uint)myCapacity) {
							sourceBegin = *((int*)_Right + 3);
							// copySplit marks the source element at index myCount, where
							// assignment stops and construction begins.
							copySplit = (NativeRecord*)(myCount * 4 + sourceBegin);
							MoveAtlRangeBackward((NativeRecord*)sourceBegin, copySplit, (NativeRecord*)myBegin);
							*((int*)self + 4) = (int)CopyStringsInto(self, copySplit, (NativeRecord*)*((int*)_Right + 4), (NativeRecord*)*((int*)self + 4));
						}
						else {
							// Otherwise the buffer is too small: every current string is released
							// and the buffer freed before new storage sized to the source is
							// allocated and filled.
							if (myBegin != 0) {
								destroyEnd = (NativeRecord*)myEnd;
								destroyCursor = (NativeRecord*)myBegin;
								if (destroyCursor != destroyEnd) {
									do {
										ReleaseString(destroyCursor);
										destroyCursor = (NativeRecord*)((int)destroyCursor + 4);
									} while (destroyCursor != destroyEnd);
								}
								delete(*((int*)self + 3));
							}
							uint newCount = (uint)(*((int*)_Right + 4) - 
							*((int*)_Right + 3) >> 2);
							// AllocateSetStorage returns false when the count is 0; in that case
							// the end pointer is left as allocation set it.
							if (AllocateSetStorage(self, newCount)) {
								*((int*)self + 4) = (int)CopyStringsInto(self, (NativeRecord*)*((int*)_Right + 3), 
								(NativeRecord*)*((int*)_Right + 4), (NativeRecord*)*((int*)self + 3));
							}
						}
					}
				}
			}
			return self;
		}

		/// <summary>
		/// Works like ConstructEdgeAt for 52-byte links: memory is released through the two-pointer
		/// delete only when the copy throws.
		/// </summary>
		internal static unsafe void ConstructLinkAt(LinkAllocator* self, Link* _Ptr, Link* _Val) {
			Link* target;
			void* memory = _Ptr;
			target = _Ptr;
			bool constructed = false;
			try {
				if (_Ptr != null) {
					CopyConstructLink(_Ptr, _Val);
				}
				constructed = true;
			}
			finally {
				if (!constructed) {
					delete((void*)target, memory);
				}
			}
		}

		/// <summary>
		/// Destroys each 44-byte edge in [_First, _Last) without freeing the memory; an empty range
		/// does nothing.
		/// </summary>
		internal static unsafe void DestroyEdgeRange(EdgeVector* self, Edge* _First, Edge* _Last) {
			Edge* current = _First;
			if (_First != _Last) {
				do {
					DestroyEdge(current);
					current = (Edge*)((int)current + 44);
				} while (current != _Last);
			}
		}

		/// <summary>
		/// Same scheme as AllocateEdges with 52-byte links; the limit 82595524 keeps 82595524 * 52
		/// = 4294967248 within 32 bits.
		/// </summary>
		internal static unsafe bool AllocateLinks(LinkList* self, uint _Capacity) {
			*((int*)self + 3) = 0;
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
			if (_Capacity == 0) {
				return false;
			}
			if (82595524u < _Capacity) {
				ThrowLinkListTooLong();
			}
			Link* buffer = AllocateLinkBuffer((LinkAllocator*)((int*)self + 2), _Capacity);
			*((int*)self + 3) = (int)buffer;
			*((int*)self + 4) = (int)buffer;
			*((int*)self + 5) = (int)(_Capacity * 52 + (uint)buffer);
			return true;
		}

		/// <summary>
		/// Returns an address inside the manager at byte 240, not a pointer stored there.
		/// </summary>
		internal static unsafe CStringConstantContainer* GetStringConstantContainer(MSILv2ResManager* self) {
			return (CStringConstantContainer*)((int)self + 240);
		}

		internal static unsafe CMiscDataObject* GetMiscDataObject(MSILv2ResManager* self) {
			return (CMiscDataObject*)((int)self + 232);
		}

		/// <summary>
		/// Reads the element type pointer stored at word 11 of the array type.
		/// </summary>
		internal static unsafe MSILv2DataType* GetArrayElementType(MSILv2DT_ARRAY* self) {
			return (MSILv2DataType*)*((int*)self + 11);
		}

		internal static unsafe Vertex* GetVertexAt(NetworkGraph* self, uint index) {
			return GetVertexElement((VertexVector*)self, index);
		}

		/// <summary>
		/// Same check and layout as GetEdgeVectorBounds, written into an EdgeRangeCopy.
		/// </summary>
		internal static unsafe EdgeRangeCopy* GetEdgeVectorCopyBounds(EdgeVector* self, EdgeRangeCopy* result) {
			Edge* last;
			*(int*)result = 0;
			last = (Edge*)*((int*)self + 4);
			if (!((uint)(*((int*)self + 3)) <= (uint)last)) {
				_invalid_parameter_noinfo();
			}
			*(int*)result = *(int*)self;
			*((int*)result + 1) = (int)last;
			return result;
		}

		/// <summary>
		/// Applies the same container check as the iterator comparisons and returns true when the
		/// position words differ.
		/// </summary>
		internal static unsafe bool EdgeRangeNotEquals(EdgeRange* self, EdgeRange* _Right) {
			int hasContainer;
			uint container;
			container = (uint)(*(int*)self);
			if (container == 0) {
				hasContainer = 0;
			}
			else {
				hasContainer = 1;
			}
			if ((sbyte)hasContainer == 0 || (int)container != *(int*)_Right) {
				_invalid_parameter_noinfo();
			}
			return (*((int*)self + 1) == *((int*)_Right + 1)) == false;
		}

		internal static unsafe bool IsDataTypeFlagSet(MSILv2DataType* self) {
			return *((byte*)self + 24) != 0;
		}

		internal static unsafe bool ComparerNotEquals(ComparerV* self, ComparerV* _Right) {
			int hasContainer;
			uint container;
			container = (uint)(*(int*)self);
			if (container == 0) {
				hasContainer = 0;
			}
			else {
				hasContainer = 1;
			}
			if ((sbyte)hasContainer == 0 || (int)container != *(int*)_Right) {
				_invalid_parameter_noinfo();
			}
			return (*((int*)self + 1) == *((int*)_Right + 1)) == false;
		}

		/// <summary>
		/// Calls _invalid_parameter_noinfo when _Pos is not below the element count, then returns
		/// the edge at _Pos * 44 bytes from the first pointer; for _Pos 2 that is first + 88.
		/// </summary>
		internal static unsafe Edge* GetEdgeAt(EdgeVector* self, uint _Pos) {
			if (_Pos >= (uint)((*((int*)self + 4) - *((int*)self + 3)) / 44)) {
				_invalid_parameter_noinfo();
			}
			return (Edge*)((int)(_Pos * 44) + *((int*)self + 3));
		}

		internal static unsafe bool IsDataTypeFlagSetAlt(MSILv2DataType* self) {
			return *((byte*)self + 41) != 0;
		}

		internal static unsafe bool ComparerEquals(ComparerV* self, ComparerV* _Right) {
			int hasContainer;
			uint container;
			container = (uint)(*(int*)self);
			if (container == 0) {
				hasContainer = 0;
			}
			else {
				hasContainer = 1;
			}
			if ((sbyte)hasContainer == 0 || (int)container != *(int*)_Right) {
				_invalid_parameter_noinfo();
			}
			return *((int*)self + 1) == *((int*)_Right + 1);
		}

		/// <summary>
		/// Word 1 of the result receives the used-end pointer from word 4, after checking that the
		/// first pointer is not past it.
		/// </summary>
		internal static unsafe EmptyPair* GetLinkVectorBegin(LinkList* self, EmptyPair* result) {
			Link* last;
			*(int*)result = 0;
			last = (Link*)*((int*)self + 4);
			if (!((uint)(*((int*)self + 3)) <= (uint)last)) {
				_invalid_parameter_noinfo();
			}
			*(int*)result = *(int*)self;
			*((int*)result + 1) = (int)last;
			return result;
		}

		/// <summary>
		/// Word 69 (byte 276) of the manager holds a GCHandle stored as an integer; converting it
		/// back yields the managed object it keeps alive.
		/// </summary>
		internal static unsafe CInlineFunctions GetCInlineFunctions(MSILv2ResManager* self) {
			IntPtr handleValue = new IntPtr(*((int*)self + 69));
			GCHandle handle = (GCHandle)handleValue;
			return (CInlineFunctions)handle.Target;
		}

		/// <summary>
		/// The used byte length divided by the 52-byte link size; an empty list gives 0.
		/// </summary>
		internal static unsafe uint GetLinkCount(LinkList* self) {
			return (uint)((*((int*)self + 4) - *((int*)self + 3)) / 52);
		}

		/// <summary>
		/// Word 1 of the result receives the first-element pointer from word 3, after checking that
		/// it is not past the used end.
		/// </summary>
		internal static unsafe EmptyPair* GetLinkVectorEnd(LinkList* self, EmptyPair* result) {
			Link* first;
			*(int*)result = 0;
			first = (Link*)*((int*)self + 3);
			if (!((uint)first <= (uint)(*((int*)self + 4)))) {
				_invalid_parameter_noinfo();
			}
			*(int*)result = *(int*)self;
			*((int*)result + 1) = (int)first;
			return result;
		}

		/// <summary>
		/// Assigns each 4-byte string from _First up to _Last into the matching slot at _Dest,
		/// walking upward, and returns _Dest plus the copied byte count, for example _Dest + 12 for
		/// three strings.
		/// </summary>
		internal static unsafe NativeRecord* MoveAtlRangeBackward(NativeRecord* _First, NativeRecord* _Last, NativeRecord* _Dest) {
			NativeRecord* source, offset;
			NativeRecord* result = (NativeRecord*)((((int)_Last - (int)_First) >> 2) * 4 + (int)_Dest);
			source = _First;
			if (_First != _Last) {
				offset = (NativeRecord*)((int)_Dest - (int)_First);
				do {
					AssignString((NativeRecord*)((int)offset + (int)source), source);
					source = (NativeRecord*)((int)source + 4);
				} while (source != _Last);
			}
			return result;
		}

		/// <summary>
		/// Frees the three string buffers at words 1 to 3, zeroes the integer fields at words 0, 4
		/// and 5 and the byte flag at byte 24, then clears the embedded set that starts at word 7.
		/// </summary>
		internal static unsafe void ResetLink(Link* self) {
			*(int*)self = 0;
			FreeStringBuffer((AtlAtom*)((int*)self + 1));
			FreeStringBuffer((AtlAtom*)((int*)self + 2));
			FreeStringBuffer((AtlAtom*)((int*)self + 3));
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
			*((sbyte*)self + 24) = 0;
			ClearSet((SetCx*)((int*)self + 7));
		}

		internal static unsafe EdgeRangeCopy* GetEdgeVectorEnd(EdgeVector* self, EdgeRangeCopy* result) {
			Edge* first;
			*(int*)result = 0;
			first = (Edge*)*((int*)self + 3);
			if (!((uint)first <= (uint)(*((int*)self + 4)))) {
				_invalid_parameter_noinfo();
			}
			*(int*)result = *(int*)self;
			*((int*)result + 1) = (int)first;
			return result;
		}

		internal static unsafe Vertex* GetVertexByIndex(NetworkGraph* self, uint index) {
			return GetVertexElement((VertexVector*)self, index);
		}

		internal static unsafe void DeallocateGjBuffer(AllocatorGj* self) {
			delete(*(int*)self);
		}

		internal static unsafe void DestroyLinkRange(LinkList* self, Link* _First, Link* _Last) {
			Link* current = _First;
			if (_First != _Last) {
				do {
					DestroyLink(current);
					current = (Link*)((int)current + 52);
				} while (current != _Last);
			}
		}

		internal static unsafe void DeallocateLink(LinkAllocator* self, Link* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		/// <summary>
		/// Same release pattern as ReleaseEdges with 52-byte links.
		/// </summary>
		internal static unsafe void ReleaseLinks(LinkList* self) {
			Link* current, end;
			uint first = (uint)(*((int*)self + 3));
			if (first != 0) {
				end = (Link*)*((int*)self + 4);
				current = (Link*)first;
				if (current != end) {
					do {
						DestroyLink(current);
						current = (Link*)((int)current + 52);
					} while (current != end);
				}
				delete(*((int*)self + 3));
			}
			*((int*)self + 3) = 0;
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
		}

		/// <summary>
		/// Always returns 0 whatever AppendVertex does.
		/// </summary>
		internal static unsafe int AddVertex(NetworkGraph* self, Vertex* newVertex) {
			AppendVertex((VertexVector*)self, newVertex);
			return 0;
		}

		/// <summary>
		/// Counts the edges in the sequence at word 5, whose pointers are words 8 and 9. When bit 0
		/// of word 0 is set, one leading edge is left out of the count: 3 edges with the bit set
		/// give 2, and 0 edges stay 0.
		/// </summary>
		internal static unsafe uint GetVertexEdgeCount(Vertex* self) {
			uint count = (uint)((*((int*)self + 9) - *((int*)self + 8)) / 44);
			if ((*(int*)self & 1) != 0 && count > 0) {
				return count - 1;
			}
			return count;
		}

		/// <summary>
		/// Same as GetVertexEdgeCount for the second sequence at word 11, with pointers at words 14
		/// and 15.
		/// </summary>
		internal static unsafe uint GetVertexSecondEdgeCount(Vertex* self) {
			uint count = (uint)((*((int*)self + 15) - *((int*)self + 14)) / 44);
			if ((*(int*)self & 1) != 0 && count > 0) {
				return count - 1;
			}
			return count;
		}

		internal static unsafe uint GetVertexFlag(Vertex* self) {
			return (uint)(*(int*)self & 1);
		}

		/// <summary>
		/// Returns 1 only when bit 0 is set and the second sequence holds more than one edge.
		/// </summary>
		internal static unsafe uint HasSecondEdge(Vertex* self) {
			if ((*(int*)self & 1) != 0 && (uint)((*((int*)self + 15) - *((int*)self + 14)) / 44) > 1) {
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Bit 0 of word 0 is the index used, so a set bit skips the first edge.
		/// </summary>
		internal static unsafe Edge* GetVertexFirstEdge(Vertex* self) {
			uint index = (uint)(*(int*)self & 1);
			return GetLeadingEdge((EdgeVector*)((int*)self + 5), index);
		}

		internal static unsafe Edge* GetVertexLastEdge(Vertex* self) {
			uint index = (uint)(*(int*)self & 1);
			return GetEdgeElement((EdgeVector*)((int*)self + 5), index);
		}

		/// <summary>
		/// Adds 1 to the position when bit 0 is set, then clamps the index to the last edge. For
		/// example, position 5 with the bit set and 4 edges gives index 6, clamped to 3.
		/// </summary>
		internal static unsafe Edge* GetVertexEdgeAt(Vertex* self, uint position) {
			uint index = position;
			if ((*(int*)self & 1) != 0) {
				index = position + 1;
			}
			uint count;
			EdgeVector* edges;
			Vertex* edgesField = (Vertex*)((int*)self + 5);
			edges = (EdgeVector*)edgesField;
			count = (uint)((*((int*)edges + 4) - *((int*)edges + 3)) / 44);
			if (index >= count) {
				index = count - 1;
			}
			return GetEdgeElement((EdgeVector*)edgesField, index);
		}

		/// <summary>
		/// Uses index 1 only when bit 0 is set and the second sequence has more than one edge; in
		/// every other case it uses index 0.
		/// </summary>
		internal static unsafe Edge* GetVertexSecondFirstEdge(Vertex* self) {
			uint index;
			EdgeVector* edges;
			Vertex* edgesField = (Vertex*)((int*)self + 11);
			edges = (EdgeVector*)edgesField;
			if ((*(int*)self & 1) != 0 && (uint)((*((int*)edges + 4) - *((int*)edges + 3)) / 44) > 1) {
				index = 1;
			}
			else {
				index = 0;
			}
			return GetLeadingEdge((EdgeVector*)edgesField, index);
		}

		internal static unsafe Edge* GetVertexSecondLastEdge(Vertex* self) {
			uint index;
			EdgeVector* edges;
			Vertex* edgesField = (Vertex*)((int*)self + 11);
			edges = (EdgeVector*)edgesField;
			if ((*(int*)self & 1) != 0 && (uint)((*((int*)edges + 4) - *((int*)edges + 3)) / 44) > 1) {
				index = 1;
			}
			else {
				index = 0;
			}
			return GetEdgeElement((EdgeVector*)edgesField, index);
		}

		internal static unsafe Edge* GetVertexSecondEdgeEnd(Vertex* self) {
			return GetLastEdge((EdgeVector*)((int*)self + 11));
		}

		/// <summary>
		/// Returns how many visible edges exceed two, and only when HasDegreeExtra holds. For
		/// example, 5 stored edges with bit 0 set give 4 visible and an extra of 2; 2 or fewer
		/// visible give 0.
		/// </summary>
		internal static unsafe uint GetVertexDegreeExtra(Vertex* self) {
			uint edgeCount, rawCount;
			uint extra = 0;
			if (HasDegreeExtra(self)) {
				rawCount = (uint)((*((int*)self + 9) - *((int*)self + 8)) / 44);
				if ((*(int*)self & 1) != 0 && rawCount > 0) {
					edgeCount = rawCount - 1;
				}
				else {
					edgeCount = rawCount;
				}
				if (edgeCount > 2) {
					extra = edgeCount - 2;
				}
			}
			else {
				extra = 0;
			}
			return extra;
		}

		/// <summary>
		/// The edge's link list starts at word 5 of the edge.
		/// </summary>
		internal static unsafe Link* GetEdgeLinks(Edge* self) {
			return GetFirstLink((LinkList*)((int*)self + 5));
		}

		internal static unsafe Link* GetEdgeLastLink(Edge* self) {
			return GetLastLink((LinkList*)((int*)self + 5));
		}

		internal static unsafe void DeallocateNfBuffer(AllocatorNf* self) {
			delete(*(int*)self);
		}

		/// <summary>
		/// Same release pattern as ReleaseEdges with 72-byte vertices.
		/// </summary>
		internal static unsafe void ReleaseVertices(VertexVector* self) {
			Vertex* current, end;
			uint first = (uint)(*((int*)self + 3));
			if (first != 0) {
				end = (Vertex*)*((int*)self + 4);
				current = (Vertex*)first;
				if (current != end) {
					do {
						DestroyVertex(current);
						current = (Vertex*)((int)current + 72);
					} while (current != end);
				}
				delete(*((int*)self + 3));
			}
			*((int*)self + 3) = 0;
			*((int*)self + 4) = 0;
			*((int*)self + 5) = 0;
		}

		internal static unsafe void DestroyVertexRange(VertexVector* self, Vertex* _First, Vertex* _Last) {
			Vertex* current = _First;
			if (_First != _Last) {
				do {
					DestroyVertex(current);
					current = (Vertex*)((int)current + 72);
				} while (current != _Last);
			}
		}

		internal static unsafe void DeallocateVertex(VertexAllocator* self, Vertex* _Ptr, uint count) {
			delete((void*)_Ptr);
		}

		/// <summary>
		/// Same backward copy as MoveLinksBackward for 72-byte vertices; three vertices give a
		/// result of _Dest - 216.
		/// </summary>
		internal static unsafe Vertex* MoveVerticesBackward(Vertex* _First, Vertex* _Last, Vertex* _Dest) {
			Vertex* source, offset;
			Vertex* result = (Vertex*)((int)_Dest - ((int)_Last - (int)_First) / 72 * 72);
			source = _Last;
			if (_First != _Last) {
				offset = (Vertex*)((int)_Dest - (int)_Last);
				do {
					source = (Vertex*)((int)source - 72);
					AssignVertex((Vertex*)((int)offset + (int)source), source);
				} while (source != _First);
			}
			return result;
		}
}
