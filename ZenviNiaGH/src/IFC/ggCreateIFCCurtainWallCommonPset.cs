/*
 * Collects optional curtain wall properties into a Pset_CurtainWallCommon property set. Inputs are
 * read as Grasshopper wrapper types so that null marks an unconnected input. Each non-null value
 * becomes one IfcPropertySingleValue of a fitting IFC value type in the shared database. The same
 * entities list is handed to every property, to the property set and finally to setData. If no
 * input carries a value, nothing is created and the output stays empty.
 */
using System.Collections.Generic ;
using System ;
using System.Drawing ;
using Grasshopper.Kernel ;
using Grasshopper.Kernel.Types ;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWallCommonPset : ggGHComp
    {
        public ggCreateIFCCurtainWallCommonPset() : base(string.Concat(ggGHConstants.NamePrefix, "CurtainWallPset"), "Pset",
         "Create Common Curtain Wall PSet", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Building")) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }
       public override Guid ComponentGuid { get { return new Guid("{60c5215c-71e6-43b3-a8b1-1069f9a9e44b}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.CurtainWallType; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("AcousticSurface", "AS", "AcousticSurface", GH_ParamAccess.item) ;
            pManager.AddTextParameter("SecurityRating", "SR", "SecurityRating", GH_ParamAccess.item) ;
            pManager.AddTextParameter("FireRating", "FR", "FireRating", GH_ParamAccess.item) ;
            pManager.AddBooleanParameter("Intrusion", "I", "Intrusion", GH_ParamAccess.item) ;
            pManager.AddTextParameter("Combustible", "C", "Combustible", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Thermal", "T", "ThermalTransmittance", GH_ParamAccess.item) ;
            pManager.AddBooleanParameter("IsExternal", "IE", "Whether the curtain wall is external", GH_ParamAccess.item) ;
            // Every input is optional, so any subset of properties can be supplied; the component
            // runs with none but produces output only when at least one arrives.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true ;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PS", "Zones", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Wrapper types are used instead of string, bool and double because they stay null
            // when an input has no data, which lets each property be skipped on its own.
            GH_String acousticSurface = null, securityRating = null, fireRating = null, pCombustible = null ;
            GH_Boolean pIntrusion = null ;
            GH_Number pThermal = null ;
            DA.GetData(0, ref acousticSurface) ;
            DA.GetData(1, ref securityRating) ;
            DA.GetData(2, ref fireRating) ;
            DA.GetData(3, ref pIntrusion) ;
            DA.GetData(4, ref pCombustible) ;
            DA.GetData(5, ref pThermal);
            GH_Boolean extended = null ;
            DA.GetData(6, ref extended);

            List<int> entities = new List<int>() ;
            List<IfcProperty> ifcProps = new List<IfcProperty>() ;
            // AcousticSurface is stored as an IfcIdentifier, while SecurityRating, FireRating and
            // Combustible below use IfcLabel.
            if(acousticSurface != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "AcousticSurface", new IfcIdentifier(acousticSurface.Value), entities)) ;
            if(securityRating != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "SecurityRating", new IfcLabel(securityRating.Value), entities)) ;
            if(fireRating != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FireRating", new IfcLabel(fireRating.Value), entities));
            // Intrusion maps to IfcBoolean, so a false input still yields a property holding false
            // rather than being dropped.
            if(pIntrusion != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Intrusion", new IfcBoolean(pIntrusion.Value), entities)) ;
            if(pCombustible != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Combustible", new IfcLabel(pCombustible.Value), entities)) ;
            // The number is passed through unchanged as an IfcThermalTransmittanceMeasure; no unit
            // conversion happens here.
            if( pThermal != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ThermalTransmittance", new IfcThermalTransmittanceMeasure(pThermal.Value), entities));
            // False is still emitted whenever a value is supplied.
            if(extended != null)
                ifcProps.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsExternal", new IfcBoolean(extended.Value), entities));
            // With only FireRating given, one property is built and the set goes ahead; with no
            // inputs the method leaves before any property set exists.
            if (ifcProps.Count <= 0)
                return;
            // The property set receives the same entities list the properties were built with, and
            // that list then goes to setData with the shared database.
            GH_IFCPropertySet ifcPset = new GH_IFCPropertySet(new IfcPropertySet("Pset_CurtainWallCommon", ifcProps, entities));
            setData(belvaFenPriority.Instance.Database, entities);
            DA.SetData(0, ifcPset) ;
        }
    }
}
