using System;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
namespace ZenviNia.Forms
{
    /// <summary>
    /// UI object specifying key value pair.
    /// </summary>
    public class CustomProperty
    {
        private object _value;
        private Type _type;
        private bool _readOnly;
        private Guid _id = Guid.Empty;
        private string _name = "";
        private string _group = StringTable.DecodeString(1124);
        private bool _visible = true;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Element Id</param>
        /// <param name="name">Property Name</param>
        /// <param name="value">Property Value</param>
        /// <param name="type">Property Type</param>
        /// <param name="readOnly">Editable flag</param>
        /// <param name="visible">Visibility</param>
        public CustomProperty(Guid id, string name, object value, Type type, bool readOnly, bool visible)
        {
            _id = id;
            Name = name;
            _value = value;
            Type = type;
            ReadOnly = readOnly;
            Visible = visible;
        }
        /// <summary>
        /// Value type
        /// </summary>
        public Type Type { get { return _type; } set { _type = value; } }
        /// <summary>
        /// Editable flag
        /// </summary>
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }
        /// <summary>
        /// Property Name
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }
        /// <summary>
        /// Property Group
        /// </summary>
        public string Group { get { return _group; } set { _group = value; } }
        /// <summary>
        /// Property Visibility
        /// </summary>
        public bool Visible { get { return _visible; } set { _visible = value; } }
        /// <summary>
        /// Property Value
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                string prefix = "";
                // Properties in one group are stored with no prefix; every other group prefixes
                // the key with the group name, after replacing the separator inside that name so
                // the key still splits into exactly one group part and one name part.
                if (string.Compare(Group, StringTable.DecodeString(1145), true) != 0)
                    prefix = Group.Replace(StringTable.DecodeString(1104), StringTable.DecodeString(1442)) + StringTable.DecodeString(1104);
                string key = prefix + Name + StringTable.DecodeString(1441);
                // The id may belong either to a document object or to a layer, so objects are
                // tried first and layers second.
                RhinoObject ro = RhinoDoc.ActiveDoc.Objects.Find(_id);
                if (ro == null)
                {
                    int layer = RhinoDoc.ActiveDoc.Layers.Find(_id, true);
                    // An id that matches neither an object nor a layer only prints a message; the
                    // edit is dropped and nothing is written.
                    if (layer < 0)
                    {
                        ggBasic.printMessage(StringTable.DecodeString(1447));
                        return;
                    }
                    Layer l = RhinoDoc.ActiveDoc.Layers[layer];
                    // Layer edits go through a command script rather than through the layer
                    // directly; value.ToString() throws if the grid passes a null value.
                    RhinoApp.RunScript(StringTable.DecodeString(1461) + l.Id.ToString() + StringTable.DecodeString(1437) + key + StringTable.DecodeString(1504) + value.ToString() + StringTable.DecodeString(1509), true);
                    return;
                }
                // Selection is cleared before the command runs so the script acts only on the
                // object named by id, and that object is selected again afterwards.
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                string scr = StringTable.DecodeString(1513) + ro.Id.ToString() + StringTable.DecodeString(1472) + key + StringTable.DecodeString(1322) + value.ToString() + StringTable.DecodeString(1441);
                // One name in the unprefixed group is written by a separate command instead of as
                // a user string.
                if (string.Compare(Group, StringTable.DecodeString(1145), true) == 0 && string.Compare(StringTable.DecodeString(1321), Name, true) == 0)
                    scr = StringTable.DecodeString(1330) + ro.Id.ToString() + StringTable.DecodeString(1322) + value.ToString() + StringTable.DecodeString(1441);

                RhinoApp.RunScript(scr, true);
                // Reselecting the object refreshes the properties page, which rebuilds this list
                // from the updated attributes.
                RhinoDoc.ActiveDoc.Objects.Select(ro.Id);
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }
    }
    /// <summary>
    /// UI wrapper for Property, for use in PropertyGrid
    /// </summary>
    public class CustomPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private CustomProperty _myProperty;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="myProperty"></param>
        public CustomPropertyDescriptor(CustomProperty myProperty) : base(myProperty.Name, new Attribute[0])
        {
            _myProperty = myProperty;
        }
        #region PropertyDescriptor specific
        /// <summary>
        /// Reset Value of property to default
        /// </summary>
        /// <param name="component"></param>
        /// <returns>True if reset</returns>
        public override bool CanResetValue(object component)
        {
            return false;
        }
        /// <summary>
        /// Component type
        /// </summary>
        public override Type ComponentType
        {
            // Null component type is accepted because GetValue and SetValue ignore the component
            // and work on the wrapped property.
            get { return null; }
        }
        /// <summary>
        /// Get value of CustomProperty
        /// </summary>
        /// <param name="component"></param>
        /// <returns>Property Value</returns>
        public override object GetValue(object component)
        {
            return _myProperty.Value;
        }
        /// <summary>
        /// Property description in PropertyGrid
        /// </summary>
        public override string Description
        {
            get { return _myProperty.Name; }
        }
        /// <summary>
        /// Property Group in PropertyGrid
        /// </summary>
        public override string Category
        {
            get { return _myProperty.Group; }
        }
        /// <summary>
        /// Property Name in PropertyGrid
        /// </summary>
        public override string DisplayName
        {
            get { return _myProperty.Name; }
        }
        /// <summary>
        /// Read-only flag
        /// </summary>
        public override bool IsReadOnly
        {
            get { return _myProperty.ReadOnly; }
        }
        /// <summary>
        /// Sets property value to default
        /// </summary>
        /// <param name="component"></param>
        public override void ResetValue(object component)
        { }
        /// <summary>
        /// Determines whether value of property should be serialised to file.
        /// </summary>
        /// <param name="component"></param>
        /// <returns>False</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Always false, so the grid never shows a value in bold as changed from its default.
            return false;
        }
        /// <summary>
        /// Sets the value of CustomProperty
        /// </summary>
        /// <param name="component"></param>
        /// <param name="value"></param>
        public override void SetValue(object component, object value)
        {
            // Setting the value runs the write-back into the document rather than only storing the
            // value.
            _myProperty.Value = value;
        }
        /// <summary>
        /// Type of CustomProperty
        /// </summary>
        public override Type PropertyType
        {
            get { return _myProperty.Type; }
        }
        #endregion
    }
}
