// Stand-in for IWshRuntimeLibrary, the COM library of Windows Script Host, which does not exist
// off Windows. It holds only what the program calls: WshShell.CreateShortcut and
// IWshShortcut.TargetPath, read from the .lnk file itself (Shell Link format: the header, an
// optional item ID list, then LinkInfo, whose local base path and common path suffix make the
// target).
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary {

	public interface IWshShortcut {
		string TargetPath { get; }
	}

	public class WshShell {
		private const int HAS_ID_LIST = 0x1;
		private const int HAS_LINK_INFO = 0x2;
		private const int VOLUME_ID_AND_LOCAL_BASE_PATH = 0x1;
		private const int HEADER_SIZE = 0x4C;

		public object CreateShortcut(string pathLink) {
			return new Shortcut(File.Exists(pathLink) ? readTargetPath(File.ReadAllBytes(pathLink)) : "");
		}

		/// <summary>
		/// Returns "" for a file that is not a shell link or holds no local path.
		/// </summary>
		private static string readTargetPath(byte[] link) {
			if (link.Length < HEADER_SIZE || BitConverter.ToInt32(link, 0) != HEADER_SIZE) {
				return "";
			}
			int flags = BitConverter.ToInt32(link, 0x14);
			int pos = HEADER_SIZE;
			if ((flags & HAS_ID_LIST) != 0) {
				pos += 2 + BitConverter.ToUInt16(link, pos);
			}
			if ((flags & HAS_LINK_INFO) == 0 || pos + 0x1C > link.Length) {
				return "";
			}
			int infoFlags = BitConverter.ToInt32(link, pos + 8);
			if ((infoFlags & VOLUME_ID_AND_LOCAL_BASE_PATH) == 0) {
				return "";
			}
			int basePath = pos + BitConverter.ToInt32(link, pos + 0x10);
			int suffix = pos + BitConverter.ToInt32(link, pos + 0x18);
			return readString(link, basePath) + readString(link, suffix);
		}

		private static string readString(byte[] link, int start) {
			int end = Array.IndexOf(link, (byte) 0, start);
			return Encoding.Default.GetString(link, start, (end < 0 ? link.Length : end) - start);
		}

		private class Shortcut : IWshShortcut {
			private readonly string targetPath;

			public Shortcut(string targetPath) {
				this.targetPath = targetPath;
			}

			public string TargetPath {
				get { return targetPath; }
			}
		}
	}
}
