/*
 * A Windows Forms dialog that edits the override parameters of a splice joint: the bolt settings,
 * the splice type, the plate connection type and the clearance gap. setJoint must run first,
 * because it stores the rule object that every event handler uses to reach the joint. It fills
 * each control from the joint's overrides, or from defaults where no override exists, then sets
 * the check boxes from the override attributes. After that, each control's change event writes its
 * value straight back into the joint. A check box handler writes the value and also sets the
 * override attribute to 1 or 0. A single bolt control feeds the web, top flange and bottom flange
 * bolts; a single connection-type combo feeds the web plate and both flange plates; and the
 * clearance is split evenly into two gaps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using NAJointDesign;

namespace NAJointDesign
{
    public class SpliceJointParametersDlg : Form
    {
        /// <summary>
        /// Rule object whose Joint is cast to IStressModuleJoint for every read and write. It is
        /// null until setJoint assigns it, so no handler can work before that call.
        /// </summary>
        private AstSTEELAUTOMATIONLib.INodeStressAppModule m_pCurSMRule;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// A single bolt picker. Its standard, set, material and diameter are copied together to
		/// the web, top flange and bottom flange bolt groups.
		/// </summary>
		private AxASTCONTROLSLib.AxBoltStandards axBolts;
		/// <summary>
		/// Each check box marks whether the value of the control beside it is stored as an
		/// override. Its handler writes attribute 1 when checked and 0 when unchecked.
		/// </summary>
		private System.Windows.Forms.CheckBox axCheckClearance;
		/// <summary>
		/// Shows the total clearance. It is stored as two equal halves, GapTo1stBeam and
		/// GapTo2ndBeam.
		/// </summary>
		private AxASTCONTROLSLib.AxAstUnitControl axClearance;
		private System.Windows.Forms.CheckBox axCheckConnectionType;
		private System.Windows.Forms.CheckBox axCheckSpliceType;
		private System.Windows.Forms.CheckBox axCheckBolts;
        private AxASTCONTROLSLib.AxAstComboTableControl axConnectionType;
        private AxASTCONTROLSLib.AxAstComboTableControl axSpliceType;
		/// <summary>
		/// Button with a Cancel dialog result and no tab stop. The constructor hides it.
		/// </summary>
		private System.Windows.Forms.Button button1;

		public SpliceJointParametersDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Uses the icon associated with the executing assembly's file as the window icon.
            Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The caption comes from AstCrtlDb, not from the form resources.
            string strNAEP = AstCrtlDb.Instance.readUPS_PRP(96361);
            Text = strNAEP;

            button1.Visible = false;

            // Sizes the bolt control to four times the combo client height plus 6. For example, a
            // height of 20 gives 86. This must happen before the stacking below, because every
            // later Top depends on axBolts.Bottom.
            axBolts.Height = AstDpi.GetComboBoxClientRectHeight(axBolts) * 4 + 6;

            // Stacks each editor 1 pixel below the one before it, so the order of these
            // assignments matters.
            axSpliceType.Top = axBolts.Bottom + 1;
            // Centres the check box vertically on its editor using integer division. For example,
            // an editor of height 24 and a box of height 17 give an offset of 7 / 2 = 3.
            axCheckSpliceType.Top = axSpliceType.Top + ((axSpliceType.Height - axCheckSpliceType.Height) / 2);

            // Placed under the splice type combo, which was positioned just above.
            axConnectionType.Top = axSpliceType.Bottom + 1;
            axCheckConnectionType.Top = axConnectionType.Top + ((axConnectionType.Height - axCheckConnectionType.Height) / 2);

            // Last editor in the stack, placed under the connection type combo.
            axClearance.Top = axConnectionType.Bottom + 1;
            axCheckClearance.Top = axClearance.Top + ((axClearance.Height - axCheckClearance.Height) / 2);
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Container components are disposed only on an explicit dispose. The base class is
			// always called.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SpliceJointParametersDlg ) );
			axCheckClearance = new System.Windows.Forms.CheckBox();
			axCheckConnectionType = new System.Windows.Forms.CheckBox();
			axCheckSpliceType = new System.Windows.Forms.CheckBox();
			axCheckBolts = new System.Windows.Forms.CheckBox();
			axClearance = new AxASTCONTROLSLib.AxAstUnitControl();
			axConnectionType = new AxASTCONTROLSLib.AxAstComboTableControl();
			axSpliceType = new AxASTCONTROLSLib.AxAstComboTableControl();
			axBolts = new AxASTCONTROLSLib.AxBoltStandards();
			button1 = new System.Windows.Forms.Button();
			( (ISupportInitialize)axClearance ).BeginInit();
			( (ISupportInitialize)axConnectionType ).BeginInit();
			( (ISupportInitialize)axSpliceType ).BeginInit();
			( (ISupportInitialize)axBolts ).BeginInit();
			SuspendLayout();
			// 
			// axCheckClearance
			// 
			resources.ApplyResources( axCheckClearance, "axCheckClearance" );
			axCheckClearance.Name = "axCheckClearance";
			axCheckClearance.UseVisualStyleBackColor = true;
			axCheckClearance.CheckedChanged += axCheckClearance_CheckedChanged;
			// 
			// axCheckConnectionType
			// 
			resources.ApplyResources( axCheckConnectionType, "axCheckConnectionType" );
			axCheckConnectionType.Name = "axCheckConnectionType";
			axCheckConnectionType.UseVisualStyleBackColor = true;
			axCheckConnectionType.CheckedChanged += axCheckConnectionType_CheckedChanged;
			// 
			// axCheckSpliceType
			// 
			resources.ApplyResources( axCheckSpliceType, "axCheckSpliceType" );
			axCheckSpliceType.Name = "axCheckSpliceType";
			axCheckSpliceType.UseVisualStyleBackColor = true;
			axCheckSpliceType.CheckedChanged += axCheckSpliceType_CheckedChanged;
			// 
			// axCheckBolts
			// 
			resources.ApplyResources( axCheckBolts, "axCheckBolts" );
			axCheckBolts.Name = "axCheckBolts";
			axCheckBolts.UseVisualStyleBackColor = true;
			axCheckBolts.CheckedChanged += axCheckBolts_CheckedChanged;
			// 
			// axClearance
			// 
			resources.ApplyResources( axClearance, "axClearance" );
			axClearance.Name = "axClearance";
			axClearance.OcxState = ( (AxHost.State)( resources.GetObject( "axClearance.OcxState" ) ) );
			axClearance.ValueChanged += axClearance_ValueChanged;
			// 
			// axConnectionType
			// 
			resources.ApplyResources( axConnectionType, "axConnectionType" );
			axConnectionType.Name = "axConnectionType";
			axConnectionType.OcxState = ( (AxHost.State)( resources.GetObject( "axConnectionType.OcxState" ) ) );
			axConnectionType.SelChange += axConnectionType_SelChange;
			// 
			// axSpliceType
			// 
			resources.ApplyResources( axSpliceType, "axSpliceType" );
			axSpliceType.Name = "axSpliceType";
			axSpliceType.OcxState = ( (AxHost.State)( resources.GetObject( "axSpliceType.OcxState" ) ) );
			axSpliceType.SelChange += axSpliceType_SelChanged;
			// 
			// axBolts
			// 
			resources.ApplyResources( axBolts, "axBolts" );
			axBolts.Name = "axBolts";
			axBolts.OcxState = ( (AxHost.State)( resources.GetObject( "axBolts.OcxState" ) ) );
			axBolts.BoltDiameterChanged += axBolts_BoltDiameterChanged;
			axBolts.BoltStandardChanged += axBolts_BoltStandardChanged;
			axBolts.BoltMaterialChanged += axBolts_BoltMaterialChanged;
			axBolts.BoltSetChanged += axBolts_BoltSetChanged;
			// 
			// button1
			// 
			button1.DialogResult = DialogResult.Cancel;
			resources.ApplyResources( button1, "button1" );
			button1.Name = "button1";
			button1.TabStop = false;
			button1.UseVisualStyleBackColor = true;
			// 
			// SpliceJointParametersDlg
			// 
			resources.ApplyResources( this, "$this" );
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add( axCheckClearance );
			Controls.Add( axCheckConnectionType );
			Controls.Add( axCheckSpliceType );
			Controls.Add( axCheckBolts );
			Controls.Add( axClearance );
			Controls.Add( axConnectionType );
			Controls.Add( axSpliceType );
			Controls.Add( axBolts );
			Controls.Add( button1 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SpliceJointParametersDlg";
			ShowInTaskbar = false;
			( (ISupportInitialize)axClearance ).EndInit();
			( (ISupportInitialize)axConnectionType ).EndInit();
			( (ISupportInitialize)axSpliceType ).EndInit();
			( (ISupportInitialize)axBolts ).EndInit();
			ResumeLayout( false );
			PerformLayout();
		}
		#endregion

		/// <summary>
		/// Binds the dialog to pVal and loads every control from the joint. When bReadOnly is true,
		/// all controls are disabled.
		/// </summary>
		public void setJoint(AstSTEELAUTOMATIONLib.INodeStressAppModule pVal, bool bReadOnly)
		{
			m_pCurSMRule = pVal;

            // Gives the clearance control the joint's own units manager, so the gap is shown and
            // entered in the joint's units.
            axClearance.Units = (ASTCONTROLSLib.IUnitsManager)(((AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint).Units);

			// objParam is reused for every lookup. objParam2 only holds the second gap.
			object objParam = null;
			object objParam2 = null;
			// When an override exists, getOvrdJointParameter returns true and fills objParam.
			// Otherwise the value falls back to ASDefaultsProvider group 401 under the given key.
			// Only the web bolt keys are read, because the handlers keep the flange bolt keys
			// equal to them.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "WebBoltsStandard", ref objParam ) )
                axBolts.BoltStandard = (string)objParam;
			else
                axBolts.BoltStandard = ASDefaultsProvider.Instance.GetDefaultString( 401, "Norm" );

			// Same override-or-default pattern for the bolt set.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "WebBoltsSet", ref objParam ) )
				axBolts.BoltSet = (string)objParam;
			else
				axBolts.BoltSet = ASDefaultsProvider.Instance.GetDefaultString( 401, "Garnitur" );

			// Same override-or-default pattern for the bolt material.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "WebBoltsMaterial", ref objParam ) )
				axBolts.BoltMaterial = (string)objParam;
			else
				axBolts.BoltMaterial = ASDefaultsProvider.Instance.GetDefaultString( 401, "Material" );

			// The diameter is unboxed as a double, so the stored override must be a double.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "WebBoltsDiameter", ref objParam ) )
				axBolts.BoltDiameter = (double)objParam;
			else
				axBolts.BoltDiameter = ASDefaultsProvider.Instance.GetDefaultDouble( 401, "Diameter" );

			// TypeOfSplice is stored 1-based and the combo is 0-based. For example, a stored 2
			// selects index 1. The handlers add the 1 back.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "TypeOfSplice", ref objParam ) )
				axSpliceType.comboIndex = (int)objParam - 1;
			else
				axSpliceType.comboIndex = 0;

			// The connection type is stored with the same 0-based value as the combo index, so no
			// shift is applied.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "WebPlateConnectionType", ref objParam ) )
				axConnectionType.comboIndex = (int)objParam;
			else
				axConnectionType.comboIndex = 0;

			// The control shows the sum of both gaps; for example, 5 and 5 show as 10. If either
			// gap has no override, it shows 0. Because the handlers write half back to each gap,
			// unequal gaps such as 4 and 6 become 5 and 5 on the next write.
			if( Utils.getOvrdJointParameter( m_pCurSMRule, "GapTo1stBeam", ref objParam ) &&
				Utils.getOvrdJointParameter( m_pCurSMRule, "GapTo2ndBeam", ref objParam2 ) )
				axClearance.DoubleValue = (double)objParam + (double)objParam2;
			else
				axClearance.DoubleValue = 0;

			// Each check box reads the attribute of one representative parameter of its group.
			// Setting Checked raises CheckedChanged when the state changes, and that handler
			// writes the control values back. This is why the values are loaded above before these
			// lines run.
			axCheckBolts.Checked = Utils.getOvrdJointAttribute( m_pCurSMRule, "WebBoltsDiameter" );
			// Reads the override attribute of TypeOfSplice.
			axCheckSpliceType.Checked = Utils.getOvrdJointAttribute( m_pCurSMRule, "TypeOfSplice" );
			// Only the web plate attribute is read, because the handler sets all three plate
			// attributes together.
			axCheckConnectionType.Checked = Utils.getOvrdJointAttribute( m_pCurSMRule, "WebPlateConnectionType" );
			// Only the first gap's attribute is read, because the handler sets both gap attributes
			// together.
			axCheckClearance.Checked = Utils.getOvrdJointAttribute( m_pCurSMRule, "GapTo1stBeam" );

			// Enables or disables every control placed directly on the form, including the check
			// boxes.
			foreach (Control ctrl in this.Controls)
			{
				ctrl.Enabled = !bReadOnly;
			}

			// The ActiveX editors then get Enabled set again, directly on each control.
			axBolts.Enabled = !bReadOnly;
			axSpliceType.Enabled = !bReadOnly;
			axConnectionType.Enabled = !bReadOnly;
			axClearance.Enabled = !bReadOnly;
		}

		/// <summary>
		/// Any of the four bolt events rewrites all four bolt properties to the web, top flange and
		/// bottom flange keys, which is 12 writes in all. This keeps the three groups identical.
		/// </summary>
		private void axBolts_BoltDiameterChanged( object sender, EventArgs e )
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "WebBoltsStandard" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "WebBoltsMaterial" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "WebBoltsSet");
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "WebBoltsDiameter" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterTop" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterBottom" );
		}

		/// <summary>
		/// Same 12 writes as the diameter handler, so a material change also refreshes the
		/// standard, set and diameter.
		/// </summary>
		private void axBolts_BoltMaterialChanged( object sender, EventArgs e )
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "WebBoltsStandard" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "WebBoltsMaterial" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "WebBoltsSet");
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "WebBoltsDiameter" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterTop" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterBottom" );
		}

		/// <summary>
		/// Same 12 writes as the diameter handler.
		/// </summary>
		private void axBolts_BoltSetChanged( object sender, EventArgs e )
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "WebBoltsStandard" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "WebBoltsMaterial" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "WebBoltsSet");
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "WebBoltsDiameter" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterTop" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterBottom" );
		}

		/// <summary>
		/// Same 12 writes as the diameter handler.
		/// </summary>
		private void axBolts_BoltStandardChanged(object sender, EventArgs e)
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "WebBoltsStandard" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "WebBoltsMaterial" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "WebBoltsSet");
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "WebBoltsDiameter" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterTop" );

			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetBottom" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterBottom" );
		}

		/// <summary>
		/// Converts the 0-based combo index back to the 1-based stored TypeOfSplice. For example,
		/// index 0 stores 1.
		/// </summary>
		private void axSpliceType_SelChanged( object sender, EventArgs e )
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axSpliceType.comboIndex + 1, "TypeOfSplice" );
		}

		/// <summary>
		/// Writes the same index to the web plate and both flange plate connection types.
		/// </summary>
		private void axConnectionType_SelChange( object sender, EventArgs e )
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axConnectionType.comboIndex, "WebPlateConnectionType" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axConnectionType.comboIndex, "FlangePlateConnectionTypeTop" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axConnectionType.comboIndex, "FlangePlateConnectionTypeBottom" );
		}

		/// <summary>
		/// Splits the clearance evenly between the two gaps. For example, 12 stores 6 and 6.
		/// </summary>
		private void axClearance_ValueChanged( object sender, EventArgs e )
		{
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axClearance.DoubleValue / 2, "GapTo1stBeam" );
			( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axClearance.DoubleValue / 2, "GapTo2ndBeam" );
		}

		/// <summary>
		/// Writes the 12 current bolt values, then sets the override attribute of each of the same
		/// 12 keys to 1 if checked or 0 if not.
		/// </summary>
		private void axCheckBolts_CheckedChanged( object sender, EventArgs e )
		{
			// Any exception is swallowed with no message. A failure partway keeps the writes
			// already made, and the remaining keys are left unchanged.
			try
			{
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "WebBoltsStandard" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "WebBoltsMaterial" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "WebBoltsSet");
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "WebBoltsDiameter" );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardTop" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialTop" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetTop" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterTop" );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltStandard, "FlangeBoltsStandardBottom" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltMaterial, "FlangeBoltsMaterialBottom" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltSet, "FlangeBoltsSetBottom" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axBolts.BoltDiameter, "FlangeBoltsDiameterBottom" );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "WebBoltsStandard", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "WebBoltsMaterial", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "WebBoltsSet", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "WebBoltsDiameter", axCheckBolts.Checked ? 1 : 0 );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsStandardTop", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsMaterialTop", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsSetTop", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsDiameterTop", axCheckBolts.Checked ? 1 : 0 );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsStandardBottom", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsMaterialBottom", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsSetBottom", axCheckBolts.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangeBoltsDiameterBottom", axCheckBolts.Checked ? 1 : 0 );
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Rewrites the 1-based splice type, then sets its override attribute from the check box.
		/// </summary>
		private void axCheckSpliceType_CheckedChanged( object sender, EventArgs e )
		{
			// Exceptions are swallowed with no message, as in the bolt handler.
			try
			{
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axSpliceType.comboIndex + 1, "TypeOfSplice" );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "TypeOfSplice", axCheckSpliceType.Checked ? 1 : 0 );
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Rewrites the connection type to all three plate keys, then sets the same 1 or 0
		/// attribute on each.
		/// </summary>
		private void axCheckConnectionType_CheckedChanged( object sender, EventArgs e )
		{
			// A failure stops the remaining writes without any message.
			try
			{
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axConnectionType.comboIndex, "WebPlateConnectionType" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axConnectionType.comboIndex, "FlangePlateConnectionTypeTop" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axConnectionType.comboIndex, "FlangePlateConnectionTypeBottom" );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "WebPlateConnectionType", axCheckConnectionType.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangePlateConnectionTypeTop", axCheckConnectionType.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "FlangePlateConnectionTypeBottom", axCheckConnectionType.Checked ? 1 : 0 );
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Rewrites both half gaps, then marks both as overridden or not from the check box.
		/// </summary>
		private void axCheckClearance_CheckedChanged( object sender, EventArgs e )
		{
			// Exceptions are swallowed with no message, as in the other check box handlers.
			try
			{
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axClearance.DoubleValue / 2, "GapTo1stBeam" );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParam( axClearance.DoubleValue / 2, "GapTo2ndBeam" );

				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "GapTo1stBeam", axCheckClearance.Checked ? 1 : 0 );
				( (AstSTEELAUTOMATIONLib.IStressModuleJoint)m_pCurSMRule.Joint ).SetOvrdJointParamAttr( "GapTo2ndBeam", axCheckClearance.Checked ? 1 : 0 );
			}
			catch( Exception )
			{
			}
		}
    }
}
