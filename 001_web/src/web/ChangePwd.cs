/*
 * Checks only the two new-password boxes locally; the old password is verified by the UPDATE
 * itself, and the dialog ends with OK only after a row has changed.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using Mibetro.DBHelper;

namespace web
{
	/// <summary>
	/// Changes the logged-in store's password once the old one matches and the new one is typed
	/// twice alike.
	/// </summary>
	public class ChangePwd : Form
	{
		private IContainer components = null;
		private Label lbold;
		private Label lbnew;
		private Label lbagain;
		private TextBox txtold;
		private TextBox txtnew;
		private TextBox txtagain;
		private Button bnok;
		private Button bncancel;

		public ChangePwd()
		{
			this.InitializeComponent();
		}

		private void bnok_Click(object sender, EventArgs e)
		{
			if (this.txtnew.Text == "")
			{
				MessageBox.Show("请输入新密码");
				return;
			}
			if (this.txtnew.Text != this.txtagain.Text)
			{
				MessageBox.Show("两次输入的新密码不一致");
				return;
			}
			// Matching restid and the old password in one WHERE clause turns the returned row
			// count into the check: 0 means the pair matched no store, whether the old password is
			// wrong or SysVar.restid names no store.
			if (SqliteHelper.ExecuteSql("update store set password=@new where restid=@restid and password=@old", new SQLiteParameter("@new", this.txtnew.Text), new SQLiteParameter("@restid", SysVar.restid), new SQLiteParameter("@old", this.txtold.Text)) == 0)
			{
				MessageBox.Show("原密码错误");
				return;
			}
			MessageBox.Show("密码修改成功");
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
			this.lbold = new Label();
			this.lbnew = new Label();
			this.lbagain = new Label();
			this.txtold = new TextBox();
			this.txtnew = new TextBox();
			this.txtagain = new TextBox();
			this.bnok = new Button();
			this.bncancel = new Button();
			base.SuspendLayout();
			this.lbold.AutoSize = true;
			this.lbold.Location = new Point(30, 33);
			this.lbold.Name = "lbold";
			this.lbold.Text = "原密码";
			this.lbnew.AutoSize = true;
			this.lbnew.Location = new Point(30, 71);
			this.lbnew.Name = "lbnew";
			this.lbnew.Text = "新密码";
			this.lbagain.AutoSize = true;
			this.lbagain.Location = new Point(30, 109);
			this.lbagain.Name = "lbagain";
			this.lbagain.Text = "确认新密码";
			this.txtold.Location = new Point(110, 30);
			this.txtold.Name = "txtold";
			this.txtold.PasswordChar = '*';
			this.txtold.Size = new Size(160, 21);
			this.txtold.TabIndex = 0;
			this.txtnew.Location = new Point(110, 68);
			this.txtnew.Name = "txtnew";
			this.txtnew.PasswordChar = '*';
			this.txtnew.Size = new Size(160, 21);
			this.txtnew.TabIndex = 1;
			this.txtagain.Location = new Point(110, 106);
			this.txtagain.Name = "txtagain";
			this.txtagain.PasswordChar = '*';
			this.txtagain.Size = new Size(160, 21);
			this.txtagain.TabIndex = 2;
			this.bnok.Location = new Point(70, 150);
			this.bnok.Name = "bnok";
			this.bnok.Size = new Size(75, 28);
			this.bnok.TabIndex = 3;
			this.bnok.Text = "确定";
			this.bnok.UseVisualStyleBackColor = true;
			this.bnok.Click += new EventHandler(bnok_Click);
			this.bncancel.DialogResult = DialogResult.Cancel;
			this.bncancel.Location = new Point(175, 150);
			this.bncancel.Name = "bncancel";
			this.bncancel.Size = new Size(75, 28);
			this.bncancel.TabIndex = 4;
			this.bncancel.Text = "取消";
			this.bncancel.UseVisualStyleBackColor = true;
			base.AcceptButton = this.bnok;
			base.CancelButton = this.bncancel;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(320, 200);
			base.Controls.Add(this.bncancel);
			base.Controls.Add(this.bnok);
			base.Controls.Add(this.txtagain);
			base.Controls.Add(this.txtnew);
			base.Controls.Add(this.txtold);
			base.Controls.Add(this.lbagain);
			base.Controls.Add(this.lbnew);
			base.Controls.Add(this.lbold);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ChangePwd";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "修改密码";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
