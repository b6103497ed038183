/*
 * Declares raw Win32 registry calls so code can open, query, enumerate and close keys directly
 * under HKEY_LOCAL_MACHINE.
 */
using Microsoft.Win32;
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace ISHelper
{
    // Para comprobar los codigos de retorno, existen las constantes 
    // en los ficheros winerror.h y WinError.cs
    static class NativeMethods
    {
        /// <summary>
        /// This is the predefined Win32 handle for HKEY_LOCAL_MACHINE, passed as hKey to
        /// RegOpenKeyEx.
        /// </summary>
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);

        /// <summary>
        /// Returns a Win32 error code, where 0 means success. Every key handle it opens must later
        /// be released with RegCloseKey.
        /// </summary>
        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegOpenKeyEx(
            UIntPtr hKey,
            string lpSubKey,
            uint ulOptions,
            int samDesired,
            out UIntPtr phkResult);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegCloseKey(
            UIntPtr hKey);

        /// <summary>
        /// lpcbData counts bytes, not characters, so a Unicode buffer of n characters needs 2n.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegQueryValueEx(
            UIntPtr hKey,
            string lpValueName,
            IntPtr lpReserved, //NULL pointer, use default
            ref RegistryValueKind lpType,
            StringBuilder lpData, // buffer
            ref uint lpcbData); // length of buffer

        /// <summary>
        /// Callers step index up from 0 and reset both length arguments before each call, since the
        /// call overwrites them.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 RegEnumValue(
            UIntPtr hKey,
            UInt32 index,
            StringBuilder lpValueName,
            ref UInt32 lpcbValueNameLength,
            IntPtr lpReserved,
            ref RegistryValueKind lpType,
            StringBuilder lpData,
            ref UInt32 lpcbData);
    }
}
