/*
 * Builds the list of editable key/value rows that a PropertyGrid shows for a Rhino layer or
 * object. Each row is a CustomProperty tied to the layer or object Id. Values come from user
 * strings and from IFC data. When the document has its own IFC database, the rows follow the
 * property-set templates that apply to the stored IFC class. Otherwise the rows come from an
 * existing product that is looked up in the active database by the element's identifier. The
 * ICustomTypeDescriptor part turns each row into a CustomPropertyDescriptor, so the grid sees the
 * rows as properties of the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using ZenviNia;
using ZenviNia.Forms;
using ZenviNia.Ifc;

/// <summary>
/// Acts both as a list of rows and as a type descriptor, so a PropertyGrid can bind to an instance
/// directly. The grid then shows the list entries instead of the List members.
/// </summary>
internal class CustomPropertyList : List<CustomProperty>, System.ComponentModel.ICustomTypeDescriptor
{
    /// <summary>
    /// Holds the caption exposed through Title; each constructor sets it before doing anything
    /// else.
    /// </summary>
    private string _class;
    /// <summary>
    /// A null layer gives an empty list that still has its title set.
    /// </summary>
    internal CustomPropertyList(RhinoDoc doc, Layer layer)
    {
        _class = StringTable.DecodeString(1291);
        if (layer == null)
            return;
        // Uses the identifier stored on the layer if there is one; otherwise it derives one from
        // the layer's Id, so the identifier row is never empty.
        string val = layer.GetUserString(StringTable.DecodeString(1310));
        if (string.IsNullOrEmpty(val))
            val = ParserIfc.EncodeGuid(layer.Id);
        // Passed as the readOnly argument, so false makes these rows editable. The identifier and
        // class rows pass true instead.
        bool rw = false;
        Guid id = layer.Id;
        // The identifier row is always first and read-only. The later lookup in the active
        // database uses the same value, val.
        Add(new CustomProperty(id, StringTable.DecodeString(1310), val, typeof(string), true, true) { Group = StringTable.DecodeString(1383) });
        Add(new CustomProperty(id, StringTable.DecodeString(1391), layer.Name, typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
        Add(new CustomProperty(id, StringTable.DecodeString(1398), layer.GetUserString(StringTable.DecodeString(1398)), typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
        Add(new CustomProperty(id, StringTable.DecodeString(1346), layer.GetUserString(StringTable.DecodeString(1346)), typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
        // Chooses the source of the IFC rows: the document's own database and its templates first,
        // and the active database's existing products only when the document has none.
        DatabaseIfc database = GGRhinoUtil.Instance.LoadDatabaseFromDocument(doc);
        if (database != null)
        {
            string str = layer.GetUserString(StringTable.DecodeString(1353));
            // Skips a missing class name, and also one equal to the decoded marker string
            // (compared without case).
            if (!string.IsNullOrEmpty(str) && string.Compare(StringTable.DecodeString(1361), str, true) != 0)
            {
                // Splits only when a dot appears after the first character; the first piece is
                // kept as the class name.
                if (str.IndexOf('.') > 0)
                    str = str.Split(StringTable.DecodeString(1368).ToCharArray())[0];
                // Builds a throwaway instance of the named class only so its type can be tested. A
                // class that is not an object definition becomes null, and then no IFC rows are
                // added.
                IfcObjectDefinition objdef = DatabaseIfc.Construct(str) as IfcObjectDefinition;
                if (objdef != null)
                {
                    Add(new CustomProperty(id, StringTable.DecodeString(1374), objdef.GetType().Name, typeof(string), true, true) { Group = StringTable.DecodeString(1383) });
                    // Only elements and spatial elements get one extra row; other object
                    // definitions get none.
                    if (objdef is IfcElement)
                        Add(new CustomProperty(id, StringTable.DecodeString(1699), layer.GetUserString(StringTable.DecodeString(1699)), typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
                    else if (objdef is IfcSpatialElement)
                        Add(new CustomProperty(id, StringTable.DecodeString(1703), layer.GetUserString(StringTable.DecodeString(1703)), typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
                    // A missing context yields an empty sequence, so no template rows are added.
                    // Otherwise every property-set template declared by the context is visited.
                    foreach (IfcPropertySetTemplate pst in ((database.Context == null ? new IfcDefinitionSelect[0] : database.Context.Declares.SelectMany(x => x.RelatedDefinitions)).OfType<IfcPropertySetTemplate>()))
                    {
                        // Keeps only templates that IsApplicable accepts for the constructed
                        // object, for example a template that IsApplicable rejects for a wall
                        // instance is skipped.
                        if (!pst.IsApplicable(objdef))
                            continue;
                        foreach (IfcPropertyTemplate pt in pst.HasPropertyTemplates.Values)
                        {
                            IfcSimplePropertyTemplate pt2 = pt as IfcSimplePropertyTemplate;
                            if (pt2 == null)
                                continue;
                            // Keeps single-value templates and any template type whose enum name
                            // starts with 'Q'; all other kinds are dropped.
                            if (pt2.TemplateType != IfcSimplePropertyTemplateTypeEnum.P_SINGLEVALUE && pt2.TemplateType.ToString()[0] != 'Q')
                                continue;
                            // The user-string key is the set name with one substring replaced,
                            // then a separator, then the property name. The replacement keeps a
                            // separator inside the set name from being confused with the one
                            // joined here.
                            string val2 = layer.GetUserString(pst.Name.Replace(StringTable.DecodeString(1708), StringTable.DecodeString(1714)) + StringTable.DecodeString(1708) + pt2.Name);
                            // Rows are grouped under their property-set name, so the grid shows
                            // one category per set.
                            Add(new CustomProperty(id, pt2.Name, val2, typeof(string), rw, true) { Group = pst.Name });
                        }
                    }
                }
            }
        }
        else if (GGRhinoUtil.Instance.ActiveDatabase != null)
        {
            // Any return from here on keeps the rows already added.
            IfcProject project = GGRhinoUtil.Instance.ActiveDatabase.Context as IfcProject;
            if (project == null)
                return;
            // Looks up the product by the stored identifier, or by the derived one when the layer
            // had none.
            IfcProduct prod = project.FindProduct(val);
            if (prod == null)
                return;
            Add(new CustomProperty(id, StringTable.DecodeString(1374), prod.GetType().Name, typeof(string), true, true) { Group = StringTable.DecodeString(1383) });
            if (prod is IfcElement)
                Add(new CustomProperty(id, StringTable.DecodeString(1699), ((IfcElement)prod).Tag, typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
            else if (prod is IfcSpatialElement)
                Add(new CustomProperty(id, StringTable.DecodeString(1703), ((IfcSpatialElement)prod).LongName, typeof(string), rw, true) { Group = StringTable.DecodeString(1383) });
            // The ToList calls take a snapshot of the relations before the nested enumeration.
            // Only IfcPropertySet definitions and single-value properties are shown.
            foreach (IfcPropertySet pset in prod.IsDefinedBy.ToList().SelectMany(x => x.RelatingPropertyDefinition).OfType<IfcPropertySet>())
            {
                foreach (IfcPropertySingleValue psv in pset.HasProperties.Values.ToList().OfType<IfcPropertySingleValue>())
                {
                    IfcValue nv = psv.NominalValue;
                    // A property with no nominal value is shown as an empty string.
                    if (nv == null)
                        Add(new CustomProperty(id, psv.Name, "", typeof(string), rw, true) { Group = pset.Name });
                    else
                    {
                        object o = nv.Value;
                        // The row type follows the runtime type of the stored value, so a double
                        // value gets a numeric grid editor rather than a text box.
                        Add(new CustomProperty(id, psv.Name, o, o.GetType(), rw, true) { Group = pset.Name });
                    }
                }
            }
        }
    }
    /// <summary>
    /// Does the same as the layer constructor but for a Rhino object. It reads the object's
    /// attributes and adds more user-string rows. It uses the object's layer to find the IFC class,
    /// and it can mark one template property as a Uri.
    /// </summary>
    internal CustomPropertyList(RhinoObject ro)
    {
        _class = StringTable.DecodeString(14412);
        if (ro == null)
            return;
        // Every user-string lookup in this constructor reads these attributes, except the class
        // lookup below, which reads the layer.
        ObjectAttributes attributes = ro.Attributes;
        string val = attributes.GetUserString(StringTable.DecodeString(14774));
        if (string.IsNullOrEmpty(val))
            val = ParserIfc.EncodeGuid(ro.Id);
        bool rw = false;
        Guid id = ro.Id;
        Add(new CustomProperty(id, StringTable.DecodeString(14774), val, typeof(string), true, true) { Group = StringTable.DecodeString(15064) });
        Add(new CustomProperty(id, StringTable.DecodeString(14880), ro.Name, typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
        Add(new CustomProperty(id, StringTable.DecodeString(14885), attributes.GetUserString(StringTable.DecodeString(14885)), typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
        // Records whether the object carries its own class value, so that no second class row is
        // added from the layer or the product.
        bool objtypeset = false;
        string val2 = attributes.GetUserString(StringTable.DecodeString(14897));
        if (!string.IsNullOrEmpty(val2))
        {
            Add(new CustomProperty(id, StringTable.DecodeString(14897), val2, typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
            objtypeset = true;
        }
        Add(new CustomProperty(id, StringTable.DecodeString(14905), attributes.GetUserString(StringTable.DecodeString(14905)), typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
        Add(new CustomProperty(id, StringTable.DecodeString(14870), attributes.GetUserString(StringTable.DecodeString(14870)), typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
        DatabaseIfc database = GGRhinoUtil.Instance.LoadDatabaseFromDocument(ro.Document);
        if (database != null)
        {
            // The class used for template matching comes from the object's layer, not from the
            // object itself.
            string str = ro.Document.Layers[attributes.LayerIndex].GetUserString(StringTable.DecodeString(14897));
            if (!string.IsNullOrEmpty(str) && string.Compare(StringTable.DecodeString(14961), str, true) != 0)
            {
                if (str.IndexOf('.') > 0)
                    str = str.Split(StringTable.DecodeString(14968).ToCharArray())[0];
                IfcObjectDefinition objdef = DatabaseIfc.Construct(str) as IfcObjectDefinition;
                if (objdef != null)
                {
                    // Adds the read-only class row only when the object had no class value of its
                    // own.
                    if (!objtypeset)
                        Add(new CustomProperty(id, StringTable.DecodeString(14974), objdef.GetType().Name, typeof(string), true, true) { Group = StringTable.DecodeString(15064) });
                    if (objdef is IfcElement)
                        Add(new CustomProperty(id, StringTable.DecodeString(14915), attributes.GetUserString(StringTable.DecodeString(14915)), typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
                    else if (objdef is IfcSpatialElement)
                        Add(new CustomProperty(id, StringTable.DecodeString(14919), attributes.GetUserString(StringTable.DecodeString(14919)), typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
                    // Does the same walk as the layer constructor but filters with an as-cast; the
                    // effect is identical.
                    foreach (IfcDefinitionSelect ds in (database.Context == null ? new IfcDefinitionSelect[0] : database.Context.Declares.SelectMany(x => x.RelatedDefinitions)))
                    {
                        IfcPropertySetTemplate pst = ds as IfcPropertySetTemplate;
                        if (pst == null || !pst.IsApplicable(objdef))
                            continue;
                        foreach (IfcPropertyTemplate pt in pst.HasPropertyTemplates.Values)
                        {
                            IfcSimplePropertyTemplate pt2 = pt as IfcSimplePropertyTemplate;
                            if (pt2 == null)
                                continue;
                            if (pt2.TemplateType != IfcSimplePropertyTemplateTypeEnum.P_SINGLEVALUE && pt2.TemplateType.ToString()[0] != 'Q')
                                continue;
                            Type t = typeof(string);
                            // A template whose primary measure type matches the decoded name
                            // (compared without case) gets a Uri row type, so the grid edits it as
                            // a Uri instead of plain text.
                            if (string.Compare(pt2.PrimaryMeasureType, StringTable.DecodeString(14929), true) == 0)
                                t = typeof(Uri);
                            string val3 = attributes.GetUserString(pst.Name.Replace(StringTable.DecodeString(15305), StringTable.DecodeString(15311)) + StringTable.DecodeString(15305) + pt2.Name);
                            Add(new CustomProperty(id, pt2.Name, val3, t, rw, true) { Group = pst.Name });
                        }
                    }
                }
            }
        }
        else if (GGRhinoUtil.Instance.ActiveDatabase != null)
        {
            IfcProject project = GGRhinoUtil.Instance.ActiveDatabase.Context as IfcProject;
            if (project == null)
                return;
            IfcProduct prod = project.FindProduct(val);
            if (prod == null)
                return;
            // Uses the product's STEP class name here, where the layer version uses the .NET type
            // name.
            if (!objtypeset)
                Add(new CustomProperty(id, StringTable.DecodeString(14974), prod.StepClassName, typeof(string), true, true) { Group = StringTable.DecodeString(15064) });
            if (prod is IfcElement)
                Add(new CustomProperty(id, StringTable.DecodeString(14915), ((IfcElement)prod).Tag, typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
            else if (prod is IfcSpatialElement)
                Add(new CustomProperty(id, StringTable.DecodeString(14919), ((IfcSpatialElement)prod).LongName, typeof(string), rw, true) { Group = StringTable.DecodeString(15064) });
            foreach (IfcPropertySet pset in prod.IsDefinedBy.ToList().SelectMany(x => x.RelatingPropertyDefinition).OfType<IfcPropertySet>())
            {
                foreach (IfcPropertySingleValue psv in pset.HasProperties.Values.ToList().OfType<IfcPropertySingleValue>())
                {
                    IfcValue nv = psv.NominalValue;
                    if (nv == null)
                        Add(new CustomProperty(id, psv.Name, "", typeof(string), rw, true) { Group = pset.Name });
                    else
                    {
                        object o = nv.Value;
                        Add(new CustomProperty(id, psv.Name, o, o.GetType(), rw, true) { Group = pset.Name });
                    }
                }
            }
        }
    }
    /// <summary>
    /// Caption chosen by the constructor; callers may overwrite it.
    /// </summary>
    public string Title { get { return _class; } set { _class = value; } }
    /// <summary>
    /// Removes only the first row whose name matches without case. The break is required, because
    /// changing the list and then moving the foreach enumerator on would throw an
    /// InvalidOperationException.
    /// </summary>
    public void RemoveByName(string name)
    {
        foreach (CustomProperty x in this)
        {
            if (string.Compare(x.Name, name, true) == 0)
            {
                Remove(x);
                break;
            }
        }
    }
    /// <summary>
    /// Does a linear, case-insensitive search and returns the first matching row, or null if none
    /// matches.
    /// </summary>
    public CustomProperty this[string name]
    {
        get
        {
            foreach (CustomProperty c in this)
            {
                if (string.Compare(c.Name, name, true) == 0)
                    return c;
            }
            return null;
        }
    }
    #region System.ComponentModel.ICustomTypeDescriport member data
    /// <summary>
    /// Each of these defers to TypeDescriptor with noCustomTypeDesc set to true. That returns the
    /// default metadata for the class and avoids calling back into this descriptor, which would
    /// recurse without end.
    /// </summary>
    public String GetClassName() { return System.ComponentModel.TypeDescriptor.GetClassName(this, true); }
    public System.ComponentModel.AttributeCollection GetAttributes() { return System.ComponentModel.TypeDescriptor.GetAttributes(this, true); }
    public String GetComponentName() { return System.ComponentModel.TypeDescriptor.GetComponentName(this, true); }
    public System.ComponentModel.TypeConverter GetConverter() { return System.ComponentModel.TypeDescriptor.GetConverter(this, true); }
    public System.ComponentModel.EventDescriptor GetDefaultEvent() { return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true); }
    public System.ComponentModel.PropertyDescriptor GetDefaultProperty() { return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true); }

    public object GetEditor(Type editorBaseType) { return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true); }
    public System.ComponentModel.EventDescriptorCollection GetEvents(Attribute[] attributes) { return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true); }
    public System.ComponentModel.EventDescriptorCollection GetEvents() { return System.ComponentModel.TypeDescriptor.GetEvents(this, true); }
    /// <summary>
    /// Ignores the attribute filter, so every row is returned whatever the grid asks for.
    /// </summary>
    public System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }
    public System.ComponentModel.PropertyDescriptorCollection GetProperties() // does not sort properties
    {
        // Creates one descriptor per row, in list order; the grid's own sort setting still decides
        // how they are shown.
        System.ComponentModel.PropertyDescriptor[] properties = ConvertAll(x => new CustomPropertyDescriptor(x)).ToArray();
        return new System.ComponentModel.PropertyDescriptorCollection(properties);
    }
    /// <summary>
    /// The list owns every property; the descriptors ignore the component they are given anyway.
    /// </summary>
    public Object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
    {
        return this;
    }
    #endregion
}
