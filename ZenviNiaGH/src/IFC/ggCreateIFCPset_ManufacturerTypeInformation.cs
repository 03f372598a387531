/*
 * Builds a manufacturer type information property set as a Grasshopper component. The first
 * supplied IFC element or element type creates the set, and the optional text and assembly-place
 * inputs fill its properties. Any further elements or element types are then related to the same
 * set. The step ids of the set and its properties go to setData with the set's database, and the
 * set is output wrapped in a GH_IFCPropertySet. Exceptions are reported as runtime errors instead
 * of escaping the solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_ManufacturerTypeInformation : ggGuidCompIFC
    {
        public ggCreateIFCPset_ManufacturerTypeInformation()
          : base("ggCreateIFCPset_ManufacturerTypeInformation", "Pset_ManufacturerTypeInformation", "Text", ggRhinoIFC.LicenseInfo.ProductName, ggRhinoIFC.LicenseInfo.ComponentCategory)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Its names become the AssemblyPlace input's named values, and its order fixes what each
        /// number means: 2 is SITE and 4 is NOTKNOWN.
        /// </summary>
        public enum AssemblyPlace { FACTORY, OFFSITE, SITE, OTHER, NOTKNOWN, UNSET }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC-Element", "ELE", "GH_IFC Element or ElementType", GH_ParamAccess.list); 
            pManager.AddTextParameter("GlobalTradeNumber", "GTN", "Globally Unique Identification for Element-Product", GH_ParamAccess.item);
            pManager.AddTextParameter("ArticleNumber", "AN", "Article Number", GH_ParamAccess.item);
            pManager.AddTextParameter("ModelReference", "MREF", "Product Model Reference", GH_ParamAccess.item);
            pManager.AddTextParameter("ModelLabel", "MLAB", "Product Model Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Manufacturer", "MNFC", "Manufacturer", GH_ParamAccess.item);
            pManager.AddTextParameter("ProductionYear", "YEAR", "Production Year", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(AssemblyPlace));
            // The input defaults to 4 (NOTKNOWN), which SolveInstance treats as leaving the
            // property unset.
            pManager.AddIntegerParameter("AssemblyPlace", "ASPL", "AssemblyPlace\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)AssemblyPlace.NOTKNOWN);
            // Index 7 is the AssemblyPlace input just added, so the user can pick a name instead
            // of typing its number.
            ggGHBasic.AddNamedValues(pManager[7] as Param_Integer, names);
            // Only the element list at index 0 is required, and every property input may stay
            // empty.
            for (int i = 1; i <= 7; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSET", "ZenviNia PropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCObjectDefinition> defs = new List<GH_IFCObjectDefinition>();
                // Nothing is output when the list is missing or empty.
                if (DA.GetDataList(0, defs) && defs.Count > 0)
                {
                    // Only the first item decides which constructor is used, and an item of
                    // neither type stops the solve with an error and no output.
                    ZenviNia.Ifc.IfcElement ele = defs.First().Value as ZenviNia.Ifc.IfcElement;
                    ZenviNia.Ifc.IfcElementType eleType = defs.First().Value as ZenviNia.Ifc.IfcElementType;
                    ZenviNia.Ifc.Pset_ManufacturerTypeInformation pset = null;
                    if (ele != null)
                        pset = new ZenviNia.Ifc.Pset_ManufacturerTypeInformation(ele);
                    else if (eleType != null)
                        pset = new ZenviNia.Ifc.Pset_ManufacturerTypeInformation(eleType);
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No Valid Object Supplied");
                        return;
                    }
                    // A missing or empty text leaves its property untouched, so only filled inputs
                    // are written.
                    string gtn = "", an = "", mref = "", mlab = "", mnfc = "", year = "";
                    if (DA.GetData(1, ref gtn) && !string.IsNullOrEmpty(gtn))
                        pset.GlobalTradeItemNumber = gtn;
                    if (DA.GetData(2, ref an) && !string.IsNullOrEmpty(an))
                        pset.ArticleNumber = an;
                    if (DA.GetData(3, ref mref) && !string.IsNullOrEmpty(mref))
                        pset.ModelReference = mref;
                    if (DA.GetData(4, ref mlab) && !string.IsNullOrEmpty(mlab))
                        pset.ModelLabel = mlab;
                    if (DA.GetData(5, ref mnfc) && !string.IsNullOrEmpty(mnfc))
                        pset.Manufacturer = mnfc;
                    if (DA.GetData(6, ref year) && !string.IsNullOrEmpty(year))
                        pset.ProductionYear = year;
                    AssemblyPlace assemblyPlace = AssemblyPlace.NOTKNOWN;
                    ZenviNia.Ifc.PEnum_AssemblyPlace pEnum = ZenviNia.Ifc.PEnum_AssemblyPlace.NOTKNOWN;
                    Int32 intPlace = 0;
                    // The number becomes a name through the local enum and is then parsed by name
                    // into PEnum_AssemblyPlace, so the two enums must share names but not order;
                    // for example, 2 becomes SITE and then PEnum_AssemblyPlace.SITE.
                    if (DA.GetData(7, ref intPlace))
                    {
                        try
                        {
                            assemblyPlace = (AssemblyPlace)intPlace;
                            Enum.TryParse<ZenviNia.Ifc.PEnum_AssemblyPlace>(assemblyPlace.ToString(), out pEnum);
                        }
                        catch (Exception)
                        {
                            pEnum = ZenviNia.Ifc.PEnum_AssemblyPlace.NOTKNOWN;
                        }
                    }
                    // When the result is NOTKNOWN, whether from the default or from no input,
                    // AssemblyPlace stays unset on the set.
                    if (pEnum != ZenviNia.Ifc.PEnum_AssemblyPlace.NOTKNOWN)
                        pset.AssemblyPlace = pEnum;
                    // The ids are gathered before further objects are related, so they cover only
                    // the set and its properties.
                    List<int> ids = new List<int>();
                    ids.Add(pset.StepId);
                    ids.AddRange(pset.HasProperties.Values.Select(a => a.StepId));
                    if (defs.Count > 1)
                    {
                        // Later items may mix elements and element types. An item of neither kind
                        // adds an error, but the loop continues and the set is still output.
                        foreach (GH_IFCObject def in defs.Skip(1))
                        {
                            ZenviNia.Ifc.IfcElement ele2 = def.Value as ZenviNia.Ifc.IfcElement;
                            if (ele2 != null)
                                pset.RelateObjectDefinition(ele2);
                            else
                            {
                                ZenviNia.Ifc.IfcElementType ele3 = def.Value as ZenviNia.Ifc.IfcElementType;
                                if (ele3 != null)
                                    pset.RelateObjectDefinition(ele3);
                                else
                                    base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input");
                            }
                        }
                    }
                    // This uses the set's own database, since the first item may be either an
                    // element or a type.
                    setData(pset.Database, ids);
                    DA.SetData(0, new GH_IFCPropertySet(pset));
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace); }
        }

        /// <summary>
        /// Grasshopper identifies the component by this GUID in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9E9ACEE1-7691-42B9-961E-1E7E7E1B69D4");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgh;
    }
}
