/*
 * Builds an IFC profile from one closed boundary curve and optional void curves. Each curve may
 * already be an IFC curve or anything castable to a Rhino curve; Rhino curves are converted into
 * the shared model, and their step ids are collected. With no voids the result is an area-type
 * arbitrary closed profile; otherwise it is a profile with voids. The collected ids and the
 * profile's own id are handed to setData.
 */
using ZenviNia.Ifc;
using ZenviNia.Structure;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry.Intersect;
using System.Windows.Forms;
using ZenviNia.Structure.Props;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Defines an arbitrary profile that defined by a single closed curve.
	/// </summary>
	public class ggCreateIFCArbitraryClosedProfileDef : ggGHComp
	{

		/// <summary>
		/// Returns the unique ID for this object.
		/// </summary>
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("06dace1e-609d-43a2-9135-73c153642e26");
			}
		}

		/// <summary>
		/// Returns the icon displayed in the graphical user interface for this component.
		/// </summary>
		protected override Bitmap Icon
		{
			get
			{
				return Properties.Resources.vgj;
			}
		}
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.quarternary;
			}
		}

		/// <summary>
		/// Initializes a new instance of the ggCreateIFCArbitraryClosedProfileDef class.
		/// </summary>
		public ggCreateIFCArbitraryClosedProfileDef()
		  : base(string.Concat(Global_Proc.IfcPrefix, "Arbitrary Closed Profile Def"), "ArbClosedDef",
			  "Create IfcArbitraryClosedProfileDef",
			  Global_Proc.ProductName,
			  string.Concat(Global_Proc.SubSectionPrefix, "Profile"))
		{
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			// Only input 2 is marked optional, so without a Name SolveInstance returns before
			// building anything.
			int index = pManager.AddTextParameter("Name", "Name", "Optional name for profile definition", GH_ParamAccess.item);

			pManager.AddGenericParameter("Curve", "C", "IFC or Rhino Curve type Geometry with 3D (IFC supports only planar) representation that forms the Curve", GH_ParamAccess.item);
			pManager.AddGenericParameter("VoidCurves", "VC", "Optionally a list of IFC or Rhino Curve type Geometry with 3D (IFC only support planar) representation that form void curves in profiles", GH_ParamAccess.list);
			pManager[2].Optional = true;
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IfcClosedProfDef", "CPD", "IFC ProfileDef that represents an arbitrary profile associated with Curve", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);

			string name = null;
			if (!DA.GetData(0, ref name))
				return;

			IGH_Goo extS = null;
			if (!DA.GetData(1, ref extS))
				return;

			var model = belvaFenPriority.Instance.Database;
			// Step ids of entities converted during this solve, passed to setData with the model.
			List<int> dependents = new List<int>();
			IfcBoundedCurve ep = null;
			Curve c = null;
			GH_IFCBoundedCurve gep = extS as GH_IFCBoundedCurve;
			if (gep != null)
			{
				ep = gep.Value as IfcBoundedCurve;
				try
				{
					// The Rhino geometry of an IFC curve is used only for the closed test; if
					// conversion throws, c stays null and the curve counts as closed.
					c = ep.Curve();
				}
				catch { }
			}
			else if (extS.CastTo<Curve>(out c))
				ep = IfcBoundedCurve.convertToIFCCurve(model, c, new IfcRepresentationItem.ConvertCurveOptions(model), dependents);
			// A null c passes this test. A failed cast also leaves ep null, and that case is
			// reported just below.
			bool isClosed = c == null || c.IsClosed;

			if (ep == null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognised type for Curve");
				return;
			}

			IfcProfileDef prof = null;
			if (!isClosed)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Curve must be closed");
				// Curves converted so far are still passed to setData, although no profile is
				// output.
				setData(model, dependents);
				return;
			}
			else
			{
				List<IGH_Goo> VCurves = new List<IGH_Goo>();
				List<IfcCurve> extVCurves = new List<IfcCurve>();
                // With no void curves supplied, this returns false and extVCurves stays empty.
                if (DA.GetDataList(2, VCurves))
                {
                    foreach (IGH_Goo vc in VCurves)
                    {
                        GH_IFCCurve gvec = vc as GH_IFCCurve;
						if (gvec != null)
							extVCurves.Add(gvec.Value as IfcCurve);
                        else if (vc.CastTo(out c))
                        {
                            // A null result, which the message ties to a non-planar curve, stops
                            // the solve after passing on what was converted.
                            IfcCurve iC = IfcBoundedCurve.convertToIFCCurve(model, c, new IfcRepresentationItem.ConvertCurveOptions(model), dependents);
							if (iC != null)
								extVCurves.Add(iC);
							else
							{
								AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Void Curve failed to convert to IfcCurve [must be planar]");
								setData(model, dependents);
								return;
							}
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognised type for VCurve");
                            setData(model, dependents);
                            return;
                        }
                    }
                }

				// For example, a boundary with two voids gives a profile with voids holding both;
				// a boundary alone gives an area-type closed profile.
				if (extVCurves.Count == 0)
                    prof = new IfcArbitraryClosedProfileDef(name, ep) { ProfileType = IfcProfileTypeEnum.AREA };
                else
                    prof = new IfcArbitraryProfileDefWithVoids(name, ep, extVCurves);
            }

            if (prof == null)
            {
                return;
            }

            // The profile's own id is recorded alongside the ids of its converted curves.
            dependents.Add(prof.StepId);

            DA.SetData(0, new GH_IFCProfileDef(prof));
            // Registers the ids against the profile's own database rather than the model fetched
            // above.
            setData(prof.Database, dependents);
        }
    }
}
