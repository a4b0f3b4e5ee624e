using System;

namespace Processes
{
	/// <summary>
	/// A list row for one process: the name, then memory as "N Kb" or a risk label in the second
	/// column. It also holds the run state and a risk level.
	/// </summary>
	public class PListViewItem : System.Windows.Forms.ListViewItem
	{
		string processName;
		int processMemUsage;
		int processID;
		string processLocation;
		System.Timers.Timer itemTimer;
		int state;
		int risk;
		DateTime startTime;

		/// <summary>
		/// Subitem index of the memory column, which the sorter uses for numeric ordering.
		/// </summary>
		public static readonly int MEM_USAGE = 1;
		/// <summary>
		/// State values. TERMINATED shares the value 1 with MEM_USAGE, but the two are used in
		/// unrelated places.
		/// </summary>
		public static readonly int RUNNING =0;
		public static readonly int TERMINATED= 1;
		public static readonly int JUST_ADDED = 2;

		/// <summary>
		/// Markers for fields that are not known. An ID of -1 makes Equals skip the location check.
		/// </summary>
		public static readonly int iUNKNOWN = -1;
		public static readonly string sUNKNOWN = "";

		public static readonly int NO_RISK = 0;
		public static readonly int CHECK_LOCATION = 1;
		public static readonly int SECURITY_RISK = 2;
		public static readonly int RISK_UNKNOWN = 3;
		public static readonly int RISK_PROCESSING = 4;

		public PListViewItem()
		{
			processName = sUNKNOWN;
			processMemUsage = iUNKNOWN;
			processID = iUNKNOWN;
			processLocation = sUNKNOWN;
			itemTimer = null;
			state = RUNNING;
			risk = RISK_PROCESSING;
			startTime = DateTime.MinValue;
		}

		public PListViewItem(string name, int usage, int ID, string location, DateTime startTime) : base 
																				(new string[] {name, 
																                              string.Format ("{0:0,0} Kb", usage)})
		{
			this.processName = name;
			this.processMemUsage = usage;
			this.processID = ID;
			this.processLocation = location;
			this.itemTimer = null;
			this.state = RUNNING;
			this.risk = RISK_PROCESSING;
			this.startTime=startTime;
		}

		//this constructor is used by the ProcessProfile 
		//class
		public PListViewItem(string file, string name, string location) 
					: base(new string[]{file, name})
		{
			this.processName = file;
			this.processMemUsage = iUNKNOWN;
			this.processID = iUNKNOWN;
			this.processLocation = location;
			this.itemTimer = null;
			// Profile rows are not live processes, so their state is iUNKNOWN rather than any of
			// the running states.
			this.state = iUNKNOWN;
			this.risk = RISK_PROCESSING;
			this.startTime=DateTime.MinValue;
		}

		//used by ProfileMakerForm
		public PListViewItem(string file, int risk, string location, 
			DateTime startTime, int usage, int id) 
					: base(new string[]{file, ""})
		{
			this.processName = file;
			this.processMemUsage = usage;
			this.processID = id;
			this.processLocation = location;
			this.itemTimer = null;
			this.state = iUNKNOWN;
			this.risk = risk;
			//set the correct display string based on the risk
			this.SubItems[1].Text = RiskString;
			this.startTime=startTime;
		}

		/// <summary>
		/// Runs once, 10 s after StartTimer. The timer fires on a thread-pool thread, so a row shown
		/// in a list is restyled on that list's UI thread. Blue rows turn italic and green rows go
		/// back to regular. Other colours keep their font.
		/// </summary>
		private void itemTimer_Tick(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (this.ListView != null && this.ListView.InvokeRequired)
			{
				this.ListView.BeginInvoke(new System.Timers.ElapsedEventHandler(this.itemTimer_Tick), 
					new object[] {sender, e});
				return;
			}
			//switch the font if the item has just been added
			//(indicated by its Blue fore color)
			if (this.ForeColor == System.Drawing.Color.Blue)
			{
				//keep the blue color and use an italic font
				this.ForeColor = System.Drawing.Color.Blue;
				// Font and ForeColor are only compared and set here. Nothing in this method resets
				// the colour.
				this.Font = new System.Drawing.Font (this.Font, 
					System.Drawing.FontStyle.Italic);
			}
			//if the item's forecolor is set to Green, keep it
			//and use a regular font
			else if (this.ForeColor == System.Drawing.Color.Green)
			{
				this.ForeColor = System.Drawing.Color.Green;
				this.Font = new System.Drawing.Font (this.Font, 
					System.Drawing.FontStyle.Regular);
			}

			//self-destruct
			itemTimer.Stop();
		}

		public void StartTimer()
		{
			// The timer is created only once per item, so calling StartTimer again restarts the
			// same 10 s wait.
			if (this.itemTimer == null) 
			{
				//for 10000ms = 10s
				itemTimer = new System.Timers.Timer();
				itemTimer.Interval = 10000;
				itemTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.itemTimer_Tick);
			}

			itemTimer.Start();
		}

		public override string ToString()
		{
			return processName + ", " + processID + ", " + 
				processMemUsage + ", " + processLocation;
		}
		
		/// <summary>
		/// Two rows are equal when the names match and either the locations match or one side's ID
		/// is unknown. This lets profile entries match live processes. GetHashCode is not
		/// overridden to go with it.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj is PListViewItem)
			{
				PListViewItem pItem = (PListViewItem) obj;
				// Throws NullReferenceException if this item's processName is null.
				if(processName.Equals(pItem.processName))
				{
				 if (processLocation.Equals(pItem.processLocation) ||
						pItem.processID == iUNKNOWN || processID == iUNKNOWN)
						return true;
				}
			}

			return false;
		}

		public string Name  
		{
			get { return processName; }
		}

		public int MemUsage
		{
			get { return processMemUsage; }
			set { processMemUsage = value; }
		}

		public string MemUsageString
		{
			// "{0:0,0}" keeps at least two digits, so 5 shows as "05 Kb" and 1234 shows as "1,234
			// Kb". Unknown (-1) shows as "-01 Kb".
			get { return string.Format ("{0:0,0} Kb", processMemUsage); }
		}

		public int ID 
		{
			get { return processID; }
		}

		public string Location
		{
			get { return processLocation; }
		}

		public int State
		{
			get { return state; }
			set { state = value; }
		}

		public int Risk
		{
			get { return risk; }
			set { risk = value; }
		}

		public DateTime StartTime
		{
			get { return startTime; }
		}

		public string RiskString 
		{
			get 
			{
				if (risk == NO_RISK)
					return "NO RISK";
				else if (risk == CHECK_LOCATION)
					return "CHECK LOCATION";
				else if (risk == SECURITY_RISK)
					return "SECURITY RISK!";
				else if(risk == RISK_UNKNOWN)
					return "UNKNOWN";
				else
					return "Processing...";
			}

		}
		
	}
}
