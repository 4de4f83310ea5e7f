/*
 * A WinForms dialog that lists dishes from the local SQLite database whose two picture columns are
 * both filled, lets the user check them, and pushes menu data to web endpoints. Upload runs four
 * steps in a fixed order: picture files for the checked dishes, then dish records, then sub-types,
 * then main types. Each step reads a SQLite table, serializes it with Json.NET into a URL-encoded
 * form field and posts it, and the reply's returncode decides whether a failure message appears.
 * The button3 handler posts a smaller set of types and dishes to SysVar.serveraddr instead. A
 * separate progress-event path lets another Listpic instance report counts, which this form moves
 * onto its UI thread.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using web.Model;
using Mibetro;
using Mibetro.DBHelper;
using Mibetro.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using web;

namespace web
{
	public class Listpic : Form
	{
		/// <summary>
		/// Progress callback: total is the upper bound and current the position reached. Both are
		/// passed to the progress bar after narrowing to int.
		/// </summary>
		public delegate void dDownloadProgress(long total, long current);

		private IContainer components;

		private CheckedListBox PicListBox;

		private Button checkbtall;

		private Button checkbtnall;

		private Button button1;

		private ProgressBar progressBar1;

		/// <summary>
		/// Base folder for picture files; SCPic reads them from path\restid\.
		/// </summary>
		public string path = Application.StartupPath;

		/// <summary>
		/// Store id copied from Common.restid once, when the form is constructed. SCPic uses it for
		/// file paths and upload URLs, while SCPic's first request reads Common.restid again at
		/// call time.
		/// </summary>
		public string restid = Mibetro.Utility.Common.restid;

		/// <summary>
		/// Backing delegate for onDownLoadProgress. It is null while nothing is subscribed, and
		/// Start checks for that before invoking it.
		/// </summary>
		private dDownloadProgress downloadProgress;

		private Button button2;

		private Button button3;

		/// <summary>
		/// The accessors lock on the instance (Synchronized), so concurrent subscribe and
		/// unsubscribe calls cannot lose a handler while Delegate.Combine and Remove build the new
		/// chain.
		/// </summary>
		public event dDownloadProgress onDownLoadProgress
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
			{
				this.downloadProgress = (dDownloadProgress)Delegate.Combine(this.downloadProgress, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
			{
				this.downloadProgress = (dDownloadProgress)Delegate.Remove(this.downloadProgress, value);
			}
		}

		public Listpic()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Fills the checklist as soon as the form loads.
		/// </summary>
		private void Listpic_Load(object sender, EventArgs e)
		{
			this.LookFile();
		}

		private void checkbtall_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < this.PicListBox.Items.Count; i++)
			{
				this.PicListBox.SetItemChecked(i, true);
			}
		}

		/// <summary>
		/// Inverts each item's checked state; e.g. checked, unchecked, checked becomes unchecked,
		/// checked, unchecked.
		/// </summary>
		private void checkbtnall_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < this.PicListBox.Items.Count; i++)
			{
				if (this.PicListBox.GetItemChecked(i))
				{
					this.PicListBox.SetItemChecked(i, false);
				}
				else
				{
					this.PicListBox.SetItemChecked(i, true);
				}
			}
		}

		/// <summary>
		/// Does nothing when no dish is checked. The bar's maximum is 200 and the loop acts only at
		/// steps 100, 150, 170 and 200, so the bar reads 50%, 75%, 85% and 100% as pictures, dish
		/// items, sub-types and main types are sent, in that order. Every step runs synchronously
		/// on the caller's thread, and a step that throws stops the rest and skips the closing
		/// success message.
		/// </summary>
		public void Upload()
		{
			this.progressBar1.Maximum = 200;
			if (this.PicListBox.CheckedItems.Count > 0)
			{
				for (int step = 1; step <= 200; step++)
				{
					if (step == 100)
					{
						this.progressBar1.Value = step;
						this.SCPic();
					}
					if (step == 150)
					{
						this.progressBar1.Value = step;
						this.SCDishitems();
					}
					if (step == 170)
					{
						this.progressBar1.Value = step;
						this.SCDishtype1();
					}
					if (step == 200)
					{
						this.progressBar1.Value = step;
						this.SCDishtype();
					}
				}
				// Shown even when a step has displayed its own failure message, because the SC
				// methods report errors by message box, not by return value.
				MessageBox.Show("数据上传成功");
			}
		}

		/// <summary>
		/// Reads every dishitem row into DishItem objects tagged with Common.restid and posts them
		/// as the jsonstr form field. An empty or null table still posts an empty JSON array.
		/// Numeric columns go through Convert, so an empty or non-numeric sort, price, mbprice or
		/// detailmode value throws FormatException. On returncode 10013 the method pauses two
		/// seconds and returns quietly; any other code shows a failure message.
		/// </summary>
		public void SCDishitems()
		{
			string sql = " select dishNo,secondtype,foodtype,dishName,parentid,sort,note,brief,py,taste,price,mbprice,unit,detailmode from dishitem ";
			DataTable dataTable = SqliteHelper.Query1(sql);
			List<DishItem> list = new List<DishItem>();
			if (dataTable != null && dataTable.DefaultView.Count > 0)
			{
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					DishItem dishItem = new DishItem();
					dishItem.DishNo = dataTable.Rows[i]["dishNo"].ToString();
					dishItem.SecondType = dataTable.Rows[i]["secondtype"].ToString();
					dishItem.FoodType = dataTable.Rows[i]["foodtype"].ToString();
					dishItem.DishName = dataTable.Rows[i]["dishName"].ToString();
					dishItem.Sort = Convert.ToInt32(dataTable.Rows[i]["sort"].ToString());
					dishItem.Note = dataTable.Rows[i]["note"].ToString();
					dishItem.Brief = dataTable.Rows[i]["brief"].ToString();
					dishItem.Py = dataTable.Rows[i]["py"].ToString();
					dishItem.Taste = dataTable.Rows[i]["taste"].ToString();
					dishItem.Price = Convert.ToDouble(dataTable.Rows[i]["price"].ToString());
					dishItem.mbPrice = Convert.ToDouble(dataTable.Rows[i]["mbPrice"].ToString());
					dishItem.Unit = dataTable.Rows[i]["unit"].ToString();
					dishItem.DetailMode = Convert.ToInt32(dataTable.Rows[i]["detailmode"].ToString());
					dishItem.restid = Mibetro.Utility.Common.restid;
					list.Add(dishItem);
				}
			}
			string s = JsonConvert.SerializeObject(list);
			// The JSON is URL-encoded because the body is sent as
			// application/x-www-form-urlencoded. For example, an ampersand in a dish name becomes
			// %26 and cannot split the field.
			s = "jsonstr=" + WebUtility.UrlEncode(s);
			WebClient webClient = new WebClient();
			webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			byte[] response = webClient.UploadData("http://www.menu-upload.example/mall/sendorder.php", "POST", bytes);
			string reply = Encoding.UTF8.GetString(response, 0, response.Length);
			// A reply that is not a JSON object makes the as-cast yield null, and a missing
			// returncode key also gives null, so either case throws on the next line.
			JObject jObject = JsonConvert.DeserializeObject(reply) as JObject;
			string returncode = jObject["returncode"].ToString();
			if (returncode == "10013")
			{
				// Blocks the calling thread, normally the UI thread, for two seconds.
				Thread.Sleep(2000);
				return;
			}
			MessageBox.Show("错误：上传菜品信息失败,请检查.");
		}

		/// <summary>
		/// Same flow as SCDishitems for the dishtype2 table, including parentID, posted as the
		/// jsonstr2 field.
		/// </summary>
		public void SCDishtype1()
		{
			string sql = " select typeID,name,sort,parentID from dishtype2 ";
			DataTable dataTable = SqliteHelper.Query1(sql);
			List<DishType2> list = new List<DishType2>();
			if (dataTable != null && dataTable.DefaultView.Count > 0)
			{
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					DishType2 dishType = new DishType2();
					dishType.TypeId = dataTable.Rows[i]["typeID"].ToString();
					dishType.Name = dataTable.Rows[i]["name"].ToString();
					dishType.Sort = Convert.ToInt32(dataTable.Rows[i]["sort"].ToString());
					dishType.ParentId = dataTable.Rows[i]["parentID"].ToString();
					dishType.restid = Mibetro.Utility.Common.restid;
					list.Add(dishType);
				}
			}
			string s = JsonConvert.SerializeObject(list);
			s = "jsonstr2=" + WebUtility.UrlEncode(s);
			WebClient webClient = new WebClient();
			webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			byte[] response = webClient.UploadData("http://www.menu-upload.example/mall/dishtypesmall.php", "POST", bytes);
			string reply = Encoding.UTF8.GetString(response, 0, response.Length);
			JObject jObject = JsonConvert.DeserializeObject(reply) as JObject;
			string returncode = jObject["returncode"].ToString();
			if (returncode == "10013")
			{
				Thread.Sleep(2000);
				return;
			}
			MessageBox.Show("错误：上传细类失败,请检查.");
		}

		/// <summary>
		/// Same flow for the dishtype table, posted as the jsonstr1 field; Upload calls it last.
		/// </summary>
		public void SCDishtype()
		{
			string sql = " select typeNo,typesort,typename from dishtype ";
			DataTable dataTable = SqliteHelper.Query1(sql);
			List<DishType> list = new List<DishType>();
			if (dataTable != null && dataTable.DefaultView.Count > 0)
			{
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					DishType dishType = new DishType();
					dishType.TypeNo = dataTable.Rows[i]["typeNo"].ToString();
					dishType.TypeSort = Convert.ToInt32(dataTable.Rows[i]["typesort"].ToString());
					dishType.TypeName = dataTable.Rows[i]["typename"].ToString();
					dishType.restid = Mibetro.Utility.Common.restid;
					list.Add(dishType);
				}
			}
			string s = JsonConvert.SerializeObject(list);
			s = "jsonstr1=" + WebUtility.UrlEncode(s);
			WebClient webClient = new WebClient();
			webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			byte[] response = webClient.UploadData("http://www.menu-upload.example/mall/dishtype.php", "POST", bytes);
			string reply = Encoding.UTF8.GetString(response, 0, response.Length);
			JObject jObject = JsonConvert.DeserializeObject(reply) as JObject;
			string returncode = jObject["returncode"].ToString();
			if (returncode == "10013")
			{
				Thread.Sleep(2000);
				return;
			}
			MessageBox.Show("错误：上传大类失败,请检查.");
		}

		/// <summary>
		/// Clears the list first so that reloading does not duplicate names, then adds only dishes
		/// whose shrinkpic and fullpic are both non-empty.
		/// </summary>
		public void LookFile()
		{
			this.PicListBox.Items.Clear();
			string cmdText = "select dishName from dishitem where shrinkpic<>'' and fullpic<>''";
			SQLiteDataReader reader = SqliteHelper.ExecuteReader(cmdText);
			while (reader.Read())
			{
				this.PicListBox.Items.Add(reader.GetString(0));
			}
			reader.Close();
		}

		/// <summary>
		/// First posts id=&lt;Common.restid&gt; to the upload endpoint and reads the reply without
		/// using it. Then, for each checked name, it looks up the dishNo and uploads two files from
		/// the store folder. For restid R1 and dishNo 0005 these are path\R1\0005s.jpg and then
		/// path\R1\0005b.jpg. A missing file makes UploadFile throw, which ends the loop before the
		/// success message.
		/// </summary>
		public void SCPic()
		{
			string s = "id=" + Mibetro.Utility.Common.restid;
			// Encoding.Default is the system code page, so the id is not necessarily sent as
			// UTF-8.
			byte[] bytes = Encoding.Default.GetBytes(s);
			string uriString = "http://www.menu-upload.example/mall/getupload.php";
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(uriString));
			httpWebRequest.Method = "POST";
			httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			httpWebRequest.ContentLength = bytes.Length;
			Stream requestStream = httpWebRequest.GetRequestStream();
			requestStream.Write(bytes, 0, bytes.Length);
			requestStream.Close();
			HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			new StreamReader(httpWebResponse.GetResponseStream(), Encoding.Default).ReadToEnd();
			httpWebResponse.Close();
			// Upload already requires a checked item, so the message at the end shows only when
			// SCPic is called with nothing checked.
			if (this.PicListBox.CheckedItems.Count > 0)
			{
				string dishNo = "";
				for (int i = 0; i <= this.PicListBox.Items.Count - 1; i++)
				{
					if (this.PicListBox.GetItemChecked(i))
					{
						// Single quotes in the name are doubled so the name stays one SQL string
						// literal; Chef's becomes 'Chef''s'.
						dishNo = Convert.ToString(SqliteHelper.GetSingle("select dishNo from dishitem where dishName='" + Convert.ToString(this.PicListBox.Items[i]).Replace("'", "''") + "'"));
						WebClient webClient = new WebClient();
						webClient.Headers.Add("Content-Type", "binary/octet-stream");
						webClient.UploadFile("http://www.menu-upload.example/mall/getupload.php?id=" + this.restid, this.path + "\\" + this.restid + "\\" + dishNo + "s.jpg");
						webClient.UploadFile("http://www.menu-upload.example/mall/getupload.php?id=" + this.restid, this.path + "\\" + this.restid + "\\" + dishNo + "b.jpg");
					}
				}
				MessageBox.Show("上传菜品图片文件成功！");
				return;
			}
			MessageBox.Show("请选则要上传的图片！");
		}

		/// <summary>
		/// Creates a second Listpic that is not displayed, subscribes this form's handler to its
		/// progress event and runs Start synchronously on the current thread. This method therefore
		/// returns only after all 500 reports.
		/// </summary>
		public void StartDownload()
		{
			var downloader = new Listpic();
			downloader.onDownLoadProgress += new dDownloadProgress(this.downloader_onDownLoadProgress);
			downloader.Start();
		}

		/// <summary>
		/// When called from another thread, Invoke re-enters this handler on the UI thread and then
		/// returns, so the bar is touched only there. Maximum is set before Value because a Value
		/// above the current Maximum throws ArgumentOutOfRangeException.
		/// </summary>
		private void downloader_onDownLoadProgress(long total, long current)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new dDownloadProgress(this.downloader_onDownLoadProgress), new object[]
				{
					total,
					current
				});
				return;
			}
			this.progressBar1.Maximum = (int)total;
			this.progressBar1.Value = (int)current;
		}

		/// <summary>
		/// Raises the progress event 500 times with total 500 and current 0 through 499, so a
		/// subscriber's bar ends one step short of full. Sleep(0) only yields the rest of the time
		/// slice.
		/// </summary>
		public void Start()
		{
			for (int i = 0; i < 500; i++)
			{
				if (this.downloadProgress != null)
				{
					this.downloadProgress(500L, i);
				}
				Thread.Sleep(0);
			}
		}

		/// <summary>
		/// Setting DialogResult closes a modal dialog with OK, and only when at least one dish is
		/// checked; otherwise the form stays open and shows an error.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			if (this.PicListBox.CheckedItems.Count > 0)
			{
				base.DialogResult = System.Windows.Forms.DialogResult.OK;
				return;
			}
			MessageBox.Show("错误:请选择您要上传的菜品图片.");
		}

		/// <summary>
		/// The list is anchored to all four edges so it resizes with the form. progressBar1 and
		/// button1 start hidden, and Load is wired to Listpic_Load.
		/// </summary>
		private void InitializeComponent()
		{
			PicListBox = new CheckedListBox();
			checkbtall = new Button();
			checkbtnall = new Button();
			button1 = new Button();
			progressBar1 = new ProgressBar();
			button2 = new Button();
			button3 = new Button();
			SuspendLayout();
			PicListBox.Anchor = ((AnchorStyles.Right | AnchorStyles.Left) | AnchorStyles.Bottom | AnchorStyles.Top);
			PicListBox.FormattingEnabled = true;
			PicListBox.Location = new Point(0, 0);
			PicListBox.MultiColumn = true;
			PicListBox.Name = "PicListBox";
			PicListBox.Size = new Size(581, 340);
			PicListBox.TabIndex = 0;
			checkbtall.Anchor = ((AnchorStyles.Left | AnchorStyles.Bottom));
			checkbtall.Location = new Point(0, 343);
			checkbtall.Name = "checkbtall";
			checkbtall.Size = new Size(93, 36);
			checkbtall.TabIndex = 1;
			checkbtall.Text = "全选";
			checkbtall.UseVisualStyleBackColor = true;
			checkbtall.Click += new EventHandler(checkbtall_Click);
			checkbtnall.Anchor = ((AnchorStyles.Left | AnchorStyles.Bottom));
			checkbtnall.Location = new Point(138, 343);
			checkbtnall.Name = "checkbtnall";
			checkbtnall.Size = new Size(93, 36);
			checkbtnall.TabIndex = 1;
			checkbtnall.Text = "反选";
			checkbtnall.UseVisualStyleBackColor = true;
			checkbtnall.Click += new EventHandler(checkbtnall_Click);
			button1.Anchor = ((AnchorStyles.Left | AnchorStyles.Bottom));
			button1.Location = new Point(325, 245);
			button1.Name = "button1";
			button1.Size = new Size(75, 23);
			button1.TabIndex = 2;
			button1.Text = "上传";
			button1.UseVisualStyleBackColor = true;
			button1.Visible = false;
			progressBar1.Anchor = ((AnchorStyles.Right | AnchorStyles.Left) | AnchorStyles.Bottom);
			progressBar1.Location = new Point(26, 206);
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new Size(581, 23);
			progressBar1.TabIndex = 3;
			progressBar1.Visible = false;
			button2.Location = new Point(478, 343);
			button2.Name = "button2";
			button2.Size = new Size(93, 36);
			button2.TabIndex = 4;
			button2.Text = "确定";
			button2.UseVisualStyleBackColor = true;
			button2.Click += new EventHandler(button2_Click);
			button3.Location = new Point(282, 350);
			button3.Name = "button3";
			button3.Size = new Size(75, 23);
			button3.TabIndex = 5;
			button3.Text = "button3";
			button3.UseVisualStyleBackColor = true;
			button3.Click += new System.EventHandler(this.button3_Click);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(581, 382);
			base.Controls.Add(button3);
			base.Controls.Add(button2);
			base.Controls.Add(progressBar1);
			base.Controls.Add(button1);
			base.Controls.Add(checkbtnall);
			base.Controls.Add(checkbtall);
			base.Controls.Add(PicListBox);
			base.FormBorderStyle = FormBorderStyle.Fixed3D;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Listpic";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "上传图片列表";
			base.Load += new EventHandler(Listpic_Load);
			ResumeLayout(false);
		}

		/// <summary>
		/// Runs both uploads in order and shows a message for each one whose returncode is not
		/// 10013. The dish upload still runs after a failed type upload.
		/// </summary>
		private void button3_Click(object sender, EventArgs e)
		{
			if (this.SCDishtype2() != "10013")
			{
				MessageBox.Show("错误：上传细类失败,请检查.");
			}
			if (this.SCDishitems1() != "10013")
			{
				MessageBox.Show("错误：上传菜品信息失败,请检查.");
			}
		}

		/// <summary>
		/// Posts dishtype2 rows without parentID, tagged with SysVar.restid, to SysVar.serveraddr
		/// plus dishtype.php. The body is SHOPID=&lt;restid&gt;&amp;jsonstr=&lt;JSON&gt;, and only
		/// the JSON part is URL-encoded. Returns the raw returncode string and leaves reporting to
		/// the caller.
		/// </summary>
		public string SCDishtype2()
		{
			string sql = " select typeID,name,sort from dishtype2 ";
			DataTable dataTable = SqliteHelper.Query1(sql);
			List<DishType3> list = new List<DishType3>();
			if (dataTable != null && dataTable.DefaultView.Count > 0)
			{
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					DishType3 dishType = new DishType3();
					dishType.TypeId = dataTable.Rows[i]["typeID"].ToString();
					dishType.Name = dataTable.Rows[i]["name"].ToString();
					dishType.Sort = Convert.ToInt32(dataTable.Rows[i]["sort"].ToString());
					dishType.restid = SysVar.restid;
					list.Add(dishType);
				}
			}
			string s = JsonConvert.SerializeObject(list);
			s = "SHOPID=" + SysVar.restid + "&jsonstr=" + WebUtility.UrlEncode(s);
			WebClient webClient = new WebClient();
			webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			byte[] response = webClient.UploadData(SysVar.serveraddr + "dishtype.php", "POST", bytes);
			string reply = Encoding.UTF8.GetString(response, 0, response.Length);
			JObject jObject = JsonConvert.DeserializeObject(reply) as JObject;
			return jObject["returncode"].ToString();
		}

		/// <summary>
		/// Posts a reduced dish record (number, sub-type, name, sort, price, mbprice) the same way
		/// to senddish.php. DishItem fields not assigned here keep their initial values when
		/// serialized.
		/// </summary>
		public string SCDishitems1()
		{
			string sql = " select dishNo,secondtype,dishName,sort,price,mbprice from dishitem ";
			DataTable dataTable = SqliteHelper.Query1(sql);
			List<DishItem> list = new List<DishItem>();
			if (dataTable != null && dataTable.DefaultView.Count > 0)
			{
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					DishItem dishItem = new DishItem();
					dishItem.DishNo = dataTable.Rows[i]["dishNo"].ToString();
					dishItem.SecondType = dataTable.Rows[i]["secondtype"].ToString();
					dishItem.DishName = dataTable.Rows[i]["dishName"].ToString();
					dishItem.Sort = Convert.ToInt32(dataTable.Rows[i]["sort"].ToString());
					dishItem.Price = Convert.ToDouble(dataTable.Rows[i]["price"].ToString());
					dishItem.mbPrice = Convert.ToDouble(dataTable.Rows[i]["mbPrice"].ToString());
					dishItem.restid = SysVar.restid;
					list.Add(dishItem);
				}
			}
			string s = JsonConvert.SerializeObject(list);
			s = "SHOPID=" + SysVar.restid + "&jsonstr=" + WebUtility.UrlEncode(s);
			WebClient webClient = new WebClient();
			webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			byte[] response = webClient.UploadData(SysVar.serveraddr + "senddish.php", "POST", bytes);
			string reply = Encoding.UTF8.GetString(response, 0, response.Length);
			JObject jObject = JsonConvert.DeserializeObject(reply) as JObject;
			return jObject["returncode"].ToString();
		}
	}
}
