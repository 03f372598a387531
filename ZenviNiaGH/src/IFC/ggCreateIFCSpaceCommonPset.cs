/*
 * Builds an IfcPropertySet named Pset_SpaceCommon from up to six optional values, without tying it
 * to any space. Each input that has data becomes a single-value property in the belvaFenPriority
 * database. Both area values are multiplied by a factor taken from the AreaUnit input before they
 * are stored. The same ids list is passed to each property constructor, to the set and to setData.
 * Nothing is output when the unit cannot be read or when no property input has data.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSpaceCommonPset : ggGHComp
    {
        public ggCreateIFCSpaceCommonPset()
          : base(ggGHComponentText.CategoryPrefix + "Entities_Architecture", "SpaceCommonPSet", "SpcComPSet", ggGHComponentText.SubCategory, ggGHComponentText.DescriptionPrefix)
        { }
        /// <summary>
        /// Hidden exposure keeps this component off the toolbar, while files that already contain
        /// it still load it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Reference", "Ref", "Reference/number/code assigned to the space.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsExternal", "Ex", "Facing external area.", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossPlannedArea", "GPA", "The area from the internal side of the external walls, which considers the inclined walls in their distances to the floor slabs.", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetPlannedArea", "NPA", "The area from the interior sides of the surrounding walls. The measured geometry is a vertical projection to the ground.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("PubliclyAccessible", "PA", "Publicly accessible to people other than the building occupants.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("HandicapAccessible", "HA", "Accessible by disabled people.", GH_ParamAccess.item);
            // The unit parameter starts with m2 as its stored value, and the enum names are
            // attached as named values so a unit can be chosen by name.
            ParameterAreaUnit param_areaUnit = new ParameterAreaUnit();
            param_areaUnit.PersistentData.Append(new GH_Integer((int)Units.Area.m2));
            ggGHBasic.AddNamedValues(param_areaUnit, Enum.GetNames(typeof(Units.Area)));
            pManager.AddParameter(param_areaUnit, "AreaUnit", "AU", "AreaUnit", GH_ParamAccess.item);
            // AreaUnit is not marked optional, but its stored m2 default gives it data when
            // nothing is connected.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSET", "PropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_String ghRef = null;
            GH_Boolean ghExt = null, ghPA = null, ghHA = null;
            GH_Number ghPA_NPA = null, ghPA_GPA = null;
            DA.GetData(0, ref ghRef);
            DA.GetData(1, ref ghExt);
            // Index 3 is NetPlannedArea and index 2 is GrossPlannedArea, as registered; the order
            // of these reads has no effect.
            DA.GetData(3, ref ghPA_NPA);
            DA.GetData(2, ref ghPA_GPA);
            DA.GetData(4, ref ghPA);
            DA.GetData(5, ref ghHA);
            Units.Area au = Units.Area.m2;
            int au_index = 0;
            // If the unit cannot be read, the method returns before any property is built, so the
            // output stays empty.
            if (!DA.GetData(6, ref au_index))
                return;
            try { au = (Units.Area)au_index; }
            catch (Exception) { }
            // For m2 the factor stays 1, so an area input of 25 is stored as 25; any other unit
            // multiplies the input by the value returned by getAreaUnitFactor.
            double dScaleArea = 1;
            if (au != Units.Area.m2)
                dScaleArea = Units.getAreaUnitFactor(au);
            List<int> ids = new List<int>();
            List<IfcProperty> props = new List<IfcProperty>();
            // Properties are added in the order Reference, IsExternal, NetPlannedArea,
            // GrossPlannedArea, PubliclyAccessible, HandicapAccessible.
            if (ghRef != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcIdentifier(ghRef.Value), ids));
            if (ghExt != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsExternal", new IfcBoolean(ghExt.Value), ids));
            if (ghPA_NPA != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "NetPlannedArea", new IfcAreaMeasure(dScaleArea * ghPA_NPA.Value), ids));
            if (ghPA_GPA != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "GrossPlannedArea", new IfcAreaMeasure(dScaleArea * ghPA_GPA.Value), ids));
            if (ghPA != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "PubliclyAccessible", new IfcBoolean(ghPA.Value), ids));
            if (ghHA != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "HandicapAccessible", new IfcBoolean(ghHA.Value), ids));
            // When only the unit input has data, no set is created.
            if (props.Count > 0)
            {
                GH_IFCPropertySet ifcPset = new GH_IFCPropertySet(new IfcPropertySet("Pset_SpaceCommon", props, ids));
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, ifcPset);
            }
        }

        /// <summary>
        /// Fixed identifier that Grasshopper uses to match saved definitions to this component
        /// type; changing it breaks existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("c56ec029-d992-4802-8dc6-6a4eb2e91e0d"); } }

    
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }
    }
}
