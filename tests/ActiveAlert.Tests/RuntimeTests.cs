/*
 * Exercises the native collection, archive and C runtime helpers directly on unmanaged memory.
 * Archive builds a CArchive whose stream handle is a GCHandle to a managed stream, so stored bytes
 * can be measured and fed back. Mode 0 stores and mode 1 loads through the same Serialize call.
 */
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Calibration = AEConfigurationToolFR.Module1;

/// <summary>The tamper-enabled maps through a CArchive, the C runtime rules.</summary>
public unsafe class RuntimeTests
{
	private static CArchive* Archive(Stream stream, int mode)
	{
		CArchive* ar = (CArchive*)Module1.@new((uint)sizeof(CArchive));
		ar->m_nMode = mode;
		// The stream is reached through a GCHandle because the archive field is an int, not a
		// managed reference.
		ar->m_hStream = (int)GCHandle.ToIntPtr(GCHandle.Alloc(stream));
		return ar;
	}

	[Fact]
	public void TamperMapsStoreAndLoadBack()
	{
		CTamperEnabledMaps* maps = (CTamperEnabledMaps*)Module1.@new((uint)sizeof(CTamperEnabledMaps));
		Module1.TamperEnabledMapsSetSize(maps, 3, -1);
		for (int i = 0; i < 3; i++)
		{
			*Module1.TamperEnabledMapsGetAt(maps, i) = new CTamperEnabledMap { m_nChannel = i + 1, m_nMask = 10 * i };
		}
		MemoryStream stream = new MemoryStream();
		Module1.TamperEnabledMapsSerialize(maps, Archive(stream, 0));
		// Storing writes a 2-byte count and then 8 bytes per map (channel and mask, 4 each): 2 + 3
		// * 8 = 26 bytes.
		Assert.Equal(2 + 3 * 8, stream.Length);
		CTamperEnabledMaps* loaded = (CTamperEnabledMaps*)Module1.@new((uint)sizeof(CTamperEnabledMaps));
		stream.Position = 0;
		Module1.TamperEnabledMapsSerialize(loaded, Archive(stream, 1));
		Assert.Equal(3, Module1.TamperEnabledMapsGetSize(loaded));
		Assert.Equal(3, Module1.TamperEnabledMapsIndex(loaded, 2)->m_nChannel);
		Assert.Equal(20, Module1.TamperEnabledMapsElementAt(loaded, 2)->m_nMask);
		// Indexes 3, which equals the size, and -1 are both out of range and throw.
		Assert.Throws<CInvalidArgException>(() => Module1.TamperEnabledMapsGetAt(loaded, 3));
		Assert.Throws<CInvalidArgException>(() => Module1.TamperEnabledMapsIndex(loaded, -1));
	}

	[Fact]
	public void ShortReadRaisesArchiveException()
	{
		// The count 2 announces 16 bytes of maps, but only 9 follow, so loading stops with an
		// archive exception.
		MemoryStream stream = new MemoryStream(new byte[] { 2, 0, 1, 0, 0, 0, 2, 0, 0, 0, 3 });
		CTamperEnabledMaps* maps = (CTamperEnabledMaps*)Module1.@new((uint)sizeof(CTamperEnabledMaps));
		Assert.Equal(3, Assert.Throws<CArchiveException>(() => Module1.TamperEnabledMapsSerialize(maps, Archive(stream, 1))).m_cause);
	}

	[Fact]
	public void CheckedMemcpyMapsErrors()
	{
		long* source = (long*)Module1.@new(8u), destination = (long*)Module1.@new(8u);
		*source = 0x0102030405060708;
		// The copy succeeds when the destination size covers the count, and throws for a null or
		// 4-byte destination.
		Calibration.CheckedMemcpy(destination, 8u, source, 8u);
		Assert.Equal(*source, *destination);
		Assert.Throws<CInvalidArgException>(() => Calibration.CheckedMemcpy(null, 8u, source, 8u));
		Assert.Throws<CInvalidArgException>(() => Calibration.CheckedMemcpy(destination, 4u, source, 8u));
		// 80 is passed back, 12 becomes a memory exception and 34 an argument exception.
		Assert.Equal(80, Calibration.AfxCrtErrorCheck(80));
		Assert.Throws<CMemoryException>(() => Calibration.AfxCrtErrorCheck(12));
		Assert.Throws<CInvalidArgException>(() => Calibration.AfxCrtErrorCheck(34));
	}

	[Fact]
	public void StrstrFindsFirstOccurrence()
	{
		sbyte* text = Module1.NativeString("abcabc");
		// Returns the first match (offset 2 for "ca"), null when there is none, and the text
		// itself for an empty needle.
		Assert.True(Calibration.strstr(text, Module1.NativeString("ca")) == text + 2);
		Assert.True(Calibration.strstr(text, Module1.NativeString("cb")) == null);
		Assert.True(Calibration.strstr(text, Module1.NativeString("")) == text);
	}
}
