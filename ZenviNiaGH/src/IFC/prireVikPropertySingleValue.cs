using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using Rhino.Geometry;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Imports the name and nominal value of an IfcProperty
    /// </summary>
    public class prireVikPropertySingleValueSimple : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertySingleValueSimple() : base("PropertySingleValue Simple Import", "PropertySingleValue2", "Import IfcPropertySingleValue as outputed by new IFC SpaceValidator", "ZenviNia", "Import") { Hidden = true; }

        /// <summary>
        /// Component Exposure
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Register Input Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Takes any IfcProperty, not only single values, because the solve step handles
            // single, bounded and enumerated kinds.
            pManager.AddGenericParameter("Property", "Property", "Property", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("NominalValue", "NominalValue", "NominalValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProperty ghGoo = null;
            // Only the presence of input is checked here; the wrapped value is cast below without
            // a type test.
            if (!DA.GetData(0, ref ghGoo))
                return;

            IfcProperty prop = ghGoo.Value as IfcProperty;
            // The name is set before the kind is checked, so a property of an unhandled kind still
            // yields its name with an empty value.
            DA.SetData(0, prop.Name);

            // A single value with no nominal value falls through to the checks below, which cannot
            // match it, so output 1 stays empty.
            if (prop is IfcPropertySingleValue psv && psv.NominalValue != null)
            {
                DA.SetData(1, GH_IFCEntity.ConvertPlainValue(psv.NominalValue.Value));
                return;
            }
            // For a bounded value only the set point is taken; upper and lower bounds are not
            // output.
            if (prop is IfcPropertyBoundedValue pbv)
            {
                // No set point leaves output 1 empty.
                if (pbv.SetPointValue == null)
                    return;
                DA.SetData(1, GH_IFCEntity.ConvertPlainValue(pbv.SetPointValue.Value));
                return;
            }
            // Only the first enumeration value is taken, so a multi-value enumeration loses the
            // rest.
            if (prop is IfcPropertyEnumeratedValue petValue)
            {
                // First() throws on an empty enumeration, and the first entry is dereferenced
                // without a null check.
                DA.SetData(1, GH_IFCEntity.ConvertPlainValue(petValue.EnumerationValues.First().Value));
            }
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("79f7798c-cb49-4a12-9010-174c36927256"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
    /// <summary>
    /// Outdated component to import the nominal value of a PropertySingleValue as text
    /// </summary>
    public class prireVikPropertySingleValueText : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertySingleValueText() : base("PropertySingleValue Text Import", "IFC_PropertySingleValueText", "Outdated component to import a PropertySingleValue. New component IFC_PropertySingleValueText Text Import", "ZenviNia", "Import") { Hidden = true; }

        /// <summary>
        /// Component Exposure
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Register Input Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySingleValue", "PropertySingleValue", "PropertySingleValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Unlike the other single-value readers this returns the value as text via
            // ValueString, not as a typed value.
            pManager.AddTextParameter("NominalValue (String)", "NominalValue (String)", "NominalValue (String)", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySingleValue ghGoo = null;
            // A missing nominal value is treated like bad input: the output stays empty.
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertySingleValue psvGoo || psvGoo.NominalValue == null)
                return;
            DA.SetData(0, psvGoo.NominalValue.ValueString);
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("603ca5a7-f711-437e-b530-23e296dcdcf2"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
    /// <summary>
    /// Outdated component to import a PropertySingleValue.
    /// </summary>
    public class prireVikPropertySingleValue : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertySingleValue() : base("PropertySingleValue", "IFC_PropertySingleValue2", "Outdated component to import a PropertySingleValue. By referencing a PropertySet this an IFC property is uniquely identified. Best practise is to identify an IFC Entity with a unique URI, thereby the property of an IFC Entity is also uniquely identified. The new component PropertySingleValue2 does not contain the properties PartOfPSet and PropertyDefinition therefore it identifies an IFC Entity with a unique ID. This is only a consequence of partial omission to specify PartOfPSet in the original ToBimvalue. URI is not used because using URI requires significant programming efforts.", "ZenviNia", "Import") { Hidden = true; }

        /// <summary>
        /// Component Exposure
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Register Input Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySingleValue", "PropertySingleValue", "PropertySingleValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "Specification", "Specification", GH_ParamAccess.item);
            // Nickname Ncls is shared by the other single-value readers; keep it unchanged so
            // saved definitions still bind to this output.
            pManager.AddGenericParameter("Nominal Value", "Ncls", "Nominal Value", GH_ParamAccess.item);
            pManager.AddGenericParameter("Unit", "Unit", "Unit", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySingleValue ghGoo = null;
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertySingleValue psvGoo)
                return;
            DA.SetData(0, psvGoo.Name);
            DA.SetData(1, psvGoo.Specification);
            // A missing nominal value leaves output 2 unset while name, specification and unit are
            // still set.
            if(psvGoo.NominalValue != null)
                DA.SetData(2, GH_IFCEntity.ConvertPlainValue(psvGoo.NominalValue.Value));
            IfcUnit unit = psvGoo.Unit;
            // Output 3 is set only when a unit exists, unlike the obsolete readers which set null
            // explicitly.
            if (unit != null)
                DA.SetData(3, GH_IFCEntity.Convert(unit));
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("96d144dd-b080-40e0-8997-9e96dae18fa5"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }

    /// <summary>
    /// Outdated component to import a PropertySingleValue together with the property sets it is part of
    /// </summary>
    public class prireVikPropertySingleValue2_OBSOLETE : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertySingleValue2_OBSOLETE() : base("PropertySingleValue (Obsolete)", "PropertySingleValue2", "Outdated component to import a PropertySingleValue. Use IFC_PropertySingleValue (new component) because the attribute PartOfPSet is removed", "ZenviNia", "Import") { Hidden = true; }

        /// <summary>
        /// Component Exposure
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Register Input Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Exposure is hidden, so this reader never shows on the toolbar and only loads in
            // older definitions that already use it.
            pManager.AddGenericParameter("PropertySingleValue", "PropertySingleValue", "PropertySingleValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "Specification", "Specification", GH_ParamAccess.item);
            pManager.AddGenericParameter("Nominal Value", "Ncls", "Nominal Value", GH_ParamAccess.item);
            pManager.AddGenericParameter("Unit", "Unit", "Unit", GH_ParamAccess.item);
            // Lists every property set that holds this property, so one property can give several
            // entries.
            pManager.AddGenericParameter("PartOfPSets", "PartOfPSets", "PartOfPSets", GH_ParamAccess.list);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySingleValue ghGoo = null;
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertySingleValue psvGoo)
                return;
            DA.SetData(0, psvGoo.Name);
            DA.SetData(1, psvGoo.Specification);
            if(psvGoo.NominalValue != null)
                DA.SetData(2, GH_IFCEntity.ConvertPlainValue(psvGoo.NominalValue.Value));
            IfcUnit unit = psvGoo.Unit;
            // Null is set explicitly when there is no unit, so output 3 is cleared for this
            // iteration either way.
            DA.SetData(3, (unit != null ? GH_IFCEntity.Convert(unit) :null));
            // Each set is wrapped in a new GH_IFCPropertySet; an empty PartOfPset gives an empty
            // list.
            DA.SetDataList(4, psvGoo.PartOfPset.Select(x => new GH_IFCPropertySet(x)));
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("4dc73cf9-16bb-42f9-8b93-632582e47261"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
    /// <summary>
    /// Outdated component to import a PropertySingleValue.
    /// </summary>
    public class prireVikPropertySingleValue_OBSOLETE : prireVikImportComponent
    {
        /// <summary>
        /// Component Constructor 
        /// </summary>
        public prireVikPropertySingleValue_OBSOLETE() : base("PropertySingleValue (OBSOLETE)", "PropertySingleValue", "Outdated component to import a PropertySingleValue. Use new prireVikPropertySingleValue component. The new component does not contain the PropertyDefinitions attribute and is therefore easier to use for query purposes.", "ZenviNia", "Import") { Hidden = true; }

        /// <summary>
        /// Component Exposure
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Register Input Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Hidden exposure as well; kept so older definitions that reference its GUID still
            // load.
            pManager.AddGenericParameter("PropertySingleValue", "PropertySingleValue", "PropertySingleValue", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Register Output Parameters
        /// </summary>
        /// <param name="pManager">Generic Pareameter Manager</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Specification", "Specification", "Specification", GH_ParamAccess.item);
            pManager.AddGenericParameter("Nominal Value", "Ncls", "Nominal Value", GH_ParamAccess.item);
            pManager.AddGenericParameter("Unit", "Unit", "Unit", GH_ParamAccess.item);
        }
        
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPropertySingleValue ghGoo = null;
            if (!DA.GetData(0, ref ghGoo) || ghGoo?.Value is not IfcPropertySingleValue psvGoo)
                return;
            DA.SetData(0, psvGoo.Name);
            DA.SetData(1, psvGoo.Specification);
            // Skipped when no nominal value exists, leaving output 2 empty while the other outputs
            // are set.
            if (psvGoo.NominalValue != null)
                DA.SetData(2, GH_IFCEntity.ConvertPlainValue(psvGoo.NominalValue.Value));
            IfcUnit unit = psvGoo.Unit;
            // Sets null explicitly when no unit exists, the same as the PartOfPSets reader.
            DA.SetData(3, (unit != null ? GH_IFCEntity.Convert(unit) : null));
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("1cf4c020-dfe0-4b87-97bf-8b1de4755407"); } }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgg; } }
    }
}
