using System;
using System.Runtime.InteropServices;
namespace imeRepair
{
	public class Win32
	{
		[DllImport( "Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true )]
		public static extern bool Wow64DisableWow64FsRedirection( ref IntPtr ptr );
		[DllImport( "Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true )]
		public static extern bool Wow64RevertWow64FsRedirection( IntPtr ptr );
		[DllImport("imm32.dll")]
		public static extern int ImmInstallIME(string lpszIMEFileName, string lpszLayoutText);
		
		/// <summary>
		/// Passed to Utility before createWOW, so call setVersion before system32redirect.
		/// </summary>
		private string version;
		
		public void setVersion(string str)
		{
			version = str;
		}
		
		/// <summary>
		/// Both paths need a trailing separator, since file names are appended to them directly.
		/// </summary>
		public void system32redirect(string install_dir, string sys32)
		{
			IntPtr ptr = new IntPtr();
			try {
				// Lets a 32-bit process reach the real System32 instead of SysWOW64; ptr holds the
				// previous state for the revert.
				Wow64DisableWow64FsRedirection( ref ptr );
				
				try {
					// Copy failures are swallowed so registration still runs.
					System.IO.File.Copy(install_dir+"resource\\resource\\alveria64.ime", sys32 + "alveria.ime", true);
				}catch{}
				ImmInstallIME(sys32 + "alveria.ime", "示例蒙古文输入法");
		
				// An exception before this point skips the revert and createWOW.
				Wow64RevertWow64FsRedirection( ptr );
//				安装IME以后安装卸载WOW
				Utility u = new Utility();
				u.setVersion(version);
				u.createWOW(install_dir);
			}catch {
				
			}
		}
	}
}
