/*
 * Grasshopper component that attaches one IFC property to an existing property set, and takes
 * those attachments back out when the component's data is cleared. SolveInstance reads a set and a
 * property and calls AddProperty on the set. It then records the pair in mlist. ClearData goes
 * through mlist, removes each recorded property from its set by the property's Name, and empties
 * the list before the base class clears. There are no outputs: the effect is the change made to
 * the set object that came in.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggAddPropertytoPropertySet : ggGuidCompIFC
    {
        /// <summary>
        /// Set and property pairs added by solves since the last ClearData. Without this record,
        /// ClearData could not undo the additions.
        /// </summary>
        List<Tuple<IfcPropertySet, IfcProperty>> mlist = new List<Tuple<IfcPropertySet, IfcProperty>>();
        public ggAddPropertytoPropertySet() : base(ggAssemblyInfo.NamePrefix + "Property", "AddPset", "Add IFC property to property set", ggAssemblyInfo.SubCategory, ggAssemblyInfo.HelpUrl + "/ifc-syntax-elements/ifcpropertyset") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSet", "PropertySet", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFC Property", "IfcProp", "IFC Property", GH_ParamAccess.item);
        }
        /// <summary>
        /// Nothing is output, because the incoming set is changed in place.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCPropertySet pSet = null;
                if (DA.GetData(0, ref pSet))
                {
                    IfcPropertySet ifcPSet = (pSet.Value as IfcPropertySet);
                    GH_IFCProperty ghProp = null;
                    if (DA.GetData(1, ref ghProp))
                    {
                        IfcProperty ifcPop = (ghProp.Value as IfcProperty);
                        ifcPSet.AddProperty(ifcPop);
                        // The pair is recorded only after AddProperty returns, so a throwing
                        // AddProperty leaves nothing for ClearData to remove.
                        mlist.Add(new Tuple<IfcPropertySet, IfcProperty>(ifcPSet, ifcPop));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a blank-level runtime message with its message and stack
                // trace, and the solve simply produces nothing.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        public override void ClearData()
        {
            foreach(Tuple<IfcPropertySet, IfcProperty> tup in mlist)
            {
                // Removal from HasProperties is keyed by the property's Name, not by the property
                // object.
                tup.Item1.HasProperties.Remove(tup.Item2.Name);
            }
            // Emptied so that a later ClearData does not try to remove the same pairs again.
            mlist.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("{EFF155D1-AE11-4FC0-82EC-40298249E157}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
