/*
 * Shows simple maximum moment, axial (P) and shear (V) values for one to three rows of a steel
 * joint design module in a grid, and keeps them in step with the joint's stored loading cases. A
 * setJoint overload binds the module, computes automatic values from the connected beams, lays out
 * and fills the grid through callSetJoint, then overlays automatic values with setAutomaticValues.
 * Each row is mirrored into m_CalcMaxTorsors, which saveSimpleMaxTorsors writes to the module
 * after a cell edit or checkbox click. Automatic values sit in shared fields, so each
 * computeAutomaticValues call must directly precede the setAutomaticValues call for its row.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using ASTCONTROLSLib;
using DSCROOTSCOMLib;

namespace NAJointDesign;

/// <summary>
/// Hosts the ActiveX grid axSimpleTorsors and the checkbox axCheckAutomaticValues. Until a setJoint
/// overload runs, m_pModule is null, so cell edits are not recorded and a checkbox click only posts
/// its window message and saves nothing.
/// </summary>
public class SimpleTorsorsDlg : UserControl
{
    /// <summary>
    /// Win32 call used by the checkbox handler to find the window that hosts this control so that
    /// window can be notified.
    /// </summary>
    [DllImport("User32.dll")]
    static extern IntPtr GetParent(IntPtr hWnd);

    /// <summary>
    /// Queues a message to that window and returns without waiting for it to be handled.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
    /// <summary>
    /// Win32 base for application-defined message numbers; the click handler adds an offset to it.
    /// </summary>
    private const int WM_USER = 1024;
    /// <summary>
    /// In-memory copy of the values last placed in each grid row, keyed by the loading-case name
    /// for rows 1, 2 and 3. Entries start null and are replaced, never added, by
    /// setJointSimpleMaxTorsorValues, which ignores any other name; saveSimpleMaxTorsors skips null
    /// entries, so rows a joint never fills are not written.
    /// </summary>
    Dictionary<string, IJointLoadingCase> m_CalcMaxTorsors = new()
        {{ "SimpleMaxTorsor", null }, { "SimpleMaxTorsor2", null }, { "SimpleMaxTorsor3", null }};
  
    /// <summary>
    /// The bound design module, set by every setJoint overload and read by the handlers;
    /// callSetJointSimpleMaxTorsorValues does nothing while it is null.
    /// </summary>
    private INodeStressAppModule m_pModule;
    /// <summary>
    /// Scratch values for the row being filled by setSimpleMaxTorsorsValues: moment, axial (grid
    /// column P) and shear (column V). When the module returns no loading-case list they keep what
    /// the previous row or call left in them.
    /// </summary>
    private double m_dMaxM;
    private double m_dMaxN;
    private double m_dMaxT;
    /// <summary>
    /// Column the user may edit besides m_nEnabledColIndex2 when not all cells are enabled; 2 is
    /// the V column, and -1, set for bracing and gusset joints, enables no extra column.
    /// </summary>
    private int m_nEnabledColIndex;
    /// <summary>
    /// Second editable column; every setJoint sets it to 1, the P column.
    /// </summary>
    private int m_nEnabledColIndex2;
    /// <summary>
    /// 1 when the automatic-values checkbox is on and rows show computed values, 0 otherwise;
    /// forced to 0 when the joint uses detailed torsors.
    /// </summary>
    private int m_nAutomaticValues;
    /// <summary>
    /// Moment, axial and shear results of the last computeAutomaticValues call. They describe only
    /// the beam pair passed to that call, and a computation that throws leaves them as they were or
    /// partly updated.
    /// </summary>
    private double m_dfAutomaticValM;
    private double m_dfAutomaticValN;
    private double m_dfAutomaticValT;
    /// <summary>
    /// When true, all three columns of a non-automatic row are editable. Some setJoint overloads
    /// set it when the joint supports both moments and shear force, and only the constructors set
    /// it to false.
    /// </summary>
    private bool m_bEnableAllCells;
    /// <summary>
    /// Decides whether computeAutomaticValues produces a moment or sets it to 0.0, and feeds the
    /// m_bEnableAllCells decision.
    /// </summary>
    private bool m_bJointSupportsMoments;
    /// <summary>
    /// Read only where a setJoint overload decides m_bEnableAllCells.
    /// </summary>
    private bool m_bJointSupportsShearForce;
    private System.ComponentModel.IContainer components;
    private AxASTCONTROLSLib.AxAstOCXGrid axSimpleTorsors;
    private AxASTCONTROLSLib.AxAstCheckBoxControl axCheckAutomaticValues;
    /// <summary>
    /// Starts hidden with zeroed automatic values; shear force support defaults to true, so
    /// m_bEnableAllCells then depends on bJointSupportsMoments alone.
    /// </summary>
    public SimpleTorsorsDlg(bool bJointSupportsMoments)
    {
        InitializeComponent();
        Visible = false;
        m_dfAutomaticValM = 0.0;
        m_dfAutomaticValN = 0.0;
        m_dfAutomaticValT = 0.0;
        m_bEnableAllCells = false;
        m_bJointSupportsMoments = bJointSupportsMoments;
        m_bJointSupportsShearForce = true;
    }
    /// <summary>
    /// Same setup as the other constructor, with shear force support given by the caller.
    /// </summary>
    public SimpleTorsorsDlg(bool bJointSupportsMoments, bool bJointSupportsShearForce)
    {
        InitializeComponent();
        Visible = false;
        m_dfAutomaticValM = 0.0;
        m_dfAutomaticValN = 0.0;
        m_dfAutomaticValT = 0.0;
        m_bEnableAllCells = false;
        m_bJointSupportsMoments = bJointSupportsMoments;
        m_bJointSupportsShearForce = bJointSupportsShearForce;
    }
    /// <summary>
    /// Does no work; the child controls are released through Dispose.
    /// </summary>
    ~SimpleTorsorsDlg()
    {
    }

    /// <summary>
    /// Persists each row held in m_CalcMaxTorsors by passing its first three efforts (moment,
    /// axial, shear, the order setJointSimpleMaxTorsorValues adds them in) and the row's
    /// loading-case name to Utils.writeJointSimpleMaxTorsorValues. Within this class it runs after
    /// a cell edit and after a checkbox click, not during setJoint, so values filled in by setJoint
    /// stay in memory until then.
    /// </summary>
    void saveSimpleMaxTorsors()
    {
        foreach(var item in m_CalcMaxTorsors)
        {
            if (null != item.Value)
            {
                var jointEfforts = item.Value.JointEfforts;
                // Entries with fewer than three efforts are skipped, as are null entries above.
                if ((int)jointEfforts.Count > 2)
                    Utils.writeJointSimpleMaxTorsorValues(m_pModule, (double)jointEfforts[0].Value,(double)jointEfforts[1].Value,(double)jointEfforts[2].Value, item.Key);
            }
        }    
    }
    
    /// <summary>
    /// Binds a shear plate module and fills a single grid row; the steps below follow the order
    /// shared by the other single-row overloads.
    /// </summary>
    public void setJoint(ShearPlateDesign pVal)
    {
        m_pModule = pVal;
        // Reads the stored automatic-values flag, storing 0 first when the module has none.
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        // With detailed torsors the rows are recalculated and read-only, so automatic values are
        // turned off and the checkbox disabled.
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        // Computes automatic values for input objects 0 and 1; this must happen before
        // setAutomaticValues below reads them.
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0],(IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        // Columns 1 (P) and 2 (V) become editable on a non-automatic row; these must be set before
        // callSetJoint enables cells.
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        // The recalculation flag goes through a local passed by ref; callSetJoint sets it to 1
        // under detailed torsors and the result is written back to the module.
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        // Runs after callSetJoint so that, when automatic values are on, they replace what
        // callSetJoint put in row 1 and the row stays read-only.
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Same sequence as the ShearPlateDesign overload for a ShearPlateNewDesign module: one row, P
    /// and V editable.
    /// </summary>
    public void setJoint(ShearPlateNewDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Same single-row sequence for a ClipAngleDesign module, with P and V editable.
    /// </summary>
    public void setJoint(ClipAngleDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single-row sequence that also opens all three columns when the joint supports moments and
    /// shear force.
    /// </summary>
    public void setJoint(SingleSideEndPlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        // This check has to precede callSetJoint, which reads m_bEnableAllCells when enabling
        // cells.
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single-row sequence for a MomentEndPlateDesign module, opening all three columns when both
    /// moments and shear force are supported.
    /// </summary>
    public void setJoint(MomentEndPlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single-row sequence for a GableWallEPDesign module, with the same all-columns rule as the
    /// end plate overloads.
    /// </summary>
    public void setJoint(GableWallEPDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Same single-row sequence for a ClipAngleSkewedDesign module, P and V editable.
    /// </summary>
    public void setJoint(ClipAngleSkewedDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }
    /// <summary>
    /// Two-row layout reading input objects 0 through 2: row 1 uses objects 0 and 1, row 2 uses
    /// objects 0 and 2.
    /// </summary>
    public void setJoint(ThroughPlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;

        // The row-1 pair is computed before callSetJoint and applied right after it, before the
        // shared fields are overwritten below.
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 2, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);

        // Recomputes for the second beam pair, which overwrites the row-1 results; that is why
        // setAutomaticValues(1) had to run first.
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
        setAutomaticValues(2, m_pModule);
    }
    /// <summary>
    /// Two-row layout for a DoubleSideClipAngleDesign module: row 1 from input objects 0 and 1, row
    /// 2 from 0 and 2.
    /// </summary>
    public void setJoint(DoubleSideClipAngleDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 2, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
        setAutomaticValues(2, m_pModule);
    }
    /// <summary>
    /// Single-row sequence for a SpliceJointDesign module, opening all three columns when both
    /// moments and shear force are supported.
    /// </summary>
    public void setJoint(SpliceJointDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Two-row layout for a DoubleSideEndPlateDesign module, pairing input object 0 with objects 1
    /// and 2.
    /// </summary>
    public void setJoint(DoubleSideEndPlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 2, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
        
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
        setAutomaticValues(2, m_pModule);
    }

    /// <summary>
    /// Single-row sequence for a FrontPlateSpliceDesign module with the all-columns rule.
    /// </summary>
    public void setJoint(FrontPlateSpliceDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single row whose automatic values come from input objects 0 and 2.
    /// </summary>
    public void setJoint(BracingToPlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]); //computeAutomaticValues has different values for BracingToPlateDesign
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        // -1 leaves only the P column editable on a non-automatic row.
        m_nEnabledColIndex = -1;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single-row gusset layout with only the P column editable.
    /// </summary>
    public void setJoint(SingleGussetDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = -1;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Two-row gusset layout, P column editable, rows built from input objects 0 with 1 and 0 with
    /// 2.
    /// </summary>
    public void setJoint(DoubleGussetDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = -1;
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);

        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 2, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
        setAutomaticValues(2, m_pModule);
    }
    /// <summary>
    /// Three-row gusset layout reading input objects 0 through 3; row n pairs object 0 with object
    /// n.
    /// </summary>
    public void setJoint(TripleGussetDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = -1;
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 3, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);

        // Each row's computation is applied before the next one overwrites the shared fields.
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
        setAutomaticValues(2, m_pModule);

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[3]);
        setAutomaticValues(3, m_pModule);
    }
    /// <summary>
    /// Single row for a base plate; input object 0 is passed as both beams.
    /// </summary>
    public void setJoint(BasePlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        // With both beam arguments the same member, the bracing, minimum and splice rules in
        // computeAutomaticValues all see identical results from each call order.
        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[0]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Corner base plate: same as the BasePlateDesign overload, input object 0 for both beams.
    /// </summary>
    public void setJoint(CornerBasePlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[0]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Tube base plate: same as the BasePlateDesign overload, input object 0 for both beams.
    /// </summary>
    public void setJoint(TubeBasePlateDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[0]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single row from input objects 0 and 1, P and V editable.
    /// </summary>
    public void setJoint(HSSBracingSimpleDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0],(IBeam)m_pModule.Joint.InputObjects[1]);
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }

    /// <summary>
    /// Single row from input objects 0 and 2, with the all-columns rule.
    /// </summary>
    public void setJoint(HSSBracingComplexDesign pVal)
    {
        m_pModule = pVal;
        m_nAutomaticValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_pModule.Joint, m_pModule, "AutomaticValues", 0);
        if (m_pModule.Joint.UseDetailedTorsors)
        {
            m_nAutomaticValues = 0;
            axCheckAutomaticValues.Enabled = false;
        }

        computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
        if (m_bJointSupportsMoments && m_bJointSupportsShearForce)
        {
            m_bEnableAllCells = true;
        }
        axCheckAutomaticValues.Value = (1 == m_nAutomaticValues);
        m_nEnabledColIndex2 = 1;
        m_nEnabledColIndex = 2;
        int nRecalculateSimpleMaxTorsor = pVal.RecalculateSimpleMaxTorsor;
        callSetJoint(m_pModule, 1, ref nRecalculateSimpleMaxTorsor);
        pVal.RecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;
        setAutomaticValues(1, m_pModule);
    }
    /// <summary>
    /// Re-reads all three cells of the focused row after any edit and records them under that row's
    /// loading-case name, then persists every held row, not just the edited one.
    /// </summary>
    private void axSimpleTorsors_OnGridCellEdited(object sender, AxASTCONTROLSLib._DAstOCXGridEvents_OnGridCellEditedEvent e)
    {
        double dCellValue1 = 0.0;
        double dCellValue2 = 0.0;
        double dCellValue3 = 0.0;

        int row = axSimpleTorsors.GetFocusCellRow();

        // Columns 0, 1 and 2 hold M, P and V, the order in which they are passed on.
        dCellValue1 = axSimpleTorsors.get_ItemDoubleValue(row, 0);
        dCellValue2 = axSimpleTorsors.get_ItemDoubleValue(row, 1);
        dCellValue3 = axSimpleTorsors.get_ItemDoubleValue(row, 2);

        // Row 1 maps to SimpleMaxTorsor and row 2 to SimpleMaxTorsor2; any other row number, such
        // as 3, maps to SimpleMaxTorsor3.
        if (1 == row)
        {
            callSetJointSimpleMaxTorsorValues(dCellValue1, dCellValue2, dCellValue3, "SimpleMaxTorsor");
        }
        else if (2 == row)
        {
            callSetJointSimpleMaxTorsorValues(dCellValue1, dCellValue2, dCellValue3, "SimpleMaxTorsor2");
        }
        else
        {
            callSetJointSimpleMaxTorsorValues(dCellValue1, dCellValue2, dCellValue3, "SimpleMaxTorsor3");
        }
        saveSimpleMaxTorsors();
    }

    /// <summary>
    /// Wraps three values in a new loading case and replaces the dictionary entry for the given
    /// name. Efforts are added in M, N, T order, which saveSimpleMaxTorsors and
    /// setSimpleMaxTorsorsValues read back by index 0, 1, 2. Nothing is written to the module here.
    /// </summary>
    private void setJointSimpleMaxTorsorValues(INodeStressAppModule appModule, double dMaxM, double dMaxN, double dMaxT, string sLoadingCaseName)
    {
        if (null == appModule)
            return;

        StressModuleJoint joint = appModule.Joint;

        // Limits storage to the three row names the dictionary was created with.
        if (m_CalcMaxTorsors.ContainsKey(sLoadingCaseName))
        {

            JointLoadingCase loadingCase = joint.CreateJointLoadingCase();
            JointEfforts jointEfforts = joint.CreateJointEfforts();
            JointEffort jointEffortM = joint.CreateJointEffort();
            JointEffort jointEffortN = joint.CreateJointEffort();
            JointEffort jointEffortT = joint.CreateJointEffort();

            jointEffortM.Value = dMaxM;
            jointEffortN.Value = dMaxN;
            jointEffortT.Value = dMaxT;

            jointEfforts.Add(jointEffortM);
            jointEfforts.Add(jointEffortN);
            jointEfforts.Add(jointEffortT);

            // The name is set on the case so the stored entry can be matched to its row later.
            loadingCase.JointEfforts = jointEfforts;
            loadingCase.Name = sLoadingCaseName;

            m_CalcMaxTorsors[sLoadingCaseName] = loadingCase;
        }   
    }

    /// <summary>
    /// Forwards to setJointSimpleMaxTorsorValues with the bound module, skipping the call before
    /// any setJoint has run.
    /// </summary>
    private void callSetJointSimpleMaxTorsorValues(double dMaxM, double dMaxN, double dMaxT, string sLoadingCaseName)
    {
        if (null != m_pModule)
        { 
            setJointSimpleMaxTorsorValues(m_pModule, dMaxM, dMaxN, dMaxT, sLoadingCaseName);
        }
    }

    /// <summary>
    /// Rebuilds the grid for nNoRows data rows under a header row and fills each row through
    /// setSimpleMaxTorsorsValues. nRecalculateSimpleMaxTorsor selects recalculation from the beams
    /// (1) or stored loading cases (any other value); it is forced to 1 under detailed torsors and
    /// the value is returned to the caller.
    /// </summary>
    private void callSetJoint(INodeStressAppModule m_pCurSMRule, int nNoRows, ref int nRecalculateSimpleMaxTorsor)
    {
        StressModuleJoint stressModuleJoint = m_pCurSMRule.Joint;

        IUnitsManager unitManager = stressModuleJoint.Units;
        // Empty unit objects that the units manager calls below fill in, so their symbols can
        // label the headers, e.g. M over the moment unit and P and V over the force unit.
        AstSTEELAUTOMATIONLib.IUnit unitMoment = (AstSTEELAUTOMATIONLib.IUnit)(object)new UnitClass();
        AstSTEELAUTOMATIONLib.IUnit unitForce = (AstSTEELAUTOMATIONLib.IUnit)(object)new UnitClass();
        unitManager.getUnitOfMoment(unitMoment);
        unitManager.getUnitOfForce(unitForce);
        string sUnitOfMomentSymbol = "???";
        string sUnitOfForceSymbol = "???";
        sUnitOfMomentSymbol = unitMoment.getSymbol();
        sUnitOfForceSymbol = unitForce.getSymbol();
        string sSymbolM = "M (" + sUnitOfMomentSymbol + ")";
        string sSymbolN = "P (" + sUnitOfForceSymbol + ")";
        string sSymbolT = "V (" + sUnitOfForceSymbol + ")";

        // Row 0 is the fixed header, so data rows run from 1 to nNoRows; nNoRows 2 gives RowCount
        // 3.
        axSimpleTorsors.DeleteAllItems();
        axSimpleTorsors.FixedRowCount = 1;
        axSimpleTorsors.ColumnCount = 3;
        axSimpleTorsors.RowCount = nNoRows + 1;

        axSimpleTorsors.set_ItemTextValue(0, 0, sSymbolM);
        axSimpleTorsors.set_ItemTextValue(0, 1, sSymbolN);
        axSimpleTorsors.set_ItemTextValue(0, 2, sSymbolT);

        // All three columns hold doubles; column 0 is tagged as a moment and columns 1 and 2 as
        // forces.
        axSimpleTorsors.set_ColumnType(0, eColumnType.eFloat);
        axSimpleTorsors.set_ColumnDataType(0, eCellDataType.eAlfaNumDoubleType);
        axSimpleTorsors.set_ColumnUnits(0, eCellUnitType.eMomentType);

        axSimpleTorsors.set_ColumnType(1, eColumnType.eFloat);
        axSimpleTorsors.set_ColumnDataType(1, eCellDataType.eAlfaNumDoubleType);
        axSimpleTorsors.set_ColumnUnits(1, eCellUnitType.eForceType);

        axSimpleTorsors.set_ColumnType(2, eColumnType.eFloat);
        axSimpleTorsors.set_ColumnDataType(2, eCellDataType.eAlfaNumDoubleType);
        axSimpleTorsors.set_ColumnUnits(2, eCellUnitType.eForceType);
    
        // Detailed torsors make every data row read-only and force recalculation from the input
        // beams.
        if (stressModuleJoint.UseDetailedTorsors)
        {
            for (int i = 1; i <= nNoRows; i++)
            {
                axSimpleTorsors.EnableCell(i, 0, (short)CellState.eReadOnly);
                axSimpleTorsors.EnableCell(i, 1, (short)CellState.eReadOnly);
                axSimpleTorsors.EnableCell(i, 2, (short)CellState.eReadOnly);
            }

            nRecalculateSimpleMaxTorsor = 1;
        }
        else
        {
            // Each row is made read-only first and then reopened column by column: all three with
            // m_bEnableAllCells, else the columns in m_nEnabledColIndex and m_nEnabledColIndex2
            // that are not -1. With indices 2 and 1 a row gets P and V editable and M read-only.
            for (int i = 1; i <= nNoRows; i++)
            {
                if (m_bEnableAllCells)
                {
                    axSimpleTorsors.EnableCell(i, 0, (short)CellState.eEdit);
                    axSimpleTorsors.EnableCell(i, 1, (short)CellState.eEdit);
                    axSimpleTorsors.EnableCell(i, 2, (short)CellState.eEdit);
                }
                else
                {
                    axSimpleTorsors.EnableCell(i, 0, (short)CellState.eReadOnly);
                    axSimpleTorsors.EnableCell(i, 1, (short)CellState.eReadOnly);
                    axSimpleTorsors.EnableCell(i, 2, (short)CellState.eReadOnly);

                    if (-1 != m_nEnabledColIndex)
                    {
                        axSimpleTorsors.EnableCell(i, m_nEnabledColIndex, (short)CellState.eEdit);
                    }    
                    if (-1 != m_nEnabledColIndex2)
                    {
                        axSimpleTorsors.EnableCell(i, m_nEnabledColIndex2, (short)CellState.eEdit);
                    }    
                }               
            }
        }
        
        // setSimpleMaxTorsorsValues never assigns its ref flag, so the copy and the original stay
        // equal and every row is filled with the same recalculation choice.
        int nCopyRecalculateSimpleMaxTorsor = nRecalculateSimpleMaxTorsor;

        setSimpleMaxTorsorsValues(m_pCurSMRule, ref nRecalculateSimpleMaxTorsor, 1, "SimpleMaxTorsor");
        // Row 2 is filled here for two-row layouts; the three-row branch below fills rows 2 and 3
        // itself.
        if (2 == nNoRows)
        {
            setSimpleMaxTorsorsValues(m_pCurSMRule, ref nCopyRecalculateSimpleMaxTorsor, 2, "SimpleMaxTorsor2");
            if (1 == nCopyRecalculateSimpleMaxTorsor)
                nRecalculateSimpleMaxTorsor = 1;
        }
        if (3 == nNoRows)
        {
            // Both flags are reset to the saved copy before rows 2 and 3 are filled.
            nRecalculateSimpleMaxTorsor = nCopyRecalculateSimpleMaxTorsor;
            setSimpleMaxTorsorsValues(m_pCurSMRule, ref nRecalculateSimpleMaxTorsor, 2, "SimpleMaxTorsor2");
            nRecalculateSimpleMaxTorsor = nCopyRecalculateSimpleMaxTorsor;
            setSimpleMaxTorsorsValues(m_pCurSMRule, ref nCopyRecalculateSimpleMaxTorsor, 3, "SimpleMaxTorsor3");
        }
    }

    /// <summary>
    /// Fills one grid row and mirrors it into m_CalcMaxTorsors. With the flag at 1 the values are
    /// recomputed by Utils.ComputeSimpleMaxTorsorsValues; otherwise they come from the module's
    /// stored loading cases, then from memory, then zeros.
    /// </summary>
    private void setSimpleMaxTorsorsValues(INodeStressAppModule m_pCurSMRule, ref int nRecalculateSimpleMaxTorsor, int nRowIndex, string sLoadingCaseName)
    {
        StressModuleJoint stressModuleJoint = m_pCurSMRule.Joint;

        if (1 == nRecalculateSimpleMaxTorsor)
        {
            IBeam mainBeam = null, secBeam = null;
            // NAUtils.getInputBeams picks the beams for this row; the secondary beam is the one
            // passed on.
            NAUtils.getInputBeams(m_pCurSMRule, nRowIndex, ref mainBeam, ref secBeam);
            Utils.ComputeSimpleMaxTorsorsValues(m_pCurSMRule, secBeam, nRowIndex, ref m_dMaxM, ref m_dMaxN, ref m_dMaxT);
        }//if (1 == nRecalculateSimpleMaxTorsor)
        else
        {
            // A null list leaves m_dMax* unchanged, so the row repeats what the previous row or
            // call left in them.
            IJointLoadingCases jointLoadingCases = stressModuleJoint.GetJointNSAModuleLoadingCases(m_pCurSMRule);
            if (null != jointLoadingCases)
            {
                if ((int)jointLoadingCases.Count > 0)
                {
                    bool found = false;
                    // The loop does not stop on a match, so the last case with a matching name and
                    // exactly three efforts wins.
                    for (int i = 0; i < (int)jointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase jointLoadingCase = jointLoadingCases[i];
                        var jointEfforts = jointLoadingCase.JointEfforts;
                        if (null != jointEfforts && jointLoadingCase.Name == sLoadingCaseName && 3 == (int)jointEfforts.Count)
                        {
                            var jointEffortM = jointEfforts[0];
                            var jointEffortN = jointEfforts[1];
                            var jointEffortT = jointEfforts[2];
                            found = true;

                            m_dMaxM = (double)jointEffortM.Value;
                            m_dMaxN = (double)jointEffortN.Value;
                            m_dMaxT = (double)jointEffortT.Value;
                        }
                    }
                    // No stored match: zeros, replaced by the values held in memory for this name
                    // when an entry exists.
                    if (!found)
                    {
                        m_dMaxM = 0.0;
                        m_dMaxN = 0.0;
                        m_dMaxT = 0.0;
                        // The held entry was built by setJointSimpleMaxTorsorValues, so its first
                        // three efforts are M, N and T.
                        if (m_CalcMaxTorsors.ContainsKey(sLoadingCaseName) && null != m_CalcMaxTorsors[sLoadingCaseName])
                        {
                            var jointEfforts = m_CalcMaxTorsors[sLoadingCaseName].JointEfforts;
                            m_dMaxM = (double)jointEfforts[0].Value;
                            m_dMaxN = (double)jointEfforts[1].Value;
                            m_dMaxT = (double)jointEfforts[2].Value;
                        }
                    }
                }
                else
                {
                    // An empty list gives a zero row.
                    m_dMaxM = 0.0;
                    m_dMaxN = 0.0;
                    m_dMaxT = 0.0;
                }
            }//if (null != jointLoadingCases)
        }

        // The grid shows the chosen values before they are stored in memory under the row's name.
        axSimpleTorsors.set_ItemDoubleValue(nRowIndex, 0, m_dMaxM);
        axSimpleTorsors.set_ItemDoubleValue(nRowIndex, 1, m_dMaxN);
        axSimpleTorsors.set_ItemDoubleValue(nRowIndex, 2, m_dMaxT);

        // This keeps m_CalcMaxTorsors equal to the grid, so a later save writes what the user
        // sees.
        callSetJointSimpleMaxTorsorValues(m_dMaxM, m_dMaxN, m_dMaxT, sLoadingCaseName);
    }

    /// <summary>
    /// Applies a checkbox change: updates m_nAutomaticValues, notifies the parent window, stores
    /// the flag for the bound module type, refreshes the affected rows with setAutomaticValues and
    /// saves all rows.
    /// </summary>
    private void axCheckAutomaticValues_ClickEvent(object sender, EventArgs e)
    {
        m_nAutomaticValues = (axCheckAutomaticValues.Value)?1:0;
        IntPtr pMainWnd = GetParent(Handle);
        if (pMainWnd != IntPtr.Zero)
            PostMessage(pMainWnd,(uint)(WM_USER + (1281 + ((axCheckAutomaticValues.Value)?0:1))),0,0);

        // Single-row types reuse m_dfAutomaticVal* from the row-1 computation made in setJoint,
        // which nothing has overwritten for them.
        if (m_pModule is ShearPlateDesign || m_pModule is ShearPlateNewDesign || m_pModule is ClipAngleDesign
            || m_pModule is ClipAngleSkewedDesign || m_pModule is SingleSideEndPlateDesign
            || m_pModule is SpliceJointDesign || m_pModule is GableWallEPDesign
            || m_pModule is MomentEndPlateDesign || m_pModule is BracingToPlateDesign
            || m_pModule is SingleGussetDesign || m_pModule is BasePlateDesign
            || m_pModule is CornerBasePlateDesign || m_pModule is TubeBasePlateDesign
            || m_pModule is HSSBracingSimpleDesign || m_pModule is HSSBracingComplexDesign)
        {
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule, m_nAutomaticValues, "AutomaticValues");
            // When the box is cleared, setAutomaticValues only reopens the editable columns; the
            // cells keep the automatic values, and those are what saveSimpleMaxTorsors writes.
            setAutomaticValues(1, m_pModule);
        }
        else if (m_pModule is TripleGussetDesign)
        {
            // Multi-row types recompute before each row because the shared fields hold only the
            // last pair; a skipped recompute leaves the row with whatever the fields last held.
            if ((int)m_pModule.Joint.InputObjects.Count > 3)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues");
            setAutomaticValues(1, m_pModule);

            if ((int)m_pModule.Joint.InputObjects.Count > 3)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
            // Rows 2 and 3 have their own stored flags, all set to the same value.
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues2");
            setAutomaticValues(2, m_pModule);

            if ((int)m_pModule.Joint.InputObjects.Count > 3)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[3]);
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues3");
            setAutomaticValues(3, m_pModule);
        }
        else if (m_pModule is DoubleGussetDesign || m_pModule is ThroughPlateDesign)
        {
            // Recomputation here needs more than two input objects, since row 2 reads index 2;
            // both row flags are stored.
            if (2 < (int)m_pModule.Joint.InputObjects.Count)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues");
            setAutomaticValues(1, m_pModule);

            if (2 < (int)m_pModule.Joint.InputObjects.Count)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues2");
            setAutomaticValues(2, m_pModule);
        }
        else if (m_pModule is DoubleSideEndPlateDesign || m_pModule is DoubleSideClipAngleDesign)
        {
            // Row 2 reads index 2, so it is recomputed only with three input objects.
            if (1 < (int)m_pModule.Joint.InputObjects.Count)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
            // For these two types only the row-1 flag is stored.
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues");
            setAutomaticValues(1, m_pModule);

            if (2 < (int)m_pModule.Joint.InputObjects.Count)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[2]);
            setAutomaticValues(2, m_pModule);
        }

        else if (m_pModule is FrontPlateSpliceDesign)
        {
            // Recomputes the single row from input objects 0 and 1 when at least two exist.
            if (1 < (int)m_pModule.Joint.InputObjects.Count)
                computeAutomaticValues(m_pModule, (IBeam)m_pModule.Joint.InputObjects[0], (IBeam)m_pModule.Joint.InputObjects[1]);
            m_pModule.Joint.SetJointNSAModuleSpecificData(m_pModule,m_nAutomaticValues,"AutomaticValues");
            setAutomaticValues(1, m_pModule);
        }

        // Saves every held row, including those the click did not change.
        saveSimpleMaxTorsors();
    }

    /// <summary>
    /// Locks row nRow read-only, then either writes the last computed automatic values into it and
    /// stores them under the row's name, or, with automatic values off and no detailed torsors,
    /// reopens the same columns callSetJoint would. With detailed torsors and automatic values off
    /// the row stays read-only.
    /// </summary>
    private void setAutomaticValues(int nRow, INodeStressAppModule m_pCurSMRule)
    {
        axSimpleTorsors.EnableCell(nRow, 0, (short)CellState.eReadOnly);
        axSimpleTorsors.EnableCell(nRow, 1, (short)CellState.eReadOnly);
        axSimpleTorsors.EnableCell(nRow, 2, (short)CellState.eReadOnly);

        StressModuleJoint stressModuleJoint = m_pCurSMRule.Joint;

        // Row numbers 1 and 2 map to their own names and any other to SimpleMaxTorsor3, matching
        // the cell-edit handler.
        if (1 == m_nAutomaticValues)
        {
            axSimpleTorsors.set_ItemDoubleValue(nRow, 0, m_dfAutomaticValM);
            axSimpleTorsors.set_ItemDoubleValue(nRow, 1, m_dfAutomaticValN);
            axSimpleTorsors.set_ItemDoubleValue(nRow, 2, m_dfAutomaticValT);
            if (nRow == 1)
            {
                callSetJointSimpleMaxTorsorValues(m_dfAutomaticValM, m_dfAutomaticValN, m_dfAutomaticValT, "SimpleMaxTorsor");
            }
            else if (nRow == 2)
            {
                callSetJointSimpleMaxTorsorValues(m_dfAutomaticValM, m_dfAutomaticValN, m_dfAutomaticValT, "SimpleMaxTorsor2");
            }
            else 
            {
                callSetJointSimpleMaxTorsorValues(m_dfAutomaticValM, m_dfAutomaticValN, m_dfAutomaticValT, "SimpleMaxTorsor3");
            }
        }
        else if (!stressModuleJoint.UseDetailedTorsors)
        {
            
            // Reopening mirrors callSetJoint: all three columns, or the configured indices that
            // are not -1.
            if (m_bEnableAllCells)
            {
                axSimpleTorsors.EnableCell(nRow, 0, (short)CellState.eEdit);
                axSimpleTorsors.EnableCell(nRow, 1, (short)CellState.eEdit);
                axSimpleTorsors.EnableCell(nRow, 2, (short)CellState.eEdit);
            }
            else
            {
                if (-1 != m_nEnabledColIndex)
                {
                    axSimpleTorsors.EnableCell(nRow, m_nEnabledColIndex, (short)CellState.eEdit);
                }
                if (-1 != m_nEnabledColIndex2)
                {
                    axSimpleTorsors.EnableCell(nRow, m_nEnabledColIndex2, (short)CellState.eEdit);
                }
            }                      
        }
        axSimpleTorsors.Refresh();
    }

    /// <summary>
    /// Derives automatic M, N and T for one beam pair from Utils.getBeamUniformLoadEffort, using
    /// module settings that fall back to configuration defaults. Any exception is swallowed,
    /// leaving m_dfAutomaticVal* as they were or partly updated.
    /// </summary>
    private void computeAutomaticValues(INodeStressAppModule m_pCurSMRule, IBeam mainBeam, IBeam secBeam)
    {
        try
        {
            double dMaxM;

            double dCalc1_Moment = 0.0;
            double dCalc2_Moment = 0.0;
            double dCalc1_Force = 0.0;
            double dCalc2_Force = 0.0;
            double dCalc3_Force = 0.0;
            string sAlternativeXMLFile1;
            int nDefaultNAStandard;
            int nDefaultUniformLoad;
            int nUFLType;
            int nMomentType;
            int nBoltCheckMethod;

            // Reads configuration defaults for the five settings below; each is the fallback for
            // the module-level value.
            AstorJointsCalculation.Instance.getConfigurationData(1, out sAlternativeXMLFile1, out nDefaultNAStandard, out nDefaultUniformLoad, out nUFLType, out nMomentType, out nBoltCheckMethod);
        
            // If reading the module's value throws, the configuration default is kept and stored
            // on the module under the same key.
            try
            {
                nDefaultNAStandard = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, "DefaultNAStandard");
            }
            catch (Exception)
            {
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, nDefaultNAStandard, "DefaultNAStandard");
            }

            try
            {
                nDefaultUniformLoad = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, "DefaultUniformLoad");
            }
            catch (Exception)
            {
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule,nDefaultUniformLoad, "DefaultUniformLoad");
            }

            try
            {
                nUFLType = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, "UFLType");
            }
            catch (Exception)
            {
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, nUFLType, "UFLType");
            }

            try
            {
                nMomentType = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, "MomentType");
            }
            catch (Exception)
            {
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, nMomentType, "MomentType");
            }

            try
            {
                nBoltCheckMethod = (int)m_pCurSMRule.Joint.GetJointNSAModuleSpecificData(m_pCurSMRule, "BoltCheckMethod");
            }
            catch (Exception)
            {
                m_pCurSMRule.Joint.SetJointNSAModuleSpecificData(m_pCurSMRule, nBoltCheckMethod, "BoltCheckMethod");
            }

            // A stored value of 0 selects LRFD, any other ASD.
            NAStandard nNaStandard = (nDefaultNAStandard == 0) ? NAStandard.LRFD : NAStandard.ASD;

            // The first call, main beam first, fills the dCalc values the branches below read.
            Utils.getBeamUniformLoadEffort(mainBeam, secBeam, nNaStandard, out dCalc1_Force, out dCalc2_Force, out dCalc3_Force,
                                           out dCalc1_Moment, out dCalc2_Moment, out dMaxM);

            // Bracing and gusset joints get only an axial value: M and T are 0.0 and N is the
            // smaller of the last output from each beam order, e.g. 120 and 95 give 95.
            if (m_pCurSMRule is BracingToPlateDesign || m_pCurSMRule is SingleGussetDesign || m_pCurSMRule is DoubleGussetDesign
                || m_pCurSMRule is TripleGussetDesign)
            {
                m_dfAutomaticValT = 0.0;
                m_dfAutomaticValM = 0.0;

                double dAutoValN1 = 0.0, dAutoValN2 = 0.0;
                Utils.getBeamUniformLoadEffort(mainBeam, secBeam, nNaStandard, out dCalc1_Force, out dCalc2_Force, out dCalc3_Force,
                                               out dCalc1_Moment, out dCalc2_Moment, out dAutoValN1);
                Utils.getBeamUniformLoadEffort(secBeam, mainBeam, nNaStandard, out dCalc1_Force, out dCalc2_Force, out dCalc3_Force,
                                               out dCalc1_Moment, out dCalc2_Moment, out dAutoValN2);

                m_dfAutomaticValN = Math.Min(dAutoValN1,dAutoValN2);
            }//if (rule has no T value)
            else if (!((m_pCurSMRule is FrontPlateSpliceDesign) || (m_pCurSMRule is SpliceJointDesign))) //!(rule has no T but a N value)
            {
                // Other non-splice joints keep the main-first results (suffix _I), repeat the call
                // with the beams swapped, and take T as the smaller result from one force slot:
                // slot 3 when nDefaultUniformLoad is 0, else slot 1 when nUFLType is 0, else slot
                // 2. m_dfAutomaticValN is not assigned here or in the splice branch, so it keeps
                // its earlier value, 0.0 from the constructor.
                double dCalc3_Force_I = dCalc3_Force;
                double dCalc1_Force_I = dCalc1_Force;
                double dCalc2_Force_I = dCalc2_Force;
                double dCalc1_Moment_I = dCalc1_Moment;
                double dCalc2_Moment_I = dCalc2_Moment;

                Utils.getBeamUniformLoadEffort(secBeam, mainBeam, nNaStandard, out dCalc1_Force, out dCalc2_Force, out dCalc3_Force,
                                               out dCalc1_Moment, out dCalc2_Moment, out dMaxM);
                // moreStrongeBeam1 is true when the main-first result is the smaller, e.g. 40
                // against 55, and the moment then comes from that same call; a tie such as 40 and
                // 40 gives false and the swapped call's moment.
                bool moreStrongeBeam1 = false;
                if (0 == nDefaultUniformLoad)
                {
                    m_dfAutomaticValT = Math.Min(dCalc3_Force, dCalc3_Force_I);
                    moreStrongeBeam1 = dCalc3_Force_I < dCalc3_Force;
                }
                else if (0 == nUFLType)
                {
                    m_dfAutomaticValT = Math.Min(dCalc1_Force, dCalc1_Force_I);
                    moreStrongeBeam1 = dCalc1_Force_I < dCalc1_Force;
                }
                else
                {
                    m_dfAutomaticValT = Math.Min(dCalc2_Force, dCalc2_Force_I);
                    moreStrongeBeam1 = dCalc2_Force_I < dCalc2_Force;
                }

                if (m_bJointSupportsMoments)
                {
                    // nMomentType 0 picks moment slot 1, any other value slot 2.
                    if (0 == nMomentType)
                    {
                        if (moreStrongeBeam1)
                            m_dfAutomaticValM = dCalc1_Moment_I;
                        else
                            m_dfAutomaticValM = dCalc1_Moment;
                    }
                    else if (moreStrongeBeam1)
                        m_dfAutomaticValM = dCalc2_Moment_I;
                    else
                        m_dfAutomaticValM = dCalc2_Moment;
                }
                else
                {
                    // Without moment support the moment is set to 0.0.
                    m_dfAutomaticValM = 0.0;
                }
            }//if (if not splice joint rule)
            else 
            {
                // Splice joints use only the main-first call, with the same slot choices and no
                // minimum.
                if (0 == nDefaultUniformLoad)
                {
                    m_dfAutomaticValT = dCalc3_Force;
                }
                else if (0 == nUFLType)
                {
                    m_dfAutomaticValT = dCalc1_Force;
                }
                else
                {
                    m_dfAutomaticValT = dCalc2_Force;
                }

                if (m_bJointSupportsMoments)
                {
                    if (0 == nMomentType)
                        m_dfAutomaticValM = dCalc1_Moment;
                    else
                        m_dfAutomaticValM = dCalc2_Moment;
                }
                else
                {
                    m_dfAutomaticValM = 0.0;
                }
            }//else
        }//try
        catch (Exception) { }
    }//computeAutomaticValues

    /// <summary>
    /// Reacts to changes of this control's Bounds: places the grid below the checkbox, splits the
    /// width evenly across the columns and sizes the grid height to its row count.
    /// </summary>
    private void SimpleTorsorsDlg_Layout(object sender, LayoutEventArgs e)
    {
        if (e.AffectedControl == this && e.AffectedProperty != null && e.AffectedProperty.ToString() == "Bounds")
        {
            int nNewWidth = Bounds.Width - 3;
            int nCols = axSimpleTorsors.ColumnCount;
            // Each row gets AstDpi.ScaleY(20) pixels, so a header plus one data row gives a height
            // of 2 * AstDpi.ScaleY(20).
            int nDefRowHight = AstDpi.ScaleY(20);

            axSimpleTorsors.Top = axCheckAutomaticValues.Bottom;

            for (int i = 0; i < nCols; i++)
            {
                // A width of 303 with 3 columns gives columns of (303 - 9) / 3 = 98 and, below, a
                // grid width of 300.
                axSimpleTorsors.set_ColumnWidth(i, (Width - 3*nCols)/nCols);
            }

            axSimpleTorsors.Width = nNewWidth;
            axSimpleTorsors.Height = nDefRowHight * axSimpleTorsors.RowCount;
            axSimpleTorsors.ExpandToFit();
        }
    }
    
    /// <summary>
    /// Disposes the designer container before the base control's disposal.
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
    /// Designer setup: creates both ActiveX controls, restores their stored state from resources,
    /// wires the cell-edit, click and layout handlers, and adds them to this control inside
    /// BeginInit/EndInit and SuspendLayout/ResumeLayout so the settings apply as one batch.
    /// </summary>
    private void InitializeComponent()
    {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleTorsorsDlg));
            axSimpleTorsors = new AxASTCONTROLSLib.AxAstOCXGrid();
            axCheckAutomaticValues = new AxASTCONTROLSLib.AxAstCheckBoxControl();
            ((System.ComponentModel.ISupportInitialize)(axSimpleTorsors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(axCheckAutomaticValues)).BeginInit();
            SuspendLayout();
            // 
            // axSimpleTorsors
            // 
            resources.ApplyResources(axSimpleTorsors, "axSimpleTorsors");
            axSimpleTorsors.Name = "axSimpleTorsors";
            axSimpleTorsors.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSimpleTorsors.OcxState")));
            axSimpleTorsors.OnGridCellEdited += new AxASTCONTROLSLib._DAstOCXGridEvents_OnGridCellEditedEventHandler(axSimpleTorsors_OnGridCellEdited);
            // 
            // axCheckAutomaticValues
            // 
            resources.ApplyResources(axCheckAutomaticValues, "axCheckAutomaticValues");
            axCheckAutomaticValues.Name = "axCheckAutomaticValues";
            axCheckAutomaticValues.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCheckAutomaticValues.OcxState")));
            axCheckAutomaticValues.ClickEvent += new System.EventHandler(axCheckAutomaticValues_ClickEvent);
            // 
            // SimpleTorsorsDlg
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            Controls.Add(axCheckAutomaticValues);
            Controls.Add(axSimpleTorsors);
            Name = "SimpleTorsorsDlg";
            Layout += new System.Windows.Forms.LayoutEventHandler(SimpleTorsorsDlg_Layout);
            ((System.ComponentModel.ISupportInitialize)(axSimpleTorsors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(axCheckAutomaticValues)).EndInit();
            ResumeLayout(false);

    }

}
