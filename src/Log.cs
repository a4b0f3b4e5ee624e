/*
 * Writes lines of text to one shared file named by a static field; assigning Filename switches the
 * file and overwrites it with its own name.
 */
using System;
using System.IO;

namespace Processes
{
	public class Log
	{
		static string filename = "Log.txt";

		public static string Filename
		{
			set 
			{
				Log.filename = value;
				Write(Log.filename, false);
			}
			get 
			{
				return Log.filename;
			}
		}

		public static void Write(string addMe)
		{
			Write(addMe, true);
		}

		public static void Write(string addMe, bool append)
		{
			StreamWriter sw = null;
			try
			{
				//true = append mode
				sw = new StreamWriter(filename, append);  
				sw.Write(addMe);
				sw.WriteLine();
			}
			catch (Exception e)
			{
				// Errors go only to debug output, so callers never see them.
				System.Diagnostics.Debug.WriteLine("Write: " + e.Message);
			}
			finally 
			{
				if(sw != null)
					sw.Close();
			}
		}
	}

}
