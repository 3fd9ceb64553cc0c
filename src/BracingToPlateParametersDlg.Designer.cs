namespace NAJointDesign
{
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    public partial class BracingToPlateParametersDlg : Form
    {
        
        private IContainer components = null;

        private CheckBox axCheckBolts;
        
        private AxASTCONTROLSLib.AxBoltStandards axBolts;
        
        private CheckBox axCheckCutBack;
        
        private AxASTCONTROLSLib.AxAstUnitControl axCutBack;
        
        private Button button1;
        
        private AxASTCONTROLSLib.AxAstComboTableControl axCutBackLayout;
        
        /// <summary>
        ///  Prevents memory leaks by making sure unmanaged resources are disposed
        ///  when we're done.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
          if (disposing && (components != null))
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }
        
        
        /// <summary>
        ///  This method should not be modified or added to.
        /// </summary>
        ///  Edits to this location are discarded by the Windows Forms Designer.
        private void InitializeComponent()
        {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(BracingToPlateParametersDlg));
      this.axCheckBolts = new CheckBox();
      this.axBolts = new AxASTCONTROLSLib.AxBoltStandards();
      this.axCheckCutBack = new CheckBox();
      this.axCutBack = new AxASTCONTROLSLib.AxAstUnitControl();
      this.button1 = new Button();
      this.axCutBackLayout = new AxASTCONTROLSLib.AxAstComboTableControl();
      ((ISupportInitialize) (this.axBolts)).BeginInit();
      ((ISupportInitialize) (this.axCutBack)).BeginInit();
      ((ISupportInitialize) (this.axCutBackLayout)).BeginInit();
      base.SuspendLayout();

   
      this.axCheckBolts.AutoSize = true;
      this.axCheckBolts.ImeMode = ImeMode.NoControl;
      this.axCheckBolts.Location = new System.Drawing.Point(318, 12);
      this.axCheckBolts.Name = "axCheckBolts";
      this.axCheckBolts.Size = new System.Drawing.Size(15, 14);
      this.axCheckBolts.TabIndex = 3;
      this.axCheckBolts.UseVisualStyleBackColor = true;
      this.axCheckBolts.CheckedChanged += new System.EventHandler(this.axCheckBolts_CheckedChanged);

   
            this.axBolts.Location = new System.Drawing.Point(12, 12);
            this.axBolts.Name = "axBolts";
            this.axBolts.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBolts.OcxState")));
            this.axBolts.Size = new System.Drawing.Size(300, 77);
            this.axBolts.TabIndex = 2;
            this.axBolts.BoltDiameterChanged += new System.EventHandler(this.axBolts_BoltDiameterChanged);
            this.axBolts.BoltStandardChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
            this.axBolts.BoltMaterialChanged += new System.EventHandler(this.axBolts_BoltMaterialChanged);
            this.axBolts.BoltSetChanged += new System.EventHandler(this.axBolts_BoltSetChanged);
   
      this.axCheckCutBack.AutoSize = true;
      this.axCheckCutBack.ImeMode = ImeMode.NoControl;
      this.axCheckCutBack.Location = new System.Drawing.Point(318, 88);
      this.axCheckCutBack.Name = "axCheckCutBack";
      this.axCheckCutBack.Size = new System.Drawing.Size(15, 14);
      this.axCheckCutBack.TabIndex = 5;
      this.axCheckCutBack.UseVisualStyleBackColor = true;
      this.axCheckCutBack.CheckedChanged += new System.EventHandler(this.axCheckCutBack_CheckedChanged);
   
            this.axCutBack.Location = new System.Drawing.Point(12, 108);
            this.axCutBack.Name = "axCutBack";
            this.axCutBack.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCutBack.OcxState")));
            this.axCutBack.Size = new System.Drawing.Size(300, 22);
            this.axCutBack.TabIndex = 4;
            this.axCutBack.ValueChanged += new System.EventHandler(this.axCutBack_ValueChanged);
   
      this.button1.DialogResult = DialogResult.Cancel;
      this.button1.ImeMode = ImeMode.NoControl;
      this.button1.Location = new System.Drawing.Point(167, 31);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(46, 19);
      this.button1.TabIndex = 6;
      this.button1.TabStop = false;
      this.button1.Text = "Cancel";
      this.button1.UseVisualStyleBackColor = true;
   
            this.axCutBackLayout.Location = new System.Drawing.Point(12, 88);
            this.axCutBackLayout.Name = "axCutBackLayout";
            this.axCutBackLayout.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCutBackLayout.OcxState")));
            this.axCutBackLayout.Size = new System.Drawing.Size(300, 21);
            this.axCutBackLayout.TabIndex = 8;
            this.axCutBackLayout.SelChange += new System.EventHandler(this.axCutBackLayout_SelChange);
  
      base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      base.AutoScaleMode = AutoScaleMode.Font;
      base.ClientSize = new System.Drawing.Size(337, 218);
      base.Controls.Add(this.axCutBackLayout);
      base.Controls.Add(this.axBolts);
      base.Controls.Add(this.button1);
      base.Controls.Add(this.axCheckCutBack);
      base.Controls.Add(this.axCutBack);
      base.Controls.Add(this.axCheckBolts);
      base.FormBorderStyle = FormBorderStyle.FixedDialog;
      base.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
      base.MaximizeBox = false;
      base.MinimizeBox = false;
      base.Name = nameof(BracingToPlateParametersDlg);
      base.ShowInTaskbar = false;
      base.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Bracing To Plate Settings";
      ((ISupportInitialize) (this.axBolts)).EndInit();
      ((ISupportInitialize) (this.axCutBack)).EndInit();
      ((ISupportInitialize) (this.axCutBackLayout)).EndInit();
      base.ResumeLayout(false);
      base.PerformLayout();
        }
    }
}
