/*
 * Exercises PatrolGeneral through ClientMain's commands against a fresh copy of the Devices.xml
 * fixture per test, capturing messages through PublicMessage. Because ClientMain, DeviceDataAccess
 * and the event hold static state, parallel runs are disabled, each test reloads the devices in
 * its constructor and unsubscribes in Dispose. Dialog tests schedule a WinForms timer before the
 * blocking modal call so a callback can fill in and submit the open form. Images are checked by
 * comparing a pixel of the loaded image with the file at imagePath, and persistence by rereading
 * rows from the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using System.Xml;
using DORTATEC;
using DORTATEC.Integration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PatrolGeneral.Tests
{
    /// <summary>
    /// 每个测试使用一份新的设备数据文件：巡更点1（1:1:1，布防）和巡更路线1（192.168.1.20，撤防，线路）
    /// </summary>
    public class PatrolGeneralTests : IDisposable
    {
        /// <summary>
        /// A unique temp copy keeps every test from writing to the fixture itself.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        private readonly List<XmlElement> messages = new List<XmlElement>();
        private readonly List<DeviceBase> devices;
        private readonly DeviceBase point;
        private readonly DeviceBase route;

        public PatrolGeneralTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices.xml"), path);
            // LoadDevices replaces ClientMain's list and DeviceDataAccess's table, so each test
            // starts from the fixture; row one is the patrol point and row two the route.
            devices = ClientMain.LoadDevices(path);
            point = devices[0];
            route = devices[1];
            // Subscribed after loading, so anything sent during device initialization isn't
            // captured.
            PublicMessage.ClientMainMessage += messages.Add;
        }

        public void Dispose()
        {
            // Unsubscribing keeps later tests' messages out of this list.
            PublicMessage.ClientMainMessage -= messages.Add;
            File.Delete(path);
        }

        private static string Event(string address, string eventname, string tag = "", string interfaceName = "巡更接口")
        {
            // interfaceName defaults to the devices' interface so events match unless a test
            // overrides it.
            return "<Message name=\"event\" addresscode=\"" + address + "\" interfacename=\"" + interfaceName + "\" eventname=\"" + eventname + "\" tag=\"" + tag + "\" time=\"2026-12-11 08:00:00\" level=\"1\"/>";
        }

        /// <summary>
        /// 设备图片路径的状态部分；显示的图片须是该路径的图片
        /// </summary>
        private static string Image(DeviceBase device)
        {
            // The pixel comparison proves the image was actually reloaded and not just imagePath
            // changed; the return value is the part after the last '_', such as Normal.gif.
            Bitmap file = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, device.imagePath));
            Assert.Equal(file.GetPixel(0, 0), ((Bitmap)device.image).GetPixel(0, 0));
            return device.imagePath.Split('_').Last();
        }

        private DataRow SavedRow(DeviceBase device)
        {
            DataTable table = new DataTable();
            table.ReadXml(path);
            // Rereads the file so the check covers what was saved, not just the in-memory row; a
            // guid that wasn't saved makes the index throw.
            return table.Select("DeviceGuid = '" + device.deviceGuid + "'")[0];
        }

        /// <summary>
        /// 对下一个打开的窗体执行操作（模态对话框打开后由计时器触发）
        /// </summary>
        private static void OnNextDialog(Action<Form> action)
        {
            // The timer starts before the modal call, and ShowDialog's message loop delivers the
            // tick, so the action runs on the dialog opened last.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                timer.Stop();
                action(Application.OpenForms[Application.OpenForms.Count - 1]);
            };
            timer.Start();
        }

        private static void ClickSave(Form form)
        {
            // Expects the editor as the form's first control with a child named btnSave, and
            // raises its Click by invoking the protected OnClick through reflection.
            Control button = form.Controls[0].Controls["btnSave"];
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void Start_LoadsEachDeviceWithTheImageOfItsStoredState()
        {
            // The images follow the states stored in the fixture.
            Assert.Equal("Normal.gif", Image(point));
            Assert.Equal("Bypass.gif", Image(route));

            // Changing the row and calling Initialize again must switch to the alarm image.
            point.dataRow["State1"] = "";
            point.dataRow["State2"] = "报警";
            point.Initialize();
            Assert.Equal("Alarm.gif", Image(point));
        }

        [Fact]
        public void AlarmAndTroubleEvents_SendTheAlarmAndShowTheirImage()
        {
            // An alarm event yields exactly one alarm message whose content is built from the
            // device name, event name and tag, with time, level and device guid carried over.
            ClientMain.RunCommand(Event("1:1:1", "报警", "翻越围墙"));
            XmlElement alarm = Assert.Single(messages);
            Assert.Equal("alarm", alarm.Name);
            Assert.Equal("巡更点1发生报警!报警翻越围墙", alarm.GetAttribute("alarmcontent"));
            Assert.Equal("2026-12-11 08:00:00", alarm.GetAttribute("alarmtime"));
            Assert.Equal("1", alarm.GetAttribute("alarmlevel"));
            Assert.Equal(point.deviceGuid, alarm.GetAttribute("alarmdeviceguid"));
            Assert.Equal("Alarm.gif", Image(point));

            // A trouble event adds a second message carrying its event name and switches to
            // Trouble.gif.
            ClientMain.RunCommand(Event("1:1:1", "故障"));
            Assert.Equal("故障", messages[1].GetAttribute("eventname"));
            Assert.Equal("Trouble.gif", Image(point));
        }

        [Fact]
        public void ArmEvents_SetBothStatesAndTheImage()
        {
            // Each arm event sets the arm state from eventname and the run state from tag, and
            // none of them sends a message.
            ClientMain.RunCommand(Event("192.168.1.20", "布防", "正常"));
            Assert.Equal(new[] { "布防", "正常", "Normal.gif" }, new[] { route.state1, route.state2, Image(route) });
            ClientMain.RunCommand(Event("192.168.1.20", "旁路", "故障"));
            Assert.Equal(new[] { "旁路", "故障", "Bypass.gif" }, new[] { route.state1, route.state2, Image(route) });
            ClientMain.RunCommand(Event("192.168.1.20", "撤防", "正常"));
            Assert.Equal(new[] { "撤防", "正常", "Normal.gif" }, new[] { route.state1, route.state2, Image(route) });
            Assert.Empty(messages);
        }

        [Fact]
        public void PatrolEvent_SendsOutProcess()
        {
            // A patrol event forwards an outprocess message carrying the device guid.
            ClientMain.RunCommand(Event("1:1:1", "巡更"));
            XmlElement message = Assert.Single(messages);
            Assert.Equal("outprocess", message.GetAttribute("name"));
            Assert.Equal(point.deviceGuid, message.GetAttribute("deviceguid"));
        }

        [Fact]
        public void EventForAnotherAddressOrInterface_ChangesNothing_AndOneWithoutInterfaceIsTaken()
        {
            // Another address is refused directly; a different interface sends nothing and leaves
            // the states; removing the interfacename attribute makes the same event accepted.
            Assert.False(point.ProcessEvent(new XmlDocument { InnerXml = Event("1:1:2", "报警") }.DocumentElement));
            ClientMain.RunCommand(Event("1:1:1", "报警", "", "门禁接口"));
            Assert.Empty(messages);
            Assert.Equal(new[] { "布防", "正常", "Normal.gif" }, new[] { point.state1, point.state2, Image(point) });

            ClientMain.RunCommand(Event("1:1:1", "报警").Replace("interfacename=\"巡更接口\" ", ""));
            Assert.Single(messages);
        }

        [Fact]
        public void MenuItems_SimulatePatrolAndReset()
        {
            // The third word is the menu item's key.
            ClientMain.RunCommand("menu 1:1:1 模拟巡更到位");
            Assert.Equal("outprocess", Assert.Single(messages).GetAttribute("name"));

            ClientMain.RunCommand(Event("1:1:1", "报警"));
            ClientMain.RunCommand("menu 1:1:1 复位");
            // The reset item sends resetdevice and brings the point back to the normal state and
            // image.
            Assert.Equal("resetdevice", messages.Last().GetAttribute("name"));
            Assert.Equal(new[] { "正常", "Normal.gif" }, new[] { point.state2, Image(point) });
        }

        [Fact]
        public void MenuDisarm_SendsControlDevice()
        {
            ClientMain.RunCommand("menu 1:1:1 撤防");
            XmlElement message = Assert.Single(messages);
            // Disarming from the menu sends controldevice with the command in its own attribute.
            Assert.Equal(new[] { "controldevice", "1:1:1", "撤防", "巡更接口" }, new[] { message.GetAttribute("name"), message.GetAttribute("addresscode"), message.GetAttribute("command"), message.GetAttribute("interfacename") });
        }

        [Fact]
        public void InterfaceReset_SendsResetDeviceAndShowsNormal()
        {
            // After a trouble event, the reset command sends resetdevice and the image returns to
            // normal.
            ClientMain.RunCommand(Event("1:1:1", "故障"));
            ClientMain.RunCommand("reset 1:1:1");
            XmlElement message = messages.Last();
            Assert.Equal(new[] { "resetdevice", "1:1:1", "巡更接口" }, new[] { message.GetAttribute("name"), message.GetAttribute("addresscode"), message.GetAttribute("interfacename") });
            Assert.Equal("Normal.gif", Image(point));
        }

        [Fact]
        public void Paste_GivesTheNextAddressAndMovesTheRoute()
        {
            ClientMain.RunCommand("paste 192.168.1.20 10 20");
            ClientMain.RunCommand("paste 1:1:1 5 5");
            DeviceBase copy = devices[2];
            Assert.Equal("192.168.1.21", copy.addressCode);
            Assert.Equal("10,20|70,20|70,80", SavedRow(copy)["tag2"]);
            Assert.Equal("200,100|260,100|260,160", SavedRow(route)["tag2"]);
            Assert.Equal(new Rectangle(10, 20, 60, 60), new Rectangle(copy.location, copy.size));
            Assert.Equal("1:1:2", devices[3].addressCode);
            Assert.Equal("5", SavedRow(devices[3])["X"]);
        }

        [Fact]
        public void Paste_KeepsAnAddressThatHasNoNext()
        {
            // Addresses like "1:1" or a plain name have no successor and are copied unchanged.
            point.dataRow["KW"] = "1:1";
            route.dataRow["KW"] = "巡更路线";
            point.Initialize();
            route.Initialize();
            ClientMain.RunCommand("paste 1:1 0 0");
            ClientMain.RunCommand("paste 巡更路线 0 0");
            Assert.Equal(new[] { "1:1", "巡更路线" }, new[] { devices[2].addressCode, devices[3].addressCode });
        }

        [Fact]
        public void GetNextIP_CarriesIntoThePartBefore_AndRefusesWhatIsNotAnAddress()
        {
            // Carry trace: the two trailing 255s wrap to 0 and the second part becomes 1; three
            // parts are refused.
            Assert.Equal("10.1.0.0", CommonTools.GetNextIP("10.0.255.255"));
            Assert.Throws<FormatException>(() => CommonTools.GetNextIP("10.0.1"));
        }

        [Fact]
        public void Drop_PutsTheRouteOnTheMapAndMovesIt()
        {
            // Drop saves the new map and shifts the points so the first sits at the drop position,
            // here the origin, also moving location there.
            ClientMain.RunCommand("drop 192.168.1.20 0 0 map-2");
            DataRow row = SavedRow(route);
            Assert.Equal(new[] { "map-2", "0,0|60,0|60,60" }, new[] { row["MapGuid"], row["tag2"] });
            Assert.Equal(Point.Empty, route.location);
        }

        [Fact]
        public void Description_AddsArmAndRunStates()
        {
            // The description appends the arm and run states to the base text.
            Assert.Equal("设备名称：巡更点1；\n地址码：1:1:1；\n布防状态：布防；\n运行状态：正常", point.GetDescription());
        }

        [Fact]
        public void Add_SavesTheNewDevice_AndAnEmptyFieldShowsItsMessageAndKeepsTheDialogOpen()
        {
            List<string> shown = new List<string>();
            bool stillOpen = false;
            // The first save has no device name: the message box text is captured and the dialog
            // must stay open; after naming the device the second save completes.
            OnNextDialog(form =>
            {
                PatrolGeneralConfig config = (PatrolGeneralConfig)form.Controls[0];
                config.txtX.Text = config.txtY.Text = "10";
                config.txtW.Text = config.txtH.Text = "32";
                config.txtAddress.Text = "1:1:9";
                config.cmbInterfaceName.Text = "巡更接口";
                OnNextDialog(box =>
                {
                    // Collects the string values of the box's private fields to find the text it
                    // showed.
                    shown.AddRange(box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(field => field.GetValue(box)).OfType<string>());
                    box.Close();
                });
                ClickSave(form);
                stillOpen = form.Visible;
                config.txtDeviceName.Text = "巡更点9";
                ClickSave(form);
            });
            // RunCommand blocks in ShowDialog until the scheduled action submits or closes the
            // form.
            ClientMain.RunCommand("add");
            Assert.Contains("设备信息点名称不能为空！", shown);
            Assert.True(stillOpen);
            DeviceBase added = devices[2];
            DataRow row = SavedRow(added);
            // The added device inherits the map of the first loaded device.
            Assert.Equal(new[] { "PatrolGeneral", "map-1", "巡更点9", "1:1:9" }, new[] { row["DeviceType"], row["MapGuid"], row["DeviceName"], row["KW"] });
            Assert.Equal("Normal.gif", Image(added));

            // With an empty table, reloading gives no devices, so add generates a new map guid
            // with an empty name and the map name typed in the dialog is what gets saved.
            DeviceDataAccess.tableDevice.Rows.Clear();
            DeviceDataAccess.Save();
            // first is the list ClientMain now holds, so the device added next shows up in it.
            List<DeviceBase> first = ClientMain.LoadDevices(path);
            OnNextDialog(form =>
            {
                PatrolGeneralConfig config = (PatrolGeneralConfig)form.Controls[0];
                config.txtMap.Text = "二楼平面图";
                config.txtX.Text = config.txtY.Text = config.txtW.Text = config.txtH.Text = "10";
                config.txtDeviceName.Text = config.txtAddress.Text = config.cmbInterfaceName.Text = "1";
                ClickSave(form);
            });
            ClientMain.RunCommand("add");
            Assert.Equal("二楼平面图", SavedRow(Assert.Single(first))["MapName"]);
        }

        [Fact]
        public void Edit_ShowsTheDeviceValues_AndSaveUpdatesTheRowAndTheDevice()
        {
            string[] shown = null;
            OnNextDialog(form =>
            {
                PatrolGeneralConfig config = (PatrolGeneralConfig)form.Controls[0];
                // Captured before any change to confirm the editor was filled from the device's
                // row.
                shown = new[] { config.txtMap.Text, config.txtDeviceName.Text, config.txtAddress.Text, config.txtX.Text, config.cmbInterfaceName.Text };
                config.txtDeviceName.Text = "巡更点A";
                ClickSave(form);
            });
            ClientMain.RunCommand("edit 1:1:1");
            Assert.Equal(new[] { "一楼平面图", "巡更点1", "1:1:1", "100", "巡更接口" }, shown);
            // After saving, both the device field, refreshed by Initialize, and the saved file
            // carry the new name.
            Assert.Equal("巡更点A", point.deviceName);
            Assert.Equal("巡更点A", SavedRow(point)["DeviceName"]);
        }
    }
}
