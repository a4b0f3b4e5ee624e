// Stand-in for Sunisoft.IrisSkin, a commercial skin engine for Windows Forms. It holds only the
// constructor and the properties that ProcessInfo.InitializeComponent sets. It draws no skin and
// neither checks nor accepts a serial number: the window keeps the plain Windows Forms look.
using System.ComponentModel;
using System.IO;

namespace Sunisoft.IrisSkin {

	public class SkinEngine : Component {

		public SkinEngine(object owner) {
		}

		public string SerialNumber { get; set; }

		public string SkinFile { get; set; }

		public Stream SkinStreamMain { get; set; }
	}
}
