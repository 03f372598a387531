/*
 * Shows an Eto dialog that collects IFC export settings and, when Save is pressed, stores them and
 * runs the export. The constructor reads the last-used choices from the document's string table
 * into m_op and local flags, then builds one control per setting inside stacked table layouts. The
 * Save and Cancel handlers set commandResult and then call Close, which does the real work. Close
 * returns early on Cancel and asks for a save path if none was given. It then writes every choice
 * back to the string table and shared options, builds a fresh GeometryToIfcOptions, runs the
 * export and leaves the outcome in commandResult for the caller.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using System.Linq;

using Rhino.Commands;
using Rhino.DocObjects;
using ZenviNia;
using ZenviNia.Ifc;

class IfcExportDialog : ResultDialog
{
  /// <summary>
  /// Holds the flags loaded from the document strings that seed the check boxes; Close replaces it
  /// with an instance built from the controls.
  /// </summary>
  IfcRepresentationItem.GeometryToIfcOptions m_op = new IfcRepresentationItem.GeometryToIfcOptions();
  /// <summary>
  /// Starts as Cancel, so Close skips the export unless the Save handler has set Success first;
  /// afterwards it holds the export's result, or Failure if the export threw.
  /// </summary>
  internal Result commandResult = Result.Cancel;
  /// <summary>
  /// Used when the document has no stored model view; Close passes the final value to the export.
  /// </summary>
  ModelView m_mv = ModelView.Ifc2x3Coordination;
  /// <summary>
  /// Target file; if it is still empty at Save time, Close asks for one through
  /// UtilityIFC.SeekSavePath.
  /// </summary>
  internal string savePath = "";
  Layer m_layerCurrent;
  RhinoDoc m_doc;
  IFormatProvider m_cultureNumeric;
  ComboBox comboMVD;
  ComboBox comboSpace;
  CheckBox m_checkCurves, m_checkText, m_cbCplxBreps, m_cbDetectExtrusions, m_cbHideProxy, m_cbWriteStandards, m_cbOptimizeMesh, m_cbForceElementElevation, m_cbTriangulateAll, m_cbMergeCoPlanar;
  TextBox m_textIgnoreClasses, mTextDetection, m_textKinkySplitFaces;
  /// <summary>
  /// Detection tolerance in the units shown in the text box, that is, the stored tolerance
  /// multiplied by mScaleToCAD.
  /// </summary>
  double mDetectionTolerance = 0;
  public IfcExportDialog(Layer layer, RhinoDoc doc, IFormatProvider cultureIFC)
  {
    StructDocOptions options = ZenviNia.GGRhinoUtil.Instance.docOptions;
    m_cultureNumeric = cultureIFC;
    bool bHideProxies = false;
    // A model view name, as written by Close with m_mv.ToString(), is parsed back into m_mv.
    string value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.MVD); if (!string.IsNullOrEmpty(value))
      Enum.TryParse<ModelView>(value, out m_mv);

    // Each boolean is assigned only when the stored entry is non-empty and parses, so a missing or
    // malformed entry leaves the default in place.
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.CplxBreps); bool bf; if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bf)) m_op.GenerateAdvancedBreps = bf;
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.ExportCurves); if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bf)) m_op.ExportCurves = bf;
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.ExportText); if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bf)) m_op.ExportText = bf;
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.Triangulate); if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bf)) m_op.TriangulateAllFaces = bf;
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.CoPlanarFaces); if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bf)) m_op.MergeMeshCoPlanarFaces = bf;
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.HideProxies); if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bf)) bHideProxies = bf;
    // Name of the construction plane chosen last time, used further down to preselect comboSpace.
    string g = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.PlaneName);
    value = doc.Strings.GetValue(GGInputNames.Section, GGInputNames.WriteStandards); bool bWriteStandards = false; if (!string.IsNullOrEmpty(value)) bool.TryParse(value, out bWriteStandards);

    Padding = new Padding(5);
    Resizable = false;
    Title = "IFC Export";
    WindowStyle = WindowStyle.Default;
    m_doc = doc;
    // With no layer given, the export uses the active document's current layer.
    m_layerCurrent = layer; if (m_layerCurrent == null) m_layerCurrent = Rhino.RhinoDoc.ActiveDoc.Layers.CurrentLayer;

    Padding p = new Padding(5, 10, 5, 5);
    Size s = new Size(5, 5);
    comboMVD = new ComboBox();
    foreach (string str in Enum.GetNames(typeof(ModelView)))
      comboMVD.Items.Add(str);
    // Selects by position, so this relies on the enum's integer values matching their order in
    // Enum.GetNames.
    comboMVD.SelectedIndex = (int)m_mv;

    #region First Panel
    TableLayout tl = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(new Eto.Forms.Label { Text = "Model View" }, comboMVD) } };

    // This flag lives in SharedState rather than in the document strings, and Close writes it back
    // there.
    m_cbDetectExtrusions = new CheckBox { Checked = SharedState.Instance.Options.detectExtrusion };
    m_cbDetectExtrusions.Text = "Detect elementary operations";
    m_cbTriangulateAll = new CheckBox { Checked = m_op.TriangulateAllFaces };
    m_cbTriangulateAll.Text = "Triangulate all faces";
    TableLayout tlDetection = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(m_cbDetectExtrusions, m_cbTriangulateAll) } };

    m_cbOptimizeMesh = new CheckBox { Checked = options.bOptimizeMesh };
    m_cbOptimizeMesh.Text = "Optimize meshes";
    m_cbMergeCoPlanar = new CheckBox { Checked = m_op.MergeMeshCoPlanarFaces };
    m_cbMergeCoPlanar.Text = "Merge planar mesh faces";
    TableLayout tlMesh = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { m_cbOptimizeMesh, m_cbMergeCoPlanar } };

    // The stored tolerance is scaled by mScaleToCAD for display, and Close scales the edited value
    // back with mScaleFromCAD.
    mDetectionTolerance = options.dGeometryDetectionTolerance * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
    mTextDetection = new TextBox { Text = mDetectionTolerance.ToString() };
    mTextDetection.TextChanged += DetectionTolerance_Changed;
    TableLayout tlTolerance = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(new Eto.Forms.Label { Text = "Detection tolerance" }, mTextDetection) } };

    m_cbForceElementElevation = new CheckBox { Checked = true };
    m_cbForceElementElevation.Text = "Create elevations for prireVikElement";
    m_cbHideProxy = new CheckBox { Checked = bHideProxies };
    m_cbHideProxy.Text = "Hide proxies";
    TableLayout tlProxy = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(m_cbForceElementElevation, m_cbHideProxy) } };
    #endregion

    #region Second Panel
    m_textKinkySplitFaces = new TextBox { Text = options.SplitKinkyMaxFacesCount.ToString() };
    // Text that parses as an integer under ggBasic.NumericCulture is assigned to options at once;
    // anything else puts the last accepted count back into the box.
    m_textKinkySplitFaces.TextChanged += delegate
    {
      int count;
      if (int.TryParse(m_textKinkySplitFaces.Text, System.Globalization.NumberStyles.Any, ggBasic.NumericCulture, out count))
        options.SplitKinkyMaxFacesCount = count;
      else
        m_textKinkySplitFaces.Text = options.SplitKinkyMaxFacesCount.ToString();
    };
    TableLayout tlKinkyFaces = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(new Eto.Forms.Label { Text = "Maximum kinky split faces" }, m_textKinkySplitFaces) } };

    m_checkCurves = new CheckBox { Checked = m_op.ExportCurves };
    m_checkCurves.Text = "Export curves";
    m_checkText = new CheckBox { Checked = m_op.ExportText };
    m_checkText.Text = "Export text";
    m_cbCplxBreps = new CheckBox { Checked = m_op.GenerateAdvancedBreps };
    m_cbCplxBreps.Text = "Generate advanced Breps";
    TableLayout tlCurves = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(m_checkCurves, m_checkText) } };
    TableLayout tlBreps = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(m_cbCplxBreps) } };
    #endregion

    #region Third Panel
    comboSpace = new ComboBox();
    // An empty first entry stands for no plane, followed by one ListItem per named construction
    // plane, with its name as text and the plane as tag.
    comboSpace.Items.Add(""); comboSpace.Items.AddRange(doc.NamedConstructionPlanes.Select(x => new ListItem { Text = x.Name, Tag = x }));
    // Otherwise the entry whose key matches the saved plane name g is preselected.
    if (comboSpace.Items.Count == 0)
      comboSpace.Enabled = false;
    else
      comboSpace.SelectedKey = g;
    TableLayout tlCoordinate = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(new Eto.Forms.Label { Text = "Model coordinates" }, comboSpace) } };

    m_cbWriteStandards = new CheckBox { Checked = bWriteStandards };
    m_cbWriteStandards.Text = "Write standards";
    TableLayout tlStandards = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(m_cbWriteStandards) } };

    // Close copies this text back to strExportIgnoreClassesIFC as typed.
    m_textIgnoreClasses = new TextBox { Text = ZenviNia.GGRhinoUtil.Instance.docOptions.strExportIgnoreClassesIFC };
    m_textIgnoreClasses.ToolTip = "Elements of this class will not be exported to IFC, case insensitive, semi colon separated, default is IfcSpace;";
    TableLayout tlIgnoreClasses = new Eto.Forms.TableLayout
    {
      Padding = p,
      Spacing = s,
      Rows = { new TableRow(new Eto.Forms.Label { Text = "Export ignore classes" }, m_textIgnoreClasses) }
    };
    #endregion

    #region BUTTONS
    Button button1 = new Button { Text = "Save" };
    // DefaultButton answers Enter and AbortButton answers Escape, so both keys run the same
    // handlers as the clicks.
    this.DefaultButton = button1; DefaultButton.Click += OnOkButtonClick;
    Button button2 = new Button { Text = "Cancel" }; this.AbortButton = button2; AbortButton.Click += OnCancelButtonClick;
    // The trailing null cell takes the spare width, which keeps the two buttons together on the
    // left.
    TableLayout tlButtons = new Eto.Forms.TableLayout { Padding = p, Spacing = s, Rows = { new TableRow(DefaultButton, AbortButton, null) } };
    #endregion

    Content = new Eto.Forms.TableLayout
    {
      Padding = new Padding(5),
      Spacing = new Size(5, 5),

      Rows =
      {
        new TableRow(tl),
        new TableRow(tlDetection),
        new TableRow(tlMesh),
        new TableRow(tlTolerance),
        new TableRow(tlProxy),
        new TableRow(tlKinkyFaces),
        new TableRow(tlCurves),
        new TableRow(tlBreps),
        new TableRow(tlStandards),
        new TableRow(tlCoordinate),
        new TableRow(tlIgnoreClasses),
        new TableRow(tlButtons)
      }
    };
  }
  /// <summary>
  /// Keeps mDetectionTolerance in step with the box. Text that parses under ggBasic.NumericCulture
  /// with NumberStyles.Any is accepted, and anything else restores the last good value. For
  /// example, typing a letter after 0.01 puts 0.01 back.
  /// </summary>
  void DetectionTolerance_Changed(object sender, EventArgs e)
  {
    double dv = 0;
    if (double.TryParse(mTextDetection.Text, System.Globalization.NumberStyles.Any, ggBasic.NumericCulture, out dv))
      mDetectionTolerance = dv;
    else
      mTextDetection.Text = mDetectionTolerance.ToString();
  }

  public override void Close()
  {
    // The window closes before any file prompt or export runs.
    base.Close();
    if (commandResult == Result.Cancel)
      return;
    // A path set beforehand by the caller skips the prompt.
    if (string.IsNullOrEmpty(savePath))
      savePath = UtilityIFC.SeekSavePath();
    if (string.IsNullOrEmpty(savePath))
    {
      // Dismissing the prompt turns the whole action into a cancel, and none of the settings below
      // are written to the document.
      commandResult = Result.Cancel;
      return;
    }
    StructDocOptions op = ZenviNia.GGRhinoUtil.Instance.docOptions;
    // The model view picked in the combo box replaces the one loaded at start.
    if (comboMVD.SelectedValue != null)
      Enum.TryParse<ModelView>(comboMVD.SelectedValue.ToString(), out m_mv);

    SharedState.Instance.Options.detectExtrusion = m_cbDetectExtrusions.Checked.Value;
    // The plane name is stored only when the combo box has a selection.
    if (comboSpace.SelectedValue != null)
      m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.PlaneName, comboSpace.SelectedValue.ToString());
    // Converts the displayed tolerance back, so a typed value v is stored as v × mScaleFromCAD.
    op.dGeometryDetectionTolerance = mDetectionTolerance * ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
    op.strExportIgnoreClassesIFC = m_textIgnoreClasses.Text;
    op.bOptimizeMesh = m_cbOptimizeMesh.Checked.Value;

    // Booleans are written as "True" or "False", the form bool.TryParse reads back in the
    // constructor, and the model view is written by enum name for Enum.TryParse.
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.WriteStandards, m_cbWriteStandards.Checked.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.MVD, m_mv.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.CplxBreps, m_cbCplxBreps.Checked.Value.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.ExportCurves, m_checkCurves.Checked.Value.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.ExportText, m_checkText.Checked.Value.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.CoPlanarFaces, m_cbMergeCoPlanar.Checked.Value.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.Triangulate, m_cbTriangulateAll.Checked.Value.ToString());
    m_doc.Strings.SetString(GGInputNames.Section, GGInputNames.HideProxies, m_cbHideProxy.Checked.Value.ToString());
    // The angle tolerance comes from the document, while the point tolerance is a fixed 1e-6 with
    // the same mScaleToCAD scaling as the displayed detection tolerance.
    double angTol = m_doc.ModelAngleToleranceRadians;
    double pointTol = 1e-6 * ZenviNia.SolviFen.GGRhino.mScaleToCAD;
    // Built fresh from the controls, with mDetectionTolerance passed in displayed units and the
    // kinky face count taken from options as last set by its text box handler.
    m_op = new IfcRepresentationItem.GeometryToIfcOptions(mDetectionTolerance, pointTol, angTol, m_mv) { ExportCurves = m_checkCurves.Checked.Value, ExportText = m_checkText.Checked.Value, SplitKinkyMaximumFaceCount = op.SplitKinkyMaxFacesCount, GenerateAdvancedBreps = m_cbCplxBreps.Checked.Value, DetectExtrusions = m_cbDetectExtrusions.Checked.Value,
      OptimizeMesh = m_cbOptimizeMesh.Checked.Value, TriangulateAllFaces = m_cbTriangulateAll.Checked.Value, MergeMeshCoPlanarFaces = m_cbMergeCoPlanar.Checked.Value };
    try
    {
      DatabaseIfc.ExportOptions exportOptions = new DatabaseIfc.ExportOptions(m_op, m_cultureNumeric);
      exportOptions.HideProxies = m_cbHideProxy.Checked.Value;
      // The export's return value is cast to Result and becomes the dialog's outcome.
      commandResult = (Result)ZenviNia.GGRhinoUtil.Instance.ExportWithStoredView(m_mv, savePath, m_layerCurrent, m_doc, exportOptions);
    }
    catch
    {
      // Any exception from building the options or exporting becomes Failure instead of leaving
      // Close.
      commandResult = Result.Failure;
    }
  }

  /// <summary>
  /// commandResult must be set before Close, because Close decides from it whether to export.
  /// </summary>
  void OnOkButtonClick(object sender, EventArgs e)
  {
    commandResult = Result.Success;
    Close();
  }
  /// <summary>
  /// Cancel makes Close return right after the window is closed.
  /// </summary>
  void OnCancelButtonClick(object sender, EventArgs e)
  {
    commandResult = Result.Cancel;
    Close();
  }
}
