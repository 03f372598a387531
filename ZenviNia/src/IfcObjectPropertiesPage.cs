/*
 * Adds an object-properties page to Rhino whose control is a PanelControlIFC panel. When Rhino
 * updates the page, each selected object is wrapped in a CustomPropertyList and given to the
 * panel's property grid. Edits made in the grid then go through the CustomProperty Value setter.
 */
using Rhino.DocObjects;
using Rhino.UI;
using ZenviNia.Ifc;
using System.Linq;
using ZenviNia.STEP;
using ZenviNia.Forms;

internal class IfcObjectPropertiesPage : ObjectPropertiesPage
{
    private PanelControlIFC _panelControlIFC;
    public override string EnglishPageTitle { get { return StringTable.DecodeString(1661); } }
    public override System.Drawing.Icon Icon { get { return ZenviNia.Properties.Resources.icon; } }
    /// <summary>
    /// Creates the panel on first request and returns the same instance afterwards.
    /// </summary>
    public override object PageControl { get { if (_panelControlIFC == null) _panelControlIFC = new PanelControlIFC(); return _panelControlIFC; } }
    /// <summary>
    /// Reads the class from the object's user string. If that is empty, it uses the value from the
    /// object's layer with a fixed prefix, which marks the value as coming from the layer.
    /// </summary>
    private static string ifcClass(ObjectAttributes oa)
    {
        string val = oa.GetUserString(StringTable.DecodeString(1955));
        if (string.IsNullOrEmpty(val))
        {
            val = Rhino.RhinoDoc.ActiveDoc.Layers[oa.LayerIndex].GetUserString(StringTable.DecodeString(1955));
            if (!string.IsNullOrEmpty(val))
                val = StringTable.DecodeString(1981) + val;
        }
        return val;
    }
    /// <summary>
    /// Works like ifcClass for the user-defined type key, with its own prefix for values that come
    /// from the layer.
    /// </summary>
    private static string userDefinedType(ObjectAttributes oa)
    {
        string val = oa.GetUserString(StringTable.DecodeString(1941));
        if (string.IsNullOrEmpty(val))
        {
            val = Rhino.RhinoDoc.ActiveDoc.Layers[oa.LayerIndex].GetUserString(StringTable.DecodeString(1941));
            if (!string.IsNullOrEmpty(val))
                val = StringTable.DecodeString(2029) + val;
        }
        return val;
    }
    public override bool ShouldDisplay(ObjectPropertiesPageEventArgs e)
    {
        return false;
    }
    public override void UpdatePage(ObjectPropertiesPageEventArgs e)
    {
        // Builds one CustomPropertyList per selected object, so the grid shows the properties of
        // every selected object.
        if (e.ObjectCount > 0)
            _panelControlIFC.propertyGrid.SelectedObjects = e.Objects.Select(x => new CustomPropertyList(x));

        base.UpdatePage(e);

    }
}
