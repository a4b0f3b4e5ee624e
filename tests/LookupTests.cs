/*
 * End-to-end tests of the lookup that a selected row starts, run on a live ProcessInfo window
 * through ProgramWindow. Each test adds startup entries to the registry through ProgramFixture and
 * selects rows so that the selection handler runs the lookup. It then checks the info panel, the
 * row colours, the summary list, the saved pages or the download thread's results. All tests share
 * one fixture, so each removes its registry values in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Processes.Tests {

	[Collection("Program")]
	public class LookupTests {
		private readonly ProgramFixture fixture;

		public LookupTests(ProgramFixture fixture) {
			this.fixture = fixture;
		}

		/// <summary>
		/// Reads the second column of the summary row for file, on the window's thread; Single
		/// throws when the file has no summary row or more than one.
		/// </summary>
		private static string Risk(ProgramWindow window, string file) {
			return window.Run(() => window.List("summaryList").Items.Cast<ListViewItem>()
				.Single(row => row.Text == file).SubItems[1].Text);
		}

		[Fact]
		public void SelectingAProcessFillsTheInfoPanelOrUnknown() {
			// A Run entry whose target does not exist, so its lookup finds nothing and every info
			// item reads Unknown.
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Missing", @"C:\Program Files\Gone\gone.exe /quiet");
			try {
				using (ProgramWindow window = new ProgramWindow(fixture)) {
					window.Select("processList", "mono-sgen");
					Assert.Equal("mono-sgen", window.InfoValue("fileItem"));
					Assert.Equal("Mono Runtime", window.InfoValue("nameItem"));
					Assert.Equal("Mono Project", window.InfoValue("authorItem"));
					Assert.Equal("Mono", window.InfoValue("partOfItem"));
					Assert.Equal("0", window.InfoValue("securityItem"));
					Assert.Equal("No", window.InfoValue("trojanItem"));
					Assert.Equal("/usr/bin/mono-sgen", window.InfoValue("locationItem"));
					window.Run(() => {
						Assert.StartsWith("mono-sgen is the Mono runtime", window.Field<RichTextBox>("descValue").Text);
						Assert.Equal("mono-sgen is needed by every .NET program that runs on this computer.",
							window.Field<TextBox>("recValue").Text);
						Assert.Equal("11/11 Items found", window.Field<Label>("progressLabel").Text);
					});

					window.Select("startupList", "gone.exe");
					foreach (string item in new[] {"fileItem", "nameItem", "authorItem", "securityItem", "virusItem"}) {
						Assert.Equal("Unknown", window.InfoValue(item));
					}
					// The location is the command with its /quiet argument dropped, then
					// lower-cased.
					Assert.Equal(@"c:\program files\gone\gone.exe", window.InfoValue("locationItem"));
					window.Run(() => Assert.Equal("0/11 Items found", window.Field<Label>("progressLabel").Text));

					// A lookup holds the window's thread while the progress bar runs; its steps
					// wait for that thread instead of changing the bar from the timer's.
					System.Timers.Timer progress = window.Field<System.Timers.Timer>("progressTimer");
					int steps = 0, offThread = 0;
					// Counts each tick and, through InvokeRequired, each tick whose handler ran
					// off the window's thread.
					progress.Elapsed += (sender, e) => {
						steps++;
						offThread += window.Form.InvokeRequired ? 1 : 0;
					};
					window.Run(() => {
						progress.Start();
						// Sleeping inside Run holds the window's thread while the timer is
						// running, so ticks that wait for that thread queue up and run only after
						// Run returns, which WaitFor below then sees.
						Thread.Sleep(500);
						progress.Stop();
					});
					ProgramWindow.WaitFor(() => steps > 0);
					Assert.Equal(0, offThread);
				}
			} finally {
				// Removing the values here, even when an assertion fails, keeps them out of later
				// tests' windows, which share the fixture's registry.
				fixture.DeleteRunValues();
			}
		}

		[Fact]
		public void ThreatsAreMarkedAndEveryLookupIsSummarised() {
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Updater", @"C:\Program Files\Helper\winupdate32.exe -boot");
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Host", @"C:\Windows\system32\svchost.exe -k netsvcs");
			fixture.SetRunValue(Registry.LocalMachine, "Run", "CTF", @"C:\Windows\System32\ctfmon.exe /n");
			try {
				using (ProgramWindow window = new ProgramWindow(fixture)) {
					window.Select("startupList", "winupdate32.exe");
					window.Run(() => {
						ListViewItem row = window.List("startupList").SelectedItems[0];
						Assert.Equal(Color.Red, row.ForeColor);
						Assert.True(row.Font.Bold);
						Assert.Equal(Color.Red, window.Field<ListViewItem>("spywareItem").ForeColor);
						Assert.Equal(Color.Red, window.Field<ListViewItem>("trojanItem").ForeColor);
						Assert.Equal(Color.Black, window.Field<ListViewItem>("adwareItem").ForeColor);
					});
					Assert.Equal("SECURITY RISK!", Risk(window, "winupdate32.exe"));

					window.Select("startupList", "svchost.exe");
					Assert.Equal("NO RISK", Risk(window, "svchost.exe"));

					window.Select("startupList", "ctfmon.exe");
					string description = window.Run(() => window.Field<RichTextBox>("descValue").Text);
					Assert.Contains("It shows the Language Bar", description);
					Assert.Contains("Note:", description);
					Assert.Contains("check that the file is in the System32 folder.", description);
					Assert.Equal("CHECK LOCATION", Risk(window, "ctfmon.exe"));
				}
			} finally {
				fixture.DeleteRunValues();
			}
		}

		[Fact]
		public void SavedPagesAreWrittenReusedAndUpdated() {
			using (ProgramWindow window = new ProgramWindow(fixture)) {
				// Clicking saveItem before the lookup makes it write the fetched page to
				// Download/mono-sgen.html under the window's working folder, which the next lines
				// read and edit.
				window.Run(() => window.Field<MenuItem>("saveItem").PerformClick());
				window.Select("processList", "mono-sgen");
				string saved = Path.Combine(window.Folder, "Download/mono-sgen.html");
				Assert.Contains("Mono Project", File.ReadAllText(saved));

				// A label that stands twice keeps its first value, and the labels after it are read.
				File.WriteAllText(saved, File.ReadAllText(saved).Replace("Mono Project",
					"Saved Copy</td></tr><tr><td>Author:</td><td>Second Copy"));
				// Deselecting first lets the next Select raise a fresh selection, so the lookup
				// runs again and reads the edited saved page: the first Author value, Saved Copy,
				// wins over Second Copy, and Part of, after it, still reads Mono.
				window.Run(() => window.List("processList").SelectedItems[0].Selected = false);
				window.Select("processList", "mono-sgen");
				Assert.Equal("Saved Copy", window.InfoValue("authorItem"));
				Assert.Equal("Mono", window.InfoValue("partOfItem"));

				// updateInfo fetches the page again, so the edited copy is overwritten and the
				// author returns to Mono Project.
				window.Run(() => window.Field<Button>("updateInfo").PerformClick());
				Assert.Equal("Mono Project", window.InfoValue("authorItem"));
				Assert.Contains("Mono Project", File.ReadAllText(saved));
			}
		}

		[Fact]
		public void DownloadAllLooksUpEachNameOfBothListsOnce() {
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Updater", @"C:\Program Files\Helper\winupdate32.exe -boot");
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Mono", "/usr/bin/mono-sgen");
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Missing", @"C:\Program Files\Gone\gone.exe /quiet");
			try {
				using (ProgramWindow window = new ProgramWindow(fixture)) {
					// Stopping the refresh keeps it from refilling the process list that is
					// cleared below while the download runs.
					window.StopRefresh();
					int self = System.Diagnostics.Process.GetCurrentProcess().Id;
					window.Run(() => {
						// Only this test's own process stays listed, so that the run is short.
						ListView processes = window.List("processList");
						PListViewItem own = processes.Items.Cast<PListViewItem>().Single(row => row.ID == self);
						processes.Items.Clear();
						processes.Items.Add(own);
						window.Field<MenuItem>("fileMenu").MenuItems.Cast<MenuItem>()
							.Single(item => item.Text == "Download &All").PerformClick();
					});
					// Download All runs on downloadThread; once that thread has ended, every name
					// has been looked up.
					ProgramWindow.WaitFor(() => !window.Field<Thread>("downloadThread").IsAlive);
					Assert.Equal(new[] {"mono-sgen", "gone.exe", "winupdate32.exe"},
						window.Field<System.Collections.ArrayList>("downloaded").Cast<string>());
					window.Run(() => {
						// Only names whose lookup found a page reach the summary, so gone.exe is
						// absent; sorting makes the check independent of row order.
						Assert.Equal(new[] {"mono-sgen", "winupdate32.exe"}, window.List("summaryList").Items
							.Cast<ListViewItem>().Select(row => row.Text).OrderBy(text => text));
						Assert.True(window.Field<Button>("updateInfo").Enabled);
						Assert.True(window.Field<Button>("searchWeb").Enabled);
					});
				}
			} finally {
				fixture.DeleteRunValues();
			}
		}
	}
}
