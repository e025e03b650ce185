/*
 * Represents one intercom device on the map, loaded from a DataRow whose tag1, tag2, tag3 and tag5
 * columns hold brand, user, password and port. InitData copies those columns into the fields and
 * builds one XML message node that carries the device GUID. A double click sends that node to
 * PublicMessage.CallClientMain, and so does every processed event. GetString and SetString expose
 * the four fields under the keys EBRAND, EUSER, EPASS and EPORT, which the config panel uses.
 * ChangeImage swaps the icon suffix for a state command and redraws.
 */
namespace DORTATEC.Integration
{
    using DORTATEC;
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using  System.Xml;

    public class IPInterComHK : DeviceBase
    {
        /// <summary>
        /// Built once in InitData and reused for every double click; it stays null until InitData
        /// succeeds.
        /// </summary>
        private XmlNode commandNode;
        public string m_strEncodeBrand = "HK";
        public string m_strEncodeUser = "";
        public string m_strEncodePass = "";
        public string m_strEncodePort = "8000"; 

        public IPInterComHK()
        {
        }

        public IPInterComHK(DataRow row)
            : base(row)
        {
        }

        public override bool Initialize()
        {
            // The base result is ignored, so Initialize reports success even when the base setup
            // fails.
            base.Initialize();
            return true;
        }

        protected override bool InitData()
        {
            try
            {
                if (!base.InitData())
                {
                    return false;
                }
                // A missing column throws here, and the catch logs it and returns false.
                this.m_strEncodeBrand = this.dataRow["tag1"].ToString();
                this.m_strEncodeUser = this.dataRow["tag2"].ToString();
                this.m_strEncodePass = this.dataRow["tag3"].ToString();
                this.m_strEncodePort = this.dataRow["tag5"].ToString(); 

                XmlDocument doc = new XmlDocument();
                // The command attribute is left empty, and the GUID is joined into the markup as
                // raw text, so a quote in it makes LoadXml throw.
                doc.LoadXml("<message from = \"GisMap\" to = \"DORTATECInterPhoneManager\" command = \"\" id = \"" + base.deviceGuid + "\" para = \"对讲\"></message>");
                this.commandNode = doc.DocumentElement;
                return true;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
                return false;
            }
        }

        public override DataRow GetColoneInfo()
        {
            DataRow row = base.GetColoneInfo();
            try
            {
                // If this fails, the error is logged and the base row is returned as it is.
                row["KW"] = CommonTools.GetNextIP(addressCode);
                return row;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
                return row;
            }
        }
 
        public override string GetString(string strName)
        {
            try
            {
                // Keys match case-sensitively; any other key, or an exception, returns an empty
                // string.
                if (strName == "EBRAND")
                {
                    return this.m_strEncodeBrand;
                }
                if (strName == "EUSER")
                {
                    return this.m_strEncodeUser;
                }
                if (strName == "EPASS")
                {
                    return this.m_strEncodePass;
                }
                if (strName == "EPORT")
                {
                    return this.m_strEncodePort;
                }
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
            return "";
        }

        public override void SetString(string strName, string strValue)
        {
            try
            {
                // Unknown keys are ignored, and values are stored as given, without trimming.
                if (strName == "EBRAND")
                {
                    this.m_strEncodeBrand = strValue;
                }
                else if (strName == "EUSER")
                {
                    this.m_strEncodeUser = strValue;
                }
                else if (strName == "EPASS")
                {
                    this.m_strEncodePass = strValue;
                }
                else if (strName == "EPORT")
                {
                    this.m_strEncodePort = strValue;
                }
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
       
        public override bool ProcessEvent(XmlNode xmlNodeEvent)
        {
            // Every incoming event first sends the prebuilt command node, as a double click does,
            // and then the base handles it.
            this.OnDoubleClick(null);
            return base.ProcessEvent(xmlNodeEvent);
        }

        public void ChangeImage(string command)
        {
            try
            {
                // Only the text before the first underscore is kept before the suffix is added:
                // Dev_Normal.gif becomes Dev_Alarm.gif, but Dev.gif becomes Dev.gif_Alarm.gif. 故障
                // and 报警 both select the alarm icon.
                if (command == "故障")
                {
                    this.imagePath = this.imagePath.Split(new char[] { '_' })[0] + "_Alarm.gif";
                    this.imageURL = this.imageURL.Split(new char[] { '_' })[0] + "_Alarm.gif";
                }
                else if (command == "报警")
                {
                    this.imagePath = this.imagePath.Split(new char[] { '_' })[0] + "_Alarm.gif";
                    this.imageURL = this.imageURL.Split(new char[] { '_' })[0] + "_Alarm.gif";
                }
                else if (command == "布防")
                {
                    this.imagePath = this.imagePath.Split(new char[] { '_' })[0] + "_BuFang.gif";
                    this.imageURL = this.imageURL.Split(new char[] { '_' })[0] + "_BuFang.gif";
                }
                else if (command == "撤防")
                {
                    this.imagePath = this.imagePath.Split(new char[] { '_' })[0] + "_Normal.gif";
                    this.imageURL = this.imageURL.Split(new char[] { '_' })[0] + "_Normal.gif";
                }
                // This runs for any command, including unrecognised ones that left the paths
                // unchanged, so the display is reloaded either way.
                this.InitResurce();
                this.UpdateDisplay();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        public override void OnRClick(EventArgs e)
        {
            try
            {
                base.OnRClick(e);
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        public override void OnDoubleClick(EventArgs e)
        {
            try
            {
                // Exceptions from the call are logged, not passed on.
                PublicMessage.CallClientMain(this.commandNode);
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        public override void DoubleClick(EventArgs e)
        {
            base.DoubleClick(e);
        }
    } 
}
