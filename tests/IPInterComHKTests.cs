/*
 * Checks the intercom map point against the host stubs: it loads credentials from tag1, tag2, tag3
 * and tag5 as EBRAND, EUSER, EPASS and EPORT, handles double-clicks, events, state images, cloning
 * and right-clicks. Messages to the manager are read back from standard output, and failures from
 * the growth of the error log. Parallel runs are disabled for the assembly because the tests share
 * the static DeviceTable, the redirected Console.Out and the log file.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DORTATEC.Integration.Tests
{
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using DORTATEC;
    using Xunit;

    public class IPInterComHKTests
    {
        /// <summary>
        /// A device row as the host's table holds it.
        /// </summary>
        public static DataRow NewRow(string kw)
        {
            // The row comes from the shared table but is never added to it; tag4 stays unset, so
            // it holds DBNull.
            DataRow row = DeviceBase.DeviceTable.NewRow();
            row["ID"] = Guid.NewGuid().ToString();
            row["Name"] = "东门对讲";
            row["KW"] = kw;
            row["X"] = "120";
            row["Y"] = "80";
            row["W"] = "32";
            row["H"] = "32";
            row["MapID"] = "1";
            row["ImagePath"] = "Images/InterCom_Normal.gif";
            row["ImageURL"] = "map/Images/InterCom_Normal.gif";
            row["tag1"] = "HK";
            row["tag2"] = "guard";
            row["tag3"] = "54321";
            row["tag5"] = "8001";
            return row;
        }

        /// <summary>
        /// Initialize is what loads the row's fields and tags into the point; GetString returns
        /// values only after it has run.
        /// </summary>
        public static IPInterComHK LoadPoint(DataRow row)
        {
            IPInterComHK point = new IPInterComHK(row);
            point.Initialize();
            return point;
        }

        /// <summary>
        /// What the action wrote to standard output, where the manager's messages go.
        /// </summary>
        public static string Printed(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                // Restoring the old writer in finally keeps the console pointing back at the
                // original output even when the action throws.
                Console.SetOut(old);
            }
            return writer.ToString();
        }

        public static long LogLength()
        {
            // A missing log counts as length 0, so the first entry ever written still shows as
            // growth; tests compare lengths before and after, never the log's content.
            return File.Exists(ErrorsAccess.LogPath) ? new FileInfo(ErrorsAccess.LogPath).Length : 0;
        }

        [Fact]
        public void LoadReadsCredentialsFromTags()
        {
            IPInterComHK point = LoadPoint(NewRow("192.168.1.10"));
            Assert.Equal("HK", point.GetString("EBRAND"));
            Assert.Equal("guard", point.GetString("EUSER"));
            Assert.Equal("54321", point.GetString("EPASS"));
            Assert.Equal("8001", point.GetString("EPORT"));
        }

        [Fact]
        public void LoadTurnsDBNullTagIntoEmptyString()
        {
            DataRow row = NewRow("192.168.1.10");
            row["tag5"] = DBNull.Value;
            // A DBNull tag is expected to read back as an empty string, not "null" or an
            // exception.
            Assert.Equal("", LoadPoint(row).GetString("EPORT"));
        }

        [Fact]
        public void CredentialsBySetAndGetStringAndUnknownKeys()
        {
            IPInterComHK point = LoadPoint(NewRow("192.168.1.10"));
            point.SetString("EUSER", "admin");
            point.SetString("EPASS", "pw");
            point.SetString("OTHER", "x");
            Assert.Equal("admin", point.GetString("EUSER"));
            Assert.Equal("pw", point.GetString("EPASS"));
            Assert.Equal("", point.GetString("OTHER"));
        }

        [Fact]
        public void DoubleClickSendsCommandWithGuidToManager()
        {
            DataRow row = NewRow("192.168.1.10");
            IPInterComHK point = LoadPoint(row);
            XmlDocument doc = new XmlDocument();
            // The printed text must be one XML element. Its to attribute names the manager, and
            // its id is the row's ID.
            doc.LoadXml(Printed(() => point.DoubleClick(EventArgs.Empty)));
            Assert.Equal("DORTATECInterPhoneManager", doc.DocumentElement.GetAttribute("to"));
            Assert.Equal(row["ID"].ToString(), doc.DocumentElement.GetAttribute("id"));
        }

        [Fact]
        public void DoubleClickWithoutRowSendsNothingAndLogs()
        {
            long before = LogLength();
            IPInterComHK point = new IPInterComHK();
            point.Initialize();
            // With no row nothing is printed, and the failure only appears as a new log entry.
            Assert.Equal("", Printed(() => point.DoubleClick(EventArgs.Empty)));
            Assert.True(LogLength() > before);
        }

        [Fact]
        public void AnyEventOpensManager()
        {
            DataRow row = NewRow("192.168.1.10");
            IPInterComHK point = LoadPoint(row);
            XmlDocument ev = new XmlDocument();
            // An event of any type is expected to be taken (the result is true) and to send the
            // open message carrying the row's ID.
            ev.LoadXml("<event type=\"呼叫\" />");
            bool taken = false;
            string printed = Printed(() => taken = point.ProcessEvent(ev.DocumentElement));
            Assert.True(taken);
            Assert.Contains("id=\"" + row["ID"] + "\"", printed);
        }

        [Theory]
        [InlineData("故障", "_Alarm.gif")]
        [InlineData("报警", "_Alarm.gif")]
        [InlineData("布防", "_BuFang.gif")]
        [InlineData("撤防", "_Normal.gif")]
        public void StateChangesImageAndRedraws(string command, string suffix)
        {
            DataRow row = NewRow("192.168.1.10");
            // The point starts on the _BuFang image so that every case changes it; the suffix
            // after InterCom is replaced in both the path and the URL, as 撤防 giving _Normal shows.
            row["ImagePath"] = "Images/InterCom_BuFang.gif";
            row["ImageURL"] = "map/Images/InterCom_BuFang.gif";
            IPInterComHK point = LoadPoint(row);
            string redrawn = null;
            point.DisplayUpdated += (s, e) => redrawn = point.imagePath + " " + point.imageURL;
            point.ChangeImage(command);
            Assert.Equal("Images/InterCom" + suffix + " map/Images/InterCom" + suffix, redrawn);
        }

        [Fact]
        public void UnknownStateKeepsImageButRedraws()
        {
            IPInterComHK point = LoadPoint(NewRow("192.168.1.10"));
            int redraws = 0;
            point.DisplayUpdated += (s, e) => redraws++;
            // An unknown command leaves the image as it was but still raises exactly one redraw.
            point.ChangeImage("未知");
            Assert.Equal("Images/InterCom_Normal.gif", point.imagePath);
            Assert.Equal(1, redraws);
        }

        [Fact]
        public void CloneTakesNextAddressAndNewId()
        {
            DataRow row = NewRow("192.168.1.255");
            DataRow copy = LoadPoint(row).GetColoneInfo();
            Assert.Equal("192.168.2.0", copy["KW"]);
            Assert.NotEqual(row["ID"], copy["ID"]);
            Assert.Equal("guard", copy["tag2"]);
        }

        [Fact]
        public void CloneOfNonIpAddressKeepsAddressAndLogs()
        {
            long before = LogLength();
            // A KW that is not an IPv4 address cannot be stepped, so the copy keeps it and the
            // error is logged instead of thrown.
            DataRow copy = LoadPoint(NewRow("东门")).GetColoneInfo();
            Assert.Equal("东门", copy["KW"]);
            Assert.True(LogLength() > before);
        }

        [Fact]
        public void RightClickGoesToHostMenu()
        {
            IPInterComHK point = LoadPoint(NewRow("192.168.1.10"));
            object sender = null;
            point.RightClicked += (s, e) => sender = s;
            // OnRClick is expected to raise RightClicked with the point itself as the sender.
            point.OnRClick(EventArgs.Empty);
            Assert.Same(point, sender);
        }
    }
}
