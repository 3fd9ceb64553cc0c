namespace NAJointDesign
{
    partial class ShearPlateParametersDlg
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShearPlateParametersDlg));
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.axPlateSide = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axPlateShape = new AxASTCONTROLSLib.AxAstComboTableControl();
            this.axCreateStiffener = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            this.axClearance = new AxASTCONTROLSLib.AxAstUnitControl();
            this.axCheckBolts = new System.Windows.Forms.CheckBox();
            this.axCheckPlateSide = new System.Windows.Forms.CheckBox();
            this.axCheckPlateShape = new System.Windows.Forms.CheckBox();
            this.axCheckCreateStiffener = new System.Windows.Forms.CheckBox();
            this.axCheckClearance = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateSide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateShape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCreateStiffener)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axClearance)).BeginInit();
            this.SuspendLayout();
            // 
            // axBolts
            // 
            resources.ApplyResources(this.axBolts, "axBolts");
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState")));
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltStandardChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
            // 
            // axPlateSide
            // 
            resources.ApplyResources(this.axPlateSide, "axPlateSide");
            this.axPlateSide.Name = "axPlateSide";
            this.axPlateSide.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axPlateSide.OcxState")));
            this.axPlateSide.SelChange += new System.EventHandler(this.axPlateSide_SelChanged);
            // 
            // axPlateShape
            // 
            resources.ApplyResources(this.axPlateShape, "axPlateShape");
            this.axPlateShape.Name = "axPlateShape";
            this.axPlateShape.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axPlateShape.OcxState")));
            this.axPlateShape.SelChange += new System.EventHandler(this.axPlateShape_SelChange);
            // 
            // axCreateStiffener
            // 
            resources.ApplyResources(this.axCreateStiffener, "axCreateStiffener");
            this.axCreateStiffener.Name = "axCreateStiffener";
            this.axCreateStiffener.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCreateStiffener.OcxState")));
            this.axCreateStiffener.ClickEvent += new System.EventHandler(this.axCreateStiffener_Clicked);
            // 
            // axClearance
            // 
            resources.ApplyResources(this.axClearance, "axClearance");
            this.axClearance.Name = "axClearance";
            this.axClearance.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axClearance.OcxState")));
            this.axClearance.ValueChanged += new System.EventHandler(this.axClearance_ValueChanged);
            // 
            // axCheckBolts
            // 
            resources.ApplyResources(this.axCheckBolts, "axCheckBolts");
            this.axCheckBolts.Name = "axCheckBolts";
            this.axCheckBolts.UseVisualStyleBackColor = true;
            this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);
            // 
            // axCheckPlateSide
            // 
            resources.ApplyResources(this.axCheckPlateSide, "axCheckPlateSide");
            this.axCheckPlateSide.Name = "axCheckPlateSide";
            this.axCheckPlateSide.UseVisualStyleBackColor = true;
            this.axCheckPlateSide.CheckedChanged += new System.EventHandler(this.axCheckPlateSide_CheckedChanged);
            // 
            // axCheckPlateShape
            // 
            resources.ApplyResources(this.axCheckPlateShape, "axCheckPlateShape");
            this.axCheckPlateShape.Name = "axCheckPlateShape";
            this.axCheckPlateShape.UseVisualStyleBackColor = true;
            this.axCheckPlateShape.CheckedChanged += new System.EventHandler(this.axCheckPlateShape_CheckedChanged);
            // 
            // axCheckCreateStiffener
            // 
            resources.ApplyResources(this.axCheckCreateStiffener, "axCheckCreateStiffener");
            this.axCheckCreateStiffener.Name = "axCheckCreateStiffener";
            this.axCheckCreateStiffener.UseVisualStyleBackColor = true;
            this.axCheckCreateStiffener.CheckedChanged += new System.EventHandler(this.axCheckCreateStiffener_CheckedChanged);
            // 
            // axCheckClearance
            // 
            resources.ApplyResources(this.axCheckClearance, "axCheckClearance");
            this.axCheckClearance.Name = "axCheckClearance";
            this.axCheckClearance.UseVisualStyleBackColor = true;
            this.axCheckClearance.CheckedChanged += new System.EventHandler(this.axCheckClearance_CheckedChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // ShearPlateParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.Controls.Add(this.axCheckClearance);
            this.Controls.Add(this.axCheckCreateStiffener);
            this.Controls.Add(this.axCheckPlateShape);
            this.Controls.Add(this.axCheckPlateSide);
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axClearance);
            this.Controls.Add(this.axCreateStiffener);
            this.Controls.Add(this.axPlateShape);
            this.Controls.Add(this.axPlateSide);
            this.Controls.Add(this.axBolts);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShearPlateParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateSide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axPlateShape)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCreateStiffener)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axClearance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private AxASTCONTROLSLib.AxAstComboTableControl axPlateSide;
        private AxASTCONTROLSLib.AxAstComboTableControl axPlateShape;
        private AxASTCONTROLSLib.AxAstCheckBoxControl axCreateStiffener;
        private AxASTCONTROLSLib.AxAstUnitControl axClearance;
        private System.Windows.Forms.CheckBox axCheckBolts;
        private System.Windows.Forms.CheckBox axCheckPlateSide;
        private System.Windows.Forms.CheckBox axCheckPlateShape;
        private System.Windows.Forms.CheckBox axCheckCreateStiffener;
        private System.Windows.Forms.CheckBox axCheckClearance;
        private System.Windows.Forms.Button button1;
    }
}
