/*
 * Grasshopper component that builds an IfcPropertySet from a name, an optional description,
 * optional guid text and an optional list of properties. It outputs the set wrapped in
 * GH_IFCPropertySet. Nothing is produced unless a name arrives. With no properties, the set is
 * created in the shared belvaFenPriority database. Otherwise it is built from the properties'
 * values. In both branches the guid text goes through getGuid and the description is stored, and
 * setData receives the set before it is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertySet : ggGuidCompIFC
    {
        public ggCreateIFCPropertySet() : base(ggAssemblyInfo.NamePrefix + "Property", "CreatePSet", "Create IfcPropertySet", ggAssemblyInfo.SubCategory, ggAssemblyInfo.HelpUrl + "/ifc-syntax-elements/ifcpropertyset") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Property Set Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Property Set Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "Guid", "Property Set Guid", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("IFC Property", "IfcProp", "IFC Properties may be multiple values or enumerate or property table", GH_ParamAccess.list);
            // Only the name is required. Description and guid default to empty strings, and the
            // property list may be left unconnected.
            pManager[3].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSet", "Property Set", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region HIDDEN
            try
            {
                base.SolveInstance(DA);
                string name = "";
                // If no name is read, the solve outputs nothing and raises no message.
                if (DA.GetData(0, ref name))
                {
                    string descr = "";
                    DA.GetData(1, ref descr);
                    string guid = "";
                    DA.GetData(2, ref guid);
                    List<GH_IFCProperty> properties = new List<GH_IFCProperty>();
                    // An unconnected list input leaves properties empty, which sends the solve
                    // into the shared-database branch.
                    DA.GetDataList(3, properties);
                    if (properties.Count == 0)
                    {
                        // With no property to take a database from, the set is made in the shared
                        // one. The branch with properties builds it in theirs.
                        IfcPropertySet pset = new IfcPropertySet(belvaFenPriority.Instance.Database, name) { Guid = getGuid(guid), Description = descr };
                        setData(pset);
                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }
                    else
                    {
                        // Each wrapper's Value is cast to IfcProperty. A non-null value of another
                        // type throws here, and the catch below reports it.
                        IfcPropertySet pset = new IfcPropertySet(name, properties.ConvertAll(x => (IfcProperty)x.Value)) { Guid = getGuid(guid), Description = descr };
                        setData(pset);

                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions, including bad casts above, become a blank-level message with message
                // and stack trace, and nothing is output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Exception: " + ex.Message + ex.StackTrace);
            }
            #endregion
        }
        public override Guid ComponentGuid { get { return new Guid("{1403FC11-B3EB-4528-A094-AC178221E2E9}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
