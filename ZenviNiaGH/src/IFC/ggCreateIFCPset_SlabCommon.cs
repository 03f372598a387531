/*
 * Builds a Pset_SlabCommon property set in a Grasshopper component. The first connected slab seeds
 * the set, and each optional input that is supplied overwrites one property. Any further slabs are
 * then related to the same set. The step ids of the set, its property values and its first
 * occurrence relationship are passed to setData with the slab's database. The set is then output
 * wrapped in GH_IFCPropertySet, and any exception becomes an error message on the component
 * instead.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_SlabCommon : ggGuidCompIFC
    {
        /// <summary>
        /// Secondary exposure places this component below the primary ones in its ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public ggCreateIFCPset_SlabCommon() : base("ggCreateIFCPest_SlabCommon", "Pset_SlabCommon",
            "Create IFC Property Set: Pset_SlabCommon (Slab)", CategoryIFC.ggAddPset, "Advanced Properties [ALPHA]")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Slabs are read as a list so that several slabs can share one property set; this is
            // the only required input.
            int index = pManager.AddGeometryParameter("Slab", "Slab", "GH_IFCSlab to assign property set", GH_ParamAccess.list);
            pManager.AddTextParameter("Reference", "Reference", "Optional PropertySetDefinition reference, not typically provided", GH_ParamAccess.item);
            // The default is (int)Status.UNSET, which is 6 by the order of the nested enum, so an
            // unconnected Status input still yields a value, and that value writes no Status.
            index = pManager.AddIntegerParameter("Status", "Status", "Status of the work on the object" + ggGHBasic.GetGraftEnumName<Status>(), GH_ParamAccess.item, (int)Status.UNSET);
            ggGHBasic.SetGraftEnum(pManager[index] as Param_Integer, typeof(Status));
            pManager.AddTextParameter("AcousticRating", "AcousticRating", "Acoustic performance classification rating in accordance with project acoustic specification", GH_ParamAccess.item);
            pManager.AddTextParameter("FireRating", "FireRating", "Fire resistance rating in accordance with standard agreed upon for the project, e.g. BS 476-20", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("PitchAngle", "PitchAngle", "PitchAngle of the slab in relationship to the horizontal direction which is always in the local Z vector direction of the object coordinate system", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Combustible", "Combustible", "Whether the slab is combustible", GH_ParamAccess.item);
            pManager.AddTextParameter("SurfaceSpreadOfFlame", "SurfaceSpreadOfFlame", "Surface spread of flame classification per given national regulations for the project", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Compartmentation", "Compartmentation", "Whether the slab acts as a fire compartmentation boundary", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsExternal", "IsExternal", "TRUE if thermal transmission is in the direction of the space boundary; FALSE if in the reverse direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("ThermalTransmittance", "ThermalTransmittance", "Overall thermal heat transmission coefficient measured as an areal heat transmission value", GH_ParamAccess.item);
            pManager.AddBooleanParameter("LoadBearing", "LoadBearing", "Indication whether the slab is designed to support the formation of new slabs above at different levels", GH_ParamAccess.item);

            // Every input except the slab list is optional, so GetData on an empty input returns
            // false and the matching property is left unset.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional
                = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcPropertySet", "IfcPropertySet", "GH IFC Property Set with contents of Pset_SlabCommon", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCSlab> slabs = new List<GH_IFCSlab>();
                // Nothing is output when the list cannot be read or holds no slabs.
                if (DA.GetDataList<GH_IFCSlab>(0, slabs))
                {
                    if (slabs.Count > 0)
                    {
                        // Only the first slab constructs the set; the remaining slabs are attached
                        // after the id list is built.
                        IfcSlab slab = (slabs.First() as GH_IFCSlab).Value as IfcSlab;
                        Pset_SlabCommon pset = new Pset_SlabCommon(slab);
                        string sRef = "";
                        string sAR = "", sFR = "";

                        if (DA.GetData<string>(1, ref sRef))
                        {
                            // Empty reference text is skipped, so the property is not written with
                            // an empty string.
                            if (!string.IsNullOrEmpty(sRef))
                                pset.Reference = sRef;
                        }

                        PEnum_Status status = PEnum_Status.UNSET;
                        Status stat = Status.UNSET;
                        int iStatus = 0;
                        // The integer is cast to the nested Status enum and its member name is
                        // parsed into PEnum_Status, so the two enums are matched by name, not by
                        // number: input 1 gives Status.EXISTING, whose name "EXISTING" is then
                        // parsed into PEnum_Status.
                        if (DA.GetData<int>(2, ref iStatus))
                        {
                            try
                            {
                                stat = (Status)iStatus;
                                Enum.TryParse<PEnum_Status>(stat.ToString(), out status);
                            }
                            catch (Exception) { status = PEnum_Status.UNSET; }
                        }
                        // UNSET, whether it comes from the initial value or from the default
                        // input, means Status is not assigned.
                        if (status != PEnum_Status.UNSET)
                            pset.Status = status;
                        if (DA.GetData<string>(3, ref sAR))
                        {
                            if (!string.IsNullOrEmpty(sAR))
                                pset.AcousticRating = sAR;
                        }
                        if (DA.GetData<string>(4, ref sFR))
                        {
                            if (!string.IsNullOrEmpty(sFR))
                                pset.FireRating = sFR;
                        }
                        bool bC = false;
                        bool bExt = false, bLB = false, bCompartmentation = false;
                        double thermTransmit = 0, dPA = 0;
                        // Numbers and booleans are written whenever they are supplied, so 0 or
                        // false is stored as a real value, unlike the empty strings skipped for
                        // the text inputs.
                        if (DA.GetData<double>(5, ref dPA))
                            pset.PitchAngle = dPA;
                        if (DA.GetData<bool>(6, ref bC))
                            pset.Combustible = bC;
                        string sST = "";
                        if (DA.GetData<string>(7, ref sST))
                        {
                            if (!string.IsNullOrEmpty(sST))
                                pset.SurfaceSpreadOfFlame = sST;
                        }
                        if (DA.GetData<bool>(8, ref bCompartmentation))
                            pset.Compartmentation = bCompartmentation;
                        if (DA.GetData<bool>(9, ref bExt))
                            pset.IsExternal = bExt;
                        if (DA.GetData<double>(10, ref thermTransmit))
                            pset.ThermalTransmittance = thermTransmit;
                        if (DA.GetData<bool>(11, ref bLB))
                            pset.LoadBearing = bLB;

                        // The ids are collected before the other slabs are related. They therefore
                        // cover the set, each of its property values and the first occurrence
                        // relationship as it stood with only the first slab.
                        List<int> ids = new List<int>();
                        ids.Add(pset.StepId); ids.AddRange(pset.HasProperties.Values.Select(x => x.StepId)); ids.Add(pset.DefinesOccurrence.First().StepId);
                        if (slabs.Count > 1)
                        {
                            // Each further slab is attached to this same set through
                            // RelateObjectDefinition rather than getting a set of its own.
                            foreach (GH_IFCSlab slabgh in slabs.Skip(1))
                                pset.RelateObjectDefinition(slabgh.Value as IfcSlab);
                        }
                        // The ids go to the base class together with the first slab's database,
                        // before the wrapped set is output.
                        setData(slab.Database, ids);
                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateIFCPset_SlabCommon Exception:\n" + ex.Message + ex.StackTrace); }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved files by this fixed GUID, so changing it
        /// would stop existing definitions from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("8fe0e7c7-7d9c-4fa6-908c-506f54eb1a67"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.ggCreateIFCPset_SlabCommon; } }
        /// <summary>
        /// Member order fixes the integers accepted by the Status input, from NEW as 0 to UNSET as
        /// 6. The member names are what SolveInstance parses into PEnum_Status.
        /// </summary>
        public enum Status { NEW, EXISTING, DEMOLISH, TEMPORARY, OTHER, NOTKNOWN, UNSET }
    }
}
