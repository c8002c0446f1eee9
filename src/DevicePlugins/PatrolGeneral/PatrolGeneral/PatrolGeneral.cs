/*
 * Runs a patrol device on a map layer: it picks a status image from its arm and alarm state, turns
 * incoming XML events into alarms, state changes or patrol-arrival handling, and adds right-click
 * commands. ProcessEvent is the entry point for interface messages. Alarm and fault events go
 * through Alarm, which builds an escaped alarm element for the base class, and then ChangeImage
 * swaps the image suffix and redraws. state1 and state2 are set in ProcessEvent and read by
 * InitData and GetDescription. Pasting or dropping a line-drawn device shifts each stored point by
 * the paste offset and writes the new point list to the database.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using DORTATEC;
using DORTATEC.Integration.Properties;

namespace DORTATEC.Integration
{
    public class PatrolGeneral : DeviceBase
    {
        public PatrolGeneral()
        {
        }
        public PatrolGeneral(DataRow row)
            : base(row)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            base.Initialize();
            return true;
        }

        protected override bool InitData()
        {
            try
            {
                if (!base.InitData())
                    return false;
                // Arm state is checked first: the alarm image is used only when state1 is neither
                // 撤防 nor 布防, so a disarmed device whose state2 is 报警 still gets the bypass image.
                if (state1 == "撤防")
                {
                    // The image name is rebuilt from the text before the first underscore, so
                    // "Patrol_Normal.gif" becomes "Patrol_Bypass.gif"; the base name must not
                    // contain an underscore of its own.
                    imagePath = imagePath.Split('_')[0] + "_Bypass.gif";
                    imageURL = imageURL.Split('_')[0] + "_Bypass.gif";
                    UpdateDisplay();
                }
                else if (state1 == "布防")
                {
                    imagePath = imagePath.Split('_')[0] + "_Normal.gif";
                    imageURL = imageURL.Split('_')[0] + "_Normal.gif";
                    UpdateDisplay();
                }
                else if (state2 == "报警")
                {
                    imagePath = imagePath.Split('_')[0] + "_Alarm.gif";
                    imageURL = imageURL.Split('_')[0] + "_Alarm.gif";
                    UpdateDisplay();
                }
                // If no state matches, the image stays as the base set it and the method still
                // returns true.
                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false instead of being thrown.
                ErrorsAccess.Write(ex);
                return false;
            }
        }

        /// <summary>
        /// 粘贴dataRow之后的操作
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="other"></param>
        public override  void AfterPaste(int x, int y, string other)
        {
            try
            {
                base.AfterPaste(x, y, other);
                // Only devices drawn as a line with at least two points are shifted; all others
                // keep what the base paste did.
                if (arrayPoints == null)
                    return;
                if (arrayPoints.Count < 2)
                    return;
                if (drawmode != "line")
                    return;
                Point firstPoint = (Point)arrayPoints[0];     //  第一个点
                // The offset comes from the first point, so after the shift that point lands on
                // (x, y) and the rest keep their relative positions. Example: first point (100,
                // 50) pasted at (30, 20) gives a delta of (70, 30), so a second point (120, 80)
                // becomes (50, 50).
                int deltax = firstPoint.X - x;                //  原来第一个点的相对坐标
                int deltay = firstPoint.Y - y;
                ArrayList list = new ArrayList();                     //  新的多边形坐标
                this.strPoints = "";                                  //  新的多边形坐标

                for (int i = 0; i < arrayPoints.Count; i++)
                {
                    Point point = (Point)arrayPoints[i];
                    point.X = point.X - deltax;
                    point.Y = point.Y - deltay;
                    // Points are serialized as "X,Y" pairs followed by '|', giving "30,20|50,50|"
                    // for the example; the trailing '|' is removed after the loop.
                    this.strPoints = this.strPoints + point.X.ToString() + "," + point.Y.ToString() + "|";
                    list.Add(point);
                }
                // The shifted list replaces arrayPoints, so later calls see the new positions.
                arrayPoints = list;                                   //  新的多边形坐标
                // Count is at least two here, so the string is never empty and dropping its last
                // character removes only the trailing '|'.
                this.strPoints = this.strPoints.Substring(0, this.strPoints.Length - 1);
                AutoLocation();

                DeviceDataAccess.UpdateDeviceByDeviceGuid(deviceGuid, "tag2", strPoints);  //  更新数据库图形信息
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
        /// <summary>
        /// 从页面剪切到图层上的操作
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="other"></param>
        public override void AfterDrop(int x, int y, string other)
        {
            base.AfterDrop(x, y, other);
            // AfterPaste also calls base.AfterPaste, so the base drop and then the base paste both
            // run before a line device is re-anchored at (x, y).
            AfterPaste(x, y, other);
        }

        /// <summary>
        /// 处理接口消息
        /// </summary>
        /// <param name="xmlNodeEvent"></param>
        public override bool ProcessEvent(XmlNode xmlNodeEvent)
        {
            // If the base check rejects the message, nothing here runs and false is returned. Once
            // past the check, the method returns true even if handling throws.
            if (!base.ProcessEvent(xmlNodeEvent))             //  数据报文校验
                return false;
            try
            {
                // A missing eventname attribute throws and is only logged. Names are compared
                // after trimming whitespace.
                string eventname = xmlNodeEvent.Attributes["eventname"].Value.Trim();
                if (eventname == "报警" || eventname == "故障")
                {
                    // Alarm and fault events both raise an alarm before the image changes; only
                    // the chosen image differs between them.
                    Alarm(xmlNodeEvent);
                    ChangeImage(eventname);
                }
                else if (eventname == "布防" || eventname == "撤防" || eventname == "旁路")
                {
                    // Arm, disarm and bypass events store the event name in state1 and the tag
                    // attribute in state2, and GetDescription later shows both.
                    this.state1 = eventname;
                    state2 = xmlNodeEvent.Attributes["tag"].Value;
                    ChangeImage(eventname);
                }
                else if (eventname == "巡更")         //  巡更到位
                {
                    // Patrol arrival makes the same OutProcess call as the simulate menu item and
                    // changes no state or image.
                    OutProcess("", "");               
                }
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
            return true;
        }


        /// <summary>
        /// 报警处理
        /// </summary>
        /// <param name="alarmNode"></param>
        public override void Alarm(XmlNode alarmNode)
        {
            try
            {
                // If time, eventname, tag or level is missing, the exception is logged and no
                // alarm is raised.
                string time = alarmNode.Attributes["time"].Value;
                string eventname = alarmNode.Attributes["eventname"].Value;
                string tag = alarmNode.Attributes["tag"].Value;
                // The content joins the device name, a fixed text, the event name and the tag with
                // no separators.
                string content = this.deviceName + "发生报警!" + eventname + tag;
                string level = alarmNode.Attributes["level"].Value;
                // Each attribute value is escaped so that quotes, ampersands or angle brackets in
                // names or tags do not break the XML parsed next.
                string strMessage = "<alarm alarmtime=\"" + SecurityElement.Escape(time) + "\" alarmlevel=\"" + SecurityElement.Escape(level) + "\" alarmcontent=\"" + SecurityElement.Escape(content) + "\" alarmdeviceguid=\"" + SecurityElement.Escape(this.deviceGuid) + "\" eventname=\"" + SecurityElement.Escape(eventname) + "\"></alarm>";
                XmlDocument xmlDevice = new XmlDocument();
                xmlDevice.LoadXml(strMessage);

                // The base class receives this rebuilt element, not the incoming event node.
                base.Alarm(xmlDevice.DocumentElement);
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
        public void ChangeImage(string command)
        {
            try
            {
                // An unknown command keeps the current image but still runs InitResurce and then
                // UpdateDisplay.
                if (command == "旁路")
                {
                    imagePath = imagePath.Split('_')[0] + "_Bypass.gif";
                    imageURL = imageURL.Split('_')[0] + "_Bypass.gif";
                }
                else if (command == "故障")
                {
                    imagePath = imagePath.Split('_')[0] + "_Trouble.gif";
                    imageURL = imageURL.Split('_')[0] + "_Trouble.gif";
                }
                else if (command == "报警")
                {
                    imagePath = imagePath.Split('_')[0] + "_Alarm.gif";
                    imageURL = imageURL.Split('_')[0] + "_Alarm.gif";
                }
                else if (command == "布防" || command == "撤防")
                {
                    // Arm and disarm both show the normal image here.
                    imagePath = imagePath.Split('_')[0] + "_Normal.gif";
                    imageURL = imageURL.Split('_')[0] + "_Normal.gif";
                }
                InitResurce();
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
		
		/// <summary>
        /// 恢复正常
        /// </summary>
        public override void Reset()
        {
            // The base reset runs outside the try block, so only the switch back to _Normal is
            // guarded.
            base.Reset();
            try
            {
                imagePath = imagePath.Split('_')[0] + "_Normal.gif";
                imageURL = imageURL.Split('_')[0] + "_Normal.gif";
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        public override string GetDescription()
        {
            string strInfo = base.GetDescription();
            // Arm state and run state are appended as extra lines after the base text.
            strInfo += "；\n布防状态：" + this.state1;
            strInfo += "；\n运行状态：" + this.state2;
            return strInfo;
        }


        /// <summary>
        /// 右键点击菜单
        /// </summary>
        /// <param name="e"></param>
        public override void OnRClick(EventArgs e)
        {
            try
            {
                base.OnRClick(e);
                // An item is added only when no item with that key exists, so repeated
                // right-clicks do not stack duplicates. A "-" item is added before each new
                // command.
                if (!contextMenuDevice.Items.ContainsKey("模拟巡更到位"))          //  模拟巡更到位
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem("模拟巡更到位");
                    menuItem.Name = "模拟巡更到位";
                    menuItem.Click += new EventHandler(MoniDaoWei_Click);

                    contextMenuDevice.Items.Add("-");
                    contextMenuDevice.Items.Add(menuItem);
                }              
                if (!contextMenuDevice.Items.ContainsKey("复位"))         //  复位
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem("复位");
                    menuItem.Name = "复位";
                    menuItem.Click += new EventHandler(FuWei_Click);

                    contextMenuDevice.Items.Add("-");
                    contextMenuDevice.Items.Add(menuItem);
                }
                if (!contextMenuDevice.Items.ContainsKey("撤防"))         //  撤防
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem("撤防");
                    menuItem.Name = "撤防";
                    menuItem.Click += new EventHandler(Chefang_Click);

                    contextMenuDevice.Items.Add("-");
                    contextMenuDevice.Items.Add(menuItem);
                }
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
        /// <summary>
        /// 右键菜单撤防
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chefang_Click(object sender, EventArgs e)
        {
            try
            {
                // This only sends a control request; it does not change state1 or the image
                // itself.
                ControlDevice("撤防");
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        /// <summary>
        /// 模拟巡更到位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MoniDaoWei_Click(object sender, EventArgs e)
        {
            try
            {
                OutProcess("", "");
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
        /// <summary>
        /// 右键菜单复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FuWei_Click(object sender, EventArgs e)
        {
            try
            {
                // The local reset runs first, then the base interface reset. Calling this class's
                // ResetInterfaceDeviceState instead would run Reset a second time.
                this.Reset();    
                base.ResetInterfaceDeviceState();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        private void ControlDevice(string command)  //  设置布撤防命令
        {
            try
            {
                // The message carries the escaped address code, command and interface name; from,
                // to and tag are empty.
                string strMessage = "<Message name=\"controldevice\" from=\"\" to=\"\" addresscode=\"" + SecurityElement.Escape(this.addressCode) + "\" command=\"" + SecurityElement.Escape(command) + "\" tag=\"\" interfacename=\"" + SecurityElement.Escape(interfaceName) + "\"></Message>";
                XmlDocument xmlDevice = new XmlDocument();
                xmlDevice.LoadXml(strMessage);
                PublicMessage.CallClientMain(xmlDevice.DocumentElement);
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
        /// <summary>
        /// 复制设备获得一个新的地址码
        /// </summary>
        /// <returns></returns>
        public override DataRow GetColoneInfo()
        {
            // The base row is returned unchanged when a colon address does not have exactly three
            // parts, or when anything throws.
            DataRow newRow = base.GetColoneInfo();
            try
            {
                if(addressCode.Contains(":"))
                {
                    string[] arrS=addressCode.Split(':');
                    if(arrS.Length!=3)
                        return newRow;
                    // Colon addresses are read as a:b:n with a numeric last part, so "1:2:7"
                    // becomes "1:2:8". A non-numeric n throws and the base row is returned.
                    int num=int.Parse(arrS[2])+1;
                    newRow["KW"] = arrS[0]+":"+arrS[1]+":"+num;
                }
                else
                {
                    newRow["KW"] = CommonTools.GetNextIP(this.addressCode);
                }
                return newRow;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
                return newRow;
            }
        }
        /// <summary>
        /// 接口复位设备
        /// </summary>
        public override void ResetInterfaceDeviceState()
        {
            // The base reset runs before the local image reset, the reverse of the order in
            // FuWei_Click.
            base.ResetInterfaceDeviceState();
            try
            {
                Reset();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
        /// <summary>
        /// 双击
        /// </summary>
        /// <param name="e"></param>
        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }
    }
}
