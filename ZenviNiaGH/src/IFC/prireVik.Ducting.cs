/*
 * Grasshopper components that build IFC duct segment types, pipe segment types and duct segments,
 * and register what they create with the database of belvaFenPriority.Instance. Each type
 * component reads its inputs in the same order they were registered. It turns the chosen integer
 * into this file's enum, then converts it to the IFC enum by member name. It takes a material
 * profile or profile set, creates the type with that material, and hands the step ids of every new
 * entity to setData. The segment component reads a host product, optional element parameters, a
 * duct segment type and a curve. It then builds the segment from the most specific geometry the
 * curve can be read as: a line, an arc, a polyline, or else a general curve.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;
using static ZenviNia.Ifc.DatabaseIfc;
using GH_IO.Serialization;
namespace ZenviNia.GH.IFC
{
    #region DuctSegment
    /// <summary>
    /// Integer-valued Grasshopper parameter whose named values come from DuctSegmentTypeEnum.
    /// </summary>
    public class ParamIfcDuctSegmentType : ggEnumParam<ggCreateIFCDuctSegmentType.DuctSegmentTypeEnum>
    {
        public ParamIfcDuctSegmentType() : base() { }
        public override Guid ComponentGuid => new Guid("a6b3ca6e-6aa4-4a83-ab8a-db7514c56e15");
    }

    public class ggCreateIFCDuctSegmentType : ggGuidCompIFC
    {
        /// <summary>
        /// Member names must match IfcDuctSegmentTypeEnum, because SolveInstance converts by name.
        /// The integer stored in the Type input is a position in this list, not an IFC value.
        /// </summary>
        public enum DuctSegmentTypeEnum { RIGIDSEGMENT, FLEXIBLESEGMENT, USERDEFINED, NOTDEFINED }
        public ggCreateIFCDuctSegmentType() : base("Ducting.SegmentType", "DuctSegType", "Constructs an IfcDuctSegmentType from input", CategoryIfc.DUCTING, SubCategoryIfc.IfcDuctElementType)
        { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Named values are added in declaration order, and the default is the NOTDEFINED
            // position. So an unconnected Type input still yields a value.
            ParamIfcDuctSegmentType param = new ParamIfcDuctSegmentType();
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(DuctSegmentTypeEnum)));
            param.PersistentData.Append(new GH_Integer((int)DuctSegmentTypeEnum.NOTDEFINED));
            // Inputs are read in SolveInstance by position 0 to 6. Reordering them here without
            // changing the reads there would mismatch values.
            int index = pManager.AddParameter(param, "Type", "T", "Type", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("MaterialSelect", "MS", "MaterialSelect", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Dsc", "Description", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("ElementType", "ET", "ElementType", GH_ParamAccess.item, "");
            // Guid, Description, Tag and ElementType are optional. MaterialSelect and Name are
            // required, and SolveInstance returns without output if either is missing.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "Type", "Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int index = 0;
            IfcDuctSegmentTypeEnum enumType = IfcDuctSegmentTypeEnum.NOTDEFINED;
            int typeIndex = 0;
            // Without a type value, no type is created and the output stays empty.
            if (!DA.GetData(index++, ref typeIndex))
                return;
            // Goes through the name, so for example FLEXIBLESEGMENT, which is position 1 here,
            // becomes the IFC member of the same name whatever its integer is.
            DuctSegmentTypeEnum gHType = (DuctSegmentTypeEnum)typeIndex;
            try
            {
                Enum.TryParse(gHType.ToString(), out enumType);
            }
            catch (Exception) { }
            IfcMaterialProfileSet mps = null;
            IGH_Goo goo = null;
            if (!DA.GetData(index++, ref goo))
                return;
            // In read order: input0 is Guid, input1 is Name, input2 is Description, input3 is Tag,
            // input4 is ElementType.
            string input0 = "", input1 = "", input2 = "", input3 = "", input4 = "";
            DA.GetData(index++, ref input0);
            if (!DA.GetData(index++, ref input1))
                return;
            DA.GetData(index++, ref input2);
            DA.GetData(index++, ref input3);
            DA.GetData(index++, ref input4);

            // Collects the step ids of entities created in this solve, for setData.
            List<int> entities = new List<int>();
            // MaterialSelect may hold either a single material profile or a whole profile set, and
            // the two are handled differently below.
            GH_IFCMaterialProfile gH_IFC = goo as GH_IFCMaterialProfile;
            GH_IFCMaterialProfileSet GH_IFC2 = goo as GH_IFCMaterialProfileSet;
            if (gH_IFC != null)
            {
                // A profile that already belongs to a profile set is rejected, unless the database
                // release is IFC2x3.
                if((gH_IFC.Value as IfcMaterialProfile).ToMaterialProfileSet!=null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid MaterialProfile input");
                    return;
                }
                // A single profile is wrapped in a new set named after the type, and that new set
                // is recorded as created here.
                mps = new IfcMaterialProfileSet(input1, gH_IFC.Value as IfcMaterialProfile) { Description = input2 };
                entities.Add(mps.StepId);
            }
            else if (GH_IFC2 != null)
                mps = GH_IFC2.Value as IfcMaterialProfileSet;
            else 
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Material input");
                return;
            }
            // Created directly in the shared database. The Guid comes from getGuid applied to the
            // Guid input, which defaults to an empty string.
            IfcDuctSegmentType ductType = new IfcDuctSegmentType(belvaFenPriority.Instance.Database, input1, enumType)
            { Guid = getGuid(input0), Description = input2, Tag = input3, ElementType = input4 };
            ductType.SetMaterial(mps);
            entities.Add(ductType.StepId);
            // Passes the new step ids, at most the profile set and the type, to setData before the
            // output is set.
            setData(belvaFenPriority.Instance.Database, entities);
            DA.SetData(0, new GH_IFCDuctSegmentType(ductType));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{f5e587e9-f47a-48cf-890b-66363dfe181d}"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfh; } }
    }
    #endregion

    #region PipeSegment
    /// <summary>
    /// Integer-valued Grasshopper parameter whose named values come from PipeSegmentTypeEnum.
    /// </summary>
    public class ParamIfcPipeSegmentType : ggEnumParam<ggCreateIFCPipeSegmentType.PipeSegmentTypeEnum>
    {
        public ParamIfcPipeSegmentType() : base() { }
        public override Guid ComponentGuid => new Guid("7caa0c54-d3e5-4e8f-84d5-fa861d997b60");
    }
    /// <summary>
    /// Follows the same input layout, material handling and registration steps as the duct segment
    /// type component, but builds an IfcPipeSegmentType.
    /// </summary>
    public class ggCreateIFCPipeSegmentType : ggGuidCompIFC
    {
        /// <summary>
        /// Member names must match IfcPipeSegmentTypeEnum, because SolveInstance converts by name.
        /// Besides the duct members, this list also offers GUTTER and SPOOL.
        /// </summary>
        public enum PipeSegmentTypeEnum
        {
            FLEXIBLESEGMENT,
            RIGIDSEGMENT,
            GUTTER,
            SPOOL,
            USERDEFINED,
            NOTDEFINED
        }
        public ggCreateIFCPipeSegmentType() : base("Ducting.PipeType", "PipeSegType", "Constructs an IfcPipeSegmentType from input", CategoryIfc.DUCTING, SubCategoryIfc.IfcPipeElementType)
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcPipeSegmentType param = new ParamIfcPipeSegmentType();
            // Named values are added in declaration order, with NOTDEFINED as the default
            // position.
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(PipeSegmentTypeEnum)));
            param.PersistentData.Append(new GH_Integer((int)PipeSegmentTypeEnum.NOTDEFINED));
            int index = pManager.AddParameter(param, "Type", "T", "Type", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("MaterialSelect", "MS", "MaterialSelect", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Guid", "Guid", "Guid", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "Dsc", "Description", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("ElementType", "ET", "ElementType", GH_ParamAccess.item, "");
            // Guid, Description, Tag and ElementType are optional. MaterialSelect and Name are
            // required.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "Type", "Type", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int index = 0;
            IfcPipeSegmentTypeEnum enumType = IfcPipeSegmentTypeEnum.NOTDEFINED;
            int typeIndex = 0;
            if (!DA.GetData(index++, ref typeIndex))
                return;
            PipeSegmentTypeEnum gHType = (PipeSegmentTypeEnum)typeIndex;
            try
            {
                // Converts by name, so for example GUTTER, which is position 2 here, becomes the
                // IFC member of that name.
                Enum.TryParse(gHType.ToString(), out enumType);
            }
            catch (Exception) { }
            IfcMaterialProfileSet mps = null;
            IGH_Goo goo = null;
            if (!DA.GetData(index++, ref goo))
                return;
            string input0 = "", input1 = "", input2 = "", input3 = "", input4 = "";
            DA.GetData(index++, ref input0);
            if (!DA.GetData(index++, ref input1))
                return;
            DA.GetData(index++, ref input2);
            DA.GetData(index++, ref input3);
            DA.GetData(index++, ref input4);

            List<int> entities = new List<int>();
            GH_IFCMaterialProfile gH_IFC = goo as GH_IFCMaterialProfile;
            GH_IFCMaterialProfileSet GH_IFC2 = goo as GH_IFCMaterialProfileSet;
            if (gH_IFC != null)
            {
                // A profile that already belongs to a profile set is rejected, unless the database
                // release is IFC2x3.
                if ((gH_IFC.Value as IfcMaterialProfile).ToMaterialProfileSet != null && belvaFenPriority.Instance.Database.mRelease != ReleaseVersion.IFC2x3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid MaterialProfile input");
                    return;
                }
                // A single profile is wrapped in a new set named after the type, and that set's
                // step id is recorded.
                mps = new IfcMaterialProfileSet(input1, gH_IFC.Value as IfcMaterialProfile) { Description = input2 };
                entities.Add(mps.StepId);
            }
            else if (GH_IFC2 != null)
                mps = GH_IFC2.Value as IfcMaterialProfileSet;
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Material input");
                return;
            }
            // Despite its name, ductType holds the pipe segment type.
            IfcPipeSegmentType ductType = new IfcPipeSegmentType(belvaFenPriority.Instance.Database, input1, enumType)
            { Guid = getGuid(input0), Description = input2, Tag = input3, ElementType = input4 };
            ductType.SetMaterial(mps);
            entities.Add(ductType.StepId);
            // Registers the new profile set, if any, together with the pipe type.
            setData(belvaFenPriority.Instance.Database, entities);
            DA.SetData(0, new GH_IFCPipeSegmentType(ductType));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{71E9DB55-590E-42D2-8C5E-9B38C78F5DE0}"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfh; } }
    }
    #endregion

    #region DuctSegment
    /// <summary>
    /// Builds an IfcDuctSegment placed under a host product, typed by a duct segment type and
    /// shaped from a curve. It is hidden from the Grasshopper toolbar.
    /// </summary>
    public class ggCreateIFCDuctSegmentSS : ggCreateIFCElementGeneric
    {
        public ggCreateIFCDuctSegmentSS() : base("Ducting.Segment", "DuctSeg", "Constructs an IfcDuctSegment from input", CategoryIfc.DUCTING, SubCategoryIfc.IfcDuctElement)
        { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only Parameters is optional. PointReference has MID as persistent data, so it always
            // has a value unless cleared.
            int index = pManager.AddGeometryParameter("Host", "H", "Host product", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("Parameters", "P", "Optional element parameters", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("Type", "T", "IfcDuctSegmentType", GH_ParamAccess.item);
            index = pManager.AddCurveParameter("ShapeCurve", "SC", "Representation of Ducting via curve", GH_ParamAccess.item);
            ParamIfcCardinalPointReference param = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(IfcCardinalPointReference)));
            param.PersistentData.Append(new GH_Integer((int)IfcCardinalPointReference.MID));
            index = pManager.AddParameter(param, "PointReference", "PR", "PointReference", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Shape", "Shape", "Shape", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int index = 0;
            GH_IFCProduct ghProduct = null;
            if (!DA.GetData(index++, ref ghProduct))
                return;
            // Tolerances come from the host product's own database. They decide below whether the
            // curve counts as linear or as an arc.
            DatabaseIfc model = ghProduct.Value.Database;
            double tol = model.Tolerance, ang = model.ToleranceAngleRadians;
            GH_IFCElemParams ghElem = new GH_IFCElemParams();
            // When no element parameters are given, a fresh parameter object receives a Guid from
            // getGuid(""). Its other fields are copied onto the segment as they are.
            if (!DA.GetData(index, ref ghElem))
                ghElem.Value.Guid = getGuid("");
            index++;
            GH_IFCDuctSegmentType mType = null;
            // The type must already be a duct segment type wrapper, otherwise nothing is built.
            if (!DA.GetData(index++, ref mType))
                return;
            GH_Curve crv = null;
            if (!DA.GetData(index++, ref crv))
                return;
            IfcCardinalPointReference cpr = IfcCardinalPointReference.MID;
            int enumIndex = 0;
            // The return value is ignored, so enumIndex keeps 0 only if no value at all arrives.
            DA.GetData(index++, ref enumIndex);
            try
            {
                cpr = (IfcCardinalPointReference)(enumIndex);
            }
            catch (Exception) { }
            // Each IfcDuctSegment constructor below is given this list to fill with the step ids
            // of the entities it creates.
            List<int> entities = new List<int>();
            // Line is tested first, because a straight curve would also pass the polyline test.
            // Only the end points are kept, so a straight polyline with inner vertices becomes one
            // two-point line.
            if (crv.Value.IsLinear(tol))
            {
                Line ln = new Line(crv.Value.PointAtStart, crv.Value.PointAtEnd);
                IfcDuctSegment ductSeg = new IfcDuctSegment((IfcProduct)ghProduct.Value, (IfcDuctSegmentType)mType.Value, ln, cpr, null, entities)
                {
                    Guid = ghElem.Value.Guid,
                    Name = ghElem.Value.Name,
                    Description = ghElem.Value.Description,
                    ObjectType = ghElem.Value.ObjectType,
                    Tag = ghElem.Value.Tag
                };
                if (ductSeg == null)
                    return;
                setData(belvaFenPriority.Instance.Database, entities);
                DA.SetData(0, new GH_IFCElement(ductSeg));
                return;
            }
            Arc arc = Arc.Unset;
            // Checked with the model tolerance, after the line test, so curved arcs reach here
            // while straight ones have already been handled.
            if (crv.Value.TryGetArc(out arc, tol))
            {
                IfcDuctSegment ductSeg = new IfcDuctSegment((IfcProduct)ghProduct.Value, (IfcDuctSegmentType)mType.Value, arc, cpr, null, entities)
                {
                    Guid = ghElem.Value.Guid,
                    Name = ghElem.Value.Name,
                    Description = ghElem.Value.Description,
                    ObjectType = ghElem.Value.ObjectType,
                    Tag = ghElem.Value.Tag
                };
                if (ductSeg == null)
                    return;
                setData(belvaFenPriority.Instance.Database, entities);
                DA.SetData(0, new GH_IFCElement(ductSeg));
                return;
            }
            Polyline pl = new Polyline();
            // The polyline overload takes no cardinal point reference, so cpr is not used for
            // polyline shapes.
            if (crv.Value.TryGetPolyline(out pl))
            {
                IfcDuctSegment ductSeg = new IfcDuctSegment((IfcProduct)ghProduct.Value, (IfcDuctSegmentType)mType.Value, pl, null, entities)
                {
                    Guid = ghElem.Value.Guid,
                    Name = ghElem.Value.Name,
                    Description = ghElem.Value.Description,
                    ObjectType = ghElem.Value.ObjectType,
                    Tag = ghElem.Value.Tag
                };
                if (ductSeg == null)
                    return;
                setData(belvaFenPriority.Instance.Database, entities);
                DA.SetData(0, new GH_IFCElement(ductSeg));
                return;
            }
            // Any other curve goes to the general overload. DuplicateCurve gives it a separate
            // copy rather than the input's curve object.
            Curve c = crv.Value.DuplicateCurve();
            IfcDuctSegment ductSegment = new IfcDuctSegment((IfcProduct)ghProduct.Value, (IfcDuctSegmentType)mType.Value, c, cpr, null, entities)
            {
                Guid = ghElem.Value.Guid,
                Name = ghElem.Value.Name,
                Description = ghElem.Value.Description,
                ObjectType = ghElem.Value.ObjectType,
                Tag = ghElem.Value.Tag
            };
            if (ductSegment == null)
                return;
            // Registers every entity the constructor reported, then outputs the segment.
            setData(belvaFenPriority.Instance.Database, entities);
            DA.SetData(0, new GH_IFCElement(ductSegment));
        }



        public override Guid ComponentGuid
        {
            get { return new Guid("beada8a0-b20e-4ed0-ac51-b1259f06ccb5"); }
        }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfh; } }
    }
    #endregion
}
