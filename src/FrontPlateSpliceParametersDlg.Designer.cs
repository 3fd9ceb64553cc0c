using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NAJointDesign
{
    partial class FrontPlateSpliceParametersDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrontPlateSpliceParametersDlg));
            this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
            this.axCheckBolts = new System.Windows.Forms.CheckBox();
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axCheckBolts);
            this.Controls.Add(this.axBolts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrontPlateSpliceParametersDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.axBolts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        private System.Windows.Forms.CheckBox axCheckBolts;
    }
}
