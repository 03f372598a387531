/*
 * Builds an Eto dialog that shows the options for generating Rhino geometry from an IFC database.
 * Each control is created, filled from the passed ExportOptions or RhinoGenerateOptions, and
 * wrapped in its own small TableLayout; the outer layout then stacks these groups and becomes
 * Content. The tolerance radio list and text box share the EditTolerance field, which keeps the
 * custom value while the database-derived tolerance is on show. The constructor writes nothing
 * back into options or settings; the choices stay in the internal control fields, and Ok or Cancel
 * sets the inherited result before closing.
 */
using Eto.Drawing;
using Eto.Forms;
using ZenviNia;
using ZenviNia.SolviFen;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Commands;
using System.Collections.Generic;

internal class RhinoGenerateOptionsDialog : ResultDialog
{
    /// <summary>
    /// Index 0 shows the tolerance derived from the database and locks the text box; index 1 lets
    /// the user type a custom tolerance.
    /// </summary>
    internal RadioButtonList ToleranceMode;
    internal NumericMaskedTextBox<decimal> ToleranceValue;
    internal CheckBox SaveGlobalIdToLayer, IncludeRelatedCheck;
    internal EnumDropDown<IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration> LayerGeneration;
    internal CheckBox LayersForSpaces, MaterialsFromPresentationStyle;
    internal EnumDropDown<IfcObjectDefinition.RhinoGenerateOptions.RepMapsAsBlocks> RepMapsAsBlocks;
    internal EnumDropDown<IfcObjectDefinition.RhinoGenerateOptions.AssemblyMode> AssemblyMode;
    internal CheckBox GroupAggregatedElements, MechanicalFastenersAsPoints, SpaceBoundariesCheck, ExportSpaceBoundaries;
    internal TextBox IncludedFilterText, ExcludedFilterText;
    internal CheckBox FixAndImproveGeometry, IgnoreUnsuccessfulBooleanDifference;
    internal CheckBox ConnectedFaceSetsAsMesh, ProfileFillets;
    internal NumericMaskedTextBox<int> MaxFacesFacetedAsBrep;
    internal NumericStepper MeshUnweldAngle;
    /// <summary>
    /// Custom tolerance in model units. It is kept separately from ToleranceValue so a custom entry
    /// survives a switch to file mode and back.
    /// </summary>
    double EditTolerance;
    /// <summary>
    /// Kept as a field because the tolerance-mode handler recomputes the file tolerance from it
    /// after the constructor has returned.
    /// </summary>
    DatabaseIfc mDatabaseIfc;
    internal RhinoGenerateOptionsDialog(RhinoDoc doc, DatabaseIfc database, ExportOptions settings, IfcObjectDefinition.RhinoGenerateOptions options)
    {
        // The order of these two strings fixes the indices tested below: 0 is file tolerance, 1 is
        // custom.
        ToleranceMode = new RadioButtonList() { DataStore = new List<string>() { "File Unit Tolerance", "Custom Tolerance" } };
        ToleranceValue = new NumericMaskedTextBox<decimal>();
        IncludeRelatedCheck = new CheckBox() { Text = "Save CASE Name to DESIGN layer" };
        SaveGlobalIdToLayer = new CheckBox() { Text = "Save GlobalId to  named layer" };
        LayerGeneration = new EnumDropDown<IfcObjectDefinition.RhinoGenerateOptions.LayerGeneration>();
        LayersForSpaces = new CheckBox() { Text = "Create layer per spatial element" };
        MaterialsFromPresentationStyle = new CheckBox() { Text = "Material from presentation style" };
        RepMapsAsBlocks = new EnumDropDown<IfcObjectDefinition.RhinoGenerateOptions.RepMapsAsBlocks>();
        AssemblyMode = new EnumDropDown<IfcObjectDefinition.RhinoGenerateOptions.AssemblyMode>();
        GroupAggregatedElements = new CheckBox() { Text = "Group aggregated elements" };
        MechanicalFastenersAsPoints = new CheckBox() { Text = "Mechanical fasteners as point" };
        SpaceBoundariesCheck = new CheckBox() { Text = "Meh mode" };
        ExportSpaceBoundaries = new CheckBox() { Text = "Write produced name" };
        IncludedFilterText = new TextBox();
        ExcludedFilterText = new TextBox();
        FixAndImproveGeometry = new CheckBox() { Text = "Fix && verify geometry" };
        IgnoreUnsuccessfulBooleanDifference = new CheckBox() { Text = "Bypass unsuccessful boolean differences" };
        ConnectedFaceSetsAsMesh = new CheckBox() { Text = "Use Mesh instead of Brep" };
        ProfileFillets = new CheckBox() { Text = "Use round fillets" };
        // Whole numbers only, because the value is a face count.
        MaxFacesFacetedAsBrep = new NumericMaskedTextBox<int>() { AllowDecimal = false };
        MeshUnweldAngle = new NumericStepper();

        // Concatenates a fixed prefix, the product name and a string looked up by number, with no
        // separator added between them.
        Title = "DialogIfcConverter" + LicenseConstants.ProductName + StringTable.DecodeString(789);
        mDatabaseIfc = database;
        // Starts from the smaller of the document tolerance and 0.0005 scaled to CAD units. For
        // example, a tolerance of 0.001 with mScaleToCAD of 1 gives min(0.001, 0.0005) = 0.0005;
        // with mScaleToCAD of 1000 it gives min(0.001, 0.5) = 0.001.
        EditTolerance = System.Math.Min(doc.ModelAbsoluteTolerance, 0.0005 * GGRhino.mScaleToCAD);

        var geometryOptions = options.GeometryOptions;
        // The same padding and spacing are used by every inner group layout. The outer layout uses
        // its own uniform padding.
        var padding = new Padding(5, 5, 5, 2);
        var spacing = new Size(5, 5);

        ToleranceMode.Spacing = spacing;
        ToleranceMode.Padding = padding;
        // The index and value are set before either handler is attached, so this first setup does
        // not change EditTolerance.
        ToleranceMode.SelectedIndex = ZenviNia.GGRhinoUtil.Instance.docOptions.bFileDeviationTolerance ? 0 : 1;
        ToleranceValue.Value = (decimal)System.Math.Round(EditTolerance, 7);
        if (ZenviNia.GGRhinoUtil.Instance.docOptions.bFileDeviationTolerance)
        {
            // File tolerance is the database tolerance times ScaleSI times mScaleToCAD, rounded to
            // 5 places. For example, 0.0001 × 1 × 1000 gives 0.1. It replaces the value shown just
            // above, and the box is disabled so it cannot be edited.
            ToleranceValue.Value = (decimal)System.Math.Round((mDatabaseIfc.Tolerance * mDatabaseIfc.ScaleSI * GGRhino.mScaleToCAD), 5);
            ToleranceValue.Enabled = false;
        }
        // Edits are copied into EditTolerance only in custom mode. Otherwise the file value shown
        // in mode 0 would overwrite the stored custom value.
        ToleranceValue.ValueChanged += (sender, e) => { if (ToleranceMode.SelectedIndex == 1) { EditTolerance = (double)ToleranceValue.Value; } };
        ToleranceMode.SelectedValueChanged += (sender, e) =>
        {
            // Case 0 returns early, so the closing line of this handler runs only for custom mode.
            // There it restores the last custom value, rounded to 5 places.
            switch (ToleranceMode.SelectedIndex)
            {
                case 0:
                    ToleranceValue.Enabled = false;
                    ToleranceValue.Value = (decimal)System.Math.Round(mDatabaseIfc.Tolerance * mDatabaseIfc.ScaleSI * GGRhino.mScaleToCAD, 5);
                    return;
                default:
                    ToleranceValue.Enabled = true;
                    break;
            }
            ToleranceValue.Value = (decimal)System.Math.Round(EditTolerance, 5);
        };

        var layout = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
               new TableRow(new TableCell( new Label() { Text = $"Geometry Resolution (file length {doc.ModelUnitSystem})" }), ToleranceMode, ToleranceValue)
            }
        };

        // The initial state comes from settings.OverwriteExisting, an ExportOptions value, not
        // from options.
        IncludeRelatedCheck.Checked = settings.OverwriteExisting;
        var includeRelatedSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(IncludeRelatedCheck)
            }
        };

        ((ListControl)LayerGeneration).SelectedIndex = (int)(options.LayerMode);
        // The SelectedIndex set just above is the enum's integer value used as a list position.
        // For example, a value of 2 selects the third entry. The same cast is used for
        // RepMapsAsBlocks and AssemblyMode.
        var viewLayerSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell( new Label() { Text = "View layer settings" }), LayerGeneration)
            }
        };

        // Each checkbox starts from the matching option value.
        LayersForSpaces.Checked = options.LayersForSpaces;
        SaveGlobalIdToLayer.Checked = options.SaveGlobalIdToLayer;
        var spaceLayerSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(LayersForSpaces, SaveGlobalIdToLayer)
            }
        };

        MaterialsFromPresentationStyle.Checked = options.MaterialsFromPresentationStyle;
        var materialSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(MaterialsFromPresentationStyle)
            }
        };

        ((ListControl)RepMapsAsBlocks).SelectedIndex = (int)options.RepresentationMapsAsBlocks;
        var blockSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell( new Label() { Text = "Representation map as block" }), RepMapsAsBlocks)
            }
        };

        ((ListControl)AssemblyMode).SelectedIndex = (int)options.AssemblyCreationMode;
        var assemblySettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell( new Label() { Text = "Create assembly" }), AssemblyMode)
            }
        };

        GroupAggregatedElements.Checked = options.GroupAggregatedElements;
        MechanicalFastenersAsPoints.Checked = options.MechanicalFastenersAsPoints;
        var aggregationSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(GroupAggregatedElements, MechanicalFastenersAsPoints)
            }
        };

        // These two checkboxes are filled from settings.ShowPrompt and settings.IncludeHeader, not
        // from options.
        SpaceBoundariesCheck.Checked = settings.ShowPrompt;
        ExportSpaceBoundaries.Checked = settings.IncludeHeader;
        var spaceBoundaryOptions = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(SpaceBoundariesCheck, ExportSpaceBoundaries)
            }
        };

        // With a filter set, its name is shown. The box is locked when the filter's runtime type
        // derives from ApplicableFilter. IsSubclassOf is false for ApplicableFilter itself, so an
        // instance of exactly that type leaves the box editable. With no filter, the box is empty
        // and stays enabled.
        if (options.IncludedFilter != null)
        {
            IncludedFilterText.Text = options.IncludedFilter.Name;
            if (options.IncludedFilter.GetType().IsSubclassOf(typeof(ApplicableFilter)))
            {
                IncludedFilterText.Enabled = false;
            }
        }
        else
        {
            IncludedFilterText.Text = "";
        }

        var includedFilterSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell( new Label() { Text = "Include Filter" }), IncludedFilterText)
            }
        };

        // Same handling as the include filter, applied to ExcludedFilter.
        if (options.ExcludedFilter != null)
        {
            ExcludedFilterText.Text = options.ExcludedFilter.Name;
            if (options.ExcludedFilter.GetType().IsSubclassOf(typeof(ApplicableFilter)))
            {
                ExcludedFilterText.Enabled = false;
            }
        }
        else
        {
            ExcludedFilterText.Text = "";
        }

        var excludedFilterSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell(new Label() { Text = "Exclude Filter" }), ExcludedFilterText)
            }
        };

        // This setting and the geometry values below are read from options.GeometryOptions.
        FixAndImproveGeometry.Checked = geometryOptions.FixAndImproveGeometry;
        var otherGeometrySettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell(FixAndImproveGeometry))
            }
        };

        IgnoreUnsuccessfulBooleanDifference.Checked = geometryOptions.IgnoreUnsuccessfulBooleanDifference;
        var booleanSettings = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell(IgnoreUnsuccessfulBooleanDifference))
            }
        };

        ConnectedFaceSetsAsMesh.Checked = geometryOptions.ConnectedFaceSetsAsMesh;
        ProfileFillets.Checked = geometryOptions.ProfileFillets;
        var detailedGeometryOptions = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(ConnectedFaceSetsAsMesh, ProfileFillets),
            }
        };

        // Shows the current face-count limit taken from the geometry options.
        MaxFacesFacetedAsBrep.Value = geometryOptions.MaxFacesFacetedAsBrep;
        var facesOpts = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell( new Label() { Text = "Max Faces Faceted As BRep" }), MaxFacesFacetedAsBrep)
            }
        };

        // Converts radians to degrees, and the int cast truncates toward zero. For example, 0.5236
        // rad gives 30.0002, shown as 30, while 0.785 rad gives 44.977, shown as 44, not 45.
        MeshUnweldAngle.Value = (int)(geometryOptions.MeshUnweldAngleRadians * 180 / System.Math.PI);
        var unweldOptions = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows =
            {
                new TableRow(new TableCell( new Label() { Text = "Mesh Unweld Angle " }), MeshUnweldAngle)
            }
        };

        // Each button is stored in the dialog's DefaultButton or AbortButton property and wired to
        // the handler that records the matching result.
        var defaultButton = new Button() { Text = "Ok" };
        DefaultButton = defaultButton;
        DefaultButton.Click += DialogOk;
        var abortButton = new Button() { Text = "Cancel" };
        AbortButton = abortButton;
        AbortButton.Click += DialogCancel;

        // The trailing null adds an empty cell, so the two buttons keep their own width instead of
        // sharing the whole row.
        var okCancelButtons = new TableLayout()
        {
            Padding = padding, Spacing = spacing,
            Rows = { new TableRow(DefaultButton, AbortButton, null) }
        };

        // The groups stack from top to bottom in this order, so reordering these rows reorders the
        // dialog.
        var prireVikOptions = new TableLayout()
        {
            Padding = new Padding(5), Spacing = new Size(5, 5),
            Rows =
            {
                new TableRow(layout),
                new TableRow(includeRelatedSettings),
                new TableRow(viewLayerSettings),
                new TableRow(spaceLayerSettings),
                new TableRow(materialSettings),
                new TableRow(blockSettings),
                new TableRow(assemblySettings),
                new TableRow(aggregationSettings),
                new TableRow(spaceBoundaryOptions),
                new TableRow(includedFilterSettings),
                new TableRow(excludedFilterSettings),
                new TableRow(otherGeometrySettings),
                new TableRow(booleanSettings),
                new TableRow(detailedGeometryOptions),
                new TableRow(facesOpts),
                new TableRow(unweldOptions),
                new TableRow(okCancelButtons)
            }
        };

        // Every control reaches the window only through this single content assignment.
        Content = prireVikOptions;
    }
    /// <summary>
    /// The result is set before Close so the caller sees Success once the modal call returns.
    /// </summary>
    void DialogOk(object sender, System.EventArgs e) { this.result = Result.Success; Close(); }
    /// <summary>
    /// Works like DialogOk but records Result.Cancel before closing.
    /// </summary>
    void DialogCancel(object sender, System.EventArgs e) { this.result = Result.Cancel; Close(); }
}
