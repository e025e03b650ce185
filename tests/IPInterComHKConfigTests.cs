/*
 * Drives the intercom settings panel as a user would: it hosts the panel in a shown form, finds
 * its boxes by control name, sets their text and clicks Save through the protected OnClick. A
 * timer catches the message box the click raises and closes it. The tests check that the panel
 * fills from the device row, that each bad input is refused with its own message without touching
 * the row or closing with OK, and that a good save builds a new row or writes the existing one.
 * Rows, loaded points and the error-log length come from the IPInterComHKTests helpers.
 */
namespace DORTATEC.Integration.Tests
{
    using System;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;
    using DORTATEC;
    using Xunit;

    public class IPInterComHKConfigTests
    {
        private const string MapXml = "<map id=\"1\" name=\"一层平面图\" />";

        /// <summary>
        /// Show is used, not ShowDialog, so the test keeps running and can work the panel's
        /// controls; callers close the form through ParentForm.
        /// </summary>
        private static IPInterComHKConfig OpenPanel(string xml, DeviceBase db)
        {
            IPInterComHKConfig config = new IPInterComHKConfig(xml, db);
            Form form = new Form();
            form.Controls.Add(config);
            form.Show();
            return config;
        }

        /// <summary>
        /// Find searches child controls at every depth by Name; taking index 0 throws if no control
        /// has that name.
        /// </summary>
        private static Control Box(Control config, string name)
        {
            return config.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks Save; returns the text of the message box it showed, closed by a timer, or null.
        /// </summary>
        private static string ClickSave(IPInterComHKConfig config)
        {
            string message = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            // A modal message box runs its own message loop, so this Tick fires every 100 ms while
            // the click below is still blocked inside it. The first open form that has a
            // non-public instance field msgbox_text is taken as the box: its text is recorded and
            // the form is closed, which lets the click return.
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        message = (string)text.GetValue(open);
                        open.Close();
                        return;
                    }
                }
            };
            timer.Start();
            // OnClick is protected, so it is invoked by reflection. It runs the Save handler
            // synchronously, and this call returns only after any message box is closed.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Box(config, "btnSave"), new object[] { EventArgs.Empty });
            // If no box appeared, message is still null; the timer is disposed so it cannot catch
            // a box raised by a later test.
            timer.Dispose();
            return message;
        }

        [Fact]
        public void PanelOpensFilledFromDevice()
        {
            IPInterComHKConfig config = OpenPanel(MapXml, IPInterComHKTests.LoadPoint(IPInterComHKTests.NewRow("192.168.1.10")));
            Assert.Equal("一层平面图", Box(config, "txtMap").Text);
            Assert.Equal("东门对讲", Box(config, "txtDeviceName").Text);
            Assert.Equal("192.168.1.10", Box(config, "txtAddress").Text);
            Assert.Equal("guard", Box(config, "textBoxUserName").Text);
            Assert.Equal("54321", Box(config, "textBoxPass").Text);
            Assert.Equal("8001", Box(config, "textBoxPort").Text);
            config.ParentForm.Close();
        }

        /// <summary>
        /// The port is set to 9000 before the bad input, so tag5 still being 8001 afterwards shows
        /// that a refused save wrote nothing to the row. The txtX case "1 " shows that a trailing
        /// space makes a coordinate invalid.
        /// </summary>
        [Theory]
        [InlineData("txtMap", " ", "所属地图不能为空！")]
        [InlineData("txtX", "1 ", "设备信息点坐标不合法！")]
        [InlineData("txtW", "a", "设备信息点大小不合法！")]
        [InlineData("txtDeviceName", " ", "设备信息点名称不能为空！")]
        [InlineData("txtAddress", "", "设备信息点地址码不能为空！")]
        [InlineData("textBoxUserName", " ", "设备用户名不能为空！")]
        [InlineData("textBoxPass", "", "设备密码不能为空！")]
        public void BadInputIsRefusedWithItsMessage(string box, string text, string expected)
        {
            DataRow row = IPInterComHKTests.NewRow("192.168.1.10");
            IPInterComHKConfig config = OpenPanel(MapXml, IPInterComHKTests.LoadPoint(row));
            Box(config, "textBoxPort").Text = "9000";
            Box(config, box).Text = text;
            Assert.Equal(expected, ClickSave(config));
            Assert.Null(config.rowDevice);
            Assert.Equal("8001", row["tag5"]);
            Assert.NotEqual(DialogResult.OK, config.ParentForm.DialogResult);
            config.ParentForm.Close();
        }

        [Fact]
        public void PanelWithoutMapIdRefusesSilentlyAndLogs()
        {
            long before = IPInterComHKTests.LogLength();
            IPInterComHKConfig config = OpenPanel(null, new IPInterComHK());
            Box(config, "txtMap").Text = "一层平面图";
            Assert.Null(ClickSave(config));
            Assert.Null(config.rowDevice);
            Assert.True(IPInterComHKTests.LogLength() > before);
            config.ParentForm.Close();
        }

        /// <summary>
        /// With no row, the saved row is a new one. MapID "1" comes from the map xml id, tag1 is
        /// the brand HK, the user " admin " is trimmed, and the empty port box gives 8000.
        /// </summary>
        [Fact]
        public void SaveNewPointBuildsRowAndClosesWithOk()
        {
            IPInterComHKConfig config = OpenPanel(MapXml, new IPInterComHK());
            Form form = config.ParentForm;
            Box(config, "txtDeviceName").Text = "北门对讲";
            Box(config, "txtAddress").Text = "192.168.1.20";
            Box(config, "textBoxUserName").Text = " admin ";
            Box(config, "textBoxPass").Text = "pw";
            Assert.Null(ClickSave(config));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            DataRow row = config.rowDevice;
            Assert.Equal("192.168.1.20", row["KW"]);
            Assert.Equal("1", row["MapID"]);
            Assert.Equal("HK", row["tag1"]);
            Assert.Equal("admin", row["tag2"]);
            Assert.Equal("pw", row["tag3"]);
            Assert.Equal("8000", row["tag5"]);
        }

        /// <summary>
        /// The row is edited in place (Assert.Same). The password untouched in its box stays 54321,
        /// and the point's own EUSER is updated as well as tag2.
        /// </summary>
        [Fact]
        public void SaveExistingPointWritesItsRow()
        {
            DataRow row = IPInterComHKTests.NewRow("192.168.1.10");
            IPInterComHK point = IPInterComHKTests.LoadPoint(row);
            IPInterComHKConfig config = OpenPanel(MapXml, point);
            Form form = config.ParentForm;
            Box(config, "txtDeviceName").Text = "西门对讲";
            Box(config, "textBoxUserName").Text = "admin";
            Box(config, "textBoxPort").Text = "9000";
            Assert.Null(ClickSave(config));
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Same(row, config.rowDevice);
            Assert.Equal("西门对讲", row["Name"]);
            Assert.Equal("admin", row["tag2"]);
            Assert.Equal("54321", row["tag3"]);
            Assert.Equal("9000", row["tag5"]);
            Assert.Equal("admin", point.GetString("EUSER"));
        }
    }
}
