/*
 * Runs a console host that loads the device table, builds one PatrolGeneral per row, prints every
 * device, then hands each line read from standard input to RunCommand until input ends. Messages
 * that devices pass to PublicMessage are echoed to the console through the handler registered
 * first. The static devices list is shared state: LoadDevices replaces it, and RunCommand searches
 * it and appends to it for add and paste. After each command, only devices whose summary line
 * differs from every line in a snapshot taken before the command are printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Xml;
using DORTATEC.DORTATECControls;

namespace DORTATEC.Integration
{
    /// <summary>
    /// 客户端主程序：加载设备，执行标准输入中的命令，打印设备发给主程序的消息
    /// </summary>
    public static class ClientMain
    {
        /// <summary>
        /// The list RunCommand searches and extends; it stays null until LoadDevices has run, so
        /// RunCommand can only be used after loading.
        /// </summary>
        private static List<DeviceBase> devices;

        [STAThread]
        public static void Main(string[] args)
        {
            // Registered before any command runs so that every message devices hand to
            // PublicMessage reaches the console.
            PublicMessage.ClientMainMessage += delegate (XmlElement message) { Console.WriteLine("消息：" + message.OuterXml); };
            // The first argument, when given, is the data file path; otherwise Devices.xml beside
            // the executable is used.
            LoadDevices(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices.xml"));
            RunCommand("list");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Snapshot of every device's summary line before the command, compared afterwards
                // to find which devices changed or were added.
                List<string> before = devices.ConvertAll(DeviceLine);
                try
                {
                    RunCommand(line.Trim());
                }
                catch (Exception ex)
                {
                    // A failing command is logged and reported, and the loop goes on with the next
                    // line.
                    ErrorsAccess.Write(ex);
                    Console.WriteLine("命令失败：" + ex.Message);
                }
                foreach (DeviceBase device in devices)
                {
                    // Comparison is by string content: a device is printed when its current line
                    // matches no line in the snapshot, so a newly added device appears unless
                    // another device already had the identical line.
                    if (!before.Contains(DeviceLine(device)))
                        Console.WriteLine(DeviceLine(device));
                }
            }
        }

        /// <summary>
        /// 加载设备表，为每一行创建并初始化设备
        /// </summary>
        public static List<DeviceBase> LoadDevices(string path)
        {
            devices = new List<DeviceBase>();
            foreach (DataRow row in DeviceDataAccess.Load(path).Rows)
                devices.Add(CreateDevice(row));
            return devices;
        }

        private static DeviceBase CreateDevice(DataRow row)
        {
            PatrolGeneral device = new PatrolGeneral(row);
            device.Initialize();
            return device;
        }

        private static string DeviceLine(DeviceBase device)
        {
            // Newlines are removed from the description so that each device stays on a single
            // console line.
            return device.deviceName + " " + device.addressCode + " " + device.imagePath + " " + device.location + " " + device.GetDescription().Replace("\n", "");
        }

        /// <summary>
        /// 执行一行命令：接口消息，或 menu/paste/drop/reset/add/edit/list
        /// </summary>
        public static void RunCommand(string line)
        {
            // A line starting with '<' is an XML interface message offered to every device, and
            // each device's ProcessEvent decides whether it applies; malformed XML makes LoadXml
            // throw, which Main's catch reports.
            if (line.StartsWith("<"))
            {
                XmlDocument xmlEvent = new XmlDocument();
                xmlEvent.LoadXml(line);
                devices.ForEach(device => device.ProcessEvent(xmlEvent.DocumentElement));
                return;
            }
            // Empty entries are dropped so repeated spaces don't shift argument positions; an
            // empty line yields command "" and no address, so it ends in the unknown-command
            // message below.
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            if (command == "list")
            {
                devices.ForEach(device => Console.WriteLine(DeviceLine(device)));
                return;
            }
            if (command == "add")
            {
                string mapGuid = devices.Count > 0 ? devices[0].dataRow["MapGuid"].ToString() : Guid.NewGuid().ToString();     //  没有设备时为新地图，名称在对话框中填写
                string mapName = devices.Count > 0 ? devices[0].dataRow["MapName"].ToString() : "";
                // SecurityElement.Escape keeps quotes, ampersands and angle brackets in the map
                // values from breaking the attribute XML.
                string xml = "<device mapguid=\"" + SecurityElement.Escape(mapGuid) + "\" mapname=\"" + SecurityElement.Escape(mapName) + "\" drawmode=\"\"/>";
                // A PatrolGeneral without a data row only serves to locate and show its editor;
                // ShowConfig returns null when the dialog isn't confirmed, and then nothing is
                // added.
                DeviceBaseConfig config = new PatrolGeneral().ShowConfig(xml);
                if (config != null)
                    devices.Add(CreateDevice(config.rowDevice));
                return;
            }
            // The second word is the address code; Find returns the first device with that code,
            // so with duplicate codes only the first one is reachable.
            DeviceBase found = words.Length > 1 ? devices.Find(device => device.addressCode == words[1]) : null;
            if (found == null)
            {
                Console.WriteLine("未知的命令或地址码：" + line);
                return;
            }
            switch (command)
            {
                case "menu":
                    // The right-click handler runs first so contextMenuDevice exists; the third
                    // word is looked up as an item key in Items, and a missing word or key throws,
                    // which Main logs.
                    found.OnRClick(EventArgs.Empty);
                    found.contextMenuDevice.Items[words[2]].PerformClick();
                    break;
                case "paste":
                    // The copy carries a new DeviceGuid and joins the shared table before
                    // CreateDevice, so AfterPaste's saves by guid find its row; "paste 1:1:1 5 5"
                    // places the copy at (5, 5).
                    DataRow row = found.GetColoneInfo();
                    DeviceDataAccess.tableDevice.Rows.Add(row);
                    DeviceBase copy = CreateDevice(row);
                    devices.Add(copy);
                    copy.AfterPaste(int.Parse(words[2]), int.Parse(words[3]), "");
                    break;
                case "drop":
                    found.AfterDrop(int.Parse(words[2]), int.Parse(words[3]), words[4]);
                    break;
                case "reset":
                    found.ResetInterfaceDeviceState();
                    break;
                case "edit":
                    found.OnDoubleClick(EventArgs.Empty);
                    break;
                default:
                    Console.WriteLine("未知的命令：" + line);
                    break;
            }
        }
    }
}
