using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mibetro.DBHelper;
using Newtonsoft.Json.Linq;
using web;
using Xunit;

namespace tests
{
    public class WebTests : IDisposable
    {
        static readonly stubs.StandIn Server = StandInServer.Server;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own random folder, and
        /// Dispose deletes it.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        // A store database made from the schema file, and the pictures of the two dishes that have them.
        public WebTests()
        {
            // The subfolder named after store 1102 holds that store's dish pictures.
            Directory.CreateDirectory(Path.Combine(folder, "1102"));
            // connectionString is static, so the program under test opens this same database.
            SqliteHelper.connectionString = "Data Source=" + Path.Combine(folder, "menu.db");
            SqliteHelper.ExecuteSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "menu.sql")));
            // Only A01 and A02 name picture files, so the picture list shows two dishes; A03's
            // name with + and & is checked later to arrive unchanged in the sent JSON.
            SqliteHelper.ExecuteSql(@"insert into store values ('1102', '南门店', 'pw1102', '1', 'http://shop.menu-upload.example/api/');
                insert into dishtype values ('T1', 1, '热菜');
                insert into dishtype2 values ('S1', '肉类', 2, 'T1');
                insert into dishitem values ('A01', 'S1', '1', '红烧肉', 'T1', 1, '', '', 'hsr', '咸', 38.5, 35, '份', 0, 'A01s.jpg', 'A01b.jpg');
                insert into dishitem values ('A02', 'S1', '1', '清蒸鱼', 'T1', 2, '', '', 'qzy', '鲜', 68, 60, '条', 0, 'A02s.jpg', 'A02b.jpg');
                insert into dishitem values ('A03', 'S1', '1', '米饭+例汤&小菜', 'T1', 3, '', '', 'mf', '', 2, 2, '碗', 0, '', '');");
            foreach (string picture in new[] { "A01s", "A01b", "A02s", "A02b" })
                File.WriteAllText(Path.Combine(folder, "1102", picture + ".jpg"), "picture " + picture);
            // The server's data folder outlives each test, so earlier stores' folders are removed
            // and Kept and the file listing see only this test's uploads.
            Directory.CreateDirectory(Server.DataFolder);
            foreach (string kept in Directory.GetDirectories(Server.DataFolder))
                Directory.Delete(kept, true);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // Logs in as the store through the main window's login, then runs one button of it.
        User Run(string button, Dictionary<string, Action<Form>> steps)
        {
            // The title assertion below needs the login to have happened by the time Show returns.
            steps["Login"] = login =>
            {
                User.Type(login, "txtrestid", "1102");
                User.Type(login, "txtpwd", "pw1102");
                User.Click(login, "bnok");
            };
            // User starts its timer before the window exists. Disposal runs in reverse: main
            // first, then user, which closes leftover forms and rethrows a step failure. Messages
            // stays readable after the return.
            using (var user = new User(steps))
            using (var main = new UploadFile())
            {
                main.Show();
                // A null button only logs in.
                if (button != null)
                    User.Click(main, button);
                // The title joins the store's name and number from the store row.
                Assert.Equal("南门店门店编号1102", main.Text);
                Assert.Equal(4, main.Controls.Count);
                return user;
            }
        }

        string Kept(string store, string file)
        {
            return File.ReadAllText(Path.Combine(Server.DataFolder, store, file));
        }

        [Fact]
        public void LoginOpensTheStoresWindow()
        {
            Run(null, new Dictionary<string, Action<Form>>());
            // Login copies the store number to both static holders and the server address from the
            // store row.
            Assert.Equal("1102", SysVar.restid);
            Assert.Equal("1102", Mibetro.Utility.Common.restid);
            Assert.Equal("http://shop.menu-upload.example/api/", SysVar.serveraddr);
        }

        [Theory]
        [InlineData("1102", "wrong", "门店编号或密码错误")]
        [InlineData("", "", "请输入门店编号和密码")]
        public void WrongLoginStaysOpen(string restid, string password, string message)
        {
            var steps = new Dictionary<string, Action<Form>>();
            steps["Login"] = login =>
            {
                User.Type(login, "txtrestid", restid);
                User.Type(login, "txtpwd", password);
                User.Click(login, "bnok");
                // Still visible after OK means the failed login kept the form open for another
                // try.
                Assert.True(login.Visible);
                User.Click(login, "bncancel");
            };
            using (var user = new User(steps))
            using (var login = new Login())
            {
                Assert.Equal(DialogResult.Cancel, login.ShowDialog());
                Assert.Equal(new[] { message }, user.Messages);
            }
        }

        [Fact]
        public void SendAllSendsTheCheckedPicturesAndTheMenuTables()
        {
            var steps = new Dictionary<string, Action<Form>>();
            steps["Listpic"] = form =>
            {
                ((Listpic)form).path = folder;
                User.Click(form, "checkbtall");
                User.Click(form, "button2");
            };
            // All pictures go first through Listpic, then the menu tables, giving the two messages
            // in that order.
            User user = Run("bnsend", steps);
            Assert.Equal(new[] { "上传菜品图片文件成功！", "数据上传成功" }, user.Messages);
            Assert.Equal("picture A02b", Kept("1102", "A02b.jpg"));
            var dishes = JArray.Parse(Kept("1102", "sendorder-jsonstr.json"));
            Assert.Equal(new[] { "A01", "A02", "A03" }, dishes.Select(d => (string)d["DishNo"]));
            // The price stays the number 38.5 in the JSON.
            Assert.Equal(38.5, (double)dishes[0]["Price"]);
            Assert.Equal("米饭+例汤&小菜", (string)dishes[2]["DishName"]);
            Assert.Equal("T1", (string)JArray.Parse(Kept("1102", "dishtypesmall-jsonstr2.json"))[0]["ParentId"]);
            Assert.Equal("热菜", (string)JArray.Parse(Kept("1102", "dishtype-jsonstr1.json"))[0]["TypeName"]);
        }

        [Fact]
        public void ForceSendSendsOnlyTheCheckedDishsPictures()
        {
            var steps = new Dictionary<string, Action<Form>>();
            steps["Listpic"] = form =>
            {
                ((Listpic)form).path = folder;
                // Item 1 is 清蒸鱼, so only A02's two pictures are stored, and no table files,
                // because the listing below holds exactly two names.
                User.Field<CheckedListBox>(form, "PicListBox").SetItemChecked(1, true);
                User.Click(form, "button2");
            };
            User user = Run("bnforcesend", steps);
            Assert.Equal(new[] { "上传菜品图片文件成功！" }, user.Messages);
            Assert.Equal(new[] { "A02b.jpg", "A02s.jpg" }, Directory.GetFiles(Path.Combine(Server.DataFolder, "1102")).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Theory]
        [InlineData("pw1102", "new1102", "new1102", "密码修改成功", "new1102")]
        [InlineData("pw1102", "new1102", "other", "两次输入的新密码不一致", "pw1102")]
        [InlineData("wrong", "new1102", "new1102", "原密码错误", "pw1102")]
        public void ChangePassword(string old, string password, string again, string message, string stored)
        {
            var steps = new Dictionary<string, Action<Form>>();
            steps["ChangePwd"] = form =>
            {
                User.Type(form, "txtold", old);
                User.Type(form, "txtnew", password);
                User.Type(form, "txtagain", again);
                User.Click(form, "bnok");
                // The step closes the form itself, because a failed change shows only a message.
                form.Close();
            };
            User user = Run("bnchpwd", steps);
            Assert.Equal(new[] { message }, user.Messages);
            // The stored password changes only in the first case.
            Assert.Equal(stored, SqliteHelper.GetSingle("select password from store where restid='1102'"));
        }

        [Fact]
        public void PictureListChecksAllInvertsAndWantsOneChecked()
        {
            var steps = new Dictionary<string, Action<Form>>();
            steps["Listpic"] = form =>
            {
                var list = User.Field<CheckedListBox>(form, "PicListBox");
                Assert.Equal(new[] { "红烧肉", "清蒸鱼" }, list.Items.Cast<string>());
                User.Click(form, "checkbtall");
                Assert.Equal(2, list.CheckedItems.Count);
                // With 红烧肉 unchecked and 清蒸鱼 checked, inverting leaves only 红烧肉 checked.
                list.SetItemChecked(0, false);
                User.Click(form, "checkbtnall");
                Assert.Equal(new[] { "红烧肉" }, list.CheckedItems.Cast<string>());
                // Checking all and then inverting leaves nothing checked, so button2 shows the
                // error and sets no DialogResult.
                User.Click(form, "checkbtall");
                User.Click(form, "checkbtnall");
                User.Click(form, "button2");
                Assert.Equal(DialogResult.None, form.DialogResult);
                form.Close();
            };
            User user = Run("bnsend", steps);
            Assert.Equal(new[] { "错误:请选择您要上传的菜品图片." }, user.Messages);
        }

        [Fact]
        public void Button3SendsSubCategoriesAndDishesToTheStoresServer()
        {
            var steps = new Dictionary<string, Action<Form>>();
            steps["Listpic"] = form =>
            {
                // button3 sends the subcategories and dishes without picture uploads.
                User.Click(form, "button3");
                form.Close();
            };
            Run("bnsend", steps);
            // The subcategory's name 肉类 lands in dishtype-jsonstr.json.
            Assert.Equal("肉类", (string)JArray.Parse(Kept("1102", "dishtype-jsonstr.json"))[0]["Name"]);
            Assert.Equal(new[] { "红烧肉", "清蒸鱼", "米饭+例汤&小菜" }, JArray.Parse(Kept("1102", "senddish-jsonstr.json")).Select(d => (string)d["DishName"]));
        }
    }
}
