using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Processes.Tests {

	/// <summary>
	/// Runs ProcessInfo as Main does, Application.Run on a thread of its own, in a new working
	/// folder whose searchURL.txt points at the process library replacement, and hands actions
	/// to that thread. Private members are reached by reflection.
	/// </summary>
	public sealed class ProgramWindow : IDisposable {
		private const BindingFlags MEMBERS = BindingFlags.NonPublic | BindingFlags.Instance;
		public readonly string Folder;
		private ProcessInfo form;
		private readonly Thread thread;

		public ProgramWindow(ProgramFixture fixture) {
			Folder = Path.Combine(fixture.Scratch, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			File.WriteAllText(Path.Combine(Folder, "searchURL.txt"), fixture.SearchURL);
			Directory.SetCurrentDirectory(Folder);
			ManualResetEvent shown = new ManualResetEvent(false);
			thread = new Thread(() => {
				form = new ProcessInfo();
				form.Shown += (sender, e) => shown.Set();
				Application.Run(form);
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			WaitFor(() => !thread.IsAlive || shown.WaitOne(0));
			if (!thread.IsAlive) {
				throw new InvalidOperationException("the window did not start");
			}
		}

		/// <summary>
		/// Stops the refresh, for tests that need the process list to hold still, and gives a
		/// refresh already under way time to end.
		/// </summary>
		public void StopRefresh() {
			Field<System.Timers.Timer>("refreshTimer").Stop();
			Thread.Sleep(1000);
		}

		public ProcessInfo Form {
			get { return form; }
		}

		public ListView List(string name) {
			return Field<ListView>(name);
		}

		public T Field<T>(string name) {
			return (T) typeof(ProcessInfo).GetField(name, MEMBERS).GetValue(form);
		}

		/// <summary>
		/// Calls a private method of the window on its own thread.
		/// </summary>
		public object Call(string name, params object[] args) {
			return Run(() => typeof(ProcessInfo).GetMethod(name, MEMBERS).Invoke(form, args));
		}

		public void Run(Action action) {
			form.Invoke(action);
		}

		public T Run<T>(Func<T> func) {
			return (T) form.Invoke(func);
		}

		/// <summary>
		/// Selects a row of one of the three lists the way a user's click does: its tab first,
		/// then the row, which runs the selection handler and so the lookup.
		/// </summary>
		public void Select(string listName, string text) {
			ListView list = List(listName);
			Run(() => {
				Field<TabControl>("processControl").SelectedTab = (TabPage) list.Parent;
				foreach (ListViewItem item in list.Items) {
					if (item.Text == text) {
						item.Selected = true;
						return;
					}
				}
				throw new ArgumentException(text + " is not listed in " + listName);
			});
		}

		public string InfoValue(string item) {
			return Run(() => Field<ListViewItem>(item).SubItems[1].Text);
		}

		public static void WaitFor(Func<bool> condition, int milliseconds = 20000) {
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition()) {
				if (watch.ElapsedMilliseconds > milliseconds) {
					throw new TimeoutException();
				}
				Thread.Sleep(100);
			}
		}

		private void StopRowTimers() {
			FieldInfo itemTimer = typeof(PListViewItem).GetField("itemTimer", MEMBERS);
			foreach (string list in new[] {"processList", "startupList", "summaryList"}) {
				foreach (ListViewItem row in List(list).Items) {
					((System.Timers.Timer) itemTimer.GetValue(row))?.Stop();
				}
			}
		}

		/// <summary>
		/// Closes the window and stops its timers and its rows' timers, which would otherwise go
		/// on working on the closed window's rows during the tests that follow.
		/// </summary>
		public void Dispose() {
			Field<System.Timers.Timer>("refreshTimer").Stop();
			Field<System.Timers.Timer>("progressTimer").Stop();
			if (form.IsDisposed) {
				StopRowTimers();
			} else {
				Run(() => {
					StopRowTimers();
					form.Close();
				});
			}
			thread.Join(10000);
		}
	}
}
