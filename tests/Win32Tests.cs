/*
 * Runs the repair against a fresh temp directory that WIN32_ROOT points Win32 at, so registry
 * values and the layouts record land there as plain files. Each test starts with an old system
 * file, optionally adds a new source, then checks what the repair wrote.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace imeRepair
{
	public class Win32Tests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own root.
		/// </summary>
		string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";

		string repair(bool withSource)
		{
			Directory.CreateDirectory(root + "inst/resource/resource");
			Directory.CreateDirectory(root + "sys");
			File.WriteAllText(root + "sys/alveria.ime", "old");
			if (withSource)
				File.WriteAllText(root + "inst/resource/resource/alveria64.ime", "new");
			Environment.SetEnvironmentVariable("WIN32_ROOT", root);
			Win32 w = new Win32();
			w.setVersion("1.0");
			w.system32redirect(root + "inst/", root + "sys/");
			IntPtr redirection = IntPtr.Zero;
			// The handle returned by disabling redirection is expected to be zero under this root.
			Win32.Wow64DisableWow64FsRedirection(ref redirection);
			Win32.Wow64RevertWow64FsRedirection(redirection);
			Assert.Equal(IntPtr.Zero, redirection);
			Assert.Equal("示例蒙古文输入法\t" + root + "sys/alveria.ime\n", File.ReadAllText(root + "layouts"));
			return File.ReadAllText(root + "sys/alveria.ime");
		}

		[Fact]
		public void repairCopiesRegistersAndRecords()
		{
			Assert.Equal("new", repair(true));
			// Each registry value is expected as a file of UTF-16 bytes under this key path.
			string key = root + "80000002/Software/alveria/1.0/";
			Assert.Equal(Encoding.Unicode.GetBytes("奥云输入法"), File.ReadAllBytes(key + "Name"));
			Assert.Equal(Encoding.Unicode.GetBytes(root + "inst/"), File.ReadAllBytes(key + "InstallDir"));
			Assert.Equal(Encoding.Unicode.GetBytes("1.0"), File.ReadAllBytes(key + "version"));
		}

		[Fact]
		public void missingSourceKeepsOldFileAndStillRegisters()
		{
			// With no source file, the old contents stay, but the layouts check inside repair
			// still runs.
			Assert.Equal("old", repair(false));
		}
	}
}
