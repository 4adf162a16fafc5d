/*
 * Takes install dir, system dir and version arguments, and sets the version before running the
 * repair.
 */
using System;
namespace imeRepair
{
	public class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length < 3) {
				Console.WriteLine("usage: imeRepair <install_dir> <system_dir> <version>");
				return;
			}
			Win32 w = new Win32();
			w.setVersion(args[2]);
			w.system32redirect(args[0], args[1]);
		}
	}
}
