/*
 * Tests of the process list window, driven through ProgramWindow: the first listing, the refresh
 * that colours new and ended processes, column sorting, the row context menu, and the tray and
 * main menus. Tests that need a fixed list stop the refresh timer first, and handlers run on the
 * window's thread through Run or Call.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Processes.Tests {

	[Collection("Program")]
	public class WindowTests {
		private readonly ProgramFixture fixture;

		public WindowTests(ProgramFixture fixture) {
			this.fixture = fixture;
		}

		/// <summary>
		/// Casts every row to PListViewItem, so any row of another type throws
		/// InvalidCastException.
		/// </summary>
		private static PListViewItem[] Rows(ListView list) {
			return list.Items.Cast<PListViewItem>().ToArray();
		}

		[Fact]
		public void StartListsRunningProcessesWithMemoryAndCount() {
			using (ProgramWindow window = new ProgramWindow(fixture)) {
				int self = Process.GetCurrentProcess().Id;
				window.Run(() => {
					ListView list = window.List("processList");
					PListViewItem own = Rows(list).Single(row => row.ID == self);
					Assert.Equal("mono-sgen", own.Name);
					// Memory reads like 12,345 Kb: digits with group separators, then the Kb
					// suffix.
					Assert.Matches(@"^[\d,]+ Kb$", own.SubItems[1].Text);
					Assert.True(own.MemUsage > 0);
					Assert.Equal("File (" + list.Items.Count + ")", list.Columns[0].Text);
					Assert.Matches(@"^Running Processes: [1-9]\d*$", window.Field<Label>("countLabel").Text);
				});
			}
		}

		[Fact]
		public void RefreshMarksNewProcessesGreenAndEndedOnesBlue() {
			// Mono's own check: a control changed off the window's thread throws.
			Control.CheckForIllegalCrossThreadCalls = true;
			try {
				using (ProgramWindow window = new ProgramWindow(fixture)) {
					// A copy of sleep under a name of its own, so no other process shares its row.
					string copy = Path.Combine(window.Folder, "psm-sleeper");
					File.Copy("/bin/sleep", copy);
					Process.Start("chmod", "+x " + copy).WaitForExit();
					Process sleeper = Process.Start(copy, "60");
					ListView list = window.List("processList");
					// Looks the row up by process ID on the window's thread; SingleOrDefault gives
					// null until a refresh adds the row.
					Func<PListViewItem> row = () => window.Run(() => Rows(list).SingleOrDefault(r => r.ID == sleeper.Id));
					ProgramWindow.WaitFor(() => row() != null);
					window.Run(() => {
						Assert.Equal("psm-sleeper", row().Name);
						Assert.Equal(PListViewItem.JUST_ADDED, row().State);
						Assert.Equal(Color.Green, row().ForeColor);
						Assert.True(row().Font.Bold);
						Assert.Equal("File (" + list.Items.Count + ")", list.Columns[0].Text);
					});
					// Ten seconds on, the row's timer sets a new row back to a regular font.
					ProgramWindow.WaitFor(() => window.Run(() => !row().Font.Bold));

					sleeper.Kill();
					// After the kill, a refresh marks the row TERMINATED, turns it blue and keeps
					// it listed; later the row turns italic.
					ProgramWindow.WaitFor(() => row().State == PListViewItem.TERMINATED);
					window.Run(() => {
						Assert.Equal(Color.Blue, row().ForeColor);
						Assert.Contains(row(), Rows(list));
					});
					ProgramWindow.WaitFor(() => window.Run(() => row().Font.Italic));
				}
			} finally {
				// The flag is static, so it is reset here for the tests that follow.
				Control.CheckForIllegalCrossThreadCalls = false;
			}
		}

		[Fact]
		public void ColumnClickSortsNamesAsTextAndMemoryAsNumbersAndReverses() {
			using (ProgramWindow window = new ProgramWindow(fixture)) {
				window.StopRefresh();
				ListView list = window.List("processList");
				// Calls the header-click handler directly and reads the rows back; memory is
				// padded to ten digits so that ordinal text order equals number order: 9 gives
				// 0000000009, ahead of 12's 0000000012, where plain 9 would sort after 12.
				Func<int, string[]> click = column => window.Run(() => {
					window.Call("list_ColumnClick", list, new ColumnClickEventArgs(column));
					return Rows(list).Select(row => column == 0 ? row.Text : row.MemUsage.ToString("D10")).ToArray();
				});

				// A first click on a column sorts it descending, and a second reverses it to
				// ascending.
				string[] names = click(0);
				Assert.Equal(names.OrderByDescending(n => n, StringComparer.CurrentCultureIgnoreCase), names);
				names = click(0);
				Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase), names);

				string[] memory = click(1);
				Assert.Equal(memory.OrderByDescending(m => m, StringComparer.Ordinal), memory);
				memory = click(1);
				Assert.Equal(memory.OrderBy(m => m, StringComparer.Ordinal), memory);
			}
		}

		[Fact]
		public void ContextMenuRemovesTerminatedRowsAndOpensExistingFoldersOnly() {
			string bin = Path.Combine(fixture.Scratch, "bin");
			string log = Path.Combine(fixture.Scratch, "explorer.log");
			string tool = Path.Combine(fixture.Scratch, "tool.exe");
			Directory.CreateDirectory(bin);
			// A script named explorer.exe, put first on PATH by the line below, appends its
			// arguments to explorer.log, so the open-folder item's call can be checked.
			File.WriteAllText(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\necho \"$@\" >> " + log + "\n");
			Process.Start("chmod", "+x " + Path.Combine(bin, "explorer.exe")).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
			File.WriteAllText(tool, "");
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Tool", tool);
			fixture.SetRunValue(Registry.LocalMachine, "Run", "Missing", @"C:\Program Files\Gone\gone.exe /quiet");
			try {
				using (ProgramWindow window = new ProgramWindow(fixture)) {
					window.StopRefresh();
					Menu.MenuItemCollection menu = window.Field<ContextMenu>("itemMenu").MenuItems;
					// As a user does it: the row's tab is shown, then the row is right-clicked.
					Action<ListView, ListViewItem> rightClick = (list, item) => {
						window.Run(() => {
							window.Field<TabControl>("processControl").SelectedTab = (TabPage) list.Parent;
							list.SelectedItems.Clear();
							item.EnsureVisible();
						});
						Point inside = Point.Empty;
						// Retries until a point 2 pixels inside the row's bounds hits that row, so
						// the click below lands on it.
						ProgramWindow.WaitFor(() => window.Run(() => {
							inside = new Point(item.Bounds.X + 2, item.Bounds.Y + 2);
							return list.GetItemAt(inside.X, inside.Y) == item;
						}));
						window.Run(() => {
							// The right-click handler is called with the point found above, then
							// the row is selected as a click would select it.
							window.Call("list_Click", list, new MouseEventArgs(MouseButtons.Right, 1, inside.X, inside.Y, 0));
							item.Selected = true;
						});
					};
					ListView processes = window.List("processList");
					ListView startup = window.List("startupList");
					Func<string, ListViewItem> startupRow = text => window.Run(() =>
						startup.Items.Cast<ListViewItem>().Single(row => row.Text == text));

					// Any running row other than this test's own process; its state is later set
					// by hand, so no process is ended.
					PListViewItem ended = window.Run(() => Rows(processes).First(row =>
						row.State == PListViewItem.RUNNING && row.ID != Process.GetCurrentProcess().Id));
					rightClick(processes, ended);
					// menu[1] stays disabled for a running row and becomes enabled once the row is
					// TERMINATED.
					Assert.False(window.Run(() => menu[1].Enabled));
					ended.State = PListViewItem.TERMINATED;
					rightClick(processes, ended);
					Assert.True(window.Run(() => menu[1].Enabled));
					window.Run(() => menu[1].PerformClick());
					window.Run(() => {
						Assert.DoesNotContain(ended, Rows(processes));
						Assert.Equal("File (" + processes.Items.Count + ")", processes.Columns[0].Text);
					});

					// The folder of gone.exe does not exist, so menu[0] is disabled; clicking it
					// anyway must not run the script, which the single logged line below confirms.
					rightClick(startup, startupRow("gone.exe"));
					Assert.False(window.Run(() => menu[0].Enabled));
					window.Run(() => menu[0].PerformClick());
					rightClick(startup, startupRow("tool.exe"));
					Assert.True(window.Run(() => menu[0].Enabled));
					window.Run(() => menu[0].PerformClick());
					ProgramWindow.WaitFor(() => File.Exists(log) && File.ReadAllText(log).Length > 0);
					// The script receives /Select, joined to the file's path as one argument.
					Assert.Equal("/Select," + tool, File.ReadAllText(log).Trim());
				}
			} finally {
				fixture.DeleteRunValues();
			}
		}

		[Fact]
		public void TrayMenuHidesAndRestoresAndMenusOpenAboutAndExit() {
			using (ProgramWindow window = new ProgramWindow(fixture)) {
				Menu.MenuItemCollection tray = window.Field<ContextMenu>("trayMenu").MenuItems;
				// tray[1] hides the window and tray[0] shows it again in the normal state.
				window.Run(() => tray[1].PerformClick());
				Assert.False(window.Run(() => window.Form.Visible));
				window.Run(() => tray[0].PerformClick());
				window.Run(() => {
					Assert.True(window.Form.Visible);
					Assert.Equal(FormWindowState.Normal, window.Form.WindowState);
				});

				window.Run(() => window.Field<MenuItem>("aboutMenu").PerformClick());
				window.Run(() => {
					About about = Application.OpenForms.OfType<About>().Single();
					Assert.True(about.Visible);
					about.Close();
				});

				window.Run(() => window.Field<MenuItem>("exitItem").PerformClick());
				// Exit disposes the form, which ends Application.Run and so the window's thread.
				ProgramWindow.WaitFor(() => window.Form.IsDisposed);
			}
		}
	}
}
