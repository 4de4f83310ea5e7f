/*
 * All the work runs in the Shown handler, so the waiting label is already on screen while Listpic
 * runs. Listpic is disposed in finally even if Upload or SCPic throws, and the form closes itself
 * whether or not the dialog returned OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace web
{
	/// <summary>
	/// Opens Listpic; when it closes with OK, functype 0 sends pictures, dishes and both category
	/// tables, and functype 1 only the checked dishes' pictures.
	/// </summary>
	public class sendall : Form
	{
		private IContainer components = null;
		private Label lbsending;

		public sendall()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The title was picked from functype when the form was built, but the choice here reads it
		/// now; the two agree only if functype is unchanged in between.
		/// </summary>
		private void sendall_Shown(object sender, EventArgs e)
		{
			Listpic listpic = new Listpic();
			try
			{
				if (listpic.ShowDialog(this) == DialogResult.OK)
				{
					if (SysVar.functype == 0)
					{
						listpic.Upload();
					}
					else
					{
						listpic.SCPic();
					}
				}
			}
			finally
			{
				listpic.Dispose();
			}
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lbsending = new Label();
			base.SuspendLayout();
			this.lbsending.AutoSize = true;
			this.lbsending.Location = new Point(40, 40);
			this.lbsending.Name = "lbsending";
			this.lbsending.Text = "正在发送数据，请稍候……";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(300, 100);
			base.Controls.Add(this.lbsending);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "sendall";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = SysVar.functype == 0 ? "发送全部数据" : "强制发送全部图片";
			base.Shown += new EventHandler(sendall_Shown);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
