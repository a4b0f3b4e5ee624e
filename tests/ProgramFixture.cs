using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Processes.Tests {

	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<ProgramFixture> {
	}

	/// <summary>
	/// What every test shares: a scratch folder, the registry keys that Windows always has (HKLM
	/// in a store of the scratch folder, HKCU in the user's Mono store), and the process library
	/// replacement from stubs/ on a free loopback port.
	/// </summary>
	public class ProgramFixture : IDisposable {
		public const string CURRENT_VERSION = @"SOFTWARE\Microsoft\Windows\CurrentVersion";
		public readonly string Scratch;
		public readonly string SearchURL;
		private readonly Process library;
		private readonly List<Tuple<RegistryKey, string, string>> runValues = new List<Tuple<RegistryKey, string, string>>();

		public ProgramFixture() {
			Scratch = Path.Combine(Path.GetTempPath(), "psm-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Scratch);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Scratch, "registry"));
			Registry.LocalMachine.CreateSubKey(CURRENT_VERSION).Close();
			Registry.CurrentUser.CreateSubKey(CURRENT_VERSION).Close();

			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "stubs/processlibrary.py"))) {
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			}
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint) free.LocalEndpoint).Port;
			free.Stop();
			library = Process.Start(new ProcessStartInfo("python3", "stubs/processlibrary.py " + port) {
				WorkingDirectory = root, UseShellExecute = false });
			SearchURL = "http://127.0.0.1:" + port + "/directory/";
			ProgramWindow.WaitFor(() => {
				try {
					new TcpClient("127.0.0.1", port).Close();
					return true;
				} catch (SocketException) {
					return false;
				}
			});
		}

		/// <summary>
		/// Adds a value under CurrentVersion\keyName. Mono opens keys by lower-case folder names
		/// but lists them as they are on disk, so the folder also gets its Windows-cased name.
		/// </summary>
		public void SetRunValue(RegistryKey hive, string keyName, string name, string value) {
			using (RegistryKey key = hive.CreateSubKey(CURRENT_VERSION + "\\" + keyName)) {
				key.SetValue(name, value);
			}
			runValues.Add(Tuple.Create(hive, keyName, name));
			string store = hive == Registry.LocalMachine
				? Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine")
				: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser");
			string folder = Path.Combine(store, "software/microsoft/windows/currentversion");
			if (!Directory.Exists(Path.Combine(folder, keyName))) {
				Process.Start("ln", "-s " + keyName.ToLower() + " \"" + Path.Combine(folder, keyName) + "\"").WaitForExit();
			}
		}

		/// <summary>
		/// Deletes every value that SetRunValue added.
		/// </summary>
		public void DeleteRunValues() {
			foreach (Tuple<RegistryKey, string, string> value in runValues) {
				using (RegistryKey key = value.Item1.OpenSubKey(CURRENT_VERSION + "\\" + value.Item2, true)) {
					key.DeleteValue(value.Item3, false);
				}
			}
			runValues.Clear();
		}

		public void Dispose() {
			library.Kill();
			Directory.Delete(Scratch, true);
		}
	}
}
