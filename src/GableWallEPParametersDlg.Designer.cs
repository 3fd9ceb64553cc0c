namespace NAJointDesign
{
    partial class GableWallEPParametersDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private System.Windows.Forms.CheckBox axCheckBolts;
        private System.Windows.Forms.Button button1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GableWallEPParametersDlg));
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.axCheckBolts = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).BeginInit();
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
            // axCheckBolts
            // 
            resources.ApplyResources(this.axCheckBolts, "axCheckBolts");
            this.axCheckBolts.Name = "axCheckBolts";
            this.axCheckBolts.UseVisualStyleBackColor = true;
            this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // GableWallEPParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GableWallEPParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
