/*
 * A WinForms panel that edits the intercom's port, user name and password on top of the common
 * device fields inherited from DeviceBaseConfig. On Load it calls InitData, which fills the three
 * boxes from the device through GetString when no rowDevice is set. Saving runs CheckData, then
 * either builds a new row with CreateNewDeviceRow or updates the existing device through
 * EditDevice, and closes the parent form with DialogResult.OK. The columns it writes, tag1, tag2,
 * tag3 and tag5, are the ones IPInterComHK.InitData reads back.
 */
namespace DORTATEC.Integration
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class IPInterComHKConfig : DeviceBaseConfig
    {
        /// <summary>
        /// Holds designer components; they are released in Dispose only when disposing is true.
        /// </summary>
        private IContainer components;
        protected DORTATEC.DORTATECControls.DORTATECTableControlItem btnSave;
        private TextBox textBoxPort;
        private TextBox textBoxUserName;
        private Label labelUserName;
        private Label labelPort;
        private TextBox textBoxPass;
        private Label labelPass;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the inherited controls to make room for the port, user and password rows below
        /// them. The new boxes get default texts that InitData replaces when it reads from the
        /// device. Each SetChildIndex call with 0 moves a control to the front, so the last control
        /// called ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave = new DORTATEC.DORTATECControls.DORTATECTableControlItem();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPass = new System.Windows.Forms.TextBox();
            this.labelPass = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(76, 194);
            this.txtAddress.TabIndex = 10;
            // 
            // txtDeviceName
            // 
            this.txtDeviceName.Location = new System.Drawing.Point(76, 166);
            this.txtDeviceName.TabIndex = 6;
            // 
            // labelAddressCode
            // 
            this.labelAddressCode.Location = new System.Drawing.Point(22, 198);
            // 
            // labelDeviceN
            // 
            this.labelDeviceN.Location = new System.Drawing.Point(10, 170);
            // 
            // labelZuoBiao
            // 
            this.labelZuoBiao.Location = new System.Drawing.Point(34, 121);
            // 
            // labelmap
            // 
            this.labelmap.Location = new System.Drawing.Point(10, 39);
            // 
            // labelJiGou
            // 
            this.labelJiGou.Location = new System.Drawing.Point(10, 67);
            // 
            // cmbDept
            // 
            this.cmbDept.Location = new System.Drawing.Point(76, 91);
            // 
            // labelzerenminjing
            // 
            this.labelzerenminjing.Location = new System.Drawing.Point(10, 95);
            // 
            // txtX
            // 
            this.txtX.Location = new System.Drawing.Point(94, 117);
            this.txtX.TabIndex = 1;
            // 
            // txtY
            // 
            this.txtY.Location = new System.Drawing.Point(161, 117);
            this.txtY.TabIndex = 2;
            // 
            // textBoxVRatio
            // 
            this.textBoxVRatio.Location = new System.Drawing.Point(227, 117);
            this.textBoxVRatio.TabIndex = 3;
            // 
            // labelhengzuobiao
            // 
            this.labelhengzuobiao.Location = new System.Drawing.Point(78, 121);
            // 
            // labelzongzuobiao
            // 
            this.labelzongzuobiao.Location = new System.Drawing.Point(145, 121);
            // 
            // labelzhuang
            // 
            this.labelzhuang.Location = new System.Drawing.Point(208, 121);
            // 
            // txtMap
            // 
            this.txtMap.Location = new System.Drawing.Point(76, 34);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(270, 167);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(270, 201);
            // 
            // labelDaxiao
            // 
            this.labelDaxiao.Location = new System.Drawing.Point(34, 145);
            // 
            // txtH
            // 
            this.txtH.Location = new System.Drawing.Point(94, 141);
            this.txtH.TabIndex = 4;
            // 
            // txtW
            // 
            this.txtW.Location = new System.Drawing.Point(161, 141);
            this.txtW.TabIndex = 5;
            // 
            // labelgao
            // 
            this.labelgao.Location = new System.Drawing.Point(78, 145);
            // 
            // labelkuan
            // 
            this.labelkuan.Location = new System.Drawing.Point(145, 145);
            // 
            // labelinterfaceName
            // 
            this.labelinterfaceName.Location = new System.Drawing.Point(10, 226);
            // 
            // cmbInterfaceName
            // 
            this.cmbInterfaceName.Location = new System.Drawing.Point(76, 222);
            this.cmbInterfaceName.TabIndex = 11;
            // 
            // txtOrg
            // 
            this.txtOrg.Location = new System.Drawing.Point(76, 63);
            // 
            // button3DInfoPoint
            // 
            this.button3DInfoPoint.Location = new System.Drawing.Point(206, 5);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(80, 160, 220);
            this.btnSave.ColorMouseOver = System.Drawing.Color.FromArgb(1, 146, 255);
            this.btnSave.ColorNormal = System.Drawing.Color.FromArgb(80, 160, 220);
            this.btnSave.ColorSelect = System.Drawing.Color.FromArgb(17, 118, 193);
            this.btnSave.DisplayText = "保存";
            this.btnSave.Font = new System.Drawing.Font("黑体", 9F);
            this.btnSave.Index = -1;
            this.btnSave.Location = new System.Drawing.Point(116, 340);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Selected = false;
            this.btnSave.ShowBorder = false;
            this.btnSave.Size = new System.Drawing.Size(61, 24);
            this.btnSave.TabControl = null;
            this.btnSave.TabIndex = 113;
            this.btnSave.TabPanel = null;
            this.btnSave.TextAlign = System.Drawing.StringAlignment.Center;
            this.btnSave.TextColor = System.Drawing.Color.FromArgb(217, 237, 247);
            this.btnSave.TextFont = new System.Drawing.Font("黑体", 10.5F);
            this.btnSave.TextLeft = 14;
            this.btnSave.TextTop = 6;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // textBoxPort
            // 
            this.textBoxPort.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.textBoxPort.Location = new System.Drawing.Point(77, 251);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(192, 21);
            this.textBoxPort.TabIndex = 114;
            this.textBoxPort.Text = "8000";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.textBoxUserName.Location = new System.Drawing.Point(77, 280);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(192, 21);
            this.textBoxUserName.TabIndex = 115;
            this.textBoxUserName.Text = "admin";
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.labelUserName.Location = new System.Drawing.Point(23, 284);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(53, 12);
            this.labelUserName.TabIndex = 118;
            this.labelUserName.Text = "用户名：";
            this.labelUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.labelPort.Location = new System.Drawing.Point(23, 256);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(53, 12);
            this.labelPort.TabIndex = 119;
            this.labelPort.Text = "端口号：";
            this.labelPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxPass
            // 
            this.textBoxPass.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.textBoxPass.Location = new System.Drawing.Point(77, 311);
            this.textBoxPass.Name = "textBoxPass";
            this.textBoxPass.Size = new System.Drawing.Size(192, 21);
            this.textBoxPass.TabIndex = 116;
            this.textBoxPass.Text = "12345";
            // 
            // labelPass
            // 
            this.labelPass.AutoSize = true;
            this.labelPass.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.labelPass.Location = new System.Drawing.Point(35, 314);
            this.labelPass.Name = "labelPass";
            this.labelPass.Size = new System.Drawing.Size(41, 12);
            this.labelPass.TabIndex = 117;
            this.labelPass.Text = "密码：";
            this.labelPass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // IPInterComHKConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.textBoxPass);
            this.Controls.Add(this.labelPass);
            this.Controls.Add(this.btnSave);
            this.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.Name = "IPInterComHKConfig";
            this.Size = new System.Drawing.Size(292, 370);
            this.Load += new System.EventHandler(this.IPInterComHKConfig_Load);
            this.Controls.SetChildIndex(this.cmbDept, 0);
            this.Controls.SetChildIndex(this.labelZuoBiao, 0);
            this.Controls.SetChildIndex(this.labelhengzuobiao, 0);
            this.Controls.SetChildIndex(this.labelgao, 0);
            this.Controls.SetChildIndex(this.labelkuan, 0);
            this.Controls.SetChildIndex(this.labelDaxiao, 0);
            this.Controls.SetChildIndex(this.labelzongzuobiao, 0);
            this.Controls.SetChildIndex(this.labelzhuang, 0);
            this.Controls.SetChildIndex(this.labelzerenminjing, 0);
            this.Controls.SetChildIndex(this.labelJiGou, 0);
            this.Controls.SetChildIndex(this.labelmap, 0);
            this.Controls.SetChildIndex(this.txtMap, 0);
            this.Controls.SetChildIndex(this.txtOrg, 0);
            this.Controls.SetChildIndex(this.label10, 0);
            this.Controls.SetChildIndex(this.label11, 0);
            this.Controls.SetChildIndex(this.labelAddressCode, 0);
            this.Controls.SetChildIndex(this.button3DInfoPoint, 0);
            this.Controls.SetChildIndex(this.labelDeviceN, 0);
            this.Controls.SetChildIndex(this.labelinterfaceName, 0);
            this.Controls.SetChildIndex(this.txtX, 0);
            this.Controls.SetChildIndex(this.txtY, 0);
            this.Controls.SetChildIndex(this.txtH, 0);
            this.Controls.SetChildIndex(this.txtW, 0);
            this.Controls.SetChildIndex(this.textBoxVRatio, 0);
            this.Controls.SetChildIndex(this.txtDeviceName, 0);
            this.Controls.SetChildIndex(this.txtAddress, 0);
            this.Controls.SetChildIndex(this.cmbInterfaceName, 0);
            this.Controls.SetChildIndex(this.btnSave, 0);
            this.Controls.SetChildIndex(this.labelPass, 0);
            this.Controls.SetChildIndex(this.textBoxPass, 0);
            this.Controls.SetChildIndex(this.labelPort, 0);
            this.Controls.SetChildIndex(this.labelUserName, 0);
            this.Controls.SetChildIndex(this.textBoxUserName, 0);
            this.Controls.SetChildIndex(this.textBoxPort, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public IPInterComHKConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base receives the xml and the device before the designer controls exist; InitData
        /// runs later, from the Load handler.
        /// </summary>
        public IPInterComHKConfig(string xml, DeviceBase db)
            : base(xml, db)
        {
            InitializeComponent(); 
        }

        protected override void InitData()
        {
            try
            {
                base.InitData();
                // With no rowDevice the boxes show the device's current values; otherwise the
                // designer defaults stay.
                if (rowDevice == null)
                {
                    this.textBoxUserName.Text = this.deviceBase.GetString("EUSER");
                    this.textBoxPort.Text = this.deviceBase.GetString("EPORT");
                    this.textBoxPass.Text = this.deviceBase.GetString("EPASS");
                }
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        public override bool CheckData()
        {
            try
            {
                if (!base.CheckData())
                {
                    return false;
                }
                // Checks run in this order and stop at the first failure, showing one message. The
                // map needs both text and a Tag. The port box is never checked, so an empty or
                // non-numeric port passes.
                if ((this.txtMap.Text.Trim() == string.Empty) || (this.txtMap.Tag.ToString().Trim() == string.Empty))
                {
                    MessageBox.Show("所属地图不能为空！");
                    return false;
                }
                if (((this.txtX.Text == string.Empty) || !CommonTools.IsNum(this.txtX.Text)) || ((this.txtY.Text == string.Empty) || !CommonTools.IsNum(this.txtY.Text)))
                {
                    MessageBox.Show("设备信息点坐标不合法！");
                    return false;
                }
                if (((this.txtW.Text == string.Empty) || !CommonTools.IsNum(this.txtW.Text)) || ((this.txtH.Text == string.Empty) || !CommonTools.IsNum(this.txtH.Text)))
                {
                    MessageBox.Show("设备信息点大小不合法！");
                    return false;
                }  
                if (this.txtDeviceName.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("设备信息点名称不能为空！");
                    return false;
                }
                if (this.txtAddress.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("设备信息点地址码不能为空！");
                    return false;
                }
                if (this.textBoxUserName.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("设备用户名不能为空！");
                    return false;
                }
                if (this.textBoxPass.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("设备密码不能为空！");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception raised by a check is logged and treated as invalid data.
                ErrorsAccess.Write(ex);
                return false;
            }
        }

        private void IPInterComHKConfig_Load(object sender, EventArgs e)
        {
            try
            {
                this.InitData();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.CheckData())
                {
                    // A device without a DataRow counts as new; otherwise its existing row is
                    // edited in place.
                    if (this.deviceBase.dataRow == null)
                    {
                        this.rowDevice = this.CreateNewDeviceRow();
                    }
                    else
                    {
                        this.rowDevice = this.EditDevice().dataRow;
                    }
                    // The hosting form learns that the save succeeded from the OK result; when a
                    // check fails, the form stays open.
                    base.ParentForm.DialogResult = DialogResult.OK;
                    base.ParentForm.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        public override DataRow CreateNewDeviceRow()
        {
            try
            {
                DataRow row = base.CreateNewDeviceRow();
                // The brand is always written as HK, whatever the device held, and the text values
                // are trimmed.
                row["tag1"] = "HK"; 
                row["tag2"] = this.textBoxUserName.Text.Trim();
                row["tag3"] = this.textBoxPass.Text.Trim();
                row["tag5"] = this.textBoxPort.Text.Trim();
                return row;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
                return null;
            }
        }

        public override DeviceBase EditDevice()
        {
            try
            {
                // Values go in through SetString and are read back through GetString, so the row
                // gets exactly what the device stored. tag1 is left as it was.
                base.EditDevice();
                this.deviceBase.SetString("EUSER", this.textBoxUserName.Text.Trim()); 
                this.deviceBase.SetString("EPASS", this.textBoxPass.Text.Trim());
                this.deviceBase.SetString("EPORT", this.textBoxPort.Text.Trim());
                this.deviceBase.dataRow["tag2"] = this.deviceBase.GetString("EUSER");
                this.deviceBase.dataRow["tag3"] = this.deviceBase.GetString("EPASS");
                this.deviceBase.dataRow["tag5"] = this.deviceBase.GetString("EPORT");
                return this.deviceBase;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
                return null;
            }
        }
    }
}
