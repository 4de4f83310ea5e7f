/*
 * Only a matching row sets DialogResult OK; every failure shows a message and leaves the dialog
 * open for another try.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using Mibetro.DBHelper;
using Mibetro.Utility;

namespace web
{
	/// <summary>
	/// Checks the store number and password against the store table; OK fills SysVar and Common.
	/// </summary>
	public class Login : Form
	{
		private IContainer components = null;
		private Label lbrestid;
		private Label lbpwd;
		private TextBox txtrestid;
		private TextBox txtpwd;
		private Button bnok;
		private Button bncancel;

		public Login()
		{
			this.InitializeComponent();
		}

		private void bnok_Click(object sender, EventArgs e)
		{
			// The store number is trimmed, so one made only of spaces counts as empty, but the
			// password is used exactly as typed.
			if (this.txtrestid.Text.Trim() == "" || this.txtpwd.Text == "")
			{
				MessageBox.Show("请输入门店编号和密码");
				return;
			}
			// Both values go in as parameters, so quotes or other SQL characters in them are
			// matched as plain text.
			DataTable dataTable = SqliteHelper.Query1("select restid,restname,externs,serveraddr from store where restid=@restid and password=@password", new SQLiteParameter("@restid", this.txtrestid.Text.Trim()), new SQLiteParameter("@password", this.txtpwd.Text));
			if (dataTable.Rows.Count == 0)
			{
				MessageBox.Show("门店编号或密码错误");
				return;
			}
			// Only the first matching row is read; a column holding NULL comes back as DBNull,
			// whose ToString gives an empty string.
			SysVar.restid = dataTable.Rows[0]["restid"].ToString();
			SysVar.restname = dataTable.Rows[0]["restname"].ToString();
			SysVar.externs = dataTable.Rows[0]["externs"].ToString();
			SysVar.serveraddr = dataTable.Rows[0]["serveraddr"].ToString();
			Common.restid = SysVar.restid;
			base.DialogResult = DialogResult.OK;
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
			this.lbrestid = new Label();
			this.lbpwd = new Label();
			this.txtrestid = new TextBox();
			this.txtpwd = new TextBox();
			this.bnok = new Button();
			this.bncancel = new Button();
			base.SuspendLayout();
			this.lbrestid.AutoSize = true;
			this.lbrestid.Location = new Point(40, 33);
			this.lbrestid.Name = "lbrestid";
			this.lbrestid.Text = "门店编号";
			this.lbpwd.AutoSize = true;
			this.lbpwd.Location = new Point(40, 71);
			this.lbpwd.Name = "lbpwd";
			this.lbpwd.Text = "密码";
			this.txtrestid.Location = new Point(110, 30);
			this.txtrestid.Name = "txtrestid";
			this.txtrestid.Size = new Size(160, 21);
			this.txtrestid.TabIndex = 0;
			this.txtpwd.Location = new Point(110, 68);
			this.txtpwd.Name = "txtpwd";
			this.txtpwd.PasswordChar = '*';
			this.txtpwd.Size = new Size(160, 21);
			this.txtpwd.TabIndex = 1;
			this.bnok.Location = new Point(70, 115);
			this.bnok.Name = "bnok";
			this.bnok.Size = new Size(75, 28);
			this.bnok.TabIndex = 2;
			this.bnok.Text = "确定";
			this.bnok.UseVisualStyleBackColor = true;
			this.bnok.Click += new EventHandler(bnok_Click);
			this.bncancel.DialogResult = DialogResult.Cancel;
			this.bncancel.Location = new Point(175, 115);
			this.bncancel.Name = "bncancel";
			this.bncancel.Size = new Size(75, 28);
			this.bncancel.TabIndex = 3;
			this.bncancel.Text = "取消";
			this.bncancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.bnok;
			base.CancelButton = this.bncancel;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(320, 170);
			base.Controls.Add(this.bncancel);
			base.Controls.Add(this.bnok);
			base.Controls.Add(this.txtpwd);
			base.Controls.Add(this.txtrestid);
			base.Controls.Add(this.lbpwd);
			base.Controls.Add(this.lbrestid);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Login";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "登录";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
