// Stand-in: the C/C++ runtime, ATL's CString, the std containers' out-of-line parts, MFC's
// exceptions and CArchive, COM and GDI+ flat calls. Native objects come from one region mapped
// below 2 GB, so that their addresses fit the program's 4-byte slots.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using std;

internal class CException : Exception { public CException(string m) : base(m) { } }
internal class CInvalidArgException : CException { public CInvalidArgException() : base("invalid argument") { } }
internal class CMemoryException : CException { public CMemoryException() : base("out of memory") { } }
internal class CNotSupportedException : CException { public CNotSupportedException() : base("not supported") { } }
internal class CArchiveException : CException
{
	public int m_cause;
	public CArchiveException(int cause) : base("archive exception " + cause) { m_cause = cause; }
}
internal class _com_error : Exception { public int m_hresult; public _com_error(int hr) : base("COM error " + hr) { m_hresult = hr; } }

internal unsafe partial class Module1
{
	[DllImport("libc")]
	private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	private const uint ArenaSize = 256u << 20;
	private static byte* s_arena, s_arenaEnd;

	/// <summary>operator new: a bump allocator over the low region, 8-byte aligned, zeroed.</summary>
	internal static void* @new(uint size)
	{
		if (s_arena == null)
		{
			// PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_FIXED_NOREPLACE.
			for (long hint = 0x10000000; s_arena == null && hint < 0x70000000; hint += 0x10000000)
			{
				IntPtr p = mmap(new IntPtr(hint), new UIntPtr(ArenaSize), 3, 0x22 | 0x100000, -1, IntPtr.Zero);
				if ((long)p == hint)
				{
					s_arena = (byte*)p;
					s_arenaEnd = s_arena + ArenaSize;
				}
			}
			if (s_arena == null)
			{
				throw new OutOfMemoryException("no memory below 2 GB");
			}
		}
		// new of 0 bytes still gives a distinct address.
		uint rounded = (Math.Max(size, 1u) + 7u) & ~7u;
		if (rounded > s_arenaEnd - s_arena)
		{
			AfxThrowMemoryException();
		}
		byte* result = s_arena;
		s_arena += rounded;
		return result;
	}

	/// <summary>operator delete: the bump allocator does not reuse memory.</summary>
	internal static void delete(void* p)
	{
	}

	internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> dtor, void* p)
	{
		dtor(p);
	}

	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("invalid parameter");
	}

	internal static int InterlockedIncrement(int* value)
	{
		return Interlocked.Increment(ref *value);
	}

	/// <summary>0 on success, 22 (EINVAL) for a null pointer, 34 (ERANGE) when the copy does not fit.</summary>
	internal static int memcpy_s(void* destination, uint destinationSize, void* source, uint count)
	{
		if (count == 0)
		{
			return 0;
		}
		if (destination == null)
		{
			return 22;
		}
		if (source == null || destinationSize < count)
		{
			Clear(destination, destinationSize);
			return source == null ? 22 : 34;
		}
		Buffer.MemoryCopy(source, destination, destinationSize, count);
		return 0;
	}

	[DllImport("libc")]
	internal static extern sbyte* strstr(sbyte* str, sbyte* subStr);

	internal static void AfxThrowInvalidArgException() => throw new CInvalidArgException();
	internal static void AfxThrowMemoryException() => throw new CMemoryException();
	internal static void AfxThrowNotSupportedException() => throw new CNotSupportedException();
	internal static void AfxThrowArchiveException(int cause, int lpszArchiveName) => throw new CArchiveException(cause);

	private static void Clear(void* p, uint count)
	{
		for (uint i = 0; i < count; i++)
		{
			((byte*)p)[i] = 0;
		}
	}

	/// <summary>A NUL-terminated copy of s in the low region.</summary>
	internal static sbyte* NativeString(string s)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(s ?? "");
		sbyte* p = (sbyte*)@new((uint)bytes.Length + 1u);
		Marshal.Copy(bytes, 0, (IntPtr)p, bytes.Length);
		return p;
	}

	internal static string ManagedString(sbyte* p)
	{
		return p == null ? "" : new string(p, 0, Strlen(p), Encoding.UTF8);
	}

	private static int Strlen(sbyte* p)
	{
		int n = 0;
		while (p[n] != 0)
		{
			n++;
		}
		return n;
	}

	// ATL CString
	internal static CString* StringConstruct(CString* self)
	{
		self->m_pszData = 0;
		return self;
	}

	internal static CString* StringConstruct(CString* self, sbyte* psz)
	{
		self->m_pszData = psz == null ? 0 : (int)NativeString(ManagedString(psz));
		return self;
	}

	internal static CString* StringConstruct(CString* self, CString* src)
	{
		return StringConstruct(self, (sbyte*)src->m_pszData);
	}

	internal static void StringDestruct(CString* self)
	{
		delete((void*)self->m_pszData);
		self->m_pszData = 0;
	}

	internal static sbyte* StringGetString(CString* self)
	{
		return self->m_pszData == 0 ? NativeString("") : (sbyte*)self->m_pszData;
	}

	internal static sbyte* StringGetString(int self) => StringGetString((CString*)self);

	internal static CString* StringAssign(CString* self, CString* src)
	{
		return StringConstruct(self, src);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SimpleStringIsEmpty(CSimpleString* self)
	{
		return self->m_pszData == 0 || *(sbyte*)self->m_pszData == 0;
	}

	internal static int StringCompare(CString* self, sbyte* psz)
	{
		return string.CompareOrdinal(ManagedString((sbyte*)self->m_pszData), ManagedString(psz));
	}

	// std::list<CString>, std::string, std::map
	/// <summary>Allocates the list's head node, linked to itself.</summary>
	internal static int ListBuyHeadNode(StringList* self)
	{
		ListNodeBase._Node* head = (ListNodeBase._Node*)@new((uint)sizeof(ListNodeBase._Node));
		head->_Next = head->_Prev = (int)head;
		return (int)head;
	}

	/// <summary>Destroys and frees every node but the head.</summary>
	internal static void ListClear(StringList* self)
	{
		ListNodeBase._Node* head = (ListNodeBase._Node*)self->_Myhead;
		if (head == null)
		{
			return;
		}
		for (ListNodeBase._Node* node = (ListNodeBase._Node*)head->_Next; node != head; )
		{
			ListNodeBase._Node* next = (ListNodeBase._Node*)node->_Next;
			NodeDeletingDestructor(node, 1u);
			node = next;
		}
		head->_Next = head->_Prev = (int)head;
		self->_Mysize = 0;
	}

	internal static sbyte* BasicStringCStr(basic_string* self)
	{
		return self->_Ptr == 0 ? NativeString("") : (sbyte*)self->_Ptr;
	}

	/// <summary>map::clear: frees the tree from the root and relinks the head to itself.</summary>
	internal static void MapClear(BCMap* self)
	{
		TreeVal._Node* head = self->_Myhead;
		if (head == null)
		{
			return;
		}
		if (head->_Parent != head)
		{
			MapErase(self, head->_Parent);
		}
		head->_Parent = head->_Left = head->_Right = head;
		self->_Mysize = 0;
	}

	/// <summary>++ on a map iterator: the leftmost node of the right subtree, or the first ancestor
	/// reached from the left.</summary>
	internal static void MapConstIteratorInc(BCMap.const_iterator* self)
	{
		TreeVal._Node* node = self->_Ptr;
		if (node->_Isnil != 0)
		{
			_invalid_parameter_noinfo();
		}
		if (node->_Right->_Isnil == 0)
		{
			node = node->_Right;
			while (node->_Left->_Isnil == 0)
			{
				node = node->_Left;
			}
		}
		else
		{
			TreeVal._Node* parent;
			while ((parent = node->_Parent)->_Isnil == 0 && node == parent->_Right)
			{
				node = parent;
			}
			node = parent;
		}
		self->_Ptr = node;
	}

	/// <summary>CArray::SetSize: grows the storage when needed (by nGrowBy, or an eighth when -1).</summary>
	internal static void TamperEnabledMapsSetSize(CTamperEnabledMaps* self, int nNewSize, int nGrowBy)
	{
		if (nNewSize < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nGrowBy >= 0)
		{
			self->m_nGrowBy = nGrowBy;
		}
		if (nNewSize > self->m_nMaxSize)
		{
			int grow = self->m_nGrowBy > 0 ? self->m_nGrowBy : Math.Min(1024, Math.Max(4, self->m_nNumMaps / 8));
			int max = Math.Max(nNewSize, self->m_nMaxSize + grow);
			CTamperEnabledMap* data = (CTamperEnabledMap*)@new((uint)(max * sizeof(CTamperEnabledMap)));
			if (self->m_pMap != null)
			{
				Buffer.MemoryCopy(self->m_pMap, data, max * 8L, self->m_nNumMaps * 8L);
			}
			self->m_pMap = data;
			self->m_nMaxSize = max;
		}
		else if (nNewSize > self->m_nNumMaps)
		{
			Clear(self->m_pMap + self->m_nNumMaps, (uint)(nNewSize - self->m_nNumMaps) * 8u);
		}
		self->m_nNumMaps = nNewSize;
	}

	// CArchive over the stream held by the GCHandle at 28
	private static Stream ArchiveStream(CArchive* ar) => (Stream)GCHandle.FromIntPtr(new IntPtr(ar->m_hStream)).Target;

	/// <summary>ReadCount: a WORD, or 0xFFFF then a DWORD.</summary>
	internal static uint ArchiveReadCount(CArchive* ar)
	{
		ushort w;
		AEConfigurationToolFR.Module1.ArchiveEnsureRead(ar, &w, 2u);
		if (w != 0xFFFF)
		{
			return w;
		}
		uint dw;
		AEConfigurationToolFR.Module1.ArchiveEnsureRead(ar, &dw, 4u);
		return dw;
	}

	internal static void ArchiveWriteCount(CArchive* ar, uint count)
	{
		if (count < 0xFFFFu)
		{
			ushort w = (ushort)count;
			ArchiveWrite(ar, &w, 2u);
		}
		else
		{
			ushort w = 0xFFFF;
			ArchiveWrite(ar, &w, 2u);
			ArchiveWrite(ar, &count, 4u);
		}
	}

	/// <summary>Read: the number of bytes read, short at the end of the stream.</summary>
	internal static uint ArchiveRead(CArchive* ar, void* buffer, uint count)
	{
		byte[] bytes = new byte[count];
		int read = 0, n;
		while (read < count && (n = ArchiveStream(ar).Read(bytes, read, (int)count - read)) > 0)
		{
			read += n;
		}
		Marshal.Copy(bytes, 0, (IntPtr)buffer, read);
		return (uint)read;
	}

	internal static void ArchiveWrite(CArchive* ar, void* buffer, uint count)
	{
		byte[] bytes = new byte[count];
		Marshal.Copy((IntPtr)buffer, bytes, 0, (int)count);
		ArchiveStream(ar).Write(bytes, 0, (int)count);
	}

	// COM and GDI+
	internal static void _com_issue_error(int hr) => throw new _com_error(hr);

	internal static void VariantInit(tagVARIANT* v)
	{
		*v = default;
	}

	internal static int VariantCopy(tagVARIANT* destination, tagVARIANT* source)
	{
		if (destination == null || source == null)
		{
			return unchecked((int)0x80070057);
		}
		*destination = *source;
		return 0;
	}

	private static uint s_gdiplusTokens;

	internal static Gdiplus.Status GdiplusStartup(uint* token)
	{
		*token = ++s_gdiplusTokens;
		return Gdiplus.Status.Ok;
	}

	internal static void GdiplusShutdown(uint token)
	{
	}

	/// <summary>Clones a native string format: a 4-byte block with the same flags.</summary>
	internal static Gdiplus.Status GdipCloneStringFormat(int format, Gdiplus.GpStringFormat** clone)
	{
		if (format == 0)
		{
			return Gdiplus.Status.InvalidParameter;
		}
		int* copy = (int*)@new(4u);
		*copy = *(int*)format;
		*(int*)clone = (int)copy;
		return Gdiplus.Status.Ok;
	}
}
