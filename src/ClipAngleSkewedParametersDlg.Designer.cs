namespace NAJointDesign
{
    partial class ClipAngleSkewedParametersDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClipAngleSkewedParametersDlg));
            axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            axNoAngles = new AxASTCONTROLSLib.AxAstComboTableControl();
            axCheckBolts = new System.Windows.Forms.CheckBox();
            axCheckNoAngles = new System.Windows.Forms.CheckBox();
            axLongLegSide = new AxASTCONTROLSLib.AxAstComboTableControl();
            axConnectionType = new AxASTCONTROLSLib.AxAstComboTableControl();
            axBoltStagger = new AxASTCONTROLSLib.AxAstComboTableControl();
            axClearance = new AxASTCONTROLSLib.AxAstUnitControl();
            axCheckLongLegSide = new System.Windows.Forms.CheckBox();
            axCheckConnectionType = new System.Windows.Forms.CheckBox();
            axCheckBoltStagger = new System.Windows.Forms.CheckBox();
            axCheckClearance = new System.Windows.Forms.CheckBox();
            button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(axBolts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(axNoAngles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(axLongLegSide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(axConnectionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(axBoltStagger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(axClearance)).BeginInit();
            SuspendLayout();
            // 
            // axBolts
            // 
            axBolts.Location = new System.Drawing.Point(12, 12);
            axBolts.Name = "axBolts";
            axBolts.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axBolts.OcxState");
            axBolts.Size = new System.Drawing.Size(300, 77);
            axBolts.TabIndex = 1;
            axBolts.BoltDiameterChanged += axBolts_BoltDiameterChanged;
            axBolts.BoltStandardChanged += axBolts_BoltStandardChanged;
            axBolts.BoltMaterialChanged += axBolts_BoltMaterialChanged;
            axBolts.BoltSetChanged += axBolts_BoltSetChanged;
            // 
            // axNoAngles
            // 
            axNoAngles.Location = new System.Drawing.Point(12, 89);
            axNoAngles.Name = "axNoAngles";
            axNoAngles.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axNoAngles.OcxState");
            axNoAngles.Size = new System.Drawing.Size(300, 21);
            axNoAngles.TabIndex = 3;
            axNoAngles.SelChange += axNoAngles_SelChange;
            // 
            // axCheckBolts
            // 
            axCheckBolts.AutoSize = true;
            axCheckBolts.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            axCheckBolts.Location = new System.Drawing.Point(318, 12);
            axCheckBolts.Name = "axCheckBolts";
            axCheckBolts.Size = new System.Drawing.Size(15, 14);
            axCheckBolts.TabIndex = 4;
            axCheckBolts.UseVisualStyleBackColor = true;
            axCheckBolts.CheckedChanged += axCheckBolts_CheckedChanged;
            // 
            // axCheckNoAngles
            // 
            axCheckNoAngles.AutoSize = true;
            axCheckNoAngles.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            axCheckNoAngles.Location = new System.Drawing.Point(318, 96);
            axCheckNoAngles.Name = "axCheckNoAngles";
            axCheckNoAngles.Size = new System.Drawing.Size(15, 14);
            axCheckNoAngles.TabIndex = 5;
            axCheckNoAngles.UseVisualStyleBackColor = true;
            axCheckNoAngles.CheckedChanged += axCheckNoAngles_CheckedChanged;
            // 
            // axLongLegSide
            // 
            axLongLegSide.Location = new System.Drawing.Point(12, 109);
            axLongLegSide.Name = "axLongLegSide";
            axLongLegSide.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axLongLegSide.OcxState");
            axLongLegSide.Size = new System.Drawing.Size(300, 21);
            axLongLegSide.TabIndex = 6;
            axLongLegSide.SelChange += axLongLegSide_SelChange;
            // 
            // axConnectionType
            // 
            axConnectionType.Location = new System.Drawing.Point(12, 129);
            axConnectionType.Name = "axConnectionType";
            axConnectionType.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axConnectionType.OcxState");
            axConnectionType.Size = new System.Drawing.Size(300, 21);
            axConnectionType.TabIndex = 7;
            axConnectionType.SelChange += axConnectionType_SelChange;
            // 
            // axBoltStagger
            // 
            axBoltStagger.Location = new System.Drawing.Point(12, 149);
            axBoltStagger.Name = "axBoltStagger";
            axBoltStagger.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axBoltStagger.OcxState");
            axBoltStagger.Size = new System.Drawing.Size(300, 21);
            axBoltStagger.TabIndex = 9;
            axBoltStagger.SelChange += axBoltStagger_SelChange;
            // 
            // axClearance
            // 
            axClearance.Location = new System.Drawing.Point(12, 169);
            axClearance.Name = "axClearance";
            axClearance.OcxState = (System.Windows.Forms.AxHost.State)resources.GetObject("axClearance.OcxState");
            axClearance.Size = new System.Drawing.Size(300, 22);
            axClearance.TabIndex = 11;
            axClearance.ValueChanged += axClearance_ValueChanged;
            // 
            // axCheckLongLegSide
            // 
            axCheckLongLegSide.AutoSize = true;
            axCheckLongLegSide.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            axCheckLongLegSide.Location = new System.Drawing.Point(318, 117);
            axCheckLongLegSide.Name = "axCheckLongLegSide";
            axCheckLongLegSide.Size = new System.Drawing.Size(15, 14);
            axCheckLongLegSide.TabIndex = 12;
            axCheckLongLegSide.UseVisualStyleBackColor = true;
            axCheckLongLegSide.CheckedChanged += axCheckLongLegSide_CheckedChanged;
            // 
            // axCheckConnectionType
            // 
            axCheckConnectionType.AutoSize = true;
            axCheckConnectionType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            axCheckConnectionType.Location = new System.Drawing.Point(318, 139);
            axCheckConnectionType.Name = "axCheckConnectionType";
            axCheckConnectionType.Size = new System.Drawing.Size(15, 14);
            axCheckConnectionType.TabIndex = 13;
            axCheckConnectionType.UseVisualStyleBackColor = true;
            axCheckConnectionType.CheckedChanged += axCheckConnectionType_CheckedChanged;
            // 
            // axCheckBoltStagger
            // 
            axCheckBoltStagger.AutoSize = true;
            axCheckBoltStagger.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            axCheckBoltStagger.Location = new System.Drawing.Point(318, 157);
            axCheckBoltStagger.Name = "axCheckBoltStagger";
            axCheckBoltStagger.Size = new System.Drawing.Size(15, 14);
            axCheckBoltStagger.TabIndex = 14;
            axCheckBoltStagger.UseVisualStyleBackColor = true;
            axCheckBoltStagger.CheckedChanged += axCheckBoltStagger_CheckedChanged;
            // 
            // axCheckClearance
            // 
            axCheckClearance.AutoSize = true;
            axCheckClearance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            axCheckClearance.Location = new System.Drawing.Point(318, 177);
            axCheckClearance.Name = "axCheckClearance";
            axCheckClearance.Size = new System.Drawing.Size(15, 14);
            axCheckClearance.TabIndex = 15;
            axCheckClearance.UseVisualStyleBackColor = true;
            axCheckClearance.CheckedChanged += axCheckClearance_CheckedChanged;
            // 
            // button1
            // 
            button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button1.Location = new System.Drawing.Point(183, 25);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(55, 19);
            button1.TabIndex = 16;
            button1.TabStop = false;
            button1.Text = "Cancel";
            button1.UseVisualStyleBackColor = true;
            // 
            // ClipAngleSkewedParametersDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = button1;
            ClientSize = new System.Drawing.Size(339, 220);
            Controls.Add(axCheckClearance);
            Controls.Add(axCheckBoltStagger);
            Controls.Add(axCheckConnectionType);
            Controls.Add(axCheckLongLegSide);
            Controls.Add(axClearance);
            Controls.Add(axBoltStagger);
            Controls.Add(axConnectionType);
            Controls.Add(axLongLegSide);
            Controls.Add(axCheckNoAngles);
            Controls.Add(axCheckBolts);
            Controls.Add(axNoAngles);
            Controls.Add(axBolts);
            Controls.Add(button1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ClipAngleSkewedParametersDlg";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Clip Angle Skewed Settings";
            ((System.ComponentModel.ISupportInitialize)(axBolts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(axNoAngles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(axLongLegSide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(axConnectionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(axBoltStagger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(axClearance)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private AxASTCONTROLSLib.AxAstComboTableControl axNoAngles;
        private System.Windows.Forms.CheckBox axCheckBolts;
        private System.Windows.Forms.CheckBox axCheckNoAngles;
        private AxASTCONTROLSLib.AxAstComboTableControl axLongLegSide;
        private AxASTCONTROLSLib.AxAstComboTableControl axConnectionType;
        private AxASTCONTROLSLib.AxAstComboTableControl axBoltStagger;
        private AxASTCONTROLSLib.AxAstUnitControl axClearance;
        private System.Windows.Forms.CheckBox axCheckLongLegSide;
        private System.Windows.Forms.CheckBox axCheckConnectionType;
        private System.Windows.Forms.CheckBox axCheckBoltStagger;
        private System.Windows.Forms.CheckBox axCheckClearance;
        private System.Windows.Forms.Button button1;
    }
}
