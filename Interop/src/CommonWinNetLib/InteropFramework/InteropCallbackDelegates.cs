/*
 * Declares the delegate types through which managed wrappers call function pointers read from
 * native callback tables. Each delegate takes the native object pointer first, uses the cdecl
 * convention so the caller pops the arguments, and marshals strings as UTF-16. Every type name is
 * built from the return type followed by the kind of each argument after self, in order, with Ref,
 * Out and Ptr marking by-reference, output and pointer-sized arguments, so a name must change
 * whenever its signature does.
 */
using System;
using System.Runtime.InteropServices;

namespace CommonWinNetLib.InteropFramework
{
    // Signatures of the callback table functions: the native object first, strings as wchar_t*,
    // bool as one byte, enums as int, lists and arrays as GCHandles (Pin). A proxy goes in as its
    // native object (the GetXInteropWrapper lookups of Module1) and comes back as the cell of its
    // managed instance (GetXFromPointer); an axis comes back as its native object
    // (GetDtmAxisFromWrapper).
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallback(IntPtr self);
    /// <summary>
    /// Without the U1 attribute a C# bool argument would go out as a four-byte Win32 BOOL; here the
    /// native side receives a single byte.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackBool(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool arg1);
    /// <summary>
    /// Both flags are one byte each, in the order named; swapping them on the native side compiles
    /// but silently exchanges the two values.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackBoolBool(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool arg1, [MarshalAs(UnmanagedType.U1)] bool arg2);
    /// <summary>
    /// The uint follows the byte flag as a full 32-bit unsigned value, and the native parameter
    /// must be unsigned 32-bit too.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackBoolUInt(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool arg1, uint arg2);
    /// <summary>
    /// The double is passed by value as an 8-byte IEEE value; the result byte turns into true for
    /// any nonzero value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDouble(IntPtr self, double arg1);
    /// <summary>
    /// The last argument is a pointer to a 32-bit unsigned slot, and whatever native code stores
    /// there shows up in the caller's variable after the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDoubleIntRefUInt(IntPtr self, double arg1, int arg2, ref uint arg3);
    /// <summary>
    /// A ref string reaches native code as a pointer to a UTF-16 pointer; a replacement string must
    /// be allocated with CoTaskMemAlloc, because the marshaller frees whatever the slot holds with
    /// CoTaskMemFree after copying it back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDoubleRefString(IntPtr self, double arg1, ref string arg2);
    /// <summary>
    /// The string argument is a temporary copy that lives only while the call runs, so native code
    /// must copy it to keep it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDoubleStringUInt(IntPtr self, double arg1, string arg2, uint arg3);
    /// <summary>
    /// The Guid travels by value as a 16-byte structure, so the native function must take a GUID by
    /// value rather than through a pointer or reference.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuid(IntPtr self, Guid arg1);
    /// <summary>
    /// After the 16-byte Guid come two one-byte flags, in the order the name gives.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidBoolBool(IntPtr self, Guid arg1, [MarshalAs(UnmanagedType.U1)] bool arg2, [MarshalAs(UnmanagedType.U1)] bool arg3);
    /// <summary>
    /// Takes the Guid by value followed by a 32-bit signed integer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidInt(IntPtr self, Guid arg1, int arg2);
    /// <summary>
    /// Every long here is 64 bits wide, while a native C long is 32 bits on Windows, so the native
    /// side needs a 64-bit type for all six of them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidIntLongBoolLongLongLongLongLong(IntPtr self, Guid arg1, int arg2, long arg3, [MarshalAs(UnmanagedType.U1)] bool arg4, long arg5, long arg6, long arg7, long arg8, long arg9);
    /// <summary>
    /// The two trailing arguments are 64-bit signed values, following the Guid and a 32-bit int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidIntLongLong(IntPtr self, Guid arg1, int arg2, long arg3, long arg4);
    /// <summary>
    /// Extends BoolCallbackGuidIntLongLong by two further 64-bit values, four in all after the int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidIntLongLongLongLong(IntPtr self, Guid arg1, int arg2, long arg3, long arg4, long arg5, long arg6);
    /// <summary>
    /// Guid then one 64-bit signed value, with no int between them, unlike the GuidInt forms.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidLong(IntPtr self, Guid arg1, long arg2);
    /// <summary>
    /// Differs from BoolCallbackGuidIntLongLong only by lacking the int, so picking the wrong type
    /// shifts every later argument.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidLongLong(IntPtr self, Guid arg1, long arg2, long arg3);
    /// <summary>
    /// Five 64-bit values follow the Guid by value, with no int or flag among them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidLongLongLongLongLong(IntPtr self, Guid arg1, long arg2, long arg3, long arg4, long arg5, long arg6);
    /// <summary>
    /// Takes one 32-bit signed value; ShowSiblingView of CControllerViewModelCallbackWrapper calls
    /// through this type and turns a null delegate into false.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackInt(IntPtr self, int arg1);
    /// <summary>
    /// ValidateShowView of CControllerViewModelCallbackWrapper calls through this type, passing the
    /// int first and then the one-byte flag.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntBool(IntPtr self, int arg1, [MarshalAs(UnmanagedType.U1)] bool arg2);
    /// <summary>
    /// An int followed by two one-byte flags, each sized by its own U1 attribute.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntBoolBool(IntPtr self, int arg1, [MarshalAs(UnmanagedType.U1)] bool arg2, [MarshalAs(UnmanagedType.U1)] bool arg3);
    /// <summary>
    /// The name reads Int then Ptr: a 32-bit int followed by a pointer-sized IntPtr of 4 or 8 bytes
    /// by process bitness, not a pointer to an int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntPtr(IntPtr self, int arg1, IntPtr arg2);
    /// <summary>
    /// Two in/out double slots alternate with two ref strings; native code may replace a string
    /// slot only with CoTaskMem memory, and a null managed string arrives as a null inner pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefDoubleRefStringRefDoubleRefString(IntPtr self, int arg1, ref double arg2, ref string arg3, ref double arg4, ref string arg5);
    /// <summary>
    /// Mixes in/out values with a plain IntPtr in sixth place, which is passed as is and not
    /// written back, and ends with a pointer to a 16-bit unsigned slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefIntRefStringRefStringRefStringPtrRefUShort(IntPtr self, int arg1, ref int arg2, ref string arg3, ref string arg4, ref string arg5, IntPtr arg6, ref ushort arg7);
    /// <summary>
    /// Both 64-bit values go out by pointer, so native code can read and overwrite them; the int
    /// before them is passed by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefLongRefLong(IntPtr self, int arg1, ref long arg2, ref long arg3);
    /// <summary>
    /// The ref IntPtr lets native code store a pointer-sized value into the caller's IntPtr
    /// variable.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefPtr(IntPtr self, int arg1, ref IntPtr arg2);
    /// <summary>
    /// Each ref bool arrives as a pointer to one byte and any nonzero byte reads as true on return,
    /// so native code must write only a single byte through each of these pointers.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefStringRefStringRefIntRefIntRefBoolRefBoolRefBool(IntPtr self, int arg1, ref string arg2, ref string arg3, ref int arg4, ref int arg5, [MarshalAs(UnmanagedType.U1)] ref bool arg6, [MarshalAs(UnmanagedType.U1)] ref bool arg7, [MarshalAs(UnmanagedType.U1)] ref bool arg8);
    /// <summary>
    /// Four ref string slots follow the int; after the call the marshaller copies each back and
    /// frees the buffer left in the slot with CoTaskMemFree.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefStringRefStringRefStringRefString(IntPtr self, int arg1, ref string arg2, ref string arg3, ref string arg4, ref string arg5);
    /// <summary>
    /// An int and an input string; the string is read-only for native code and is not copied back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntString(IntPtr self, int arg1, string arg2);
    /// <summary>
    /// The trailing ref int is an in/out 32-bit slot after the int and the input string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntStringRefInt(IntPtr self, int arg1, string arg2, ref int arg3);
    /// <summary>
    /// Returns data both through the int slot and through a ref string whose replacement must come
    /// from CoTaskMemAlloc.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntStringRefIntRefString(IntPtr self, int arg1, string arg2, ref int arg3, ref string arg4);
    /// <summary>
    /// Native code may write a pointer-sized value into the final ref IntPtr after reading the int
    /// and the string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntStringRefPtr(IntPtr self, int arg1, string arg2, ref IntPtr arg3);
    /// <summary>
    /// One 64-bit signed value; a native parameter declared as a 32-bit long would read only part
    /// of it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackLong(IntPtr self, long arg1);
    /// <summary>
    /// A 64-bit value and a 32-bit int by value, then a pointer to a 32-bit unsigned slot that
    /// native code fills.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackLongIntRefUInt(IntPtr self, long arg1, int arg2, ref uint arg3);
    /// <summary>
    /// Takes a 64-bit value in and an in/out string whose slot is freed with CoTaskMemFree after
    /// the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackLongRefString(IntPtr self, long arg1, ref string arg2);
    /// <summary>
    /// C# treats the out double as assigned after the call, so the native function must store an
    /// 8-byte double through the pointer on every path.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackOutDouble(IntPtr self, out double arg1);
    /// <summary>
    /// Same contract for a 32-bit signed value: the native function writes it through the pointer
    /// it receives.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackOutInt(IntPtr self, out int arg1);
    /// <summary>
    /// Out form for a 32-bit unsigned value, written by the native function through the pointer it
    /// receives.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackOutUInt(IntPtr self, out uint arg1);
    /// <summary>
    /// Passes one pointer-sized value next to self; nothing comes back through it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtr(IntPtr self, IntPtr arg1);
    /// <summary>
    /// Pointer-sized value first, then a 32-bit int, the reverse of BoolCallbackIntPtr; mixing the
    /// two up swaps argument widths in a 64-bit process.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrInt(IntPtr self, IntPtr arg1, int arg2);
    /// <summary>
    /// Pointer and int by value, then a 32-bit unsigned slot written back to the caller.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrIntRefUInt(IntPtr self, IntPtr arg1, int arg2, ref uint arg3);
    /// <summary>
    /// Two pointer-sized values by value, in the order of the name.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtr(IntPtr self, IntPtr arg1, IntPtr arg2);
    /// <summary>
    /// Three pointer-sized values by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtrPtr(IntPtr self, IntPtr arg1, IntPtr arg2, IntPtr arg3);
    /// <summary>
    /// Four pointer-sized values by value, none of them written back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtrPtrPtr(IntPtr self, IntPtr arg1, IntPtr arg2, IntPtr arg3, IntPtr arg4);
    /// <summary>
    /// Two pointers in and one byte out through a pointer; a nonzero byte there becomes true in the
    /// caller's variable.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtrRefBool(IntPtr self, IntPtr arg1, IntPtr arg2, [MarshalAs(UnmanagedType.U1)] ref bool arg3);
    /// <summary>
    /// Pointer-sized value in, then a 32-bit signed in/out slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrRefInt(IntPtr self, IntPtr arg1, ref int arg2);
    /// <summary>
    /// Pointer-sized value and an input UTF-16 string that is valid only during the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrString(IntPtr self, IntPtr arg1, string arg2);
    /// <summary>
    /// Native code receives a pointer to a single byte holding the caller's flag and may overwrite
    /// it; the U1 attribute keeps it from being a pointer to a four-byte BOOL.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefBool(IntPtr self, [MarshalAs(UnmanagedType.U1)] ref bool arg1);
    /// <summary>
    /// Pointer to an 8-byte double, read and written in place.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDouble(IntPtr self, ref double arg1);
    /// <summary>
    /// Two in/out doubles by pointer, in name order.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDouble(IntPtr self, ref double arg1, ref double arg2);
    /// <summary>
    /// Two in/out doubles, an int by value and an in/out 32-bit unsigned value; this IntRefUInt
    /// tail recurs in many of these signatures.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleIntRefUInt(IntPtr self, ref double arg1, ref double arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Two in/out doubles and an in/out string whose slot is freed with CoTaskMemFree after the
    /// call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleRefString(IntPtr self, ref double arg1, ref double arg2, ref string arg3);
    /// <summary>
    /// Like BoolCallbackRefDoubleRefDoubleRefString with a second in/out string appended.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleRefStringRefString(IntPtr self, ref double arg1, ref double arg2, ref string arg3, ref string arg4);
    /// <summary>
    /// Extends the two-string form with the int and ref uint tail, seven arguments including self.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleRefStringRefStringIntRefUInt(IntPtr self, ref double arg1, ref double arg2, ref string arg3, ref string arg4, int arg5, ref uint arg6);
    /// <summary>
    /// An in/out double and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefString(IntPtr self, ref double arg1, ref string arg2);
    /// <summary>
    /// An in/out double and string, then the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefStringIntRefUInt(IntPtr self, ref double arg1, ref string arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Ends with a ref uint directly, without the int that the other RefUInt tails carry.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefStringRefUInt(IntPtr self, ref double arg1, ref string arg2, ref uint arg3);
    /// <summary>
    /// The last slot is a 64-bit unsigned value by pointer, so native code must write all eight
    /// bytes there.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefStringRefULong(IntPtr self, ref double arg1, ref string arg2, ref ulong arg3);
    /// <summary>
    /// A single 32-bit signed in/out slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefInt(IntPtr self, ref int arg1);
    /// <summary>
    /// Two 32-bit signed in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefIntRefInt(IntPtr self, ref int arg1, ref int arg2);
    /// <summary>
    /// A signed and an unsigned 32-bit slot; both are four bytes wide, so only their interpretation
    /// differs.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefIntRefUInt(IntPtr self, ref int arg1, ref uint arg2);
    /// <summary>
    /// Pointer to a 64-bit signed value; writing a 32-bit value through it leaves the upper half
    /// untouched.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLong(IntPtr self, ref long arg1);
    /// <summary>
    /// An in/out 64-bit value followed by the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongIntRefUInt(IntPtr self, ref long arg1, int arg2, ref uint arg3);
    /// <summary>
    /// Two 64-bit signed in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLong(IntPtr self, ref long arg1, ref long arg2);
    /// <summary>
    /// Two 64-bit in/out values plus the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLongIntRefUInt(IntPtr self, ref long arg1, ref long arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Two 64-bit in/out values followed by two in/out strings.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLongRefStringRefString(IntPtr self, ref long arg1, ref long arg2, ref string arg3, ref string arg4);
    /// <summary>
    /// The two-string form with the int and ref uint tail appended.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLongRefStringRefStringIntRefUInt(IntPtr self, ref long arg1, ref long arg2, ref string arg3, ref string arg4, int arg5, ref uint arg6);
    /// <summary>
    /// An in/out 64-bit value and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefString(IntPtr self, ref long arg1, ref string arg2);
    /// <summary>
    /// Same as BoolCallbackRefLongRefString with the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefStringIntRefUInt(IntPtr self, ref long arg1, ref string arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Native code can write one pointer-sized value into the caller's IntPtr.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefPtr(IntPtr self, ref IntPtr arg1);
    /// <summary>
    /// Two pointer-sized in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefPtrRefPtr(IntPtr self, ref IntPtr arg1, ref IntPtr arg2);
    /// <summary>
    /// Three pointer-sized in/out slots, filled in name order.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefPtrRefPtrRefPtr(IntPtr self, ref IntPtr arg1, ref IntPtr arg2, ref IntPtr arg3);
    /// <summary>
    /// Pointer to a 16-bit signed value, the only signed 16-bit argument among these delegates.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefShort(IntPtr self, ref short arg1);
    /// <summary>
    /// One in/out string; a null managed string arrives as a null inner pointer, and a null written
    /// back yields null.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefString(IntPtr self, ref string arg1);
    /// <summary>
    /// Two in/out strings precede an int passed by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefStringRefStringInt(IntPtr self, ref string arg1, ref string arg2, int arg3);
    /// <summary>
    /// Two in/out strings, two ints by value and a 32-bit unsigned slot written back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefStringRefStringIntIntRefUInt(IntPtr self, ref string arg1, ref string arg2, int arg3, int arg4, ref uint arg5);
    /// <summary>
    /// One 32-bit unsigned in/out slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUInt(IntPtr self, ref uint arg1);
    /// <summary>
    /// Two 32-bit unsigned in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUIntRefUInt(IntPtr self, ref uint arg1, ref uint arg2);
    /// <summary>
    /// Three 32-bit unsigned in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUIntRefUIntRefUInt(IntPtr self, ref uint arg1, ref uint arg2, ref uint arg3);
    /// <summary>
    /// By-reference mirror of BoolCallbackUIntUIntUIntIntUShortInt, with the same six kinds in the
    /// same order, each passed as a pointer so native code can fill them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUIntRefUIntRefUIntRefIntRefUShortRefInt(IntPtr self, ref uint arg1, ref uint arg2, ref uint arg3, ref int arg4, ref ushort arg5, ref int arg6);
    /// <summary>
    /// Pointer to a 64-bit unsigned value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULong(IntPtr self, ref ulong arg1);
    /// <summary>
    /// A 64-bit unsigned in/out value, then the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongIntRefUInt(IntPtr self, ref ulong arg1, int arg2, ref uint arg3);
    /// <summary>
    /// A 64-bit unsigned in/out value and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefString(IntPtr self, ref ulong arg1, ref string arg2);
    /// <summary>
    /// BoolCallbackRefULongRefString with the int and ref uint tail appended.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefStringIntRefUInt(IntPtr self, ref ulong arg1, ref string arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Two 64-bit unsigned in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULong(IntPtr self, ref ulong arg1, ref ulong arg2);
    /// <summary>
    /// Two 64-bit unsigned in/out values and the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULongIntRefUInt(IntPtr self, ref ulong arg1, ref ulong arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Two 64-bit unsigned in/out values followed by two in/out strings, matching the long and
    /// double forms of this shape.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULongRefStringRefString(IntPtr self, ref ulong arg1, ref ulong arg2, ref string arg3, ref string arg4);
    /// <summary>
    /// The two-string unsigned form with the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULongRefStringRefStringIntRefUInt(IntPtr self, ref ulong arg1, ref ulong arg2, ref string arg3, ref string arg4, int arg5, ref uint arg6);
    /// <summary>
    /// A 16-bit and an 8-bit unsigned slot by pointer, the by-reference form of
    /// BoolCallbackUShortByte.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUShortRefByte(IntPtr self, ref ushort arg1, ref byte arg2);
    /// <summary>
    /// Four 16-bit unsigned in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUShortRefUShortRefUShortRefUShort(IntPtr self, ref ushort arg1, ref ushort arg2, ref ushort arg3, ref ushort arg4);
    /// <summary>
    /// One UTF-16 input string, valid only while the call runs.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackString(IntPtr self, string arg1);
    /// <summary>
    /// An input string followed by a double by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringDouble(IntPtr self, string arg1, double arg2);
    /// <summary>
    /// Input string and double in, then an in/out string slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringDoubleRefString(IntPtr self, string arg1, double arg2, ref string arg3);
    /// <summary>
    /// Input string, int by value and a 32-bit unsigned slot written back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringIntRefUInt(IntPtr self, string arg1, int arg2, ref uint arg3);
    /// <summary>
    /// Input string and a 64-bit signed value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringLong(IntPtr self, string arg1, long arg2);
    /// <summary>
    /// Input string, 64-bit value and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringLongRefString(IntPtr self, string arg1, long arg2, ref string arg3);
    /// <summary>
    /// Input string in, then a 32-bit signed out value that the native function must store.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringOutInt(IntPtr self, string arg1, out int arg2);
    /// <summary>
    /// Input string and a pointer-sized value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtr(IntPtr self, string arg1, IntPtr arg2);
    /// <summary>
    /// Input string, pointer and int, then a 32-bit unsigned slot written back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtrIntRefUInt(IntPtr self, string arg1, IntPtr arg2, int arg3, ref uint arg4);
    /// <summary>
    /// Input string and pointer in, then a 32-bit signed out value that native code must write.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtrOutInt(IntPtr self, string arg1, IntPtr arg2, out int arg3);
    /// <summary>
    /// Input string and pointer in, then a one-byte flag out through a pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtrRefBool(IntPtr self, string arg1, IntPtr arg2, [MarshalAs(UnmanagedType.U1)] ref bool arg3);
    /// <summary>
    /// Input string, then two in/out doubles.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDouble(IntPtr self, string arg1, ref double arg2, ref double arg3);
    /// <summary>
    /// Input string, two in/out doubles and the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDoubleIntRefUInt(IntPtr self, string arg1, ref double arg2, ref double arg3, int arg4, ref uint arg5);
    /// <summary>
    /// Input string, two in/out doubles and two in/out strings.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDoubleRefStringRefString(IntPtr self, string arg1, ref double arg2, ref double arg3, ref string arg4, ref string arg5);
    /// <summary>
    /// Input string followed by the same six arguments as
    /// BoolCallbackRefDoubleRefDoubleRefStringRefStringIntRefUInt.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDoubleRefStringRefStringIntRefUInt(IntPtr self, string arg1, ref double arg2, ref double arg3, ref string arg4, ref string arg5, int arg6, ref uint arg7);
    /// <summary>
    /// Input string, an in/out double and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefString(IntPtr self, string arg1, ref double arg2, ref string arg3);
    /// <summary>
    /// Input string and a 32-bit in/out slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefInt(IntPtr self, string arg1, ref int arg2);
    /// <summary>
    /// Input string and a 64-bit signed in/out slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLong(IntPtr self, string arg1, ref long arg2);
    /// <summary>
    /// Input string and two 64-bit signed in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLong(IntPtr self, string arg1, ref long arg2, ref long arg3);
    /// <summary>
    /// Input string, two 64-bit in/out values and the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLongIntRefUInt(IntPtr self, string arg1, ref long arg2, ref long arg3, int arg4, ref uint arg5);
    /// <summary>
    /// Input string, two 64-bit in/out values and two in/out strings.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLongRefStringRefString(IntPtr self, string arg1, ref long arg2, ref long arg3, ref string arg4, ref string arg5);
    /// <summary>
    /// Input string put in front of the six arguments of
    /// BoolCallbackRefLongRefLongRefStringRefStringIntRefUInt.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLongRefStringRefStringIntRefUInt(IntPtr self, string arg1, ref long arg2, ref long arg3, ref string arg4, ref string arg5, int arg6, ref uint arg7);
    /// <summary>
    /// Input string, a 64-bit in/out value and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefString(IntPtr self, string arg1, ref long arg2, ref string arg3);
    /// <summary>
    /// Input string in, then a pointer-sized value out through the ref IntPtr.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefPtr(IntPtr self, string arg1, ref IntPtr arg2);
    /// <summary>
    /// Input string and an in/out string; only the second slot may be replaced by native code.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefString(IntPtr self, string arg1, ref string arg2);
    /// <summary>
    /// Input string, two in/out strings and an int by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefStringRefStringInt(IntPtr self, string arg1, ref string arg2, ref string arg3, int arg4);
    /// <summary>
    /// Input string, a 64-bit unsigned in/out value and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefString(IntPtr self, string arg1, ref ulong arg2, ref string arg3);
    /// <summary>
    /// Input string and two 64-bit unsigned in/out slots.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULong(IntPtr self, string arg1, ref ulong arg2, ref ulong arg3);
    /// <summary>
    /// Input string, two 64-bit unsigned in/out values and the int and ref uint tail.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULongIntRefUInt(IntPtr self, string arg1, ref ulong arg2, ref ulong arg3, int arg4, ref uint arg5);
    /// <summary>
    /// Input string, two 64-bit unsigned in/out values and two in/out strings.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULongRefStringRefString(IntPtr self, string arg1, ref ulong arg2, ref ulong arg3, ref string arg4, ref string arg5);
    /// <summary>
    /// Input string put in front of the six arguments of
    /// BoolCallbackRefULongRefULongRefStringRefStringIntRefUInt.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULongRefStringRefStringIntRefUInt(IntPtr self, string arg1, ref ulong arg2, ref ulong arg3, ref string arg4, ref string arg5, int arg6, ref uint arg7);
    /// <summary>
    /// Two input strings, each a temporary UTF-16 copy.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringString(IntPtr self, string arg1, string arg2);
    /// <summary>
    /// Two input strings and a one-byte flag by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringBool(IntPtr self, string arg1, string arg2, [MarshalAs(UnmanagedType.U1)] bool arg3);
    /// <summary>
    /// Two input strings and a 64-bit signed value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringLong(IntPtr self, string arg1, string arg2, long arg3);
    /// <summary>
    /// Two input strings and a pointer-sized value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringPtr(IntPtr self, string arg1, string arg2, IntPtr arg3);
    /// <summary>
    /// Two input strings in, then a one-byte flag written back through a pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefBool(IntPtr self, string arg1, string arg2, [MarshalAs(UnmanagedType.U1)] ref bool arg3);
    /// <summary>
    /// Two input strings and a 64-bit signed in/out slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefLong(IntPtr self, string arg1, string arg2, ref long arg3);
    /// <summary>
    /// Two input strings and an in/out string slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefString(IntPtr self, string arg1, string arg2, ref string arg3);
    /// <summary>
    /// Two input strings and three in/out string slots, each freed with CoTaskMemFree after the
    /// call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefStringRefStringRefString(IntPtr self, string arg1, string arg2, ref string arg3, ref string arg4, ref string arg5);
    /// <summary>
    /// Three input strings, none of them written back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringString(IntPtr self, string arg1, string arg2, string arg3);
    /// <summary>
    /// Input string and a 64-bit unsigned value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringULong(IntPtr self, string arg1, ulong arg2);
    /// <summary>
    /// Input string, a 64-bit unsigned value and an in/out string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringULongRefString(IntPtr self, string arg1, ulong arg2, ref string arg3);
    /// <summary>
    /// One 32-bit unsigned value by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUInt(IntPtr self, uint arg1);
    /// <summary>
    /// An unsigned then a signed 32-bit value; both are four bytes, so the marshaller cannot notice
    /// if they are swapped.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntInt(IntPtr self, uint arg1, int arg2);
    /// <summary>
    /// Two 32-bit unsigned values.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntUInt(IntPtr self, uint arg1, uint arg2);
    /// <summary>
    /// Three 32-bit unsigned values.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntUIntUInt(IntPtr self, uint arg1, uint arg2, uint arg3);
    /// <summary>
    /// Six values by value, the fifth a 16-bit unsigned one; the native parameter types must match
    /// in width and order.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntUIntUIntIntUShortInt(IntPtr self, uint arg1, uint arg2, uint arg3, int arg4, ushort arg5, int arg6);
    /// <summary>
    /// One 64-bit unsigned value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackULong(IntPtr self, ulong arg1);
    /// <summary>
    /// A 64-bit unsigned value and an int, then a 32-bit unsigned slot written back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackULongIntRefUInt(IntPtr self, ulong arg1, int arg2, ref uint arg3);
    /// <summary>
    /// A 64-bit unsigned value in, then an in/out string slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackULongRefString(IntPtr self, ulong arg1, ref string arg2);
    /// <summary>
    /// A 16-bit and an 8-bit unsigned value by value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUShortByte(IntPtr self, ushort arg1, byte arg2);
    /// <summary>
    /// The same two inputs, then a pointer-sized out value that the native function must store
    /// before returning.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUShortByteOutPtr(IntPtr self, ushort arg1, byte arg2, out IntPtr arg3);
    /// <summary>
    /// Returns a raw byte with no bool conversion, unlike the U1-marked bool returns.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate byte ByteCallback(IntPtr self);
    /// <summary>
    /// Returns an 8-byte double directly.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate double DoubleCallback(IntPtr self);
    /// <summary>
    /// Returns a 32-bit signed value directly, with no conversion applied.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallback(IntPtr self);
    /// <summary>
    /// Same Guid, long and flag arguments as BoolCallbackGuidIntLongBoolLongLongLongLongLong
    /// without its int, but returns a 32-bit int.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallbackGuidLongBoolLongLongLongLongLong(IntPtr self, Guid arg1, long arg2, [MarshalAs(UnmanagedType.U1)] bool arg3, long arg4, long arg5, long arg6, long arg7, long arg8);
    /// <summary>
    /// Guid and two 64-bit values in, a 32-bit int out; the int-returning sibling of
    /// BoolCallbackGuidLongLong.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallbackGuidLongLong(IntPtr self, Guid arg1, long arg2, long arg3);
    /// <summary>
    /// Guid and four 64-bit values in, a 32-bit int back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallbackGuidLongLongLongLong(IntPtr self, Guid arg1, long arg2, long arg3, long arg4, long arg5);
    /// <summary>
    /// Returns a pointer-sized value as an IntPtr, which the marshaller neither frees nor
    /// interprets.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallback(IntPtr self);
    /// <summary>
    /// Takes an int and returns a pointer-sized value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackInt(IntPtr self, int arg1);
    /// <summary>
    /// Takes an input string and returns a pointer-sized value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackString(IntPtr self, string arg1);
    /// <summary>
    /// Takes a 16-bit and an 8-bit unsigned value and returns a pointer;
    /// BoolCallbackUShortByteOutPtr hands such a pointer back through an out argument instead.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackUShortByte(IntPtr self, ushort arg1, byte arg2);
    /// <summary>
    /// Takes two 16-bit unsigned values and returns a pointer-sized value.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackUShortUShort(IntPtr self, ushort arg1, ushort arg2);
    /// <summary>
    /// The returned UTF-16 pointer is copied into a managed string and then freed with
    /// CoTaskMemFree, so native code must return a CoTaskMemAlloc buffer, never a static or member
    /// buffer; a null pointer yields null.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringCallback(IntPtr self);
    /// <summary>
    /// Input string in, string back, under the same CoTaskMemFree rule for the returned buffer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringCallbackString(IntPtr self, string arg1);
    /// <summary>
    /// Takes a 32-bit unsigned value and returns a string that the marshaller frees after copying
    /// it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringCallbackUInt(IntPtr self, uint arg1);
    /// <summary>
    /// Returns a 32-bit unsigned value directly.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate uint UIntCallback(IntPtr self);
    /// <summary>
    /// Input string in, 32-bit unsigned value out.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate uint UIntCallbackString(IntPtr self, string arg1);
    /// <summary>
    /// Returns a 16-bit unsigned value directly.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate ushort UShortCallback(IntPtr self);
    /// <summary>
    /// No arguments besides self and no result; OnToggleFullscreenMode of
    /// CControllerViewModelCallbackWrapper calls through it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate void VoidCallback(IntPtr self);
    /// <summary>
    /// Used by OnActiveViewChanged of CControllerViewModelCallbackWrapper for its two ints, with
    /// the old id first.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate void VoidCallbackIntInt(IntPtr self, int arg1, int arg2);
    /// <summary>
    /// Used by OnLabelChanged of CControllerViewModelCallbackWrapper; the label string is valid
    /// only during the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate void VoidCallbackString(IntPtr self, string arg1);
}
