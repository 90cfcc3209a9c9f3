/*
 * Declares the Win32 INPUT layout for a call to SendInput. The union holds only a mouse member,
 * placed at offset zero.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct MouseInput
{
    public int X;
    public int Y;
    public uint MouseData;
    public uint Flags;
    public uint Time;
    public IntPtr ExtraInfo;
}

[StructLayout(LayoutKind.Explicit)]
internal struct InputUnion
{
    [FieldOffset(0)]
    public MouseInput Mouse;
}

[StructLayout(LayoutKind.Sequential)]
internal struct Input
{
    /// <summary>
    /// Selects which union member is read. Win32 uses 0 for mouse input.
    /// </summary>
    public uint Type;
    public InputUnion Data;
}

internal static class NativeInput
{
    [DllImport("user32.dll", SetLastError = true)]
    public static extern uint SendInput(uint count, Input[] inputs, int size);
}
