/*
 * A panel for creating a device row or editing an existing one. Construction builds the controls,
 * then fills them either from the device's row or, for a device without a row, only with the map
 * attributes from the passed XML. WriteData copies ten controls into ten columns by position, plus
 * the map name and guid from txtMap. CreateNewDeviceRow and EditDevice both validate with
 * CheckData first, write the row and save the whole table; EditDevice then reinitializes the
 * device so its fields follow the row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace DORTATEC.DORTATECControls
{
    /// <summary>
    /// 设备配置界面基类：新建或编辑设备信息
    /// </summary>
    public class DeviceBaseConfig : UserControl
    {
        public DeviceBase deviceBase;
        public DataRow rowDevice;
        protected XmlElement xmlDevice;
        public TextBox txtMap, txtOrg, txtX, txtY, textBoxVRatio, txtH, txtW, txtDeviceName, txtAddress;
        public ComboBox cmbDept, cmbInterfaceName;
        public Label labelmap, labelJiGou, labelzerenminjing, labelZuoBiao, labelhengzuobiao, labelzongzuobiao, labelzhuang, labelDaxiao, labelgao, labelkuan, labelDeviceN, labelAddressCode, labelinterfaceName, label10, label11;
        public Button button3DInfoPoint;
        /// <summary>
        /// Column names in the same order as FieldControls: entry i of one pairs with entry i of
        /// the other, so both must change together.
        /// </summary>
        private static readonly string[] fieldNames = { "Org", "Dept", "X", "Y", "VRatio", "H", "W", "DeviceName", "KW", "InterfaceName" };

        public DeviceBaseConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// xml：&lt;device mapguid="…" mapname="…" drawmode="…"/&gt;，新设备所在的地图
        /// </summary>
        public DeviceBaseConfig(string xml, DeviceBase db)
            : this()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            xmlDevice = document.DocumentElement;
            deviceBase = db;
            // InitData is virtual and runs inside the constructor after xmlDevice and deviceBase
            // are set, so an override can rely on both.
            InitData();
        }

        private void InitializeComponent()
        {
            txtMap = AddControl(new TextBox(), 190);
            txtOrg = AddControl(new TextBox(), 190);
            cmbDept = AddControl(new ComboBox(), 190);
            txtX = AddControl(new TextBox(), 45);
            txtY = AddControl(new TextBox(), 45);
            textBoxVRatio = AddControl(new TextBox(), 40);
            txtH = AddControl(new TextBox(), 45);
            txtW = AddControl(new TextBox(), 45);
            txtDeviceName = AddControl(new TextBox(), 190);
            txtAddress = AddControl(new TextBox(), 190);
            cmbInterfaceName = AddControl(new ComboBox(), 190);
            labelmap = AddLabel("所属地图：");
            labelJiGou = AddLabel("所属机构：");
            labelzerenminjing = AddLabel("责任民警：");
            labelZuoBiao = AddLabel("坐标：");
            labelhengzuobiao = AddLabel("X");
            labelzongzuobiao = AddLabel("Y");
            labelzhuang = AddLabel("比");
            labelDaxiao = AddLabel("大小：");
            labelgao = AddLabel("高");
            labelkuan = AddLabel("宽");
            labelDeviceN = AddLabel("设备名称：");
            labelAddressCode = AddLabel("地址码：");
            labelinterfaceName = AddLabel("接口名称：");
            label10 = AddLabel("*");
            label11 = AddLabel("*");
            button3DInfoPoint = AddControl(new Button(), 80);
            button3DInfoPoint.Text = "3D信息点";
        }

        private T AddControl<T>(T control, int width) where T : Control
        {
            control.Width = width;
            Controls.Add(control);
            return control;
        }

        private Label AddLabel(string text)
        {
            // The zero width gives way to AutoSize once the text is set.
            Label label = AddControl(new Label(), 0);
            label.AutoSize = true;
            label.Text = text;
            return label;
        }

        private Control[] FieldControls()
        {
            return new Control[] { txtOrg, cmbDept, txtX, txtY, textBoxVRatio, txtH, txtW, txtDeviceName, txtAddress, cmbInterfaceName };
        }

        /// <summary>
        /// 显示设备信息；新设备只显示所在地图
        /// </summary>
        protected virtual void InitData()
        {
            DataRow row = deviceBase.dataRow;
            if (row == null)
            {
                // For a new device only the map is filled in; the box shows the name while Tag
                // keeps the guid for WriteData to store.
                txtMap.Text = xmlDevice.GetAttribute("mapname");
                txtMap.Tag = xmlDevice.GetAttribute("mapguid");
                return;
            }
            txtMap.Text = row["MapName"].ToString();
            txtMap.Tag = row["MapGuid"].ToString();
            Control[] controls = FieldControls();
            for (int i = 0; i < controls.Length; i++)
                controls[i].Text = row[fieldNames[i]].ToString();
        }

        private void WriteData(DataRow row)
        {
            row["MapName"] = txtMap.Text;
            // Tag holds the map guid, which for a new device came from the XML mapguid attribute.
            row["MapGuid"] = txtMap.Tag;
            Control[] controls = FieldControls();
            for (int i = 0; i < controls.Length; i++)
                row[fieldNames[i]] = controls[i].Text.Trim();
        }

        /// <summary>
        /// 校验输入：接口名称不能为空
        /// </summary>
        public virtual bool CheckData()
        {
            // Only the interface name is checked here; an override of this virtual method can add
            // more checks.
            if (cmbInterfaceName.Text.Trim() == string.Empty)
            {
                MessageBox.Show("接口名称不能为空！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 新建设备行，加入设备表并保存；校验不通过时抛出异常
        /// </summary>
        protected DataRow CreateNewDeviceRow()
        {
            // After CheckData has shown its message, a failed check throws instead of returning a
            // row.
            if (!CheckData())
                throw new InvalidOperationException("设备信息不合法");
            string deviceType = deviceBase.GetType().Name;
            DataRow row = DeviceDataAccess.tableDevice.NewRow();
            row["DeviceGuid"] = Guid.NewGuid().ToString();
            row["DeviceType"] = deviceType;
            row["DrawMode"] = xmlDevice.GetAttribute("drawmode");
            // The image path follows "Images/<type>_Normal.gif", so a PatrolGeneral gets
            // Images/PatrolGeneral_Normal.gif, and ImageURL receives the same value.
            row["ImagePath"] = "Images/" + deviceType + "_Normal.gif";
            row["ImageURL"] = row["ImagePath"];
            WriteData(row);
            // The row joins the shared table before saving so that it is written to the file.
            DeviceDataAccess.tableDevice.Rows.Add(row);
            DeviceDataAccess.Save();
            return row;
        }

        /// <summary>
        /// 保存对设备的修改并重新初始化设备；校验不通过时抛出异常
        /// </summary>
        protected DeviceBase EditDevice()
        {
            if (!CheckData())
                throw new InvalidOperationException("设备信息不合法");
            // Writes into the device's existing row; Initialize then rereads the fields and
            // reloads the image if ImagePath changed.
            WriteData(deviceBase.dataRow);
            DeviceDataAccess.Save();
            deviceBase.Initialize();
            return deviceBase;
        }
    }
}
