/*
 * The main menu window. On load it requires a successful login and otherwise ends the process,
 * then takes its title from SysVar. The two send buttons differ only in the SysVar.functype value,
 * 0 or 1, set before the sendall dialog opens. The other buttons open the password change dialog
 * or close the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using web.Model;

namespace web
{
	public class UploadFile : Form
	{
		private IContainer components = null;
		private Button bnsend;
		private Button bnforcesend;
		private Button bnchpwd;
		private Button bnexit;

		public UploadFile()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Disposes the login dialog in finally, so it is released even if ShowDialog throws; only
		/// OK counts as success.
		/// </summary>
		private bool UserLogin()
		{
			bool result;
			var login = new Login();
			try
			{
				if (login.ShowDialog() == DialogResult.OK)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			finally
			{
				login.Dispose();
			}
			return result;
		}

		private void UploadFile_Load(object sender, EventArgs e)
		{
			if (!this.UserLogin())
			{
				// Environment.Exit ends the whole process, not just this form.
				Environment.Exit(0);
			}
			if (SysVar.externs == "1")
			{
				this.Text = SysVar.restname + "门店编号" + SysVar.restid;
				return;
			}
			this.Text = SysVar.restname;
		}

		private void bnsend_Click(object sender, EventArgs e)
		{
			SysVar.functype = 0;
			var dialog = new sendall();
			dialog.ShowDialog(this);
			dialog.Dispose();
		}

		private void bnforcesend_Click(object sender, EventArgs e)
		{
			SysVar.functype = 1;
			var dialog = new sendall();
			dialog.ShowDialog(this);
			dialog.Dispose();
		}

		private void bnexit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void bnchpwd_Click(object sender, EventArgs e)
		{
			var dialog = new ChangePwd();
			dialog.ShowDialog(this);
			dialog.Dispose();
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
			this.bnsend = new Button();
			this.bnforcesend = new Button();
			this.bnchpwd = new Button();
			this.bnexit = new Button();
			base.SuspendLayout();
			this.bnsend.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.bnsend.Location = new Point(29, 56);
			this.bnsend.Name = "bnsend";
			this.bnsend.Size = new Size(163, 64);
			this.bnsend.TabIndex = 0;
			this.bnsend.Text = "发送全部数据";
			this.bnsend.UseVisualStyleBackColor = true;
			this.bnsend.Click += new EventHandler(bnsend_Click);
			this.bnforcesend.Font = new Font("宋体", 7.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.bnforcesend.Location = new Point(276, 31);
			this.bnforcesend.Name = "bnforcesend";
			this.bnforcesend.Size = new Size(114, 36);
			this.bnforcesend.TabIndex = 0;
			this.bnforcesend.Text = "强制发送全部图片";
			this.bnforcesend.UseVisualStyleBackColor = true;
			this.bnforcesend.Click += new EventHandler(bnforcesend_Click);
			this.bnchpwd.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.bnchpwd.Location = new Point(276, 85);
			this.bnchpwd.Name = "bnchpwd";
			this.bnchpwd.Size = new Size(114, 35);
			this.bnchpwd.TabIndex = 1;
			this.bnchpwd.Text = "修改密码";
			this.bnchpwd.UseVisualStyleBackColor = true;
			this.bnchpwd.Click += new EventHandler(bnchpwd_Click);
			this.bnexit.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.bnexit.Location = new Point(276, 146);
			this.bnexit.Name = "bnexit";
			this.bnexit.Size = new Size(114, 35);
			this.bnexit.TabIndex = 2;
			this.bnexit.Text = "退出";
			this.bnexit.UseVisualStyleBackColor = true;
			this.bnexit.Click += new EventHandler(bnexit_Click);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(446, 218);
			base.Controls.Add(this.bnexit);
			base.Controls.Add(this.bnchpwd);
			base.Controls.Add(this.bnforcesend);
			base.Controls.Add(this.bnsend);
			base.FormBorderStyle = FormBorderStyle.Fixed3D;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "UploadFile";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "数据管理";
			base.Load += new EventHandler(UploadFile_Load);
			base.ResumeLayout(false);
		}
	}
}
