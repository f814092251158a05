using System;
using System.Runtime.InteropServices;
using Xunit;

public class Tests
{
    [Fact]
    public void AddReturnsSum()
    {
        Assert.Equal(5, MIVOTEC.MIVOTEC.Add(2, 3));
    }

    [Fact]
    public unsafe void TestStringsReadAbcdefg()
    {
        Assert.Equal("abcdefg", MIVOTEC.MIVOTEC.TestString());
        char* p = MIVOTEC.MIVOTEC.TestString2();
        Assert.Equal("abcdefg", new string(p));
        Marshal.FreeHGlobal((IntPtr)p);
    }
}
