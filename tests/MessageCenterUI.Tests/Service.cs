using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MessageCenterUI.Model;
using MessageCenterUI.ViewModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MessageCenterUI.Tests
{
    /// <summary>
    /// Plays the background service: starts the program's own IPC chain once, calls the callbacks
    /// it registered with the helper's stand-in, and reads what the UI sent back from the
    /// stand-in's journal.
    /// </summary>
    static class Service
    {
        [DllImport("MessageCenterUITrans.dll")]
        private static extern IntPtr GetRegisteredCallback(string register_name);

        [DllImport("MessageCenterUITrans.dll")]
        private static extern IntPtr TakeJournal();

        private static bool started = false;

        public static void Start()
        {
            if (started)
            {
                return;
            }
            CommonVM.GetInstance();
            MessageVM.GetInstance();
            DocVM.GetInstance();
            ClipboardVM.GetInstance();
            IPCHelper.GetInstance().StartMonitor();
            started = true;
        }

        /// <summary>
        /// The callback the program registered through the named Register call; the journal is
        /// emptied so that a test reads only what its own calls caused.
        /// </summary>
        public static T Callback<T>(string register_name) where T : Delegate
        {
            Start();
            Journal();
            IntPtr pointer = GetRegisteredCallback(register_name);
            Assert.NotEqual(IntPtr.Zero, pointer);
            return Marshal.GetDelegateForFunctionPointer<T>(pointer);
        }

        /// <summary>
        /// The calls recorded since the last read, one array a call: its name, then its arguments.
        /// </summary>
        public static List<string[]> Journal()
        {
            List<string[]> calls = new List<string[]>();
            foreach (string line in Marshal.PtrToStringUTF8(TakeJournal()).Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                calls.Add(line.Split('\t'));
            }
            return calls;
        }

        public static IntPtr Text(string text)
        {
            return Marshal.StringToHGlobalUni(text);
        }

        public static IntPtr Struct<T>(T value) where T : struct
        {
            IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            Marshal.StructureToPtr(value, pointer, false);
            return pointer;
        }

        /// <summary>
        /// An inline pointer array of the given capacity holding the given pointers first.
        /// </summary>
        public static IntPtr[] Pointers(int capacity, params IntPtr[] pointers)
        {
            IntPtr[] array = new IntPtr[capacity];
            Array.Copy(pointers, array, pointers.Length);
            return array;
        }
    }
}
