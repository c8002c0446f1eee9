/*
 * Configures a patrol device, adding validation and a save button to the base device form.
 * CheckData stops at the first failing rule and shows a message box; it checks map, coordinates,
 * size, name and address in that order. btnSave_Click creates a new row when the bound device has
 * no data row, otherwise it edits the existing device, and then closes the parent form with OK.
 */
using System;
using System.Windows.Forms;
using DORTATEC.DORTATECControls;
using DORTATEC.Integration.Properties;

namespace DORTATEC.Integration
{
    public partial class PatrolGeneralConfig : DeviceBaseConfig
    {
        public PatrolGeneralConfig()
        {
            InitializeComponent();
        }

        public PatrolGeneralConfig(string xml, DeviceBase db)
            : base(xml, db)
        {
            InitializeComponent();
        }


        protected override void InitData()
        {
            try
            {
                // The only addition here is that base initialization errors are logged instead of
                // thrown.
                base.InitData();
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
                    return false;
                // The map needs both visible text and a non-empty Tag. A null Tag throws, which is
                // logged and also returns false.
                if (this.txtMap.Text.Trim() == string.Empty || this.txtMap.Tag.ToString().Trim() == string.Empty)
                {
                    MessageBox.Show("所属地图不能为空！");
                    return false;
                }
                // X and Y must each be non-empty and pass CommonTools.IsNum; any failure shows the
                // same coordinate message.
                if (this.txtX.Text == string.Empty || !CommonTools.IsNum(this.txtX.Text) || this.txtY.Text == string.Empty || !CommonTools.IsNum(this.txtY.Text))
                {
                    MessageBox.Show("设备信息点坐标不合法！");
                    return false;
                }
                if (this.txtW.Text == string.Empty || !CommonTools.IsNum(this.txtW.Text) || this.txtH.Text == string.Empty || !CommonTools.IsNum(this.txtH.Text))
                {
                    MessageBox.Show("设备信息点大小不合法！");
                    return false;
                }
                // Name and address are trimmed before the empty check, while coordinates and size
                // are not.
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
                return true;
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
                return false;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // A null dataRow on the bound device marks it as new.
                if (this.deviceBase.dataRow == null)
                {
                    this.rowDevice = CreateNewDeviceRow();
                }
                else
                {
                    this.rowDevice = EditDevice().dataRow;
                }
                // OK is set before closing so the caller can tell a save from a cancel. If
                // creating or editing throws, the form stays open and the error is only logged.
                this.ParentForm.DialogResult = DialogResult.OK;
                this.ParentForm.Close();
            }
            catch (Exception ex)
            {
                ErrorsAccess.Write(ex);
            }
        }
    }
}
