/*
 * Exercises the std::wstring copy and release helpers, the ATL string conversions and the
 * marshal_context clean-up. It fills raw 28-byte buffers by hand and reads them back through
 * Module1.
 */
using System;
using System.Collections.Generic;
using msclr.interop;
using Xunit;

public unsafe class NativeStringTests
{
	// A std::wstring of 28 bytes: text inline up to capacity 7, else at the heap address at offset 0.
	private static void Fill(byte* buffer, string text)
	{
		// Capacity is the larger of the length and 7. "inline" (6 chars) stays in the buffer with
		// capacity 7. "text on the heap" (16 chars) gets a 34-byte heap block, capacity 16.
		char* data = (char*)buffer;
		if (text.Length > 7)
		{
			data = (char*)Module1.operator_new((uint)(text.Length + 1) * 2u);
			*(int*)buffer = (int)(long)data;
		}
		for (int i = 0; i < text.Length; i++)
		{
			data[i] = text[i];
		}
		data[text.Length] = '\0';
		*(int*)(buffer + 16) = text.Length;
		*(int*)(buffer + 20) = Math.Max(text.Length, 7);
	}

	/// <summary>
	/// A released buffer must be back in the empty inline state: capacity 7, length 0 and a zero
	/// first character.
	/// </summary>
	private static void AssertEmpty(byte* buffer)
	{
		Assert.Equal(7, *(int*)(buffer + 20));
		Assert.Equal(0, *(int*)(buffer + 16));
		Assert.Equal(0, *(short*)buffer);
	}

	[Theory]
	[InlineData("inline")]
	[InlineData("text on the heap")]
	public void CopyConstructCopiesTheText(string text)
	{
		byte* source = stackalloc byte[28];
		byte* copy = stackalloc byte[28];
		Fill(source, text);
		std.StringBuffer.CopyConstruct((std.StringBuffer*)copy, (std.StringBuffer*)source);
		Assert.Equal(text.Length, *(int*)(copy + 16));
		Assert.Equal(text + "\0", new string(Module1.Text((std.StringBuffer*)copy), 0, text.Length + 1));
		// For heap text, the copy must own its own block, not share the source's address.
		Assert.True(text.Length <= 7 || *(int*)copy != *(int*)source);
		std.StringBuffer.Release((std.StringBuffer*)copy);
		AssertEmpty(copy);
		// The source is released through the path iterator's ReleaseIterator. The test expects it
		// to empty the buffer in the same way.
		boost.filesystem.path.iterator.ReleaseIterator((boost.filesystem.path.iterator*)source);
		AssertEmpty(source);
	}

	[Fact]
	public void CStringConversionsCopyTheTextAndRefuseALengthAboveIntMax()
	{
		fixed (char* first = "first", second = "second")
		{
			ATL.CStringT text = new ATL.CStringT();
			text.@base.m_pszData = first;
			text.@base.m_nDataLength = 5;
			using (marshal_context context = new marshal_context())
			{
				Assert.Equal("first", context.ToManagedString(&text));
			}
			text.@base.m_pszData = second;
			text.@base.m_nDataLength = 6;
			Assert.Equal("second", marshal_context.NativeStringMarshaller.marshal_as(&text, null));
			// 2147483648 wraps to int.MinValue. Both conversions must reject it with
			// ArgumentOutOfRangeException rather than copy.
			text.@base.m_nDataLength = unchecked((int)2147483648u);
			ATL.CStringT* tooLong = &text;
			Assert.Throws<ArgumentOutOfRangeException>(() => new marshal_context().ToManagedString(tooLong));
			Assert.Throws<ArgumentOutOfRangeException>(() => marshal_context.NativeStringMarshaller.marshal_as(tooLong, null));
		}
	}

	private class Disposable : IDisposable
	{
		public bool Disposed;

		public void Dispose()
		{
			this.Disposed = true;
		}
	}

	[Fact]
	public void HoldersCopyTheTextAndTheContextFreesThem()
	{
		char* wide;
		sbyte* narrow;
		UnicodeStringHolder wideHolder = new UnicodeStringHolder(&wide, "wide");
		NativeBufferHolder narrowHolder = new NativeBufferHolder(&narrow, "narrow");
		Assert.Equal("wide\0", new string(wide, 0, 5));
		Assert.Equal("narrow\0", new string(narrow, 0, 7));

		Disposable own = new Disposable();
		object other = new object();
		marshal_context context = new marshal_context();
		foreach (object entry in new object[] { wideHolder, narrowHolder, own, other })
		{
			// The list holds two holders, an IDisposable and a plain object. This covers each kind
			// the context handles on disposal.
			context._clean_up_list.AddLast(entry);
		}
		context.Dispose();
		Assert.True(own.Disposed);
		void* freed = narrow;
		// A second delete of the narrow buffer throws KeyNotFoundException. This shows the context
		// already gave the block back to the heap.
		Assert.Throws<KeyNotFoundException>(() => Module1.operator_delete(freed));
		// Entries that are neither holders nor disposable stay in the clean-up list.
		Assert.Contains(other, context._clean_up_list);
	}
}
