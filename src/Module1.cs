/*
 * Declares kernel32 entry points for the high-resolution counter, serial port setup and raw file
 * handles, with the Win32 structures they take, and starts the application. WinMain makes sure the
 * UI thread is a single-threaded apartment, then runs the Communicator1 form's message loop. The
 * structures use sequential layout so their fields reach the native calls in declared order.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Communicator;

class Module1 {
    /// <summary>
    /// Writes the counter's ticks per second through the pointer; a zero return means failure, and
    /// SetLastError keeps the code for Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int QueryPerformanceFrequency(_LARGE_INTEGER* lpFrequency);

    /// <summary>
    /// Elapsed seconds are the difference of two readings divided by the frequency, e.g. 3,000,000
    /// ticks at 10,000,000 per second is 0.3 s.
    /// </summary>
    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int QueryPerformanceCounter(_LARGE_INTEGER* lpPerformanceCount);

    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int SetCommTimeouts(void* hFile, _COMMTIMEOUTS* lpCommTimeouts);

    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int SetCommState(void* hFile, _DCB* lpDCB);

    /// <summary>
    /// Fills a _DCB from an open comm handle, so settings can be read, changed and passed back to
    /// SetCommState.
    /// </summary>
    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int GetCommState(void* hFile, _DCB* lpDCB);

    /// <summary>
    /// Queue sizes are in bytes.
    /// </summary>
    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int SetupComm(void* hFile, UInt32 dwInQueue, UInt32 dwOutQueue);

    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int CloseHandle(void* hObject);

    /// <summary>
    /// Takes an ANSI file name as SByte*; on failure it returns INVALID_HANDLE_VALUE (all bits
    /// set), not null.
    /// </summary>
    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void* CreateFileA(SByte* lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, _SECURITY_ATTRIBUTES* lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, void* hTemplateFile);

    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int WriteFile(void* hFile, void* lpBuffer, UInt32 nNumberOfBytesToWrite, UInt32* lpNumberOfBytesWritten, _OVERLAPPED* lpOverlapped);

    /// <summary>
    /// With a null _OVERLAPPED pointer the call is synchronous and reports the byte count through
    /// lpNumberOfBytesRead.
    /// </summary>
    [DllImport("kernel32", SetLastError=true),
     System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int ReadFile(void* hFile, void* lpBuffer, UInt32 nNumberOfBytesToRead, UInt32* lpNumberOfBytesRead, _OVERLAPPED* lpOverlapped);

    /// <summary>
    /// Only the form is used here; the native-style parameters are not read.
    /// </summary>
    public static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, SByte* lpCmdLine, int nCmdShow) {
        // Windows Forms needs a single-threaded apartment on the UI thread, so this must run
        // before any form is created. Main is [STAThread]; Mono throws on setting it again.
        if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            Thread.CurrentThread.ApartmentState = ApartmentState.STA;
        // Blocks until the Communicator1 form closes, then WinMain returns 0.
        Application.Run(new Communicator.Communicator1());
        return 0;
    }
}

// Win32 layouts of the structures the kernel32 declarations above take.
public struct HINSTANCE__ {
    public int unused;
}

/// <summary>
/// Flags holds the Win32 DCB bit fields packed into one UInt32, because C# structs have no bit
/// fields.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct _DCB {
    public UInt32 DCBlength;
    public UInt32 BaudRate;
    public UInt32 Flags;
    public UInt16 wReserved;
    public UInt16 XonLim;
    public UInt16 XoffLim;
    public Byte ByteSize;
    public Byte Parity;
    public Byte StopBits;
    public SByte XonChar;
    public SByte XoffChar;
    public SByte ErrorChar;
    public SByte EofChar;
    public SByte EvtChar;
    public UInt16 wReserved1;
}

/// <summary>
/// All values are milliseconds; a read's total limit is multiplier times bytes plus constant, e.g.
/// 10 × 100 + 50 = 1050 ms.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct _COMMTIMEOUTS {
    public UInt32 ReadIntervalTimeout;
    public UInt32 ReadTotalTimeoutMultiplier;
    public UInt32 ReadTotalTimeoutConstant;
    public UInt32 WriteTotalTimeoutMultiplier;
    public UInt32 WriteTotalTimeoutConstant;
}

[StructLayout(LayoutKind.Sequential)]
public struct _SECURITY_ATTRIBUTES {
    public UInt32 nLength;
    public IntPtr lpSecurityDescriptor;
    public int bInheritHandle;
}

/// <summary>
/// UIntPtr and IntPtr fields follow pointer width, so the layout matches on 32-bit and 64-bit
/// processes.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct _OVERLAPPED {
    public UIntPtr Internal;
    public UIntPtr InternalHigh;
    public UInt32 Offset;
    public UInt32 OffsetHigh;
    public IntPtr hEvent;
}
