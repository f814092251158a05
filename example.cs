/*
 * Calls the MIVOTEC library's sum and test-string functions, then looks up each command-line
 * symbol, freeing every returned native string with FreeHGlobal.
 */
#:project src/MIVOTEC.csproj
#:property AllowUnsafeBlocks=true
using System.Runtime.InteropServices;
using M = MIVOTEC.MIVOTEC;

unsafe
{
    Console.WriteLine(M.Add(2, 3));
    Console.WriteLine(M.TestString());
    char* p = M.TestString2();
    Console.WriteLine(new string(p));
    Marshal.FreeHGlobal((IntPtr)p);
    foreach (string symb in args)
    {
        p = M.GetMIVOTEC(symb);
        Console.WriteLine(symb + ": " + new string(p));
        Marshal.FreeHGlobal((IntPtr)p);
    }
}
