/*
 * Builds one IFC property set named "Pset_PipeSegmentCommon_CommonPset" from up to eight optional
 * inputs. Each input that carries data becomes one property. Name, Status and the three sizes
 * become new single-value properties created in the shared database. The three boolean-like inputs
 * arrive as bounded-value properties and are renamed to fixed property names. When no input
 * produces a property, no set is made and the output stays empty. The file also declares an
 * enum-backed parameter type for duct fitting kinds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPipeSegmentCommonPset : ggGHComp
    {
        public ggCreateIFCPipeSegmentCommonPset()
            : base(ggGHConstants.NamePrefix + "CommonPset", "CommonPset", "Creates Common Pset for IfcPipeSegment", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "1.6   Properties")
        { 
        }
        /// <summary>
        /// Status values map to integers by position, NEW = 0 through UNSET = 6, and the Status
        /// input carries these integers. NOTKNOWN (5) doubles as "leave the property out".
        /// </summary>
        public enum Status { NEW, EXISTING, DEMOLISH, TEMPORARY, OTHER, NOTKNOWN, UNSET }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Na", "Name", GH_ParamAccess.item);
            ParamIfcStatus pStatus = new ParamIfcStatus();
            ggGHBasic.AddNamedValues(pStatus, Enum.GetNames(typeof(Status)));
            // The Status input defaults to NOTKNOWN (5), so an untouched component writes no
            // Status property.
            pStatus.PersistentData.Append(new GH_Integer((int)Status.NOTKNOWN));
            pManager.AddParameter(pStatus, "", "Sta", "Status", GH_ParamAccess.item);
            pManager.AddGenericParameter("IsExternal", "External", "IfcBoolean", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcLoadBearing", "LoadBearing", "IfcBoolean",GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcFireRating", "FireRating", "IfcBoolean", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "Le", "IfcPositiveLengthMeasure", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "W", "IfcPositiveLengthMeasure", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "IfcPositiveLengthMeasure", GH_ParamAccess.item);
            // Every input is optional, so any combination, including none at all, is accepted
            // without an error.
            pManager[0].Optional = pManager[1].Optional = true;
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PropertySet", "PSet", "Property Set", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_String hName = null;
            // A missing name leaves hName null, which means no "Reference" property is written.
            // The Name input is stored under the property name "Reference", not "Name".
            if(!DA.GetData(0, ref hName))
                hName = null;
            Status stat = Status.NOTKNOWN;
            int istat = 0;
            // If the Status input yields nothing, istat stays 0 and the cast gives NEW. Any other
            // integer casts to the matching member. A number outside 0–6 still casts without an
            // exception, and its ToString then yields the digits rather than a name.
            DA.GetData(1, ref istat);
            try
            {
                stat = (Status)istat;
            }
            catch (Exception) { }

            GH_IFCPropertyBoundedValue ext = null;
            if(!DA.GetData(2, ref ext))
                ext = null;
            GH_IFCPropertyBoundedValue  load = null;
            if(!DA.GetData(3, ref load))
                load = null;
            GH_IFCPropertyBoundedValue  fire = null;
            if(!DA.GetData(4, ref fire))
                fire = null;
            GH_Number hLe = null;
            if(!DA.GetData(5, ref hLe))
                hLe = null;
            GH_Number hW = null;
            if(!DA.GetData(6, ref hW))
                hW = null;
            GH_Number hH = null;
            if(!DA.GetData(7, ref hH))
                hH = null;

            List<int> uOps = new List<int>();
            List<IfcProperty> props = new List<IfcProperty>();
            if (hName != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference", new IfcLabel(hName.Value), uOps));
            // NOTKNOWN is the only status left out of the set. UNSET and OTHER are still written
            // as labels.
            if (stat != Status.NOTKNOWN)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Status", new IfcLabel(stat.ToString()), uOps));

            // Each bounded-value input is taken as it arrives and given the fixed names
            // "IsExternal", "LoadBearing" and "FireRating". Whatever name the incoming property
            // had is replaced.
            if (ext != null)
            {
                IfcPropertyBoundedValue pset = ext.Value as IfcPropertyBoundedValue;
                pset.mName = "IsExternal";
                props.Add(pset);
            }
            if (load != null)
            {
                IfcPropertyBoundedValue pset = load.Value as IfcPropertyBoundedValue;
                pset.mName = "LoadBearing";
                props.Add(pset);
            }
            if (fire != null)
            {
                IfcPropertyBoundedValue pset = fire.Value as IfcPropertyBoundedValue;
                pset.mName = "FireRating";
                props.Add(pset);
            }
            if(hLe != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Length", new IfcPositiveLengthMeasure(hLe.Value), uOps));
            if(hW != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Width", new IfcPositiveLengthMeasure(hW.Value), uOps));
            if (hH != null)
                props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Height", new IfcPositiveLengthMeasure(hH.Value), uOps));

            // The set is created, setData is run and the output is written only when at least one
            // property was collected. With, say, only Length = 2.5 supplied, the set holds a
            // single "Length" property.
            if (props.Count > 0)
            {
                GH_IFCPropertySet res = new GH_IFCPropertySet(new IfcPropertySet("Pset_PipeSegmentCommon_CommonPset", props, uOps));
                setData(belvaFenPriority.Instance.Database, uOps);
                DA.SetData(0, res);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("a1fab72f-24cd-4e30-8567-5ea64b5d50cd"); } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcComponentIcon; } }
    }

    /// <summary>
    /// Grasshopper parameter whose values come from ggCreateIFCDuctFittingType.DuctFittingTypeEnum
    /// through ggEnumParam. The fixed Guid identifies this parameter type.
    /// </summary>
    public class ParamIfcDuctFittingType : ggEnumParam<ggCreateIFCDuctFittingType.DuctFittingTypeEnum>
    {
        public ParamIfcDuctFittingType() { }
        public override System.Guid ComponentGuid
        {
            get { return new Guid("4cc886e1-24f8-4fdb-8f6d-e33a80e2123a"); }
        }
    }
}
