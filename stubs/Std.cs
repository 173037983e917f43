// Stand-in: the std::list<CString>, std::string and std::map pieces (32-bit layouts) that the
// program's inline code works on; their out-of-line parts live in Runtime.cs.
using System.Runtime.InteropServices;

namespace std
{
	internal struct _Iterator_base { public int _Mycont; }
	internal struct ContainerBase { public int _Myproxy; }
	internal struct ListAllocator { }
	internal struct ListVal { }
	internal struct ListNod { }
	internal struct ListNodeAllocator { }
	internal struct ListNodePtrAllocator { }

	/// <summary>std::string: a pointer to its NUL-terminated text.</summary>
	internal struct basic_string { public int _Ptr; }

	[StructLayout(LayoutKind.Explicit, Size = 16)]
	internal struct logic_error { [FieldOffset(12)] public basic_string _Str; }

	[StructLayout(LayoutKind.Explicit, Size = 16)]
	internal struct runtime_error { [FieldOffset(12)] public basic_string _Str; }

	/// <summary>list node: next, prev, then the CString value at 8.</summary>
	internal struct ListNodeBase
	{
		[StructLayout(LayoutKind.Explicit, Size = 12)]
		internal struct _Node { [FieldOffset(0)] public int _Next; [FieldOffset(4)] public int _Prev; [FieldOffset(8)] public CString _Myval; }
	}

	/// <summary>list&lt;CString&gt;: proxy, head node at 4, size at 8.</summary>
	internal struct StringList
	{
		public int _Myproxy, _Myhead, _Mysize;
		internal struct iterator { public int _Mycont, _Ptr; }
		internal struct const_iterator { public int _Mycont, _Ptr; }
	}

	internal struct Allocator { }
	internal struct NodeAllocator { }
	internal struct NodePtrAllocator { }
	internal struct ContainerAlloc { }
	internal struct ProxyAllocator { }
	internal struct TreeNod { }
	internal struct TreePtr { }

	internal unsafe struct TreeComp
	{
		public int _compare;
		public void* m_compare { get => (void*)_compare; set => _compare = (int)value; }
	}

	internal unsafe struct TreeVal
	{
		/// <summary>tree node: left, parent, right, value at 12, colour at 16, nil flag at 17.</summary>
		[StructLayout(LayoutKind.Explicit, Size = 20)]
		internal struct _Node
		{
			[FieldOffset(0)] public int _left;
			[FieldOffset(4)] public int _parent;
			[FieldOffset(8)] public int _right;
			[FieldOffset(12)] public int _Myval;
			[FieldOffset(16)] public byte _Color;
			[FieldOffset(17)] public byte _Isnil;
			public _Node* _Left { get => (_Node*)_left; set => _left = (int)value; }
			public _Node* _Parent { get => (_Node*)_parent; set => _parent = (int)value; }
			public _Node* _Right { get => (_Node*)_right; set => _right = (int)value; }
		}
	}

	/// <summary>std::map of the multiview BC ids: proxy, head node at 4, size at 8.</summary>
	internal unsafe struct BCMap
	{
		public int _Myproxy, _myhead, _Mysize;
		public TreeVal._Node* _Myhead { get => (TreeVal._Node*)_myhead; set => _myhead = (int)value; }

		internal struct iterator
		{
			public int _mycont, _ptr;
			public BCMap* _Mycont { get => (BCMap*)_mycont; set => _mycont = (int)value; }
			public TreeVal._Node* _Ptr { get => (TreeVal._Node*)_ptr; set => _ptr = (int)value; }
		}

		internal struct const_iterator
		{
			public int _mycont, _ptr;
			public BCMap* _Mycont { get => (BCMap*)_mycont; set => _mycont = (int)value; }
			public TreeVal._Node* _Ptr { get => (TreeVal._Node*)_ptr; set => _ptr = (int)value; }
		}
	}
}

namespace ATL
{
	/// <summary>CString: a pointer to its NUL-terminated text in the low arena (0 while empty).</summary>
	internal struct CStringT { public int m_pszData; }
}

/// <summary>CSimpleString, the base CString is cast to: the same slot.</summary>
internal struct CSimpleString { public int m_pszData; }
