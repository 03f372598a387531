/*
 * Creates a Pset_SpaceCommon property set bound to one or more IfcSpace objects. The first space
 * in the input list goes to the Pset_SpaceCommon constructor, and each optional input that
 * delivers data then sets the matching typed property. The step ids of the set, its properties and
 * its first DefinesOccurrence entry are collected next. The remaining spaces are then related to
 * the set, and setData is called with the first space's database. Any exception raised along the
 * way is shown as an error message on the component.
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
    public class ggCreateIFCPset_SpaceCommon : ggGuidCompIFC
    {
        public ggCreateIFCPset_SpaceCommon()
          : base(ggGHComponentText.CategoryPrefix + "Entities_Architecture", "Pset_SpaceCommon", "PSetSpcCom", ggGHComponentText.SubCategory, ggGHComponentText.DescriptionPrefix + "Create Pset_SpaceCommon property set which is used by IfcSpace. If not assigned to IfcSpace directly, then assign to its component IfcSpace objects.")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access delivers all connected spaces in a single solve, so one set can serve
            // several spaces.
            pManager.AddGeometryParameter("Space", "Sp", "IfcSpace to which the created property set is to be assigned.", GH_ParamAccess.list);
            pManager.AddTextParameter("Reference", "Ref", "Reference/number/code assigned to the space.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsExternal", "Ex", "Facing external area.", GH_ParamAccess.item);
            pManager.AddNumberParameter("GrossPlannedArea", "GPA", "The area from the internal side of the external walls, which considers the inclined walls in their distances to the floor slabs.", GH_ParamAccess.item);
            pManager.AddNumberParameter("NetPlannedArea", "NPA", "The area from the interior sides of the surrounding walls. The measured geometry is a vertical projection to the ground.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("PubliclyAccessible", "PA", "Publicly accessible to people other than the building occupants.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("HandicapAccessible", "HA", "Accessible by disabled people.", GH_ParamAccess.item);

            // Only the space list is required; every property value is optional.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSET", "PropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCSpace> lghSpaces = new List<GH_IFCSpace>();
                // GetDataList returns false when no spaces arrive, so the loop body is skipped and
                // nothing is output.
                bool bOK = DA.GetDataList(0, lghSpaces);
                // The loop only serves as a breakable block: it always ends at the break at its
                // end, so it runs at most once.
                while (bOK)
                {
                    int cnt = lghSpaces.Count;
                    if (cnt <= 0)
                        break;
                    // Only the first space reaches the constructor; any others are attached
                    // further down, after the ids are gathered.
                    IfcSpace ifcSpace = lghSpaces.First().Value as IfcSpace;
                    Pset_SpaceCommon ifcPset = new Pset_SpaceCommon(ifcSpace);

                    string sRef = "";
                    // An empty reference string leaves Reference unassigned.
                    if (DA.GetData(1, ref sRef))
                        if (!string.IsNullOrEmpty(sRef))
                            ifcPset.Reference = sRef;
                    // These defaults are only GetData targets: a property is assigned only when
                    // its input delivered data, so an unconnected input leaves that property
                    // untouched.
                    bool bExt = false, bPA = false, bHA = false;
                    double dPA = 0, dNPA = 0;
                    if (DA.GetData(2, ref bExt))
                        ifcPset.IsExternal = bExt;
                    if (DA.GetData(3, ref dPA))
                        ifcPset.GrossPlannedArea = dPA;
                    if (DA.GetData(4, ref dNPA))
                        ifcPset.NetPlannedArea = dNPA;
                    if (DA.GetData(5, ref bPA))
                        ifcPset.PubliclyAccessible = bPA;
                    if (DA.GetData(6, ref bHA))
                        ifcPset.HandicapAccessible = bHA;
                    List<int> ids = new List<int>();
                    ids.Add(ifcPset.StepId);
                    // Adds one StepId for each value in HasProperties, after the set's own id.
                    ids.AddRange(ifcPset.HasProperties.Values.Select(x => x.StepId));
                    // First() throws when DefinesOccurrence is empty; the catch below turns that
                    // into an error message.
                    ids.Add(ifcPset.DefinesOccurrence.First().StepId);
                    // Each further space is related to the same set, so one Pset_SpaceCommon is
                    // shared by all of them.
                    if (lghSpaces.Count > 1)
                        foreach (GH_IFCSpace ghSp in lghSpaces.Skip(1))
                            ifcPset.RelateObjectDefinition(ghSp.Value as IfcSpace);
                    // The database comes from the first space rather than from belvaFenPriority.
                    setData(ifcSpace.Database, ids);
                    DA.SetData(0, new GH_IFCPropertySet(ifcPset));
                    break;
                }
            }
            catch (Exception e)
            {
                // The message and the stack trace are joined with no separator between them.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "EXCEPTION: " + e.Message + e.StackTrace);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("e6ac9d92-1a96-4230-8cde-08582bddf314"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vgh;
            }
        }
    }
}
