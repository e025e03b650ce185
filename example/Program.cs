// The host's part, and no more: reads the device rows of FILE, builds the point the host would
// build from its row and hands it the user's action.
namespace DORTATEC.Example
{
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using DORTATEC.Integration;

    public static class Program
    {
        /// <summary>
        /// The example's one map.
        /// </summary>
        public const string MapXml = "<map id=\"1\" name=\"一层平面图\" />";

        [STAThread]
        public static int Main(string[] args)
        {
            // FILE and an action are always required, and every action except new also needs KW in
            // args[2]; for example "Example.exe devices.xml edit" has only two arguments and exits
            // with code 2.
            if ((args.Length < 2) || ((args[1] != "new") && (args.Length < 3)))
            {
                Console.WriteLine("用法：Example.exe FILE new | edit KW | open KW | event KW XML | state KW COMMAND | clone KW");
                return 2;
            }
            string file = args[0];
            // All rows go into the static DeviceBase.DeviceTable, the same table the panel builds
            // new rows from. A missing FILE leaves the table empty, and the first save creates the
            // file.
            DataTable table = DeviceBase.DeviceTable;
            if (File.Exists(file))
            {
                table.ReadXml(file);
            }
            if (args[1] == "new")
            {
                // A point with no row makes the panel build a new row. That row is added and the
                // file rewritten only on OK; on cancel nothing is written.
                DataRow newRow = ShowConfig(new IPInterComHK());
                if (newRow != null)
                {
                    table.Rows.Add(newRow);
                    Save(table, file, newRow);
                }
                return 0;
            }
            DataRow row = null;
            // The loop does not stop at the first match, so when several rows share a KW the last
            // one is used.
            foreach (DataRow r in table.Rows)
            {
                if (r["KW"].ToString() == args[2])
                {
                    row = r;
                }
            }
            if (row == null)
            {
                Console.WriteLine("没有地址码为 " + args[2] + " 的设备");
                return 1;
            }
            IPInterComHK point = new IPInterComHK(row);
            // Initialize has to run before any action so the point loads its fields from the row.
            point.Initialize();
            // The host's menu on a right-click: here it opens the settings dialog straight away.
            point.RightClicked += (s, e) =>
            {
                // The returned row is only used as the OK signal. For an existing point the panel
                // edits this same row in place, so saving the whole table stores the change.
                if (ShowConfig(point) != null)
                {
                    Save(table, file, row);
                }
            };
            // Prints the image path and URL each time the point asks for a redraw, so state and
            // event show the image the point chose.
            point.DisplayUpdated += (s, e) => Console.WriteLine(point.imagePath + " " + point.imageURL);
            switch (args[1])
            {
                case "edit":
                    // Raises RightClicked, so edit reaches the dialog through the handler above,
                    // just as a right-click would.
                    point.OnRClick(EventArgs.Empty);
                    break;
                case "open":
                    point.DoubleClick(EventArgs.Empty);
                    break;
                case "event":
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(args[3]);
                    point.ProcessEvent(doc.DocumentElement);
                    break;
                case "state":
                    point.ChangeImage(args[3]);
                    break;
                case "clone":
                    // The copy gets a new ID from GetColoneInfo, is appended to the table and the
                    // file, and its KW is printed.
                    DataRow copy = point.GetColoneInfo();
                    table.Rows.Add(copy);
                    table.WriteXml(file);
                    Console.WriteLine(copy["KW"]);
                    break;
            }
            // An action the switch does not know does nothing and still exits with code 0.
            return 0;
        }

        /// <summary>
        /// The settings dialog for db; the saved row on OK, else null.
        /// </summary>
        public static DataRow ShowConfig(DeviceBase db)
        {
            // The panel is given the fixed map and the device; a new IPInterComHK with no row
            // makes it create a row rather than edit one.
            IPInterComHKConfig config = new IPInterComHKConfig(MapXml, db);
            using (Form form = new Form())
            {
                form.Text = "对讲设备设置";
                form.ClientSize = config.Size;
                form.Controls.Add(config);
                // The panel itself sets the form's DialogResult on a good save, which ends
                // ShowDialog with OK. The using block disposes the form and the panel it holds.
                return (form.ShowDialog() == DialogResult.OK) ? config.rowDevice : null;
            }
        }

        /// <summary>
        /// Writes every row of the table to FILE, not only the one given, then prints that row's
        /// values separated by " | ".
        /// </summary>
        private static void Save(DataTable table, string file, DataRow row)
        {
            table.WriteXml(file);
            Console.WriteLine(string.Join(" | ", row.ItemArray));
        }
    }
}
