/*
 * Checks that the startup list merges Run and RunOnce registry values with the files and shell
 * links in the all-users and current-user startup folders, which the test creates under /Documents
 * and Settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Processes.Tests {

	[Collection("Program")]
	public class StartupTests {
		private const string STARTUP = "/Documents and Settings/{0}/Start Menu/Programs/Startup";
		private readonly ProgramFixture fixture;

		public StartupTests(ProgramFixture fixture) {
			this.fixture = fixture;
		}

		/// <summary>
		/// A shell link whose LinkInfo holds target as its local base path.
		/// </summary>
		private static byte[] ShellLink(string target) {
			byte[] path = Encoding.ASCII.GetBytes(target + "\0");
			MemoryStream link = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(link);
			// Header size 0x4C, which the reader requires at offset 0; the flags written after the
			// 16-byte class ID land at 0x14.
			writer.Write(0x4C);
			writer.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
			// Flag 0x2: LinkInfo present and no item ID list, so LinkInfo starts right at 0x4C.
			writer.Write(0x2);
			writer.Write(new byte[0x4C - 24]);
			// LinkInfo size: its 0x1C header, the path with its terminator, and one zero byte for
			// the empty suffix.
			writer.Write(0x1C + path.Length + 1);
			writer.Write(0x1C);
			writer.Write(0x1);
			writer.Write(0);
			// Local base path offset at LinkInfo+0x10, just past the header; for
			// /opt/notes/notepad.exe its 23 bytes run up to 0x1C + 23.
			writer.Write(0x1C);
			writer.Write(0);
			// Common path suffix offset at +0x18, pointing at the lone zero byte written last, so
			// the suffix is empty and the target is the base path alone.
			writer.Write(0x1C + path.Length);
			writer.Write(path);
			writer.Write((byte) 0);
			return link.ToArray();
		}

		[Fact]
		public void RunKeysAndStartupFoldersAreListedOnce() {
			string user = WindowsIdentity.GetCurrent().Name;
			string shared = string.Format(STARTUP, "All Users");
			string own = string.Format(STARTUP, user.Substring(user.LastIndexOf('\\') + 1));
			// Remembers whether the root folder existed, so that cleanup deletes the whole tree
			// only when this test made it.
			bool created = !Directory.Exists("/Documents and Settings");
			Directory.CreateDirectory(shared);
			Directory.CreateDirectory(own);
			File.WriteAllText(Path.Combine(shared, "tool.exe"), "");
			File.WriteAllBytes(Path.Combine(own, "Notes.lnk"), ShellLink("/opt/notes/notepad.exe"));
			fixture.SetRunValue(Registry.LocalMachine, "Run", "CTF Loader", "\"C:\\Windows\\System32\\ctfmon.exe\" /n");
			fixture.SetRunValue(Registry.CurrentUser, "Run", "ctfmon", @"C:\WINDOWS\system32\ctfmon.exe /n");
			fixture.SetRunValue(Registry.CurrentUser, "RunOnce", "Setup", @"C:\Temp\setup.exe /once");
			// Uninstall is not a startup key, so old.exe must not be listed.
			fixture.SetRunValue(Registry.LocalMachine, "Uninstall", "Old", @"C:\Old\old.exe /x");
			try {
				using (ProgramWindow window = new ProgramWindow(fixture)) {
					window.Run(() => {
						ListView list = window.List("startupList");
						ListViewItem[] rows = list.Items.Cast<ListViewItem>().ToArray();
						Func<string, ListViewItem> row = file => rows.Single(r => r.Text == file);
						Assert.Equal("CTF Loader", row("ctfmon.exe").SubItems[1].Text);
						Assert.Equal(@"c:\windows\system32\ctfmon.exe", ((PListViewItem) row("ctfmon.exe")).Location);
						Assert.Equal("Setup", row("setup.exe").SubItems[1].Text);
						Assert.Equal("", row("tool.exe").SubItems[1].Text);
						Assert.EndsWith("Notes", row("notepad.exe").SubItems[1].Text);
						Assert.Equal("/opt/notes/notepad.exe", ((PListViewItem) row("notepad.exe")).Location);
						Assert.DoesNotContain(rows, r => r.Text == "old.exe");
						Assert.Equal("File (" + rows.Length + ")", list.Columns[0].Text);
					});
				}
			} finally {
				fixture.DeleteRunValues();
				if (created) {
					Directory.Delete("/Documents and Settings", true);
				} else {
					Directory.Delete(shared, true);
					Directory.Delete(own, true);
				}
			}
		}
	}
}
