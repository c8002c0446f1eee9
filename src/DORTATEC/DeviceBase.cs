/*
 * Represents one device on a map, built from a row of the shared device table. Initialize copies
 * row fields into public fields through InitData, then UpdateDisplay loads the image only when
 * imagePath differs from the last loaded path. Paste and drop write changes back through
 * DeviceDataAccess by DeviceGuid, each write saving the whole file. Outgoing notifications are XML
 * elements, built by SendMessage or passed through by Alarm, delivered via PublicMessage to the
 * registered handler. ShowConfig locates the editor type by naming convention and shows it
 * modally.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DORTATEC.DORTATECControls;

namespace DORTATEC
{
    /// <summary>
    /// 设备基类：地图上的一个设备（图标或线路）
    /// </summary>
    public class DeviceBase
    {
        /// <summary>
        /// The backing row; a device made with the parameterless constructor has none, and InitData
        /// then returns false.
        /// </summary>
        public DataRow dataRow;
        public string deviceGuid;
        public string deviceName;
        public string addressCode;
        public string interfaceName;
        public string state1;
        public string state2;
        public string imagePath;
        public string imageURL;
        public string drawmode;
        public string strPoints;
        public ArrayList arrayPoints;
        public ContextMenuStrip contextMenuDevice;
        public Point location;
        public Size size;
        public Image image;
        /// <summary>
        /// Path of the image held in image, compared with imagePath to skip reloading the same
        /// file; it stays unchanged when a load fails, so the next UpdateDisplay tries again.
        /// </summary>
        private string loadedImagePath;

        public DeviceBase()
        {
        }

        public DeviceBase(DataRow row)
        {
            dataRow = row;
        }

        /// <summary>
        /// 初始化：读取数据并加载图片
        /// </summary>
        public virtual bool Initialize()
        {
            // Without a row nothing is read and the image isn't touched.
            if (!InitData())
                return false;
            UpdateDisplay();
            return true;
        }

        /// <summary>
        /// 从设备数据行读取设备信息
        /// </summary>
        protected virtual bool InitData()
        {
            if (dataRow == null)
                return false;
            deviceGuid = dataRow["DeviceGuid"].ToString();
            deviceName = dataRow["DeviceName"].ToString();
            // The address code is stored in column KW.
            addressCode = dataRow["KW"].ToString();
            interfaceName = dataRow["InterfaceName"].ToString();
            state1 = dataRow["State1"].ToString();
            state2 = dataRow["State2"].ToString();
            imagePath = dataRow["ImagePath"].ToString();
            imageURL = dataRow["ImageURL"].ToString();
            drawmode = dataRow["DrawMode"].ToString();
            // Column tag2 holds the polyline as "x,y" pairs separated by '|': "10,20|70,20|70,80"
            // gives three points and an empty value gives an empty list, while a pair that isn't
            // two integers throws here.
            strPoints = dataRow["tag2"].ToString();
            // Coordinates and size go through ReadNumber, so an empty or non-numeric cell becomes
            // 0 instead of throwing.
            location = new Point(ReadNumber("X"), ReadNumber("Y"));
            size = new Size(ReadNumber("W"), ReadNumber("H"));
            arrayPoints = new ArrayList();
            foreach (string point in strPoints.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xy = point.Split(',');
                arrayPoints.Add(new Point(int.Parse(xy[0]), int.Parse(xy[1])));
            }
            return true;
        }

        private int ReadNumber(string field)
        {
            int number;
            // TryParse leaves number at 0 when parsing fails, which becomes the fallback value.
            int.TryParse(dataRow[field].ToString(), out number);
            return number;
        }

        /// <summary>
        /// 加载设备图片（相对路径以程序目录为准）
        /// </summary>
        public virtual void InitResurce()
        {
            try
            {
                // A relative imagePath is resolved against the program directory; on failure the
                // error is logged and the previous image is kept.
                image = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, imagePath));
                loadedImagePath = imagePath;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        /// <summary>
        /// 显示设备当前的图片
        /// </summary>
        public virtual void UpdateDisplay()
        {
            // loadedImagePath starts null, so the first call loads the image.
            if (imagePath != loadedImagePath)
                InitResurce();
        }

        /// <summary>
        /// 位置和大小取多边形各点的外接矩形
        /// </summary>
        public virtual void AutoLocation()
        {
            // Starts from a zero-size rectangle at the first point and unions in every point:
            // (10,20), (70,20), (70,80) give location (10,20) and size 60×60; an empty point list
            // throws on the index.
            Rectangle bounds = new Rectangle((Point)arrayPoints[0], Size.Empty);
            foreach (Point point in arrayPoints)
                bounds = Rectangle.Union(bounds, new Rectangle(point, Size.Empty));
            location = bounds.Location;
            size = bounds.Size;
        }

        /// <summary>
        /// 粘贴之后：移动到(x, y)并保存
        /// </summary>
        public virtual void AfterPaste(int x, int y, string other)
        {
            // Each UpdateDeviceByDeviceGuid call saves the whole file, so a paste writes it twice;
            // arrayPoints are not changed here.
            location = new Point(x, y);
            DeviceDataAccess.UpdateDeviceByDeviceGuid(deviceGuid, "X", x.ToString());
            DeviceDataAccess.UpdateDeviceByDeviceGuid(deviceGuid, "Y", y.ToString());
        }

        /// <summary>
        /// 剪切到图层上：放到地图other上并保存
        /// </summary>
        public virtual void AfterDrop(int x, int y, string other)
        {
            // Only the map is stored here; x and y are unused in this class, so location stays as
            // it was.
            if (!string.IsNullOrEmpty(other))
                DeviceDataAccess.UpdateDeviceByDeviceGuid(deviceGuid, "MapGuid", other);
        }

        /// <summary>
        /// 数据报文校验：地址码是本设备的，接口名称（如有）也是本设备的
        /// </summary>
        public virtual bool ProcessEvent(XmlNode xmlNodeEvent)
        {
            XmlAttribute address = xmlNodeEvent.Attributes["addresscode"];
            XmlAttribute name = xmlNodeEvent.Attributes["interfacename"];
            // The address code must match exactly, while an absent or empty interfacename accepts
            // any interface; this base version only reports the match and changes no state.
            return address != null && address.Value == addressCode && (name == null || name.Value == "" || name.Value == interfaceName);
        }

        /// <summary>
        /// 报警：运行状态为报警事件名，报警交给客户端主程序
        /// </summary>
        public virtual void Alarm(XmlNode alarmNode)
        {
            // Throws when the node has no eventname attribute, and the cast needs the node to be
            // an element.
            state2 = alarmNode.Attributes["eventname"].Value;
            PublicMessage.CallClientMain((XmlElement)alarmNode);
        }

        /// <summary>
        /// 联动处理
        /// </summary>
        public virtual void OutProcess(string eventname, string tag)
        {
            SendMessage("outprocess", eventname, tag);
        }

        /// <summary>
        /// 恢复正常
        /// </summary>
        public virtual void Reset()
        {
            // Only the run state changes; imagePath and the image are left as they are.
            state2 = "正常";
        }

        /// <summary>
        /// 通知接口复位设备
        /// </summary>
        public virtual void ResetInterfaceDeviceState()
        {
            SendMessage("resetdevice", "", "");
        }

        private void SendMessage(string name, string eventname, string tag)
        {
            // A new document per message keeps each element independent; all six attributes are
            // set even when empty, as eventname and tag are for resetdevice.
            XmlDocument xmlDevice = new XmlDocument();
            XmlElement message = xmlDevice.CreateElement("Message");
            message.SetAttribute("name", name);
            message.SetAttribute("deviceguid", deviceGuid);
            message.SetAttribute("addresscode", addressCode);
            message.SetAttribute("interfacename", interfaceName);
            message.SetAttribute("eventname", eventname);
            message.SetAttribute("tag", tag);
            PublicMessage.CallClientMain(message);
        }

        public virtual string GetDescription()
        {
            // The "\n" in this text is why ClientMain strips newlines from descriptions.
            return "设备名称：" + deviceName + "；\n地址码：" + addressCode;
        }

        /// <summary>
        /// 复制设备：同一表的新行，各值相同，DeviceGuid为新的，尚未加入表中
        /// </summary>
        public virtual DataRow GetColoneInfo()
        {
            // ItemArray copies every column, address code and position included; only the guid is
            // replaced, and the row must be added to the table before any save by guid can find
            // it.
            DataRow newRow = dataRow.Table.NewRow();
            newRow.ItemArray = dataRow.ItemArray;
            newRow["DeviceGuid"] = Guid.NewGuid().ToString();
            return newRow;
        }

        /// <summary>
        /// 右键点击：准备右键菜单
        /// </summary>
        public virtual void OnRClick(EventArgs e)
        {
            // The menu is created once and then kept; this base version adds no items.
            if (contextMenuDevice == null)
                contextMenuDevice = new ContextMenuStrip();
        }

        /// <summary>
        /// 双击：打开设备的配置界面进行编辑
        /// </summary>
        public virtual void OnDoubleClick(EventArgs e)
        {
            try
            {
                // The bare element carries no map data, so for an existing device the editor fills
                // itself from this device's row; failures are logged rather than rethrown.
                ShowConfig("<device/>");
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }

        /// <summary>
        /// 在窗体中显示设备的配置界面（设备所在程序集中的“设备类型Config”），确定后返回它，否则返回null
        /// </summary>
        public DeviceBaseConfig ShowConfig(string xml)
        {
            // The editor must live in the same assembly, be named after this type's full name plus
            // "Config" and accept (string, device); otherwise GetType returns null or
            // CreateInstance throws.
            Type configType = GetType().Assembly.GetType(GetType().FullName + "Config");
            DeviceBaseConfig config = (DeviceBaseConfig)Activator.CreateInstance(configType, xml, this);
            using (Form form = new Form())
            {
                form.Text = "设备配置";
                // The form takes the editor's size; ShowDialog blocks until the form closes, and
                // only DialogResult.OK hands the editor back.
                form.ClientSize = config.Size;
                form.Controls.Add(config);
                return form.ShowDialog() == DialogResult.OK ? config : null;
            }
        }
    }
}
