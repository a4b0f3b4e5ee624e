using System;

namespace Processes
{
	/// <summary>
	/// Compares list view items for ListView sorting. The memory column is compared as whole
	/// numbers when both cells parse, and every other column is compared as case-insensitive text.
	/// </summary>
	public class ListViewColumnSorter : System.Collections.IComparer
	{
		/// <summary>
		/// Specifies the column to be sorted.
		/// </summary>
		private int ColumnToSort;
		/// <summary>
		/// Specifies the order in which to sort.
		/// </summary>
		private System.Windows.Forms.SortOrder OrderOfSort;
		/// <summary>
		/// Case insensitive comparer object.
		/// </summary>
		private System.Collections.CaseInsensitiveComparer ObjectCompare;
		/// <summary>
		/// This field is never read; the digit checks below are done by hand.
		/// </summary>
		System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[0-9]+");

		/// <summary>
		/// Class constructor. Initializes various elements to the default value.
		/// </summary>
		public ListViewColumnSorter()
		{
			// Initialize the column to '0'.
			ColumnToSort = 0;
			// Initialize the sort order to 'none'.
			OrderOfSort = System.Windows.Forms.SortOrder.None;
			// Initialize the CaseInsensitiveComparer object.
			ObjectCompare = new System.Collections.CaseInsensitiveComparer ();
		}

		/// <summary>
		/// This method is inherited from the IComparer interface. It compares the two objects passed using a case insensitive comparison.
		/// </summary>
		/// <param name="x">First object to be compared.</param>
		/// <param name="y">Second object to be compared.</param>
		/// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'.</returns>
		public int Compare( object x, object y ) 
		{
			int compareResult;
			System.Windows.Forms.ListViewItem listviewX, listviewY;
			// Cast the objects to be compared to ListViewItem objects.
			listviewX = (System.Windows.Forms.ListViewItem) x;
			listviewY = (System.Windows.Forms.ListViewItem) y;

			// MEM_USAGE is column 1, so only the second column gets numeric ordering. Without it
			// "9 Kb" would sort after "10,000 Kb" as text.
			if (ColumnToSort == PListViewItem.MEM_USAGE)
			{
				string xText = listviewX.SubItems[ColumnToSort].Text;
				// Drops the thousands separators added by the "{0:0,0} Kb" format, so "12,345 Kb"
				// becomes "12345 Kb".
				xText = xText.Replace(",","");
				int x_int = 0;
				// A space at index 0 is not cut, so text that starts with a space fails the digit
				// check below.
				if (xText.IndexOf(" ") > 0)
				{
					xText = xText.Substring(0, xText.IndexOf(" "));
				}
					
				string yText = listviewY.SubItems[ColumnToSort].Text;
				yText = yText.Replace(",","");
				int y_int = 0;
				if (yText.IndexOf(" ") > 0)
				{
					yText = yText.Substring(0, yText.IndexOf(" "));
				}

				// Empty text never counts as a number, so an empty cell always falls back to a
				// string comparison.
				bool xIsNumber = xText.Length > 0, yIsNumber = yText.Length > 0;
				char value;
				for (int i = 0; i < xText.Length; i++ )
				{
					value = xText[i];
					if((value < '0') || (value > '9'))
					{
						xIsNumber = false;
						break;
					}
				}

				// The y text is only checked when x passed, because a non-numeric x forces the
				// string comparison anyway.
				if (xIsNumber)
				{
					for (int i = 0; i < yText.Length; i++ )
					{
						value = yText[i];
						if((value < '0') || (value > '9'))
						{
							yIsNumber = false;
							break;
						}
					}
				}
					
				//evaluate only when both are numbers
				if (xIsNumber && yIsNumber)
				{
					// Convert.ToInt32 throws OverflowException for digit runs above
					// Int32.MaxValue, and nothing here catches it.
					x_int = Convert.ToInt32(xText);
					y_int = Convert.ToInt32(yText);
					compareResult = ObjectCompare.Compare(x_int, y_int); 
				}
				else //do a simple string comparison
				{
					// Mixed or non-numeric cells compare their untrimmed display text, so "Kb" and
					// commas take part in that comparison.
					compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
				}
			}
			else //do a simple string comparison
			{
				compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
			}
				
			// Calculate correct return value based on object comparison
			if (OrderOfSort == System.Windows.Forms.SortOrder.Ascending)
			{
				// Ascending sort is selected, return normal result of compare operation
				return compareResult;
			}
			else if (OrderOfSort == System.Windows.Forms.SortOrder.Descending)
			{
				// Descending sort is selected, return negative result of compare operation
				return (-compareResult);
			}
			else
			{
				// Return '0' to indicate they are equal
				return 0;
			}
		}
		
		/// <summary>
		/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
		/// </summary>
		public int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}
			get
			{
				return ColumnToSort;
			}
		}
		
		/// <summary>
		/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
		/// </summary>
		public System.Windows.Forms.SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}
		
	}

}
