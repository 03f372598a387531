/// <summary>
/// Wraps either a property set template or a simple property template, depending on which
/// constructor is used, and exposes that template's Name. The getter for the kind of template not
/// held returns an empty string.
/// </summary>
class TemplateNameHolder {
    private ZenviNia.Ifc.IfcPropertySetTemplate propertySetTemplate;
    private ZenviNia.Ifc.IfcSimplePropertyTemplate simplePropertyTemplate;
    public TemplateNameHolder(ZenviNia.Ifc.IfcPropertySetTemplate x) { propertySetTemplate = x; }
    public TemplateNameHolder(ZenviNia.Ifc.IfcSimplePropertyTemplate x) { simplePropertyTemplate = x; }
    internal string PropertySetName { get { return propertySetTemplate == null ? "" : propertySetTemplate.Name; } set { propertySetTemplate.Name = value; } }
    internal string SimplePropertyName { get { return simplePropertyTemplate == null ? "" : simplePropertyTemplate.Name; } set { simplePropertyTemplate.Name = value; } }
}
