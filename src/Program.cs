/*
 * Lists running processes, programs started at logon from the registry Run keys and Startup
 * folders, and a summary of items already checked, all in one Windows Forms window. For the
 * selected item it posts the file name to a lookup page, scrapes labelled fields from the returned
 * HTML and shows them with risk colouring. The constructor builds the three lists, reads an
 * optional lookup URL from the starting directory and starts a 5-second refresh timer that marks
 * new processes green and exited ones blue. Selecting a row runs resetValues, then download or
 * parseFromFile, then parseHTML, which fills the info list through populateInfo and records the
 * outcome through addSummaryItem. Download All runs on a worker thread that selects each row
 * through Invoke, so every lookup itself still runs on the UI thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Text; 
using System.Threading;
using System.Text.RegularExpressions;
using IWshRuntimeLibrary;
using System.Security.Principal;

namespace Processes {

	/// <summary>
	/// Holds all UI state in fields, so the lookup path, the refresh timer and the Download All
	/// worker share the same lists, info rows and flags; getCurrentList, driven by the selected
	/// tab, decides which list most handlers act on.
	/// </summary>
	public class ProcessInfo : Form {
		private const string UNKNOWN       = "Unknown";
			
		/// <summary>
		/// Each label constant is both the text valueFound matches, lower-cased, against a scraped
		/// HTML text node and the key under which parseHTML stores that label's value; PROCESS_FILE
		/// matches when the node contains it, the others only on equality.
		/// </summary>
		private const string PROCESS_FILE  = "Process File:";
		private const string PROCESS_NAME  = "Process Name:";
		
		private const string DESCRIPTION = "Description";
		private const string RECOMMENDATION = "Recommendation";
		private const string AUTHOR        = "Author:";
		private const string PART_OF       = "Part of:";
		private const string SECURITY_RISK = "Secuirty Risk (0-5):";
		private const string SPYWARE       = "Spyware:";
		private const string ADWARE        = "Adware:";
		private const string VIRUS         = "Virus:";
		private const string TROJAN        = "Trojan:";
		
		/// <summary>
		/// Equals the eleven labels valueFound can return, so parseHTML stops scanning as soon as
		/// every label has a value and shows progress as "n/11".
		/// </summary>
		private const int TOTAL_ITEMS      = 11;

		/// <summary>
		/// Column indexes in the order createProcessList adds processList's columns;
		/// list_ColumnClick compares the clicked column with P_MEM_USAGE.
		/// </summary>
		private const int P_NAME = 0;
		private const int P_MEM_USAGE = 1;
		private const int P_CPU_USAGE = 2;
		private const int P_ID = 3;
		private const int P_LOCATION = 4;
		
		/// <summary>
		/// Index of the Value cell in each info row; index 0 holds the tag text set in
		/// createProcessInfoList.
		/// </summary>
		private const int ITEM_VALUE = 1;
		
		/// <summary>
		/// Indexes into the item context menus, in the order addItemMenu adds them; infoItemMenu
		/// has only the OPEN_ITEM entry.
		/// </summary>
		private const int OPEN_ITEM = 0;
		private const int REMOVE_ITEM = 1;
		
		/// <summary>
		/// Tab indexes matching the order the pages are added to processControl; getCurrentList
		/// maps each to its list.
		/// </summary>
		private const int PROCESS_PAGE = 0;
		private const int STARTUP_PAGE = 1;
		private const int SUMMARY_PAGE = 2;
		
		private TabControl processControl;
		private TabPage    processPage;
		private TabPage    startupPage;
		private TabPage    summaryPage;
		private ListView   processList;
		private ColumnHeader pName;
		private ColumnHeader pMemory;
		private ColumnHeader pCPU;
		private ColumnHeader pID;
		private ColumnHeader pLocation;
		private ListViewColumnSorter lvcs;
		private ListViewColumnSorter startuplvcs;
		private ListViewColumnSorter summarylvcs;
				
		private ListView startupList;
		private ColumnHeader startupName;
		private ColumnHeader startupFile;
		private ColumnHeader summaryName;
		private ColumnHeader summaryRisk;
		private ListView summaryList;
			
		private ListView  processInfoList;
		private ListViewItem fileItem;
		private ListViewItem nameItem;
		private ListViewItem authorItem;
		private ListViewItem partOfItem;
		private ListViewItem securityItem;
		private ListViewItem spywareItem;
		private ListViewItem adwareItem;
		private ListViewItem virusItem;
		private ListViewItem trojanItem;
		private ListViewItem locationItem;
		private ToolTip locationToolTip;
		
		private ColumnHeader   cTag;
		private ColumnHeader   cValue;
		private Label      description;
		private RichTextBox    descValue;
		private Label      recommendation;
		private TextBox    recValue;
		private Button     updateInfo;
		private ProgressBar    progressBar;
		private Label      progressLabel;
		private System.ComponentModel.IContainer components;
		private NotifyIcon trayIcon;
		private ContextMenu trayMenu;
		private ContextMenu itemMenu;
		private ContextMenu infoItemMenu;

		private System.Timers.Timer progressTimer;
		private System.Timers.Timer refreshTimer;
		private MainMenu mainMenu;
		private MenuItem fileMenu;
		private MenuItem optionsMenu;
		private MenuItem saveItem;
		private MenuItem downloadAllItem;
		private MenuItem exitItem;
		private MenuItem helpMenu;
		private MenuItem aboutMenu;
		/// <summary>
		/// True while a lookup started by a selection runs; refreshTimer_Tick skips its work while
		/// it is set.
		/// </summary>
		private Boolean processing;
		/// <summary>
		/// Toggled by the Save HTML Files menu item; when true, fetched pages are written as
		/// "&lt;name&gt;.html" in the Download folder and reused instead of fetched again.
		/// </summary>
		private Boolean writeToFile;
		
		private Label countLabel;
		
		/// <summary>
		/// Number of distinct labels parseHTML has stored for the current page, shown beside the
		/// progress bar.
		/// </summary>
		private int itemsFound;
		/// <summary>
		/// Set by list_Click on every mouse-down over a row; list_SelectedIndexChanged reads it to
		/// choose between updating the context menu and running a lookup.
		/// </summary>
		private bool rightClick;
		/// <summary>
		/// The last selected row; setPreviousColor restores its colours when another row is chosen,
		/// undoing the highlight list_LostFocus painted.
		/// </summary>
		private PListViewItem previousItem;
		private Button closeWindow;

		/// <summary>
		/// Loop condition of the Download All worker; list_Click clears it, so any click on a list
		/// stops the run after the current item.
		/// </summary>
		private bool downloadingAll;
		private Thread downloadThread;

		/// <summary>
		/// Invoked from the Download All thread so that selection and re-enabling controls run on
		/// the UI thread that owns the lists.
		/// </summary>
		private delegate void delegateSelectItem(ListView list, int i);
		private delegateSelectItem itemSelect;
		
		private delegate void delegateCleanup();
		private delegateCleanup cleanup;
		private ToolTip warningTip;

		private Button searchWeb;
		
		/// <summary>
		/// Matches each text node with its surrounding brackets, for example "&gt;Author:&lt;" out
		/// of "&lt;td&gt;Author:&lt;/td&gt;"; formatMC strips the brackets afterwards.
		/// </summary>
		private readonly Regex FILE_VALUES = new Regex(">[^<>]+<");
		/// <summary>
		/// Matches a run of spaces; formatMC uses the first run found in a node to collapse runs of
		/// that same length.
		/// </summary>
		private readonly Regex SPACES = new Regex("[ ]+");
		/// <summary>
		/// Splits a description on every single space, CR or LF, so consecutive separators yield
		/// empty words.
		/// </summary>
		private readonly Regex HIGHLIGHTS = new Regex("[ \r\n]");
		private Sunisoft.IrisSkin.SkinEngine skinEngine1;
		private MenuItem helpItem;
		
		private Random random = new Random();
		private string[] referers = {"http://www.google.com/url?sa=D&q=", "http://www.yahoo.com", "http://www.msn.com", "http://www.excite.com", "http://www.lycos.com"};
		/// <summary>
		/// Captured once at construction, before download and list_SelectedIndexChanged change the
		/// current directory to the Download folder, so the Download folder and searchURL.txt stay
		/// relative to the starting directory.
		/// </summary>
		private string workDir =  Directory.GetCurrentDirectory();
		/// <summary>
		/// Rows whose page reported a "yes" value; setPreviousColor keeps these red after they lose
		/// the selection.
		/// </summary>
		private ArrayList threats = new ArrayList();
		/// <summary>
		/// Names already looked up during the current Download All run, so a name present in both
		/// lists is fetched once; downloadAll_Click replaces it at each run.
		/// </summary>
		private ArrayList downloaded = new ArrayList();

		private string searchURL = "http://www.processlibrary.com/directory/";

		/// <summary>
		/// The order matters: InitializeComponent creates the controls that createComponents fills,
		/// addItemMenu attaches to lists that must already exist, and populateProcesses writes
		/// countLabel.
		/// </summary>
		public ProcessInfo() {
			// The form stays off the taskbar; the tray icon and its menu are the way back to a
			// hidden window.
			this.ShowInTaskbar = false;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Builds the info, process, startup and summary lists; the startup list is filled here
			// from the registry and Startup folders.
			createComponents();
			
			loadSearchURL();
			
			MaximizeBox = false;
			addTrayIcon();
			addItemMenu();	
			addInfoItemMenu();
			
			populateProcesses();

			progressTimer = new System.Timers.Timer();
			progressTimer.Interval = 100;
			// With SynchronizingObject set to the form, Elapsed is raised on the UI thread, so the
			// tick handlers may touch controls directly.
			progressTimer.SynchronizingObject = this;

			progressTimer.Elapsed += new System.Timers.ElapsedEventHandler(progressTimer_Tick);

			refreshTimer = new System.Timers.Timer();
			// The process list is compared with the live process table every 5 seconds.
			refreshTimer.Interval = 5000;
			refreshTimer.SynchronizingObject = this;

			refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(refreshTimer_Tick);
            refreshTimer.Start();

			processing = false;

			// Both delegates are created after the timers start; they are used only once Download
			// All begins.
			itemSelect = new delegateSelectItem(selectItem);
			cleanup = new delegateCleanup(downloadAllCleanup);

		}

		/// <summary>
		/// The icon is loaded from an embedded resource named "Icon1.ico" beside this type; if that
		/// resource cannot be found the ArgumentException is swallowed and the form runs with no
		/// tray icon, tray menu or hide-on-minimise.
		/// </summary>
		private void addTrayIcon() {
			try {
				this.trayIcon = new NotifyIcon();
				trayIcon.Icon = new Icon(this.GetType(), "Icon1.ico");
				trayIcon.Text = "Process Security Manager";
				trayIcon.Visible = true;
				trayIcon.DoubleClick += new EventHandler(tray_DoubleClick);
				// Hooked only once the icon exists, so a minimised window is hidden only when the
				// tray icon can bring it back.
				this.Resize += new EventHandler(formResize);
				addTrayMenu();
			}
			catch (ArgumentException) {
			}
		}

		/// <summary>
		/// Maximize reuses the double-click handler; the "-" entry is a separator line.
		/// </summary>
		private void addTrayMenu() {
			trayMenu = new ContextMenu();
			trayMenu.MenuItems.Add("&Maximize", new EventHandler(tray_DoubleClick));
			trayMenu.MenuItems.Add("&Minimize", new EventHandler(min_Click));
			trayMenu.MenuItems.Add("-");
			trayMenu.MenuItems.Add("&Exit", new EventHandler(exitItem_Click));
			trayIcon.ContextMenu = trayMenu;
		}

		/// <summary>
		/// One ContextMenu instance is shared by all three lists, so the enabled state set by
		/// updateContextMenu carries over to whichever list shows the menu next.
		/// </summary>
		private void addItemMenu() {
			itemMenu = new ContextMenu();
			itemMenu.MenuItems.Add("&Open Containing Folder", new EventHandler(openItem_Click));
			itemMenu.MenuItems.Add("&Remove Item From List", new EventHandler(removeItem_Click));
			processList.ContextMenu = itemMenu;
			startupList.ContextMenu = itemMenu;
			summaryList.ContextMenu = itemMenu;
		}

		private void addInfoItemMenu() {
			infoItemMenu = new ContextMenu();
			infoItemMenu.MenuItems.Add("&Open Containing Folder", new EventHandler(openItem_Click));
			processInfoList.ContextMenu = infoItemMenu;
		}

		/// <summary>
		/// Minimising hides the window; tray_DoubleClick or the tray menu shows it again.
		/// </summary>
		private void formResize(object sender, System.EventArgs e) {
		    if (this.WindowState == FormWindowState.Minimized) {
				this.Hide();
			}
	    }
		/**
		* Clean up any resources being used.
		*/
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
				// The tray icon is not part of components, so it is disposed separately, which
				// removes it from the notification area.
				if(trayIcon != null) {
					trayIcon.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Reads both hives under CurrentVersion, passing 0 for LocalMachine and 1 for CurrentUser
		/// so addRegStartupItems reopens each Run subkey from the same hive, then scans the
		/// all-users and per-user Startup folders on every drive.
		/// </summary>
		private void addAllStartupItems() {
			string loc = @"SOFTWARE\Microsoft\Windows\CurrentVersion";
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(loc, false);
			addRegStartupItems(regKey, loc, 0);
			regKey.Close();

			regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(loc, false);
			addRegStartupItems(regKey, loc, 1);
			regKey.Close();

			string[] drives = Directory.GetLogicalDrives();
			string dir = @"Documents and Settings\All Users\Start Menu\Programs\Startup";
			addLocalStartupItems(drives, dir);
			
			string user = WindowsIdentity.GetCurrent().Name;
			string userName = user.Substring(user.LastIndexOf(@"\")+1);

			string userDir = dir.Replace("All Users", userName);
			addLocalStartupItems(drives, userDir);
		}

		/// <summary>
		/// Looks for the Startup folder on each logical drive except A:; a shortcut is resolved to
		/// its target path through the scripting shell and named after the shortcut file, while any
		/// other file gets an empty name.
		/// </summary>
		private void addLocalStartupItems(string[] drives, string dir) {
			WshShell wShell = new IWshRuntimeLibrary.WshShell();
			foreach (string drive in drives) {
				if (!drive.StartsWith("A:") && !drive.StartsWith("a:") && Directory.Exists(drive + dir)) {
					string[] fileNames = Directory.GetFiles(drive + dir);
					foreach (string file in fileNames) {
						string proc = file;
						string name = "";
						if (file.EndsWith(".lnk")) {
							IWshShortcut shortcut = (IWshShortcut) wShell.CreateShortcut(proc);
							// For "...\Startup\Tool.lnk" this strips the extension and keeps the
							// part after the last backslash, so the display name is "Tool".
							proc = file.Replace(".lnk", "");
							name = proc.Substring(proc.LastIndexOf(@"\")+1);
							proc = shortcut.TargetPath;
						}
						
						// The shortcut target or plain file path is reduced to a lower-case file
						// name and path by getFileAndLocation.
						String[] file2Loc = getFileAndLocation(proc);
						string fname = file2Loc[0];
						string floc = file2Loc[1];
						
						PListViewItem startupItem = new PListViewItem(fname, name, floc);
						if (!startupList.Items.Contains(startupItem)){
							startupList.Items.Add(startupItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Every subkey whose name starts with "Run" is read; each value name becomes the row's
		/// display name and each value's data, a command line, is parsed into file name and path.
		/// </summary>
		private void addRegStartupItems(Microsoft.Win32.RegistryKey key, string loc, int type) {
			Microsoft.Win32.RegistryKey subKey = null;
			
			foreach (string keyName in key.GetSubKeyNames()) {
				if (keyName.StartsWith("Run")) {
					if (type == 0) {
						subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(loc + 
								"\\" + keyName, false);
					} else {
						subKey  = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(loc + 
								"\\" + keyName, false);
					}
					
					foreach (string valueName in subKey.GetValueNames()) {
						string val = subKey.GetValue(valueName).ToString();
						
						String[] file2Loc = getFileAndLocation(val);
						string fname = file2Loc[0];
						string floc = file2Loc[1];
						
						PListViewItem startupItem = new PListViewItem(fname, valueName, floc);
						if (!startupList.Items.Contains(startupItem)){
							startupList.Items.Add(startupItem);
						}
					}
					subKey.Close();
				}	
			}
		}
		/// <summary>
		/// Returns {file name, path}, both lower-case with quotes removed; a value of length 0 or 1
		/// comes back unchanged with an empty name, which populateProcesses and addItems replace
		/// with the process name.
		/// </summary>
		private string[] getFileAndLocation(string val) {
			string proc = val.ToLower();
			proc = proc.Replace("\"", "");
			string name = "";
			
			if (proc.Length > 1) {
				// Each letter in turn cuts the string at its first "x:", so text before a drive
				// marker is dropped; "\"c:\\app.exe\" -a" becomes "c:\\app.exe -a".
				for (char letter = 'a'; letter <= 'z'; letter++) {
					if (proc.IndexOf(letter + ":") != -1) {
						proc = proc.Substring(proc.IndexOf(letter + ":"));
					}
				}
				
				// A trailing space after ".exe" marks a command line with arguments; a bare path
				// without arguments falls to the GetFileName branch instead.
				int exeIndex = proc.LastIndexOf(".exe ");
				int dllIndex = proc.LastIndexOf(".dll,");

				if (exeIndex >= 0) {
					int lastSlash = proc.LastIndexOf(@"\");
					// When a backslash follows the ".exe " match, both conditions fail, so name
					// stays empty and proc keeps the whole string.
					if (lastSlash < exeIndex) {
						// Example: "c:\prog\app.exe -min" has exeIndex 11 and lastSlash 7, giving
						// proc "c:\prog\app.exe" and name Substring(8, 7) = "app.exe".
						proc = proc.Substring(0, exeIndex + 4);
						name = proc.Substring(lastSlash+1, exeIndex + 3 - lastSlash);
					}
				} else if (dllIndex >= 0) {
						int lastSlash = proc.LastIndexOf(@"\");
						if (lastSlash < dllIndex) {
							// For "c:\w\x.dll,entry" dllIndex is 6 and lastSlash 4, giving proc
							// "c:\w\x.dll" and name Substring(5, 5) = "x.dll".
							proc = proc.Substring(0, dllIndex + 4);
							name = proc.Substring(lastSlash+1, dllIndex + 3 - lastSlash);
						}	
				} else {
					// A path with no arguments, such as "c:\w\tool.exe", yields "tool.exe".
					name = Path.GetFileName(proc);
				}
			}
			return new string[] {name, proc};
		}


		private void createComponents() {
			createProcessInfoList();
			createProcessList(); 		
			createStartupList();
			createSummaryList();
		}



		/// <summary>
		/// The ten rows are kept in fields so populateInfo and resetValues write the value cell
		/// directly; description and recommendation appear in their own text boxes instead.
		/// </summary>
		private void createProcessInfoList() {
			fileItem = new ListViewItem(new String[] {"Process File", ""}, -1);
			nameItem = new ListViewItem(new String[] {"Process Name", ""}, -1);
			authorItem = new ListViewItem(new String[] {"Author", ""}, -1);
			partOfItem = new ListViewItem(new String[] {"Part of", ""}, -1);
			securityItem = new ListViewItem(new String[]{"Security Risk (0-5)/No", ""}, -1);
			spywareItem = new ListViewItem(new String[]{"Spyware", ""}, -1);
			adwareItem = new ListViewItem(new String[]{"Adware", ""}, -1);
			virusItem = new ListViewItem(new String[]{"Virus", ""}, -1);
			trojanItem = new ListViewItem(new String[]{"Trojan", ""}, -1);
			locationItem = new ListViewItem(new String[]{"Process Location", ""}, -1);
			// processInfoList_Hover replaces this tooltip while the mouse moves over the location
			// row.
			locationToolTip = new ToolTip();
			locationToolTip.AutomaticDelay = 5000;
			locationToolTip.AutoPopDelay = 5000;
			
			
			processInfoList.Columns.AddRange(new ColumnHeader[] {cTag,cValue});
			processInfoList.Items.AddRange(
								new System.Windows.Forms.ListViewItem[] {
									fileItem,
									nameItem,
									authorItem,
									partOfItem,
									securityItem,
									spywareItem,
									adwareItem,
									virusItem,
									trojanItem,
									locationItem });
			
		}

		private void createProcessList() {
			pName = new ColumnHeader();
			pName.Text = "File";
			pName.TextAlign = HorizontalAlignment.Center;
			pName.Width = 100;

			pMemory = new ColumnHeader();
			pMemory.Text = "Mem Usage";
			pMemory.Width = 115;
			pMemory.TextAlign = HorizontalAlignment.Right;

			pCPU = new ColumnHeader();
			pCPU.Text = "CPU Usage";
			pCPU.TextAlign = HorizontalAlignment.Center;
			// The CPU, ID and location columns have width 0, hidden but still holding indexes 2 to
			// 4 so the P_ constants line up.
			pCPU.Width = 0;

			pID = new ColumnHeader();
			pID.Width = 0;

			pLocation = new ColumnHeader();
			pLocation.Width = 0;
			
			processList.Columns.AddRange(new ColumnHeader[] {pName, pMemory, pCPU, pID, pLocation});
			processList.TabIndex = 1;

			// Each list has its own sorter field; list_ColumnClick picks the matching one by
			// comparing the sender.
			lvcs = new ListViewColumnSorter();
			this.processList.ListViewItemSorter = lvcs;
			lvcs.Order = SortOrder.Ascending;
			lvcs.SortColumn = 0;
			this.processList.Sort();
			this.processList.LostFocus += new EventHandler(list_LostFocus);
		}

		private void createStartupList() {
			startupFile = new ColumnHeader();
			startupFile.Text = "File";
			startupFile.TextAlign = HorizontalAlignment.Center;
			startupFile.Width = 100;
			
			startupName = new ColumnHeader();
			startupName.Text = "Name";
			startupName.TextAlign = HorizontalAlignment.Center;
			startupName.Width = 130;
			
			startupList.Columns.AddRange(new ColumnHeader[] {startupFile, startupName});

			startuplvcs = new ListViewColumnSorter();
			this.startupList.ListViewItemSorter = startuplvcs;
			startuplvcs.Order = SortOrder.Ascending;
			startuplvcs.SortColumn = 0;
			this.startupList.Sort();
			this.startupList.LostFocus += new EventHandler(list_LostFocus);
			
			addAllStartupItems();
			// The header shows the count after loading, for example "File (12)".
			startupList.Columns[0].Text = "File (" + startupList.Items.Count + ")";
		}

		private void createSummaryList() {
			summaryName = new ColumnHeader();
			summaryName.Text = "File";
			summaryName.TextAlign = HorizontalAlignment.Center;
			summaryName.Width = 100;
			
			summaryRisk = new ColumnHeader();
			summaryRisk.Text = "Risk";
			summaryRisk.TextAlign = HorizontalAlignment.Center;
			summaryRisk.Width = 130;
			
			summaryList.Columns.AddRange(new ColumnHeader[] {summaryName, summaryRisk});

			summarylvcs = new ListViewColumnSorter();
			this.summaryList.ListViewItemSorter = summarylvcs;
			summarylvcs.Order = SortOrder.Ascending;
			summarylvcs.SortColumn = 0;
			// No initial Sort here; addSummaryItem sorts after every insert or replacement.
			this.summaryList.LostFocus += new EventHandler(list_LostFocus);
		}
		
		/// <summary>
		/// Created under workDir on first use and returned on each call; callers make it the
		/// current directory so relative "&lt;name&gt;.html" paths land inside it.
		/// </summary>
		private string createDownloadDir() {
			string downloadDir = workDir + "/Download";
			
			if (!Directory.Exists(downloadDir)) {
				Directory.CreateDirectory(downloadDir);
			}

			return downloadDir;
		}
		
		/// <summary>
		/// Modules[0] is the process's main module; reading it throws for processes this account
		/// cannot inspect, which is logged and leaves the name to fall back to ProcessName and the
		/// path empty.
		/// </summary>
		private void populateProcesses() {
			foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses()) {
				string path = "";
				string name = "";
				
				try {
					path = process.Modules[0].FileName;
					// Strips the native "\??\" prefix some module paths carry, so the remainder is
					// a normal drive path.
					path = path.Replace(@"\??\", "");
					String[] file2Loc = getFileAndLocation(path);
					name = file2Loc[0];
					path = file2Loc[1];
					
				} catch (Exception err) {
					Log.Write(err.Message);
				}
				if (name.Equals("")) {
					name = process.ProcessName;
				}
				try {
					
					// Memory is the working set in kilobytes; if reading StartTime or another
					// property throws, the catch drops that process from the list.
					PListViewItem item = new PListViewItem(name, (process.WorkingSet/1024), process.Id, path, process.StartTime);
					processList.Items.Add(item);
				} catch {
				}
			}
			
			processList.Columns[0].Text = "File (" + processList.Items.Count + ")";
			// The count comes from a fresh process snapshot, so it can differ from the number of
			// rows added above.
			countLabel.Text = "Running Processes: " + System.Diagnostics.Process.GetProcesses().Length;
		}

		/// <summary>
		/// Clears every value cell and risk colour before a lookup; the Refresh paints the cleared
		/// form at once, since the lookup that follows blocks the UI thread.
		/// </summary>
		private void resetValues() {
			itemsFound = 0;
			progressBar.Value = 0;
			recommendation.Text = "Recommendation for :";
			progressLabel.Text = itemsFound + "/" + TOTAL_ITEMS + " Items found";
			
			this.fileItem.SubItems[ITEM_VALUE].Text = "";
			this.nameItem.SubItems[ITEM_VALUE].Text = "";
			this.authorItem.SubItems[ITEM_VALUE].Text = "";
			this.partOfItem.SubItems[ITEM_VALUE].Text = "";
			this.securityItem.SubItems[ITEM_VALUE].Text = "";
			this.securityItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.securityItem.Font = new Font(this.Font, FontStyle.Regular);
			
			this.spywareItem.SubItems[ITEM_VALUE].Text = "";
			this.spywareItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.spywareItem.Font = new Font(this.Font, FontStyle.Regular);
			
			this.adwareItem.SubItems[ITEM_VALUE].Text = "";
			this.adwareItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.adwareItem.Font = new Font(this.Font, FontStyle.Regular);
			
			this.virusItem.SubItems[ITEM_VALUE].Text = "";
			this.virusItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.virusItem.Font = new Font(this.Font, FontStyle.Regular);
			
			this.trojanItem.SubItems[ITEM_VALUE].Text = "";
			this.trojanItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.trojanItem.Font = new Font(this.Font, FontStyle.Regular);
			
			this.locationItem.SubItems[ITEM_VALUE].Text = "";
			
			this.descValue.Text = "";
			this.recValue.Text = "";
			this.Refresh();
		}
		
		/// <summary>
		/// A label missing from the page shows "Unknown"; the five yes/no risk fields pass through
		/// setColor so a "yes" turns its row red and bold. Callers invoke this only with a row
		/// selected, because the location comes from SelectedItems[0].
		/// </summary>
		private void populateInfo(Hashtable itemsTable, string name) {

			fileItem.SubItems[ITEM_VALUE].Text = itemsTable.ContainsKey(PROCESS_FILE)?(string) itemsTable[PROCESS_FILE]: UNKNOWN;
			nameItem.SubItems[ITEM_VALUE].Text = itemsTable.ContainsKey(PROCESS_NAME)?(string) itemsTable[PROCESS_NAME]: UNKNOWN;
			authorItem.SubItems[ITEM_VALUE].Text       = itemsTable.ContainsKey(AUTHOR)? (string) itemsTable[AUTHOR]: UNKNOWN;
			partOfItem.SubItems[ITEM_VALUE].Text       = itemsTable.ContainsKey(PART_OF)?(string) itemsTable[PART_OF]: UNKNOWN;
			securityItem.SubItems[ITEM_VALUE].Text     = itemsTable.ContainsKey(SECURITY_RISK)?setColor(securityItem, (string) itemsTable[SECURITY_RISK]): UNKNOWN;
			spywareItem.SubItems[ITEM_VALUE].Text      = itemsTable.ContainsKey(SPYWARE)?setColor(spywareItem, (string) itemsTable[SPYWARE]): UNKNOWN;
			adwareItem.SubItems[ITEM_VALUE].Text       = itemsTable.ContainsKey(ADWARE)?setColor(adwareItem, (string) itemsTable[ADWARE]): UNKNOWN;
			virusItem.SubItems[ITEM_VALUE].Text        = itemsTable.ContainsKey(VIRUS)? setColor(virusItem, (string) itemsTable[VIRUS]): UNKNOWN;
			trojanItem.SubItems[ITEM_VALUE].Text       = itemsTable.ContainsKey(TROJAN)? setColor(trojanItem, (string) itemsTable[TROJAN]): UNKNOWN;
			ListView list = getCurrentList();
			PListViewItem curItem = (PListViewItem) list.SelectedItems[0];
			locationItem.SubItems[ITEM_VALUE].Text     = curItem.Location;
			// Without a Description the process name is shown in its place.
			string desc = itemsTable.ContainsKey(DESCRIPTION)?(string) itemsTable[DESCRIPTION]:name; 
			highlightDescription(desc);
			recValue.Text = itemsTable.ContainsKey(RECOMMENDATION)?(string)itemsTable[RECOMMENDATION]:UNKNOWN;
			
			// Warns through a tooltip on the list when the page's file name differs, ignoring
			// case, from the selected row's name, for example a row "svchost.exe" answered by a
			// page for "svch0st.exe".
			if (!fileItem.SubItems[ITEM_VALUE].Text.Equals(UNKNOWN) && 
						!fileItem.SubItems[ITEM_VALUE].Text.ToLower().Equals(name.ToLower()) 
						&& getCurrentList().SelectedItems.Count > 0) {
				string ttip = "Process name( " + name + " ) and Process File( "
							+ fileItem.SubItems[ITEM_VALUE].Text + " ) are not the same. Please verify.";
				
				warningTip.SetToolTip(getCurrentList(), ttip);
				warningTip.AutoPopDelay = 10000;
				warningTip.Active = true;
			}
		}

		/// <summary>
		/// Repaints the form only when the current list has a selection.
		/// </summary>
		private void populateStatusBar(bool updateRisk) {
			ListView list = getCurrentList();
			if (list.SelectedItems.Count > 0) {
				this.Refresh();
			}
		}

		/// <summary>
		/// Appends the description word by word at the caret: colour and font are set before each
		/// insert, so words starting spyware, adware, virus or trojan come out red and bold, the
		/// process name blue and bold, "note:" bold on its own lines, and "Determining" opens a new
		/// paragraph. Each word is followed by a space; resetValues empties the box beforehand.
		/// </summary>
		private void highlightDescription(string desc) {
			string[] str = HIGHLIGHTS.Split(desc);
			Font f = descValue.Font;
			string outStr = "";
			// The page's file name is matched first; when the page gave none, the selected row's
			// text is used instead.
			string curName = fileItem.SubItems[ITEM_VALUE].Text;

			if (curName.Equals(UNKNOWN) && getCurrentList().SelectedItems.Count > 0) {
				curName = getCurrentList().SelectedItems[0].Text;
			}
			
			if (desc.ToLower().StartsWith(curName.ToLower()) && !curName.Equals(UNKNOWN)) {
				outStr = desc.Substring(0, curName.Length);
			}
			foreach (string s in str) {
				outStr = s;
				string _s = s.ToLower();
				descValue.SelectionColor = Color.Black;
				descValue.SelectionFont = f;
				if (_s.StartsWith("spyware") || _s.StartsWith("adware") || _s.StartsWith("virus") || _s.StartsWith("trojan")) {
					descValue.SelectionColor = Color.Red;
					descValue.SelectionFont = new Font(f, FontStyle.Bold);
				} else if (_s.Equals(curName.ToLower())) {
					descValue.SelectionColor = Color.Blue;
					descValue.SelectionFont = new Font(f, FontStyle.Bold);
				} else if (_s == "note:") {
					descValue.SelectionFont = new Font(f, FontStyle.Bold);
					outStr = "\r\n\r\n" + s + "\r\n";
				} else if (s == "Determining") {
					outStr = "\r\n\r\n" + s;
				}
				descValue.SelectedText = outStr + " ";
			}
			
		}

		/// <summary>
		/// Trims the value and, when it equals "YES" in any case, marks the row red and bold; any
		/// other value resets it to black and regular. Returns the trimmed text for display.
		/// </summary>
		private string setColor(ListViewItem item, string val) {
			val = val.Trim();
			if (val.ToUpper().Equals("YES")) {
				item.ForeColor = Color.Red;
				item.Font = new Font(this.Font, FontStyle.Bold);
			} else {
				item.ForeColor = Color.Black;
				item.Font = new Font(this.Font, FontStyle.Regular);
			}
			return val;
		}
		
		private void download(string pName) {
			// The name is percent-escaped, so the posted body is plain ASCII, for example
			// "files=my%20app.exe".
			string postData = "files=" + Uri.EscapeDataString(pName);
			
			ASCIIEncoding encoding=new ASCIIEncoding();
            
			
			byte[] data=encoding.GetBytes(postData);
			
			
			string downloadDir = createDownloadDir();
			// Makes the Download folder current so the relative "<name>.html" file below is
			// written inside it.
			Directory.SetCurrentDirectory(downloadDir);

			
			string referer = referers[random.Next(referers.Length)];
			
			// Prepare web request...
			Stream newStream = null;
			HttpWebRequest myRequest = null;
			HttpWebResponse myResponse = null;
			Stream resStream = null;
			StreamWriter sw = null;
			StreamReader sr = null;

			try {
				myRequest = (HttpWebRequest)WebRequest.Create(this.searchURL + "?");
				myRequest.UserAgent = "MSIE 6.0";
				myRequest.Method="POST";
				myRequest.ContentType="application/x-www-form-urlencoded";
				myRequest.ContentLength=data.Length;
				// A request that gets no answer within 10 seconds throws a WebException, which the
				// catch below reports.
				myRequest.Timeout = 10000;
				myRequest.Referer = referer;
				
				newStream = myRequest.GetRequestStream();
				newStream.Write(data,0,data.Length);
				
				// Execute the request
				myResponse = (HttpWebResponse)myRequest.GetResponse();
			} catch (WebException ) {
				progressTimer.Stop();
				MessageBox.Show("Error connecting to the webpage.", "Error");
			} catch (Exception ) {
				progressTimer.Stop();
				MessageBox.Show("Error connecting to the webpage.", "Error");
			}
			try {
				// We will read data via the response stream
				resStream = myResponse.GetResponseStream();

				// The page file is only created when saving is on, and it is written after
				// parseHTML has run on the same text.
				if (writeToFile) {
					sw = new StreamWriter(pName + ".html");
				}

				sr = new StreamReader(resStream);
				
				string str = sr.ReadToEnd();
				parseHTML(str);
				
				if (writeToFile && sw != null) {
					sw.Write(str);
				}
			}
			catch (Exception error) {
				Log.Write(error.Message);
			}
			finally {
				progressTimer.Stop();
				
				if (sw != null) {
					sw.Close();
				}
				if (sr != null) {
					sr.Close();
				}
				if (resStream != null) {
					resStream.Close();
				}
				if (myResponse != null) {
					myResponse.Close();
				}
				if (newStream != null) {
					newStream.Close();
				}
			}
		}

		/// <summary>
		/// Runs on its own thread: processes first, then startup items, each stopping early when
		/// downloadingAll is cleared; finally the controls are re-enabled through Invoke on the UI
		/// thread.
		/// </summary>
		private void downloadAllProcesses() {
			downloadingAll = true;
			for (int i = 0; i < processList.Items.Count && downloadingAll; i++) {
				listInvoke(processList, i);
			}
			startupList.SelectedItems.Clear();
			for (int i = 0; i < startupList.Items.Count && downloadingAll; i++) {
				listInvoke(startupList, i);
			}
			downloadingAll = false;
			processList.Invoke(cleanup);
		}
		
		/// <summary>
		/// Selects row index through Invoke, which blocks until selectItem returns; the selection
		/// raises SelectedIndexChanged, so the lookup for that row finishes on the UI thread before
		/// the 500 ms pause and the name is recorded.
		/// </summary>
		private void listInvoke(ListView list, int index) {
			try {	
				string name = "";
			
				// Process rows are keyed by PListViewItem.Name, startup rows by their visible
				// text; the same string in both lists is fetched once per run.
				if (list.Equals(processList)) {
					PListViewItem item = (PListViewItem)list.Items[index];
					name = item.Name;
				} else {
					ListViewItem item = list.Items[index];
					name = item.Text;
				}
			
				if (!downloaded.Contains(name)) {
					list.Invoke(this.itemSelect, new object[] {list, index});
					Thread.Sleep(500);
					downloaded.Add(name);
				}
			} catch (ArgumentOutOfRangeException err) {
				Log.Write(err.Message);
			} 
		}

		/// <summary>
		/// Switches the tab before selecting so getCurrentList returns this list when the selection
		/// event fires; a summary list row keeps the current tab.
		/// </summary>
		private void selectItem(ListView list, int i) {
			if (list.Equals(this.processList)) {
				processControl.SelectedIndex = PROCESS_PAGE;
			}
			if (list.Equals(this.startupList)) {
				processControl.SelectedIndex = STARTUP_PAGE;
			}
			list.Select();
			list.Items[i].Selected = true;
			list.Items[i].EnsureVisible();
			list.Scrollable = true;
		}

		private void downloadAllCleanup() {
			processList.Enabled = true;
			startupList.Enabled = true;
			summaryList.Enabled = true;
			processInfoList.Enabled = true;
			updateInfo.Enabled = true;
			this.searchWeb.Enabled = true;
		}

		/// <summary>
		/// Parses a page saved by an earlier download instead of fetching it again.
		/// </summary>
		private void parseFromFile(string file) {
			StreamReader sr = new StreamReader(file);
			try {
				string str = sr.ReadToEnd();
				parseHTML(str);
			} finally {
				sr.Close();
			}
		}

		/// <summary>
		/// Line breaks are removed first so text split across lines becomes one node; the nodes are
		/// then read as label, value pairs, and the first value found for each label is kept.
		/// </summary>
		private void parseHTML(string text) {
			// Create an empty Hashtable
			Hashtable itemsTable = new Hashtable();
			itemsFound = 0;
			text = text.Replace("\n","");
			text = text.Replace("\r", "");
			
			MatchCollection mc = FILE_VALUES.Matches(text);
			ArrayList fileValues = formatMC(mc);
			
			IEnumerator nodeEnum = fileValues.GetEnumerator();
			
			// The for counter bounds the pass, but the enumerator may advance several times per
			// turn, for the label, its value and any further Description or Recommendation nodes,
			// and MoveNext returning false ends the work.
			for (int i = 0; i < fileValues.Count; i++) {
				if (nodeEnum.MoveNext() && nodeEnum.Current is string) {
					string line = (string)nodeEnum.Current;
					if (!line.Equals("")) {
						string itemFound = valueFound(line);
						if (itemFound != null && nodeEnum.MoveNext()) {
							line = (string)nodeEnum.Current;
						
							// Strips the parenthesis and tab characters that surround values on
							// the page before the text is stored.
							line = line.Replace(" ( ", "");
							line = line.Replace("( ", "");
							line = line.Replace("\t", "");
						
							// Description and Recommendation may run over several nodes; up to
							// four following nodes are joined onto the value without separators, a
							// "Note" node inserts a note heading, a "For More Info About" or "To
							// get control" node ends the text, and a fifth node ends it with the
							// collected nodes dropped. Nodes read here are not checked as labels.
							if (itemFound.Equals(DESCRIPTION) || itemFound.Equals(RECOMMENDATION)) {
								ArrayList lines = new ArrayList();
								string current = null;
								bool addLines = true;
								while (addLines && nodeEnum.MoveNext()) {
									current = (string)nodeEnum.Current;
									
									if (current.Equals("Note")) {
										if (lines.Count > 0){
											foreach (string desc in lines) {
												line += desc;
											}
											lines.Clear();
									}
										line += "\r\n\r\nNote:\r\n";
									} else if (current.IndexOf("For More Info About") > -1 || 
											current.IndexOf("To get control") > -1) {
										addLines = false;
									}
									else {
										lines.Add(current);
										if (lines.Count > 4) {
											addLines = false;
										}
									}
									
								}
								if (lines.Count <= 4) {
									foreach (string desc in lines) {
										line += desc;
									}
								} 
							}
						// Puts the "Determining whether this" sentence in its own paragraph, then
						// drops every remaining "(".
						line = line.Replace("Determining whether this", "\r\n\r\nDetermining whether this");
						line = line.Replace("(", "");
						// A label seen again further down the page keeps its first value.
						if (itemsTable.ContainsKey(itemFound)) {
							continue;
						}
						itemsTable.Add(itemFound, line);
						itemsFound++;
						if (itemsFound == TOTAL_ITEMS) {
							break;
						}
						}
					}
				}
			}
			progressLabel.Text = itemsFound + "/" + TOTAL_ITEMS + " Items found";
			ListView list = getCurrentList();
			PListViewItem selItem = null;
			if (list.SelectedItems.Count > 0) {
				selItem = (PListViewItem)list.SelectedItems[0];
			}
			// The page counts as a threat when any stored value, lower-cased with spaces and "("
			// removed, is exactly "yes"; for example " Yes " qualifies.
			ICollection contents = itemsTable.Values;
			IEnumerator valueEnum = contents.GetEnumerator(); 
			bool threat = false;
			while (valueEnum.MoveNext() && !threat) {
				string value = ((string)valueEnum.Current).ToLower();
				value = value.Replace(" ", "");
				value = value.Replace("(", "");
				if (value.Equals("yes")) {
					threat = true;
				}
			}
			// A threat marks the row SECURITY_RISK in red and bold, adds a red copy to the summary
			// and remembers the row in threats for setPreviousColor.
			if (threat && selItem != null) {
				selItem.Risk = PListViewItem.SECURITY_RISK;
				selItem.Font = new Font(this.Font, FontStyle.Bold);
				selItem.ForeColor = Color.Red;
				
				PListViewItem summaryItem = new PListViewItem(selItem.Name, selItem.Risk, 
						selItem.Location, selItem.StartTime, selItem.MemUsage, selItem.ID);
				summaryItem.Font = new Font(this.Font, FontStyle.Bold);
				summaryItem.ForeColor = Color.Red;
				addSummaryItem(summaryItem);
				if (!threats.Contains(selItem)) {
					threats.Add(selItem);
				}	
			}
	
			if (selItem != null) {
				populateInfo(itemsTable, selItem.Name);
			}
			
			// Only a page with no threat sets the risk here; a threat keeps SECURITY_RISK.
			if (!threat && (itemsTable.ContainsKey(DESCRIPTION) || descValue.Text.StartsWith(UNKNOWN))) {
				// The risk comes from the description text already shown: any " virus" in it gives
				// CHECK_LOCATION, a text starting "Unknown" gives RISK_UNKNOWN, anything else
				// NO_RISK.
				if (selItem != null) {
					if (descValue.Text.IndexOf(" virus") >= 0) {
						selItem.Risk = PListViewItem.CHECK_LOCATION;
					} else if (descValue.Text.StartsWith(UNKNOWN)) {
						selItem.Risk = PListViewItem.RISK_UNKNOWN;
					} else {
						selItem.Risk = PListViewItem.NO_RISK;
					}
					
					PListViewItem summaryItem = new PListViewItem(selItem.Name, selItem.Risk, 
							selItem.Location, selItem.StartTime, selItem.MemUsage, selItem.ID);
					
					addSummaryItem(summaryItem);
				}
			}
		}

		/// <summary>
		/// Matches by PListViewItem.Equals; a new entry is added and the list sorted, while a match
		/// is replaced by the newer entry only when the newer one carries a known ID, so the latest
		/// risk shows. The header count is updated in both cases.
		/// </summary>
		private void addSummaryItem(PListViewItem summaryItem) {
			PListViewItem existing = null;
			foreach (PListViewItem item in summaryList.Items) {
				if (summaryItem.Equals(item)) {
					existing = item;
					break;
				} 
			}
			if (existing == null) {
				summaryList.Items.Add(summaryItem);
				summaryList.Sort();
			} else {
				if (summaryItem.ID != PListViewItem.iUNKNOWN) {
					int index = summaryList.Items.IndexOf(existing);
					summaryList.Items.RemoveAt(index);
					summaryList.Items.Add(summaryItem);
					summaryList.Sort();
				}
			}
			summaryList.Columns[0].Text = "File (" + summaryList.Items.Count + ")";
		}
		
		/// <summary>
		/// True when a summary row has both the same ID and the same name as l.
		/// </summary>
		private bool inList(PListViewItem l) {
			bool inList = false;
			foreach (PListViewItem item in summaryList.Items) {
				if (item.ID == l.ID && item.Name.Equals(l.Name)) {
					inList = true;
					break;
				}
			}
			return inList;
		}
		
		/// <summary>
		/// Maps the selected tab to its list, and returns null when no tab is selected.
		/// </summary>
		private ListView getCurrentList() {
			if (processControl.SelectedIndex == PROCESS_PAGE) {
				return processList;
			}
			if (processControl.SelectedIndex == STARTUP_PAGE) {
				return startupList;
			}
			if (processControl.SelectedIndex == SUMMARY_PAGE) {
				return summaryList;
			}
			return null;
		}

		/// <summary>
		/// Restores the row list_LostFocus highlighted: red when it is a threat, otherwise blue for
		/// terminated, green for just added and the default text colour for the rest.
		/// </summary>
		private void setPreviousColor() { 
			previousItem.BackColor = System.Drawing.SystemColors.Window;
		
			if (threats.Contains(previousItem)) {
				previousItem.ForeColor = Color.Red;
			} else {
				if (previousItem.State == PListViewItem.TERMINATED)  {
					previousItem.ForeColor = Color.Blue;
				} else if (previousItem.State == PListViewItem.JUST_ADDED) {
					previousItem.ForeColor = Color.Green;
				} else {
					previousItem.ForeColor = SystemColors.WindowText;
				}
			}

		}

		/// <summary>
		/// Remove is enabled only for terminated rows and Open only when the row's Location exists
		/// as a file; since the menu is shared, the state applies whichever list shows it.
		/// </summary>
		private void updateContextMenu() {
			ListView list = getCurrentList();

			if (((PListViewItem) list.SelectedItems[0]).State == PListViewItem.TERMINATED) {
				list.ContextMenu.MenuItems[REMOVE_ITEM].Enabled = true;
			} else {
				list.ContextMenu.MenuItems[REMOVE_ITEM].Enabled = false;
			}
			
			string loc = ((PListViewItem) list.SelectedItems[0]).Location;
			if (File.Exists(loc)) {
				list.ContextMenu.MenuItems[OPEN_ITEM].Enabled = true;
			} else {
				list.ContextMenu.MenuItems[OPEN_ITEM].Enabled = false;
			}
		}

		/// <summary>
		/// Compares lower-cased text, matching PROCESS_FILE anywhere in the node and every other
		/// label only as the whole node; returns null for a node that is not a label.
		/// </summary>
		private string valueFound(string line) {
			string itemFound = null;
			line = line.ToLower();
			
			if (line.Contains(PROCESS_FILE.ToLower())) {
				itemFound = PROCESS_FILE;
			} else if (line.Equals(PROCESS_NAME.ToLower())) {
				itemFound = PROCESS_NAME;
			} else if (line.Equals(DESCRIPTION.ToLower())) {
				itemFound = DESCRIPTION;
			} else if (line.Equals(RECOMMENDATION.ToLower())) {
				itemFound = RECOMMENDATION;
			} else if (line.Equals(AUTHOR.ToLower())) {
				itemFound = AUTHOR;
			} else if (line.Equals(PART_OF.ToLower())) {
				itemFound = PART_OF;
			} else if (line.Equals(SECURITY_RISK.ToLower())) {
				itemFound = SECURITY_RISK;
			} else if (line.Equals(SPYWARE.ToLower())) {
				itemFound = SPYWARE;
			} else if (line.Equals(ADWARE.ToLower())) {
				itemFound = ADWARE;
			} else if (line.Equals(VIRUS.ToLower())) {
				itemFound = VIRUS;
			} else if (line.Equals(TROJAN.ToLower())) {
				itemFound = TROJAN;
			}
			return itemFound;
		}

		/// <summary>
		/// Strips brackets, non-breaking-space entities, tabs and every "td" substring, including
		/// inside words; nodes left empty or as a single space are dropped.
		/// </summary>
		private ArrayList formatMC(MatchCollection mc) {
			ArrayList values = new ArrayList();
			foreach (Match m in mc) {
				string s = m.Value;
				s = s.Replace(">", "");
				s = s.Replace("<", "");
				s = s.Replace("&nbsp;", "");
				s = s.Replace("\t", "");
				
				s = s.Replace("td", "");
				// Only the first run of spaces is looked up, and Replace collapses every run of
				// exactly that length; for "a   b  c" the result is "a b  c".
				Match fixM = SPACES.Match(s);
				if (fixM.Value.Length > 0 && s.IndexOf(fixM.Value) > -1) {
					s = s.Replace(fixM.Value, " ");
				}
				if (s.Length > 0 && !s.Equals(" ")) {
					values.Add(s);
				}
			}
			return values;
		}

		/// <summary>
		/// Compares each live process by ID with the rows: a known process gets its memory column
		/// refreshed, an unknown one is added as a bold green JUST_ADDED row.
		/// </summary>
		private void addItems() {
			foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses()) {
				bool found = false;
				foreach (PListViewItem item in processList.Items) {
					if (item.ID == process.Id) {
						try {
							int newMem = process.WorkingSet/1024;
							if (item.MemUsage != newMem) {
								item.MemUsage = newMem;
							}
							// Rewrites the memory cell from MemUsageString on every tick, whether
							// or not the value changed.
							item.SubItems[PListViewItem.MEM_USAGE].Text = item.MemUsageString;
							found = true;
							break;
							} catch (System.Exception err) {
								Log.Write(err.Message);
							}
					}
				}
				if (!found) {
					string path = "";
					string name = "";
					
					// Modules can throw Win32Exception for protected or system processes; the row
					// is then added with an empty path and the bare process name.
					try {
						path = process.Modules[0].FileName;
						path = path.Replace(@"\??\", "");
						String[] file2Loc = getFileAndLocation(path);
						name = file2Loc[0];
						path = file2Loc[1];
						
					} catch (System.ComponentModel.Win32Exception) {
					}
					if (name.Equals("")){
						name = process.ProcessName;
					}
					
					
					
					// As in populateProcesses, a process that cannot be read or added is left out
					// rather than ending the tick before the rest are added and removeItems runs.
					try {
						PListViewItem item = new PListViewItem(name, (process.WorkingSet/1024), process.Id, path, process.StartTime);
						item.Font = new Font(this.Font, FontStyle.Bold);
						item.ForeColor = Color.Green;
						item.StartTimer();
						item.State = PListViewItem.JUST_ADDED;
						
						processList.Items.Add(item);
						processList.Columns[0].Text = "File (" + processList.Items.Count + ")";
					} catch {
					}
				}
			}
		}

		/// <summary>
		/// A row whose ID no longer appears among live processes turns bold blue and is marked
		/// TERMINATED once; the state check keeps later ticks from restarting its timer. Rows are
		/// not removed here, only through the context menu.
		/// </summary>
		private void removeItems() {
			bool found;
			foreach (PListViewItem item in processList.Items) {
				found = false;
				// Takes a fresh process snapshot for every row, so a tick costs one snapshot per
				// row.
				foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses()) {
					if (process.Id == item.ID) {
						found = true;
						break;
					}
				}
				if (!found && item.State != PListViewItem.TERMINATED) {
					item.Font = new Font(this.Font, FontStyle.Bold);
					item.ForeColor = Color.Blue;
					item.StartTimer();
					item.State = PListViewItem.TERMINATED;
				}
			}
		}

		/// <summary>
		/// Clicking the current sort column flips its order; a new column starts ascending, except
		/// index 1, which starts descending so the largest memory use comes first. On the startup
		/// and summary lists index 1 is the Name or Risk column and starts descending too.
		/// </summary>
		private void list_ColumnClick(object sender, ColumnClickEventArgs e) {
			ListViewColumnSorter sorter = null;
			if (Object.ReferenceEquals(sender, processList)) {
				sorter = lvcs;
			} else if (Object.ReferenceEquals(sender, startupList)) {
				sorter = startuplvcs;
			} else {
				sorter = summarylvcs;
			}

			if (e.Column == sorter.SortColumn) {
		        // Reverse the current sort direction for this column.
				if (sorter.Order == SortOrder.Ascending) {
					sorter.Order = SortOrder.Descending;
				} else {
					sorter.Order = SortOrder.Ascending;
				}
			} else {
		        // Set the column number that is to be sorted; default to ascending.
				sorter.SortColumn = e.Column;
				if (sorter.SortColumn == P_MEM_USAGE) {
					sorter.Order = SortOrder.Descending;
				} else {
					sorter.Order = SortOrder.Ascending;
				}
			}
			
			// Perform the sort with these new sort options.
			if (Object.ReferenceEquals(sender, processList)) {
				processList.Sort();
			} else if (Object.ReferenceEquals(sender, startupList)) {
				startupList.Sort();
			} else if (Object.ReferenceEquals(sender, summaryList)) {
				summaryList.Sort();
			}
		}

		/// <summary>
		/// Reads the list from the selected tab instead of the sender, since list_Click calls this
		/// with null arguments. Deselection only restores the previous row's colours; a right-click
		/// updates the context menu; a left selection runs the lookup synchronously between
		/// resetValues and the final progress value of 100.
		/// </summary>
		private void list_SelectedIndexChanged(object sender, System.EventArgs e) {
			ListView list = getCurrentList();
			list.Enabled = true;
			searchWeb.Enabled = true;
			
			if (this.previousItem != null) {
				setPreviousColor();
			}

			if (list.SelectedItems.Count > 0) {
				this.previousItem = (PListViewItem) list.SelectedItems[0];
				if (rightClick) {
					updateContextMenu();
				} else {
					resetValues();
					progressBar.Value = 0;
					progressLabel.Text = "0/" + TOTAL_ITEMS + " Items found";
					populateStatusBar(false);
					this.Refresh();
					processing = true; //set processing to true
					progressTimer.Start();
					if (list.SelectedItems.Count > 0) {
						string curItemName = list.SelectedItems[0].Text;
						string fileName = curItemName + ".html";
						recommendation.Text = "Recommendation for " + curItemName + ":";
						
						// Makes the Download folder current, so the relative fileName above is
						// checked and written there.
						Directory.SetCurrentDirectory(createDownloadDir());
						
						updateInfo.Enabled = false;
						// With saving on, a cached page is parsed instead of fetched, and the
						// Update button is enabled to force a new fetch.
						if (writeToFile) {
							if (File.Exists(fileName))  {
								parseFromFile(fileName);
							} else {
								download(curItemName);
							}
							updateInfo.Enabled = true;
						} else {
							download(curItemName);
						}
						progressTimer.Stop();
					}
					processing = false; //set processing to false
					progressBar.Value = 100;
				}	
			}
			
			populateStatusBar(true);
			list.Enabled = true;
		}

		/// <summary>
		/// Each mouse move over the location row with a value recreates the tooltip carrying the
		/// full path; anywhere else the tooltip is disposed, so it appears only over that row.
		/// </summary>
		private void processInfoList_Hover(object sender, MouseEventArgs e) {
			ListViewItem item = processInfoList.GetItemAt(e.X, e.Y);
			if (item != null && item.Equals(locationItem)) {
				
				if (item.SubItems[ITEM_VALUE].Text != "") {
					locationToolTip.Dispose();
					locationToolTip = new ToolTip();
					locationToolTip.SetToolTip(processInfoList, item.SubItems[ITEM_VALUE].Text);
					locationToolTip.AutoPopDelay = 10000;
				} else {
					locationToolTip.Dispose();
				}
			} else {
				locationToolTip.Dispose();
			}
		}
		
		/// <summary>
		/// A right-click enables Open Containing Folder only when the selected info row is the
		/// location row.
		/// </summary>
		private void processInfoList_Click(object sender, MouseEventArgs e) {
			if (processInfoList.SelectedItems.Count > 0 && 
					(e.Button == MouseButtons.Right)) { 
				
				processInfoList.ContextMenu.MenuItems[OPEN_ITEM].Enabled = false;
				
				ListViewItem item = processInfoList.SelectedItems[0];
				if (item.Equals(locationItem) && !item.Text.Equals("")) {
					processInfoList.ContextMenu.MenuItems[OPEN_ITEM].Enabled = true;
				} 
			}
		}

		/// <summary>
		/// Any mouse-down over a list stops Download All after its current item. A left-click on
		/// the row already selected re-runs the lookup, since SelectedIndexChanged does not fire
		/// when the selection stays the same.
		/// </summary>
		private void list_Click(object sender, MouseEventArgs e) {
			downloadingAll = false;
			ListView list = getCurrentList();
			ListViewItem item = list.GetItemAt(e.X, e.Y);
			
				if (item != null) {
					if (e.Button == MouseButtons.Right) {
						rightClick = true;
					} else {
						rightClick = false;
						if (item.Equals(previousItem)) {
							list_SelectedIndexChanged(null, null);
						}
					}
				} else {
					rightClick = false;
				}
		}

		/// <summary>
		/// Keeps the selected row painted as highlighted after focus leaves the list;
		/// setPreviousColor undoes this on the next selection.
		/// </summary>
		private void list_LostFocus(object sender, EventArgs e) {
			ListView list = getCurrentList();
			if (list.SelectedItems.Count > 0) {
				ListViewItem item = list.SelectedItems[0];
				item.BackColor = System.Drawing.SystemColors.Highlight;
				item.ForeColor = System.Drawing.SystemColors.HighlightText;
			}
		}

		private void removeItem_Click(object sender, EventArgs e) {
			ListView list = getCurrentList();
			// Removal is refused on the startup list; updateContextMenu enables the entry only for
			// terminated rows.
			if (!Object.ReferenceEquals(list, startupList) && list.SelectedItems.Count > 0) {
					list.SelectedItems[0].Remove();
				processList.Columns[0].Text = "File (" + processList.Items.Count + ")";
			}
		}

		private void openItem_Click(object sender, EventArgs e) {
			string loc = "";
			MenuItem target = (MenuItem) sender;
			ListView list = getCurrentList();
			// The sender tells which menu was used: the shared list menu takes the selected row's
			// Location, the info menu takes the value cell of the selected info row.
			if (target.Equals(list.ContextMenu.MenuItems[OPEN_ITEM]) && list.SelectedItems.Count > 0) {
				loc = ((PListViewItem) list.SelectedItems[0]).Location;
			} else if (target.Equals(processInfoList.ContextMenu.MenuItems[OPEN_ITEM]) && 
					processInfoList.SelectedItems.Count > 0) {
				loc = processInfoList.SelectedItems[0].SubItems[ITEM_VALUE].Text;
			}
			
			// Only an existing file is opened, in an Explorer window with that file selected.
			if (File.Exists(loc)) {
				System.Diagnostics.Process explorer = new System.Diagnostics.Process();
				explorer.StartInfo.FileName = "explorer.exe";
				explorer.StartInfo.Arguments = "/Select,\"" + loc + "\"";
				
				explorer.Start();
			}
		}

		private void tray_DoubleClick(Object sender, EventArgs e) {
			Show();
			TopMost = true;    // make sure we get focus
			TopMost = false;   // then restore us to normal, otherwise we'll stay Always On Top
			WindowState = FormWindowState.Normal;
		}

		private void min_Click(Object sender, EventArgs e) {
			Hide();
			WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// With saving on, the Update button is enabled so a page can be fetched again instead of
		/// read from its cached file.
		/// </summary>
		private void saveItem_Click(object sender, EventArgs e) {
			writeToFile = !writeToFile;
			saveItem.Checked = writeToFile;
			updateInfo.Enabled = writeToFile;
		}

		private void aboutItem_Click(object sender, EventArgs e) {
			About about = new About();
			about.Show();
		}

		/// <summary>
		/// Wraps the bar back to zero at 100; with the default Step of 10 it fills in ten ticks,
		/// about one second at the 100 ms interval, and starts over.
		/// </summary>
		private void progressTimer_Tick(object sender, System.Timers.ElapsedEventArgs e) {
			if (progressTimer.Enabled){
				if (progressBar.Value >= 100) {
					progressBar.Value = 0;
				}
				progressBar.PerformStep();
			}
		}

		/// <summary>
		/// Runs every 5000 ms on the UI thread, which refreshTimer's SynchronizingObject hands it
		/// to, and is skipped while processing is true.
		/// </summary>
		private void refreshTimer_Tick(object sender, System.Timers.ElapsedEventArgs e) {
			if (refreshTimer.Enabled && !processing) {
				addItems();
		        removeItems();
		        // The count comes from a fresh snapshot rather than the row count, which also
		        // includes terminated rows.
		        countLabel.Text = "Running Processes: " + System.Diagnostics.Process.GetProcesses().Length;
			}
		}

		/// <summary>
		/// Fetches again for the selected rows regardless of any cached file; with saving on, the
		/// fetched page overwrites that file.
		/// </summary>
		private void updateInfo_Click(object sender, EventArgs e) {
			resetValues();
			ListView list = getCurrentList();
			list.Select();
			progressTimer.Start();
			foreach (PListViewItem item in list.SelectedItems) {
				download(item.Name);
			}
			populateStatusBar(true);
			progressTimer.Stop();
		}
		

		private void downloadAll_Click(object sender, EventArgs e) {
			updateInfo.Enabled = false;
			this.searchWeb.Enabled = false;

			// A fresh list makes every name eligible again, including those fetched in an earlier
			// run.
			downloaded = new ArrayList();
			// Showing the Startup tab sorts its list, which downloadAllProcesses reads by index
			// from its own thread; under Mono a list that has never been shown is not yet sorted.
			processControl.SelectedIndex = STARTUP_PAGE;
			
			// The worker thread keeps the UI responsive between rows; each lookup itself still
			// runs on the UI thread through Invoke.
			downloadThread = new Thread(new ThreadStart(this.downloadAllProcesses));
			downloadThread.Start();
		}

		private void closeWindow_Click(object sender, EventArgs e) {
			base.Dispose();
		}
		
		private void exitItem_Click(object sender, EventArgs e) {
			this.Close();
		}
		
		/// <summary>
		/// Uses the selected row's text, or else the page's file name when it is known and not
		/// empty; nothing happens when neither exists.
		/// </summary>
		private void searchWeb_Click(object sender, EventArgs e) {
			string name = null;
			if (getCurrentList().SelectedItems.Count > 0) {
				name = getCurrentList().SelectedItems[0].Text;
			} else if (!fileItem.SubItems[ITEM_VALUE].Text.Equals(UNKNOWN) && 
					!fileItem.SubItems[ITEM_VALUE].Text.Equals("")) {
				name = fileItem.SubItems[ITEM_VALUE].Text;
			}
			if (name != null) {
				// Escapes the name and turns encoded spaces into "+", so "my app.exe" becomes
				// "my+app.exe" in the query.
				name = Uri.EscapeDataString(name).Replace("%20", "+");
				System.Diagnostics.Process.Start("http://www.google.com/search?q=" + name);
			}
		}
		
		private void descValue_LinkClicked(object sender, LinkClickedEventArgs e) {
			string link = e.LinkText;
			if (link != null && link.StartsWith("www.", StringComparison.OrdinalIgnoreCase)) {
				link = Uri.UriSchemeHttp + Uri.SchemeDelimiter + link;
			}
			Uri uri;
			if (Uri.TryCreate(link, UriKind.Absolute, out uri) &&
					(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
				System.Diagnostics.Process.Start(uri.AbsoluteUri);
			}
		}

		/// <summary>
		/// A searchURL.txt in the starting directory replaces the default only when its text is
		/// longer than 10 characters; the text is used as read, including any trailing line break.
		/// </summary>
		private void loadSearchURL() {
			string file = workDir + "\\searchURL.txt";
			StreamReader sr = null;
			if (File.Exists(file)) {
				try {
					sr = new StreamReader(new FileStream(file, FileMode.Open));
					string str = sr.ReadToEnd();
					if (str != null && str.Length > 10) {
						this.searchURL = str;
					}
				} catch (Exception ) {
					MessageBox.Show("Error loading searchURL");
				} finally {
					if (sr != null){
						sr.Close();
					}
				}
			}
		}
		
		/// <summary>
		/// Writes the current lookup URL to searchURL.txt in the starting directory, where
		/// loadSearchURL reads it at the next start.
		/// </summary>
		private void saveSearchURL() {
			string file = workDir + "\\searchURL.txt";
			StreamWriter sw = null;
			try {
				
				sw = new StreamWriter(file);
				sw.Write(searchURL);
				
			} catch (Exception ) {
				MessageBox.Show("Error saving searchURL", "Error");
			} finally {
				if (sw != null) {
					sw.Close();
				}
			}
		}
		/**
		* The main entry point for the application.
		*/
		[STAThread]
		static void Main() {
			// The single-threaded apartment marked above is required for Windows Forms and for the
			// scripting shell object used to resolve shortcuts.
			Application.Run(new ProcessInfo());
		}

		#region Windows Form Designer generated code
		/**
		 * Required method for Designer support - do not modify
		 * the contents of this method with the code editor.
		 */
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessInfo));
			this.cTag = new ColumnHeader();
			this.cValue = new ColumnHeader();
			this.description = new Label();
			this.recommendation = new Label();
			this.recValue = new TextBox();
			this.mainMenu = new MainMenu(this.components);
			this.fileMenu = new MenuItem();
			this.downloadAllItem = new MenuItem();
			this.exitItem = new MenuItem();
			this.optionsMenu = new MenuItem();
			this.saveItem = new MenuItem();
			this.helpMenu = new MenuItem();
			this.aboutMenu = new MenuItem();
			this.helpItem = new MenuItem();
			this.updateInfo = new Button();
			this.progressBar = new ProgressBar();
			this.progressLabel = new Label();
			this.descValue = new RichTextBox();
			this.countLabel = new Label();
			this.closeWindow = new Button();
			this.processList = new ListView();
			this.processInfoList = new ListView();
			this.processControl = new TabControl();
			this.processPage = new TabPage();
			this.startupPage = new TabPage();
			this.startupList = new ListView();
			this.summaryPage = new TabPage();
			this.summaryList = new ListView();
			this.warningTip = new ToolTip(this.components);
			this.searchWeb = new Button();
			this.skinEngine1 = new Sunisoft.IrisSkin.SkinEngine(this);
			this.processControl.SuspendLayout();
			this.processPage.SuspendLayout();
			this.startupPage.SuspendLayout();
			this.summaryPage.SuspendLayout();
			this.SuspendLayout();
			//
			// cTag
			//
			this.cTag.Text = "Tag";
			this.cTag.Width = 125;
			//
			// cValue
			//
			this.cValue.Text = "Value";
			this.cValue.TextAlign = HorizontalAlignment.Center;
			this.cValue.Width = 200;
			//
			// description
			//
			this.description.Location = new System.Drawing.Point(304, 216);
			this.description.Name = "description";
			this.description.Size = new System.Drawing.Size(100, 16);
			this.description.TabIndex = 2;
			this.description.Text = "Description:";
			//
			// recommendation
			//
			this.recommendation.Location = new System.Drawing.Point(304, 376);
			this.recommendation.Name = "recommendation";
			this.recommendation.Size = new System.Drawing.Size(288, 16);
			this.recommendation.TabIndex = 4;
			this.recommendation.Text = "Recommendation for:";
			//
			// recValue
			//
			this.recValue.BackColor = System.Drawing.Color.White;
			this.recValue.Location = new System.Drawing.Point(304, 400);
			this.recValue.Multiline = true;
			this.recValue.Name = "recValue";
			this.recValue.ReadOnly = true;
			this.recValue.ScrollBars = ScrollBars.Vertical;
			this.recValue.Size = new System.Drawing.Size(344, 64);
			this.recValue.TabIndex = 7;
			//
			// mainMenu
			//
			this.mainMenu.MenuItems.AddRange(new MenuItem[] {
							this.fileMenu,
							this.optionsMenu,
							this.helpMenu});
			//
			// fileMenu
			//
			this.fileMenu.Index = 0;
			this.fileMenu.MenuItems.AddRange(new MenuItem[] {
							this.downloadAllItem,
							this.exitItem});
			this.fileMenu.Text = "&File";
			//
			// downloadAllItem
			//
			this.downloadAllItem.Index = 0;
			this.downloadAllItem.Text = "Download &All";
			this.downloadAllItem.Click += new System.EventHandler(this.downloadAll_Click);
			//
			// exitItem
			//
			this.exitItem.Index = 1;
			this.exitItem.Text = "E&xit";
			this.exitItem.Click += new System.EventHandler(this.exitItem_Click);
			//
			// optionsMenu
			//
			this.optionsMenu.Index = 1;
			this.optionsMenu.MenuItems.AddRange(new MenuItem[] {
							this.saveItem});
			this.optionsMenu.Text = "&Options";
			//
			// saveItem
			//
			this.saveItem.Index = 0;
			this.saveItem.Text = "&Save HTML Files";
			this.saveItem.Click += new System.EventHandler(this.saveItem_Click);
			//
			// helpMenu
			//
			this.helpMenu.Index = 2;
			this.helpMenu.MenuItems.AddRange(new MenuItem[] {
							this.aboutMenu,
							this.helpItem});
			this.helpMenu.Text = "&Help";
			this.helpMenu.Click += new System.EventHandler(this.helpMenu_Click);
			//
			// aboutMenu
			//
			this.aboutMenu.Index = 0;
			this.aboutMenu.Text = "&About";
			this.aboutMenu.Click += new System.EventHandler(this.aboutItem_Click);
			//
			// helpItem
			//
			this.helpItem.Index = 1;
			this.helpItem.Text = "Help";
			this.helpItem.Click += new System.EventHandler(this.helpItem_Click);
			//
			// updateInfo
			//
			this.updateInfo.Enabled = false;
			this.updateInfo.Location = new System.Drawing.Point(584, 192);
			this.updateInfo.Name = "updateInfo";
			this.updateInfo.Size = new System.Drawing.Size(64, 24);
			this.updateInfo.TabIndex = 8;
			this.updateInfo.Text = "Update";
			this.updateInfo.Click += new System.EventHandler(this.updateInfo_Click);
			//
			// progressBar
			//
			this.progressBar.Location = new System.Drawing.Point(8, 512);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(256, 13);
			this.progressBar.TabIndex = 9;
			this.progressBar.Click += new System.EventHandler(this.progressBar_Click);
			//
			// progressLabel
			//
			this.progressLabel.Location = new System.Drawing.Point(271, 506);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(104, 24);
			this.progressLabel.TabIndex = 10;
			this.progressLabel.Text = "0/11 Items found";
			this.progressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// descValue
			//
			this.descValue.Location = new System.Drawing.Point(304, 240);
			this.descValue.Name = "descValue";
			this.descValue.ReadOnly = true;
			this.descValue.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.descValue.Size = new System.Drawing.Size(344, 120);
			this.descValue.TabIndex = 11;
			this.descValue.Text = "";
			this.descValue.LinkClicked += new LinkClickedEventHandler(this.descValue_LinkClicked);
			//
			// countLabel
			//
			this.countLabel.Location = new System.Drawing.Point(8, 472);
			this.countLabel.Name = "countLabel";
			this.countLabel.Size = new System.Drawing.Size(144, 16);
			this.countLabel.TabIndex = 12;
			this.countLabel.Text = "Running Processes:";
			this.countLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// closeWindow
			//
			this.closeWindow.Enabled = true;
			this.closeWindow.Location = new System.Drawing.Point(576, 508);
			this.closeWindow.Name = "closeWindow";
			this.closeWindow.Size = new System.Drawing.Size(72, 21);
			this.closeWindow.TabIndex = 15;
			this.closeWindow.Text = "Close";
			this.closeWindow.Click += new System.EventHandler(this.closeWindow_Click);
			//
			// processList
			//
			this.processList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.processList.FullRowSelect = true;
			this.processList.GridLines = true;
			this.processList.Location = new System.Drawing.Point(8, 8);
			this.processList.MultiSelect = false;
			this.processList.Name = "processList";
			this.processList.Size = new System.Drawing.Size(232, 412);
			this.processList.TabIndex = 16;
			this.processList.UseCompatibleStateImageBehavior = false;
			this.processList.View = View.Details;
			this.processList.SelectedIndexChanged += new EventHandler(this.list_SelectedIndexChanged);
			this.processList.ColumnClick += new ColumnClickEventHandler(this.list_ColumnClick);
			this.processList.MouseDown += new MouseEventHandler(this.list_Click);
			//
			// processInfoList
			//
			this.processInfoList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.processInfoList.FullRowSelect = true;
			this.processInfoList.GridLines = true;
			this.processInfoList.Location = new System.Drawing.Point(304, 8);
			this.processInfoList.MultiSelect = false;
			this.processInfoList.Name = "processInfoList";
			this.processInfoList.Size = new System.Drawing.Size(344, 176);
			this.processInfoList.TabIndex = 17;
			this.processInfoList.UseCompatibleStateImageBehavior = false;
			this.processInfoList.View = View.Details;
			this.processInfoList.MouseMove += new MouseEventHandler(this.processInfoList_Hover);
			this.processInfoList.MouseDown += new MouseEventHandler(this.processInfoList_Click);
			//
			// processControl
			//
			this.processControl.Controls.Add(this.processPage);
			this.processControl.Controls.Add(this.startupPage);
			this.processControl.Controls.Add(this.summaryPage);
			this.processControl.Location = new System.Drawing.Point(8, 8);
			this.processControl.Name = "processControl";
			this.processControl.SelectedIndex = 0;
			this.processControl.ShowToolTips = true;
			this.processControl.Size = new System.Drawing.Size(256, 456);
			this.processControl.TabIndex = 18;
			//
			// processPage
			//
			this.processPage.Controls.Add(this.processList);
			this.processPage.Location = new System.Drawing.Point(4, 22);
			this.processPage.Name = "processPage";
			this.processPage.Size = new System.Drawing.Size(248, 430);
			this.processPage.TabIndex = 0;
			this.processPage.Text = "Processes";
			this.processPage.ToolTipText = "Running Processes";
			//
			// startupPage
			//
			this.startupPage.Controls.Add(this.startupList);
			this.startupPage.Location = new System.Drawing.Point(4, 22);
			this.startupPage.Name = "startupPage";
			this.startupPage.Size = new System.Drawing.Size(248, 430);
			this.startupPage.TabIndex = 1;
			this.startupPage.Text = "Startup";
			this.startupPage.ToolTipText = "Startup Processes";
			//
			// startupList
			//
			this.startupList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.startupList.FullRowSelect = true;
			this.startupList.GridLines = true;
			this.startupList.Location = new System.Drawing.Point(8, 8);
			this.startupList.MultiSelect = false;
			this.startupList.Name = "startupList";
			this.startupList.Size = new System.Drawing.Size(232, 412);
			this.startupList.TabIndex = 19;
			this.startupList.UseCompatibleStateImageBehavior = false;
			this.startupList.View = View.Details;
			this.startupList.SelectedIndexChanged += new EventHandler(this.list_SelectedIndexChanged);
			this.startupList.ColumnClick += new ColumnClickEventHandler(this.list_ColumnClick);
			this.startupList.MouseDown += new MouseEventHandler(this.list_Click);
			//
			// summaryPage
			//
			this.summaryPage.Controls.Add(this.summaryList);
			this.summaryPage.Location = new System.Drawing.Point(4, 22);
			this.summaryPage.Name = "summaryPage";
			this.summaryPage.Size = new System.Drawing.Size(248, 430);
			this.summaryPage.TabIndex = 2;
			this.summaryPage.Text = "Summary";
			//
			// summaryList
			//
			this.summaryList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.summaryList.FullRowSelect = true;
			this.summaryList.GridLines = true;
			this.summaryList.Location = new System.Drawing.Point(8, 8);
			this.summaryList.MultiSelect = false;
			this.summaryList.Name = "summaryList";
			this.summaryList.Size = new System.Drawing.Size(232, 412);
			this.summaryList.TabIndex = 20;
			this.summaryList.UseCompatibleStateImageBehavior = false;
			this.summaryList.View = View.Details;
			this.summaryList.SelectedIndexChanged += new EventHandler(this.list_SelectedIndexChanged);
			this.summaryList.ColumnClick += new ColumnClickEventHandler(this.list_ColumnClick);
			this.summaryList.MouseDown += new MouseEventHandler(this.list_Click);
			//
			// searchWeb
			//
			this.searchWeb.Enabled = false;
			this.searchWeb.Location = new System.Drawing.Point(496, 192);
			this.searchWeb.Name = "searchWeb";
			this.searchWeb.Size = new System.Drawing.Size(80, 24);
			this.searchWeb.TabIndex = 19;
			this.searchWeb.Text = "Search Web";
			this.searchWeb.Click += new EventHandler(this.searchWeb_Click);
			//
			// skinEngine1
			//
			this.skinEngine1.SerialNumber = "YOUR_IRISSKIN_SERIAL_NUMBER";
			this.skinEngine1.SkinFile = "C:\\Program Files\\IrisSkin\\Skins\\RealOne\\RealOne.ssk";
			this.skinEngine1.SkinStreamMain = ((System.IO.Stream)(resources.GetObject("skinEngine1.SkinStreamMain")));
			//
			// ProcessInfo
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(666, 537);
			this.Controls.Add(this.searchWeb);
			this.Controls.Add(this.processControl);
			this.Controls.Add(this.processInfoList);
			this.Controls.Add(this.closeWindow);
			this.Controls.Add(this.countLabel);
			this.Controls.Add(this.descValue);
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.updateInfo);
			this.Controls.Add(this.recValue);
			this.Controls.Add(this.recommendation);
			this.Controls.Add(this.description);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(800, 800);
			this.Menu = this.mainMenu;
			this.Name = "ProcessInfo";
			this.Text = "Process Security Manager";
			this.processControl.ResumeLayout(false);
			this.processPage.ResumeLayout(false);
			this.startupPage.ResumeLayout(false);
			this.summaryPage.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void searchItem_Click(object sender, EventArgs e) {
			
		}

		private void progressBar_Click(object sender, EventArgs e) {
		
		}

		/// <summary>
		/// Builds the help text from paragraphs each led by two line breaks and shows it in a
		/// message box titled like the tray icon.
		/// </summary>
		private void helpItem_Click(object sender, EventArgs e) {
			string helptext = "";
			helptext += "\n\nSelect an item from the left list and information about the Process will be downloaded and shown.";
			helptext += "\n\nSelect Options->Save HTML Files to save the downloaded information to your computer's current Directory.";
			helptext += "\n\nRight-click on one of the items in either list to open its containing folder or remove it from the list(terminated Processes only).";
			helptext += "\n\nGreen items mean that the Process has just been started. Blue items mean that the Process has been terminated.";
			
			MessageBox.Show(helptext, "Process Security Manager");
		}

		private void helpMenu_Click(object sender, EventArgs e) {
			
		}

	}
}
