/*
 * Declares the callback signature and the info structure for the Windows shell folder browse
 * dialog. The structure uses a sequential layout with Unicode strings so that its fields marshal
 * in declaration order.
 */
using System;

using System.Runtime.InteropServices;

namespace qualelia.DBSyncPlugin.Utility
{
    internal delegate int BrowseCallBackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct BrowseInfo
    {
        public IntPtr hwndOwner;
        public IntPtr pidlRoot;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
        public string displayName;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)]
        public string title;
        public Int32 flags;
        /// <summary>
        /// Marshalled as a native function pointer, so the delegate must stay referenced for as
        /// long as native code may call it.
        /// </summary>
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.FunctionPtr)]
        public BrowseCallBackProc callback;
        public IntPtr lparam;
    }
}
