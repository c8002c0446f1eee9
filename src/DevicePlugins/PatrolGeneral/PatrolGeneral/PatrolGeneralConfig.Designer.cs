namespace DORTATEC.Integration
{
    partial class PatrolGeneralConfig
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave = new DORTATEC.DORTATECControls.DORTATECTableControlItem();
            this.SuspendLayout();
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(75, 196);
            this.txtAddress.TabIndex = 9;
            // 
            // txtDeviceName
            // 
            this.txtDeviceName.Location = new System.Drawing.Point(75, 169);
            this.txtDeviceName.TabIndex = 8;
            // 
            // labelAddressCode
            // 
            this.labelAddressCode.Location = new System.Drawing.Point(18, 199);
            // 
            // labelDeviceN
            // 
            this.labelDeviceN.Location = new System.Drawing.Point(6, 172);
            // 
            // labelZuoBiao
            // 
            this.labelZuoBiao.Location = new System.Drawing.Point(28, 120);
            // 
            // labelmap
            // 
            this.labelmap.Location = new System.Drawing.Point(6, 39);
            // 
            // labelJiGou
            // 
            this.labelJiGou.Location = new System.Drawing.Point(6, 67);
            // 
            // cmbDept
            // 
            this.cmbDept.Location = new System.Drawing.Point(75, 90);
            // 
            // labelzerenminjing
            // 
            this.labelzerenminjing.Location = new System.Drawing.Point(6, 93);
            // 
            // txtX
            // 
            this.txtX.Location = new System.Drawing.Point(91, 117);
            this.txtX.TabIndex = 3;
            // 
            // txtY
            // 
            this.txtY.Location = new System.Drawing.Point(157, 117);
            this.txtY.TabIndex = 4;
            // 
            // textBoxVRatio
            // 
            this.textBoxVRatio.Location = new System.Drawing.Point(226, 116);
            this.textBoxVRatio.TabIndex = 5;
            // 
            // labelhengzuobiao
            // 
            this.labelhengzuobiao.Location = new System.Drawing.Point(75, 119);
            // 
            // labelzongzuobiao
            // 
            this.labelzongzuobiao.Location = new System.Drawing.Point(139, 120);
            // 
            // labelzhuang
            // 
            this.labelzhuang.Location = new System.Drawing.Point(205, 120);
            // 
            // txtMap
            // 
            this.txtMap.Location = new System.Drawing.Point(75, 36);
            this.txtMap.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(269, 173);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(269, 200);
            // 
            // labelDaxiao
            // 
            this.labelDaxiao.Location = new System.Drawing.Point(28, 146);
            // 
            // txtH
            // 
            this.txtH.Location = new System.Drawing.Point(90, 141);
            this.txtH.TabIndex = 6;
            // 
            // txtW
            // 
            this.txtW.Location = new System.Drawing.Point(156, 143);
            this.txtW.TabIndex = 7;
            // 
            // labelgao
            // 
            this.labelgao.Location = new System.Drawing.Point(75, 144);
            // 
            // labelkuan
            // 
            this.labelkuan.Location = new System.Drawing.Point(139, 146);
            // 
            // labelinterfaceName
            // 
            this.labelinterfaceName.Location = new System.Drawing.Point(6, 227);
            // 
            // cmbInterfaceName
            // 
            this.cmbInterfaceName.Location = new System.Drawing.Point(75, 224);
            this.cmbInterfaceName.TabIndex = 10;
            // 
            // txtOrg
            // 
            this.txtOrg.Location = new System.Drawing.Point(75, 63);
            this.txtOrg.TabIndex = 1;
            // 
            // button3DInfoPoint
            // 
            this.button3DInfoPoint.Location = new System.Drawing.Point(206, 6);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(160)))), ((int)(((byte)(220)))));
            this.btnSave.ColorMouseOver = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnSave.ColorNormal = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(160)))), ((int)(((byte)(220)))));
            this.btnSave.ColorSelect = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(118)))), ((int)(((byte)(193)))));
            this.btnSave.DisplayText = "保存";
            this.btnSave.Font = new System.Drawing.Font("黑体", 9F);
            this.btnSave.Index = -1;
            this.btnSave.Location = new System.Drawing.Point(116, 252);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Selected = false;
            this.btnSave.Size = new System.Drawing.Size(61, 24);
            this.btnSave.TabControl = null;
            this.btnSave.TabIndex = 113;
            this.btnSave.TabPanel = null;
            this.btnSave.TextAlign = System.Drawing.StringAlignment.Center;
            this.btnSave.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.btnSave.TextFont = new System.Drawing.Font("黑体", 10.5F);
            this.btnSave.TextLeft = 14;
            this.btnSave.TextTop = 6;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // PatrolGeneralConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSave);
            this.Name = "PatrolGeneralConfig";
            this.Size = new System.Drawing.Size(292, 282);
            this.Controls.SetChildIndex(this.cmbDept, 0);
            this.Controls.SetChildIndex(this.labelzhuang, 0);
            this.Controls.SetChildIndex(this.labelzongzuobiao, 0);
            this.Controls.SetChildIndex(this.labelkuan, 0);
            this.Controls.SetChildIndex(this.labelgao, 0);
            this.Controls.SetChildIndex(this.labelhengzuobiao, 0);
            this.Controls.SetChildIndex(this.textBoxVRatio, 0);
            this.Controls.SetChildIndex(this.txtY, 0);
            this.Controls.SetChildIndex(this.txtW, 0);
            this.Controls.SetChildIndex(this.txtH, 0);
            this.Controls.SetChildIndex(this.txtX, 0);
            this.Controls.SetChildIndex(this.labelDaxiao, 0);
            this.Controls.SetChildIndex(this.labelZuoBiao, 0);
            this.Controls.SetChildIndex(this.labelzerenminjing, 0);
            this.Controls.SetChildIndex(this.labelJiGou, 0);
            this.Controls.SetChildIndex(this.labelmap, 0);
            this.Controls.SetChildIndex(this.cmbInterfaceName, 0);
            this.Controls.SetChildIndex(this.labelAddressCode, 0);
            this.Controls.SetChildIndex(this.labelDeviceN, 0);
            this.Controls.SetChildIndex(this.labelinterfaceName, 0);
            this.Controls.SetChildIndex(this.label11, 0);
            this.Controls.SetChildIndex(this.label10, 0);
            this.Controls.SetChildIndex(this.txtDeviceName, 0);
            this.Controls.SetChildIndex(this.txtAddress, 0);
            this.Controls.SetChildIndex(this.txtMap, 0);
            this.Controls.SetChildIndex(this.txtOrg, 0);
            this.Controls.SetChildIndex(this.button3DInfoPoint, 0);
            this.Controls.SetChildIndex(this.btnSave, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        protected DORTATEC.DORTATECControls.DORTATECTableControlItem btnSave;
    }
}
