using Microsoft.Win32;
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace imeRepair
{
    public class Utility
    {
        /// <summary>
        /// Access-mask bits passed as samDesired. Members can be OR-ed together, as createWOW does
        /// with Write and WOW64_64Key.
        /// </summary>
        public enum RegSAM
        {
            QueryValue = 0x00000001,
            SetValue = 0x00000002,
            CreateSubKey = 0x00000004,
            EnumerateSubKeys = 0x00000008,
            Notify = 0x00000010,
            CreateLink = 0x00000020,
            WOW64_32Key = 0x00000200,
            WOW64_64Key = 0x00000100,
            WOW64_Res = 0x00000300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003f
        }
        /// <summary>
        /// Declared as a class, so it is marshalled by reference and null can be passed for the
        /// pointer argument; the marshaller takes such a class only with a declared layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SECURITY_ATTRIBUTES
        {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;
        }

        //在注册表表里创建项
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegCreateKeyEx(RegistryHive hKey, string lpSubKey, int Reserved, string lpClass, int dwOptions, RegSAM samDesired, SECURITY_ATTRIBUTES lpSecurityAttributes, out UIntPtr phkResult, out int lpdwDisposition);

        public enum RegValueType
        {
            REG_NONE = 0,
            REG_SZ = 1,
            REG_EXPAND_SZ = 2,
            REG_BINARY = 3,
            REG_DWORD = 4,
            REG_DWORD_LITTLE_ENDIAN = 5,
            REG_DWORD_BIG_ENDIAN = 6,
            REG_LINK = 7,
            REG_MULTI_SZ = 8,
            REG_RESOURCE_LIST = 9,
            REG_FULL_RESOURCE_DESCRIPTOR = 10,
            REG_RESOURCE_REQUIREMENTS_LIST = 11,
            REG_QWORD = 12,
            REG_QWORD_LITTLE_ENDIAN = 13
        }

        [DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", CharSet = CharSet.Unicode)]
        private static extern int RegSetValueEx(
                UIntPtr hKey,
                string lpValueName,
                int Reserved,
                RegValueType dwType,
                byte[] lpData,
                int cbData);

        [DllImport("advapi32.dll")]
        private static extern int RegCloseKey(UIntPtr hKey);

        private string version;

        public void setVersion(string str)
        {
            version = str;
        }

        /// <summary>
        /// setVersion must be called first. The version names the subkey, and GetBytes throws on a
        /// null version.
        /// </summary>
        public void createWOW(string path)
        {
            UIntPtr ptr;
            int disposition;
            // WOW64_64Key puts the key in the 64-bit registry view even when this process runs as
            // 32-bit, so it is not redirected under WOW6432Node.
            RegCreateKeyEx(RegistryHive.LocalMachine, "Software\\alveria\\" + version, 0, null, 0, RegSAM.Write | RegSAM.WOW64_64Key, null, out ptr, out disposition);

            byte[] ime = Encoding.Unicode.GetBytes("奥云输入法");
            // cbData is a byte count taken from the encoded array, not a character count. For
            // example, "1.0" is 6 bytes, as each character takes 2 bytes in UTF-16.
            RegSetValueEx(ptr, "Name", 0, RegValueType.REG_SZ, ime, ime.Length);

            ime = Encoding.Unicode.GetBytes(path);
            RegSetValueEx(ptr, "InstallDir", 0, RegValueType.REG_SZ, ime, ime.Length);

            ime = Encoding.Unicode.GetBytes(version);
            RegSetValueEx(ptr, "version", 0, RegValueType.REG_SZ, ime, ime.Length);
            RegCloseKey(ptr);

        }
    }
}
