// Stand-in for the host program's DeviceBaseConfig: the base settings panel with the map, position,
// size, name and address boxes that every point's panel shares.
namespace DORTATEC
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    public class DeviceBaseConfig : UserControl
    {
        /// <summary>
        /// The row saved by the panel; the host reads it after the dialog closes with OK.
        /// </summary>
        public DataRow rowDevice;
        public DeviceBase deviceBase;
        protected TextBox txtMap;
        protected TextBox txtOrg;
        protected ComboBox cmbDept;
        protected TextBox txtX;
        protected TextBox txtY;
        protected TextBox textBoxVRatio;
        protected TextBox txtH;
        protected TextBox txtW;
        protected TextBox txtDeviceName;
        protected TextBox txtAddress;
        protected ComboBox cmbInterfaceName;
        protected Button button3DInfoPoint;
        protected Label labelmap;
        protected Label labelJiGou;
        protected Label labelzerenminjing;
        protected Label labelZuoBiao;
        protected Label labelhengzuobiao;
        protected Label labelzongzuobiao;
        protected Label labelzhuang;
        protected Label labelDaxiao;
        protected Label labelgao;
        protected Label labelkuan;
        protected Label labelDeviceN;
        protected Label labelAddressCode;
        protected Label labelinterfaceName;
        protected Label label10;
        protected Label label11;

        public DeviceBaseConfig()
        {
            this.txtMap = this.AddControl(new TextBox(), "txtMap", "", 192);
            this.txtOrg = this.AddControl(new TextBox(), "txtOrg", "", 192);
            this.cmbDept = this.AddControl(new ComboBox(), "cmbDept", "", 192);
            this.txtX = this.AddControl(new TextBox(), "txtX", "0", 48);
            this.txtY = this.AddControl(new TextBox(), "txtY", "0", 48);
            this.textBoxVRatio = this.AddControl(new TextBox(), "textBoxVRatio", "", 42);
            this.txtH = this.AddControl(new TextBox(), "txtH", "32", 48);
            this.txtW = this.AddControl(new TextBox(), "txtW", "32", 48);
            this.txtDeviceName = this.AddControl(new TextBox(), "txtDeviceName", "", 192);
            this.txtAddress = this.AddControl(new TextBox(), "txtAddress", "", 192);
            this.cmbInterfaceName = this.AddControl(new ComboBox(), "cmbInterfaceName", "", 192);
            this.button3DInfoPoint = this.AddControl(new Button(), "button3DInfoPoint", "3D信息点", 80);
            this.labelmap = this.AddControl(new Label(), "labelmap", "所属地图：", 0);
            this.labelJiGou = this.AddControl(new Label(), "labelJiGou", "所属机构：", 0);
            this.labelzerenminjing = this.AddControl(new Label(), "labelzerenminjing", "责任民警：", 0);
            this.labelZuoBiao = this.AddControl(new Label(), "labelZuoBiao", "坐标：", 0);
            this.labelhengzuobiao = this.AddControl(new Label(), "labelhengzuobiao", "横", 0);
            this.labelzongzuobiao = this.AddControl(new Label(), "labelzongzuobiao", "纵", 0);
            this.labelzhuang = this.AddControl(new Label(), "labelzhuang", "幢", 0);
            this.labelDaxiao = this.AddControl(new Label(), "labelDaxiao", "大小：", 0);
            this.labelgao = this.AddControl(new Label(), "labelgao", "高", 0);
            this.labelkuan = this.AddControl(new Label(), "labelkuan", "宽", 0);
            this.labelDeviceN = this.AddControl(new Label(), "labelDeviceN", "设备名称：", 0);
            this.labelAddressCode = this.AddControl(new Label(), "labelAddressCode", "地址码：", 0);
            this.labelinterfaceName = this.AddControl(new Label(), "labelinterfaceName", "接口名称：", 0);
            this.label10 = this.AddControl(new Label(), "label10", "*", 0);
            this.label11 = this.AddControl(new Label(), "label11", "*", 0);
        }

        /// <summary>
        /// The panel for the map in xml (an element with attributes id and name) and the device db.
        /// </summary>
        public DeviceBaseConfig(string xml, DeviceBase db)
            : this()
        {
            this.deviceBase = db;
            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                this.txtMap.Text = doc.DocumentElement.GetAttribute("name");
                this.txtMap.Tag = doc.DocumentElement.GetAttribute("id");
            }
        }

        private T AddControl<T>(T control, string name, string text, int width) where T : Control
        {
            control.Name = name;
            control.Text = text;
            control.ForeColor = Color.FromArgb(70, 70, 70);
            if (width > 0)
            {
                control.Width = width;
            }
            else
            {
                control.AutoSize = true;
            }
            this.Controls.Add(control);
            return control;
        }

        protected virtual void InitData()
        {
            if ((this.deviceBase == null) || (this.deviceBase.dataRow == null))
            {
                return;
            }
            DataRow row = this.deviceBase.dataRow;
            this.txtDeviceName.Text = row["Name"].ToString();
            this.txtAddress.Text = row["KW"].ToString();
            this.txtX.Text = row["X"].ToString();
            this.txtY.Text = row["Y"].ToString();
            this.txtW.Text = row["W"].ToString();
            this.txtH.Text = row["H"].ToString();
        }

        public virtual bool CheckData()
        {
            return this.deviceBase != null;
        }

        public virtual DataRow CreateNewDeviceRow()
        {
            DataRow row = DeviceBase.DeviceTable.NewRow();
            row["ID"] = Guid.NewGuid().ToString();
            this.WriteBaseFields(row);
            return row;
        }

        public virtual DeviceBase EditDevice()
        {
            this.WriteBaseFields(this.deviceBase.dataRow);
            return this.deviceBase;
        }

        private void WriteBaseFields(DataRow row)
        {
            row["Name"] = this.txtDeviceName.Text.Trim();
            row["KW"] = this.txtAddress.Text.Trim();
            row["X"] = this.txtX.Text;
            row["Y"] = this.txtY.Text;
            row["W"] = this.txtW.Text;
            row["H"] = this.txtH.Text;
            row["MapID"] = Convert.ToString(this.txtMap.Tag);
        }
    }
}
