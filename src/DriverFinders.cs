using System;
using System.IO;

namespace Agilent.TMFramework.InternalUtils
{
	/// <summary>
	/// Locates the IVI install folder, whose "include" subfolder holds the IVI-C headers.
	/// </summary>
	public abstract class IviCDriverFinder
	{
		private IviCDriverFinder()
		{
		}

		/// <summary>
		/// The IVIROOTDIR32 environment variable, or String.Empty where it is not set.
		/// </summary>
		public static string IviCDriverBaseDir
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("IVIROOTDIR32");
				return (dir == null) ? String.Empty : dir;
			}
		}
	}


	/// <summary>
	/// Locates the VXIplug&amp;play framework folder, whose "include" subfolder holds its headers.
	/// </summary>
	public abstract class VxipnpDriverFinder
	{
		private VxipnpDriverFinder()
		{
		}

		/// <summary>
		/// The VXIPNPPATH environment variable combined with the "WinNT" framework folder, or
		/// String.Empty where the variable is not set.
		/// </summary>
		public static string VxipnpDriverBaseDir
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("VXIPNPPATH");
				return (dir == null) ? String.Empty : Path.Combine(dir, "WinNT");
			}
		}
	}
}
