/*
 * Checks that LicenseManager.Validate refuses XSizer at design time in three setups: no licence
 * file; a licence file whose key isn't accepted; and that same file together with a trial date
 * file whose folder is registered. DesignHost poses as the design environment and tells the
 * licence provider where the assembly lies. Because of that, each fresh temporary folder is where
 * the provider looks.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace DrasaRel.ResizeLib.Tests
{
	public class LicenseTests
	{
		/// <summary>
		/// The design host's part: a design-time context whose type resolution service says where
		/// the assembly, and so DrasaRel.ResizeLib.lic, lies.
		/// </summary>
		class DesignHost : LicenseContext, ITypeResolutionService
		{
			readonly string folder;

			public DesignHost(string folder)
			{
				this.folder = folder;
			}

			public override LicenseUsageMode UsageMode
			{
				get { return LicenseUsageMode.Designtime; }
			}

			public override object GetService(Type type)
			{
				// Only type resolution is offered, and every other service request gets null.
				return type == typeof(ITypeResolutionService) ? this : null;
			}

			public string GetPathOfAssembly(AssemblyName name)
			{
				// Maps any assembly name to a .dll file name inside the test folder.
				return Path.Combine(folder, name.Name + ".dll");
			}

			/// <summary>
			/// The rest of the interface throws, because DesignHost only answers path queries.
			/// </summary>
			public Assembly GetAssembly(AssemblyName name) { throw new NotSupportedException(); }
			public Assembly GetAssembly(AssemblyName name, bool throwOnError) { throw new NotSupportedException(); }
			public Type GetType(string name) { throw new NotSupportedException(); }
			public Type GetType(string name, bool throwOnError) { throw new NotSupportedException(); }
			public Type GetType(string name, bool throwOnError, bool ignoreCase) { throw new NotSupportedException(); }
			public void ReferenceAssembly(AssemblyName name) { throw new NotSupportedException(); }
		}

		static string NewFolder()
		{
			// A GUID without hyphens gives each call its own empty folder under the temp
			// directory.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
		}

		static void AssertRefused(string folder)
		{
			// The licence context is global to LicenseManager, so the old context is put back in
			// finally, even when the assertion fails.
			LicenseContext old = LicenseManager.CurrentContext;
			LicenseManager.CurrentContext = new DesignHost(folder);
			try
			{
				Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(XSizer)));
			}
			finally
			{
				LicenseManager.CurrentContext = old;
			}
		}

		static string FolderWithWrongKey()
		{
			string folder = NewFolder();
			File.WriteAllText(Path.Combine(folder, "DrasaRel.ResizeLib.lic"), "0123456789ABCDEF0123456789AB\n");
			return folder;
		}

		[Fact]
		public void TheDesignerIsRefusedWithoutAKeyFileAWrongKeyOrAnExpiredTrial()
		{
			// Under Mono, this points the registry at a fresh folder, so the key written below
			// lands in an empty store.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());

			AssertRefused(NewFolder());
			AssertRefused(FolderWithWrongKey());

			string expired = FolderWithWrongKey();
			File.WriteAllText(Path.Combine(expired, "date.dat"), "01/15/2001\n");
			// Registers the expired folder, with a trailing separator, as the trial's folder; the
			// refusal that follows must still hold.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DrasaRel Inc.\XSizer Trial\Folder"))
				key.SetValue("", expired + Path.DirectorySeparatorChar);
			AssertRefused(expired);
		}
	}
}
