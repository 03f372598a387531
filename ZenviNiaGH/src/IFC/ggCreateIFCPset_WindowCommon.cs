/*
 * Builds a Pset_WindowCommon property set for one or more IFC windows in a Grasshopper component.
 * The eighteen inputs registered in RegisterInputParams are read back by index in SolveInstance,
 * so their order is a contract between the two methods. The first window received creates the set,
 * and each optional input is written onto it only when supplied. Text inputs must also be
 * non-empty to be written. Further windows are then related to the same set. The step ids of the
 * set, its properties and its first occurrence relation go with the first window's database to
 * setData, and the set is output wrapped in GH_IFCPropertySet.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_WindowCommon : ggGuidCompIFC
    {
        public ggCreateIFCPset_WindowCommon()
          : base(ao.bla + awn.uzl(129377), awn.uzl(129407), awn.uzl(129284), ao.bkx, ao.blc + awn.uzl(129305)) { }
        public override GH_Exposure Exposure { get => GH_Exposure.secondary; }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(129332), awn.uzl(129343), awn.uzl(129341), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(129475), awn.uzl(129481), awn.uzl(129532), GH_ParamAccess.item);
            // The status input is an integer index into the local Status enum; its names are shown
            // in the description and attached as named values, so reordering Status changes what
            // saved integers mean.
            string[] names = Enum.GetNames(typeof(Status));
            // The default is (int)Status.UNSET, which is 6, so leaving the input alone keeps the
            // set's Status unwritten.
            pManager.AddIntegerParameter(awn.uzl(129258), awn.uzl(122982), awn.uzl(129258) + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)Status.UNSET);
            // Index 2 is the status input only because it is registered third.
            Param_Integer statusParam = pManager[2] as Param_Integer;
            ggGHBasic.AddNamedValues(statusParam, names);

            pManager.AddTextParameter(awn.uzl(122988), awn.uzl(123007), awn.uzl(123005), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(122047), awn.uzl(122725), awn.uzl(122723), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(122818), awn.uzl(122725), awn.uzl(122837), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(122808), awn.uzl(122447), awn.uzl(122445), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(122615), awn.uzl(122616), awn.uzl(122502), GH_ParamAccess.item);
            
            // Inputs 7 to 9 are numbers read as infiltration, thermal transmittance and glazing
            // area fraction, and inputs 10 to 14 are booleans for external sill, internal sill,
            // drive, smoke stop and fire exit.
            pManager.AddNumberParameter(awn.uzl(120914), awn.uzl(120955), awn.uzl(120953), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(120892), awn.uzl(121032), awn.uzl(121046), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(121612), awn.uzl(122982), awn.uzl(121628), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(120577), awn.uzl(122982), awn.uzl(119292), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(114483), awn.uzl(114624), awn.uzl(114638), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(108897), awn.uzl(122982), awn.uzl(108919), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(107874), awn.uzl(122447), awn.uzl(105234), GH_ParamAccess.item);


            // Inputs 15 to 17 are text read as water tightness, mechanical load and wind load
            // ratings.
            pManager.AddTextParameter(awn.uzl(105037), awn.uzl(129343), awn.uzl(105062), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(105158), awn.uzl(105179), awn.uzl(101800), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(101384), awn.uzl(129343), awn.uzl(101422), GH_ParamAccess.item);
            Grasshopper.Kernel.IGH_Param guid = pManager[1];
            Grasshopper.Kernel.IGH_Param status = pManager[2];
            Grasshopper.Kernel.IGH_Param acousticRating = pManager[3];
            Grasshopper.Kernel.IGH_Param fireRating = pManager[4];
            Grasshopper.Kernel.IGH_Param securityRating = pManager[5];
            Grasshopper.Kernel.IGH_Param isExternal = pManager[6];
            Grasshopper.Kernel.IGH_Param infiltration = pManager[7];
            Grasshopper.Kernel.IGH_Param thermalTransmit = pManager[8];
            Grasshopper.Kernel.IGH_Param glazingArea = pManager[9];
            Grasshopper.Kernel.IGH_Param sillExt = pManager[10];
            Grasshopper.Kernel.IGH_Param sillInt = pManager[11];
            Grasshopper.Kernel.IGH_Param drive = pManager[12];
            Grasshopper.Kernel.IGH_Param smokeStop = pManager[13];
            Grasshopper.Kernel.IGH_Param fireExit = pManager[14];
            Grasshopper.Kernel.IGH_Param waterT = pManager[15];
            Grasshopper.Kernel.IGH_Param mechLoad = pManager[16];
            Grasshopper.Kernel.IGH_Param wind = pManager[17];
            // Every input except the window list at index 0 is optional, so the component waits
            // only for windows; index 1, held here as guid, is read as the Reference text.
            guid.Optional = status.Optional = acousticRating.Optional = fireRating.Optional = securityRating.Optional = isExternal.Optional = infiltration.Optional = thermalTransmit.Optional = glazingArea.Optional = sillExt.Optional = sillInt.Optional = drive.Optional = smokeStop.Optional = fireExit.Optional = waterT.Optional = mechLoad.Optional = wind.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(101513), awn.uzl(101562), awn.uzl(102219), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCWindow> gWindows = new List<GH_IFCWindow>();
                if (DA.GetDataList(0, gWindows))
                {
                    if (gWindows.Count > 0)
                    {
                        // The first window hosts the set, and its Database is the one passed to
                        // setData.
                        IfcWindow header = (gWindows.First().Value as IfcWindow);
                        IfcWindow s = header;
                        Pset_WindowCommon pset = new Pset_WindowCommon(s);
                        string reference = "";
                        string acousticRating = "";
                        string fire = "";
                        string security = "";
                        string water = "";
                        string mechanical = "";
                        string windLoad = "";
                        // Text inputs are written only when supplied and non-empty, so an empty
                        // string leaves the property unset.
                        if (DA.GetData(1, ref reference) && !string.IsNullOrEmpty(reference))
                            pset.Reference = reference;
                        PEnum_Status status = PEnum_Status.UNSET;
                        Status status2 = Status.UNSET;
                        int foo = 0;
                        // Status is matched by name: an input of 2 casts to Status.DEMOLISH, whose
                        // text "DEMOLISH" is parsed into PEnum_Status, while the default 6 yields
                        // UNSET and skips the assignment below.
                        if (DA.GetData(2, ref foo))
                        {
                            try
                            {
                                status2 = (Status)foo;
                                Enum.TryParse<PEnum_Status>(status2.ToString(), out status);
                            }
                            catch (Exception)
                            {
                                status = PEnum_Status.UNSET;
                            }
                        }
                        if (status != PEnum_Status.UNSET)
                            pset.Status = status;

                        if (DA.GetData(3, ref acousticRating) && !string.IsNullOrEmpty(acousticRating))
                            pset.AcousticRating = acousticRating;
                        if (DA.GetData(4, ref fire) && !string.IsNullOrEmpty(fire))
                            pset.FireRating = fire;
                        if (DA.GetData(5, ref security) && !string.IsNullOrEmpty(security))
                            pset.SecurityRating = security;
                        // Boolean inputs are written whenever supplied, so a false value is stored
                        // rather than skipped.
                        bool external = false, sillExternal = false, sillInternal = false, drive = false, smoke = false, fireExit = false;
                        if (DA.GetData(6, ref external))
                            pset.IsExternal = external;
                        // Declaration order differs from index order: infiltration is index 7, tt
                        // is 8 and gfa is 9, and a supplied 0 is still written.
                        double tt = 0, infiltration = 0, gfa = 0;
                        if (DA.GetData(7, ref infiltration))
                            pset.Infiltration = infiltration;
                        if (DA.GetData(8, ref tt))
                            pset.ThermalTransmittance = tt;
                        if (DA.GetData(9, ref gfa))
                            pset.GlazingAreaFraction = gfa;
                        if (DA.GetData(10, ref sillExternal))
                            pset.HasSillExternal = sillExternal;
                        if (DA.GetData(11, ref sillInternal))
                            pset.HasSillInternal = sillInternal;
                        if (DA.GetData(12, ref drive))
                            pset.HasDrive = drive;
                        if (DA.GetData(13, ref smoke))
                            pset.SmokeStop = smoke;
                        if (DA.GetData(14, ref fireExit))
                            pset.FireExit = fireExit;
                        if (DA.GetData(15, ref water) && !string.IsNullOrEmpty(water))
                            pset.WaterTightnessRating = water;
                        if (DA.GetData(16, ref mechanical) && !string.IsNullOrEmpty(mechanical))
                            pset.MechanicalLoadRating = mechanical;
                        if (DA.GetData(17, ref windLoad) && !string.IsNullOrEmpty(windLoad))
                            pset.WindLoadRating = windLoad;
                        // Collects the step ids of the set, of each property it holds and of its
                        // first occurrence relation, before any further windows are related.
                        List<int> steps = new List<int>();
                        steps.Add(pset.StepId);
                        steps.AddRange(pset.HasProperties.Values.Select(x => x.StepId));
                        steps.Add(pset.DefinesOccurrence.First().StepId);

                        // Every window after the first is attached to the same set instead of
                        // receiving its own.
                        if (gWindows.Count > 1)
                            foreach (GH_IFCWindow gWIndow in gWindows.Skip(1))
                                pset.RelateObjectDefinition((gWIndow.Value as IfcWindow));
                        setData(s.Database, steps);
                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure becomes an error message with the exception text and stack trace,
                // and the output is not set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(102243) + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Member positions are the integer values of the status input, and member names are
        /// matched to PEnum_Status by text.
        /// </summary>
        public enum Status
        {
            NEW,
            EXISTING,
            DEMOLISH,
            TEMPORARY,
            OTHER,
            NOTKNOWN,
            UNSET
        }
        
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this Guid, so it must stay
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(102327)); } }
        
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
