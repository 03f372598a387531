/*
 * Builds a Pset_WallCommon property set for one or more IFC walls in a Grasshopper component.
 * RegisterInputParams fixes the input order, and SolveInstance reads the inputs by those same
 * indices, so the two must change together. The first wall received creates the set, and each
 * optional input is copied onto it only when supplied. Any further walls are then related to the
 * same set. The step ids of the set, its properties and its first occurrence relation go with the
 * first wall's database to setData, and the set is returned wrapped in GH_IFCPropertySet.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPset_WallCommon : ggGuidCompIFC
    { 
        public ggCreateIFCPset_WallCommon()
          : base(ao.bla + awn.uzl(68506), awn.uzl(68535), awn.uzl(68540), ao.bkx, ao.blc + awn.uzl(68179)) { }
        public override GH_Exposure Exposure { get => GH_Exposure.secondary; }
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(68206), awn.uzl(66681), awn.uzl(66571), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(66577), awn.uzl(66599), awn.uzl(66597), GH_ParamAccess.item);
            // The status input is an integer index into the local Status enum; its member names
            // are listed in the description and attached as named values, so reordering Status
            // changes what stored integers mean.
            string[] names = Enum.GetNames(typeof(Status));
            // The default is (int)Status.UNSET, which is 6, so an untouched input maps to UNSET
            // and the set's Status is left unwritten.
            pManager.AddIntegerParameter(awn.uzl(67362), awn.uzl(67373), awn.uzl(67362) + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)Status.UNSET);
            // pManager[2] is the status input only because it is the third one registered above.
            Grasshopper.Kernel.Parameters.Param_Integer statusParam = (pManager[2] as Grasshopper.Kernel.Parameters.Param_Integer);
            ggGHBasic.AddNamedValues(statusParam, names);

            pManager.AddTextParameter(awn.uzl(67371), awn.uzl(67386), awn.uzl(67384), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(67106), awn.uzl(67113), awn.uzl(67127), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(67222), awn.uzl(67226), awn.uzl(67248), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(65904), awn.uzl(67113), awn.uzl(65805), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(65652), awn.uzl(66416), awn.uzl(130444), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(130115), awn.uzl(130134), awn.uzl(130132), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(130302), awn.uzl(130853), awn.uzl(130851), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(131035), awn.uzl(130134), awn.uzl(131059), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(130998), awn.uzl(67226), awn.uzl(130631), GH_ParamAccess.item);
            
            Grasshopper.Kernel.IGH_Param guid = pManager[1];
            Grasshopper.Kernel.IGH_Param status = pManager[2];
            Grasshopper.Kernel.IGH_Param acousticRating = pManager[3];
            Grasshopper.Kernel.IGH_Param fireRating = pManager[4];
            Grasshopper.Kernel.IGH_Param combustible = pManager[5];
            Grasshopper.Kernel.IGH_Param surfaceSpread = pManager[6];
            Grasshopper.Kernel.IGH_Param thermalTransmit = pManager[7];
            Grasshopper.Kernel.IGH_Param isExternal = pManager[8];
            Grasshopper.Kernel.IGH_Param loadBearing = pManager[9];
            Grasshopper.Kernel.IGH_Param extendToStructure = pManager[10];
            Grasshopper.Kernel.IGH_Param compartmentation = pManager[11];
            // Every input except the wall list at index 0 is optional, so the component needs
            // walls before it can solve; index 1, held here as guid, is read by SolveInstance as
            // the Reference text.
            guid.Optional = status.Optional = acousticRating.Optional = fireRating.Optional = combustible.Optional = surfaceSpread.Optional = thermalTransmit.Optional = isExternal.Optional = loadBearing.Optional = extendToStructure.Optional = compartmentation.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(130583), awn.uzl(130605), awn.uzl(130603), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCWall> gWalls = new List<GH_IFCWall>();
                if (DA.GetDataList(0, gWalls))
                {
                    if (gWalls.Count > 0)
                    { 
                        // The first wall hosts the new set, and its Database is the one later
                        // given to setData.
                        IfcWall header = (gWalls.First().Value as IfcWall);
                        IfcWall s = header;
                        Pset_WallCommon pset = new Pset_WallCommon(s);
                        string reference = "";
                        string acousticRating = "";
                        string fire = "";
                        string surface = "";
                        
                        // Text inputs are written only when supplied and non-empty, so an empty
                        // string leaves the property unset.
                        if(DA.GetData(1, ref reference) && !string.IsNullOrEmpty(reference))
                            pset.Reference = reference;
                        PEnum_Status status = PEnum_Status.UNSET;
                        Status status2 = Status.UNSET;
                        int foo = 0;
                        // Status is matched by member name, not by number: an input of 1 casts to
                        // Status.EXISTING, whose text "EXISTING" is then parsed into PEnum_Status,
                        // while 6 gives UNSET and skips the assignment below.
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
                        bool combustiblebool = false, isExternal = false, loadbearing = false, structure = false, comp = false;
                        // Boolean and number inputs are written whenever supplied, so a false or 0
                        // input is stored rather than skipped.
                        if (DA.GetData(5, ref combustiblebool))
                            pset.Combustible = combustiblebool;
                        if (DA.GetData(6, ref surface) && !string.IsNullOrEmpty(surface))
                            pset.SurfaceSpreadOfFlame = surface;
                        double thermalTransmittance = 0;
                        if (DA.GetData(7, ref thermalTransmittance))
                            pset.ThermalTransmittance = thermalTransmittance;
                        if (DA.GetData(8, ref isExternal))
                            pset.IsExternal = isExternal;
                        if (DA.GetData(9, ref loadbearing))
                            pset.LoadBearing = loadbearing;
                        if (DA.GetData(10, ref structure))
                            pset.ExtendToStructure = structure;
                        if (DA.GetData(11, ref comp))
                            pset.Compartmentation = comp;
                        // Collects the step ids of the set, of each property it holds and of its
                        // first occurrence relation, all before the remaining walls are related.
                        List<int> steps = new List<int>();
                        steps.Add(pset.StepId);
                        steps.AddRange(pset.HasProperties.Values.Select(x => x.StepId));
                        steps.Add(pset.DefinesOccurrence.First().StepId);

                        // Every wall after the first is attached to the same set rather than
                        // getting its own.
                        if (gWalls.Count > 1)
                            foreach (GH_IFCWall gWall in gWalls.Skip(1))
                                pset.RelateObjectDefinition((gWall.Value as IfcWall));
                        setData(s.Database, steps);
                        DA.SetData(0, new GH_IFCPropertySet(pset));
                    }
                }
            }
            catch (Exception e) 
            { 
                // Any failure is reported as an error message carrying the exception text and
                // stack trace, and the output is not set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(130789)+e.Message+e.StackTrace);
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
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(129350)); } }
        
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
