/*
 * Builds the About dialog in code: a centred title label and an OK button that closes the form
 * and, as AcceptButton, also answers Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Processes {

	/// <summary>
	/// The window that Help > About opens: the program's title and an OK button that closes it.
	/// </summary>
	public class About : Form {
		private Label titleLabel;
		private Button okButton;

		public About() {
			this.titleLabel = new Label();
			this.okButton = new Button();
			//
			// titleLabel
			//
			this.titleLabel.Location = new Point(8, 16);
			this.titleLabel.Size = new Size(264, 16);
			this.titleLabel.Text = "Process Security Manager";
			this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
			//
			// okButton
			//
			this.okButton.Location = new Point(104, 48);
			// The button's left edge 104 plus half its width 36 puts its middle at 140, half the
			// 280-pixel client width; the label at x 8 and 264 wide leaves 8 pixels either side.
			this.okButton.Size = new Size(72, 24);
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			//
			// About
			//
			this.AcceptButton = this.okButton;
			this.ClientSize = new Size(280, 84);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About Process Security Manager";
		}

		private void okButton_Click(object sender, EventArgs e) {
			this.Close();
		}
	}
}
