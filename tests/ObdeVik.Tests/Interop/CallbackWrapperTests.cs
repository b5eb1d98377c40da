using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ObdeVik.InteropFramework.Sample;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// The sample class calls its callback; the callback wrapper forwards it to the table of the
    /// native object the native core handed in (here a table of managed function pointers).
    /// </summary>
    public class CallbackWrapperTests
    {
        private static IntPtr _seenSelf;

        /// <summary>
        /// Native side of ISampleElvetraCallback.CallbackMethod: the object, then wchar_t*, int*,
        /// wchar_t** (set to a CoTaskMem string); the result as one byte.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
        private static byte CallbackMethod(IntPtr self, int value, IntPtr text, IntPtr returnValue, IntPtr returnText)
        {
            _seenSelf = self;
            Marshal.WriteInt32(returnValue, value * 2);
            Marshal.WriteIntPtr(returnText, Marshal.StringToCoTaskMemUni(Marshal.PtrToStringUni(text) + "!"));
            return 1;
        }

        [Fact]
        public void ForwardsToTheNativeTableAndBringsResultsBack()
        {
            IntPtr nativeObject = Marshal.AllocHGlobal(IntPtr.Size);
            IntPtr table = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                Marshal.WriteIntPtr(table, typeof(CallbackWrapperTests).GetMethod(nameof(CallbackMethod), BindingFlags.NonPublic | BindingFlags.Static).MethodHandle.GetFunctionPointer());
                Marshal.WriteIntPtr(nativeObject, table);
                SampleElvetraClassCallbackWrapper wrapper = new SampleElvetraClassCallbackWrapper();
                wrapper.SetInteropWrapper(nativeObject);
                SampleElvetraClass sample = new SampleElvetraClass();
                Assert.True(sample.InitCallbackInterface(wrapper));

                int number = 0;
                string answer = null;
                Assert.True(sample.CallbackMethod(21, "drive", ref number, ref answer));
                Assert.Equal(42, number);
                Assert.Equal("drive!", answer);
                Assert.Equal(nativeObject, _seenSelf);
            }
            finally
            {
                Marshal.FreeHGlobal(table);
                Marshal.FreeHGlobal(nativeObject);
            }
        }
    }
}
