// Stand-in for the host program's DeviceBase: the base class of every map point, and the host's
// device table. The host's drawing and its own event processing are not rebuilt.
namespace DORTATEC
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Xml;

    public class DeviceBase
    {
        /// <summary>
        /// The host's device table: one row per map point, all columns strings.
        /// </summary>
        public static readonly DataTable DeviceTable = CreateDeviceTable();

        public DataRow dataRow;
        public string deviceGuid = "";
        public string addressCode = "";
        public string imagePath = "";
        public string imageURL = "";
        protected Image image;

        /// <summary>
        /// Raised by OnRClick; the host shows its menu from it.
        /// </summary>
        public event EventHandler RightClicked;

        /// <summary>
        /// Raised by UpdateDisplay; the host redraws the point from it.
        /// </summary>
        public event EventHandler DisplayUpdated;

        public DeviceBase()
        {
        }

        public DeviceBase(DataRow row)
        {
            this.dataRow = row;
        }

        private static DataTable CreateDeviceTable()
        {
            DataTable table = new DataTable("Device");
            foreach (string name in new string[] { "ID", "Name", "KW", "X", "Y", "W", "H", "MapID", "ImagePath", "ImageURL", "tag1", "tag2", "tag3", "tag4", "tag5" })
            {
                table.Columns.Add(name, typeof(string));
            }
            return table;
        }

        public virtual bool Initialize()
        {
            if (!this.InitData())
            {
                return false;
            }
            this.InitResurce();
            return true;
        }

        protected virtual bool InitData()
        {
            if (this.dataRow == null)
            {
                return false;
            }
            this.deviceGuid = this.dataRow["ID"].ToString();
            this.addressCode = this.dataRow["KW"].ToString();
            this.imagePath = this.dataRow["ImagePath"].ToString();
            this.imageURL = this.dataRow["ImageURL"].ToString();
            return true;
        }

        public virtual DataRow GetColoneInfo()
        {
            DataRow row = this.dataRow.Table.NewRow();
            row.ItemArray = this.dataRow.ItemArray;
            row["ID"] = Guid.NewGuid().ToString();
            return row;
        }

        public virtual string GetString(string strName)
        {
            return "";
        }

        public virtual void SetString(string strName, string strValue)
        {
        }

        public virtual bool ProcessEvent(XmlNode xmlNodeEvent)
        {
            return true;
        }

        public virtual void DoubleClick(EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        public virtual void OnDoubleClick(EventArgs e)
        {
        }

        public virtual void OnRClick(EventArgs e)
        {
            if (this.RightClicked != null)
            {
                this.RightClicked(this, e);
            }
        }

        protected void InitResurce()
        {
            this.image = File.Exists(this.imagePath) ? Image.FromFile(this.imagePath) : null;
        }

        protected void UpdateDisplay()
        {
            if (this.DisplayUpdated != null)
            {
                this.DisplayUpdated(this, EventArgs.Empty);
            }
        }
    }
}
