/*
 * Declares the interop for fetching the icon the system shows for a file type. SHGetFileInfo fills
 * SHFILEINFO, whose iIcon indexes the system image list that SHGetImageList returns as IImageList.
 * GetIcon on that index gives an HICON, which the caller releases with DestroyIcon.
 */
using System;
using System.Runtime.InteropServices;

namespace MessageCenterUI.Common
{
    /// <summary>
    /// The sequential Unicode layout, with fixed 260- and 80-character strings, matches the native
    /// wide structure, so cbFileInfo is this struct's marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>
    /// The system image list, declared in its vtable order up to GetIcon.
    /// </summary>
    [ComImport]
    [Guid("46EB5926-582E-4017-9FDF-E8998DAA0950")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImageList
    {
        /// <summary>
        /// PreserveSig returns each HRESULT as an int instead of throwing. Dropping or reordering
        /// any method here shifts the vtable slot that GetIcon calls.
        /// </summary>
        [PreserveSig]
        int Add(IntPtr hbmImage, IntPtr hbmMask, ref int pi);

        [PreserveSig]
        int ReplaceIcon(int i, IntPtr hicon, ref int pi);

        [PreserveSig]
        int SetOverlayImage(int iImage, int iOverlay);

        [PreserveSig]
        int Replace(int i, IntPtr hbmImage, IntPtr hbmMask);

        [PreserveSig]
        int AddMasked(IntPtr hbmImage, int crMask, ref int pi);

        [PreserveSig]
        int Draw(IntPtr pimldp);

        [PreserveSig]
        int Remove(int i);

        [PreserveSig]
        int GetIcon(int i, int flags, ref IntPtr picon);
    }

    /// <summary>
    /// Shell calls that look up the icon the system shows for a file type.
    /// </summary>
    public class Shell32
    {
        public const int ILD_TRANSPARENT = 0x1;
        public const int ILD_IMAGE = 0x20;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll")]
        public static extern int SHGetImageList(int iImageList, ref Guid riid, ref IImageList ppv);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error explain a false result.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr hIcon);
    }
}
