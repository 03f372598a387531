/*
 * Turns a load case, a set of structural members and a load vector into IFC structural action
 * objects. One component puts point forces and moments on point connections, and the other puts
 * linear forces along curve members. Each SolveInstance reads its inputs in a fixed nested
 * sequence and stops with no output as soon as a required input is missing. It then scales the
 * vector by a unit factor and creates a load entity in the shared database. Finally it asks the
 * load case to build the actions and passes the collected entity ids to setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCStructuralLoadPoint : ggGHComp
	{
		public ggCreateIFCStructuralLoadPoint()
			: base(Lab.Prefix + "LoadPoint", "LoadPoint", "LoadPoint", Lab.Category, Lab.SubCategoryPrefix + "Structure")
		{
		}
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

		public override void ClearData()
		{
			base.ClearData();
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Load CaseParams", "Load CaseParams", "Load CaseParams", GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
			// The parameter is declared as geometry, but SolveInstance reads this list as
			// GH_IFCStructuralPointConnection wrappers.
			pManager.AddGeometryParameter("Points", "Points", "Points", GH_ParamAccess.list);
			pManager.AddVectorParameter("Force", "Force", "Force", GH_ParamAccess.item);
			pManager.AddVectorParameter("Moment", "Moment", "Moment", GH_ParamAccess.item, new Vector3d(0, 0, 0));
			pManager.AddBooleanParameter("Global", "Global", "Global", GH_ParamAccess.item, true);
			ParameterForceUnit pfu = new ParameterForceUnit();
			// Persistent data makes the force unit default to integer 1, which SolveInstance later
			// casts to Units.Force.
			pfu.PersistentData.Append(new GH_Integer(1));
			pManager.AddParameter(pfu, "Force Unit", "\u25BA F", "Force Unit", GH_ParamAccess.item);
			ggGHBasic.AddNamedValues(pfu, Enum.GetNames(typeof(Units.Force)));
			ParameterMomentUnit pmu = new ParameterMomentUnit();
			// The moment unit defaults to integer 2, which is later cast to Units.Moment.
			pmu.PersistentData.Append(new GH_Integer(2));
			ggGHBasic.AddNamedValues(pmu, Enum.GetNames(typeof(Units.Moment)));
			pManager.AddParameter(pmu, "MomentUnit", "\u25BA F", "MomentUnit", GH_ParamAccess.item);
			// Only Name and Description are optional; Moment, Global and both units have defaults,
			// while the load case, points and force must be supplied.
			pManager[1].Optional = pManager[2].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IfcObject", "IfcObj", "IfcObject", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_IFCStructuralLoadCase ifcLC = null;
			// The nested reads set the order of requirements: load case, then points, then force,
			// then both unit ids. A failure at any level leaves the output empty.
			if (DA.GetData(0, ref ifcLC)) 
			{
				string tag = "", description = "";
				DA.GetData(1, ref tag);
				DA.GetData(2, ref description);
				List<GH_IFCStructuralPointConnection> points = new List<GH_IFCStructuralPointConnection>();
				if (DA.GetDataList(3, points))
				{
					// gh_moment starts as the zero vector, so a failed read of input 5 gives a
					// pure force load.
					GH_Vector force = null, gh_moment = new GH_Vector(new Vector3d(0, 0, 0));
					if (DA.GetData(4, ref force))
					{
						DA.GetData(5, ref gh_moment);
						bool global = true;
						DA.GetData(6, ref global);
						Units.Force forceUnit = Units.Force.kN;
						Units.Moment momentUnit = Units.Moment.kNm;
						int idForce = 0, idMoment = 0;
						if (DA.GetData(7, ref idForce) && DA.GetData(8, ref idMoment))
						{
							try
							{
								forceUnit = (Units.Force)idForce;
							}
							catch (Exception) { }
							try
							{
								momentUnit = (Units.Moment)idMoment;
							}
							catch (Exception) { }

							double forceFactor = 1, momentFactor = 1;
							// Newtons and newton-millimetres need no conversion, so the factor stays 1 and the
							// library lookup is skipped.
							if (forceUnit != Units.Force.N)
								forceFactor = Units.getForceUnitFactor(forceUnit);
							if (momentUnit != Units.Moment.NewtonMillimetre)
								momentFactor = Units.getMomentUnitFactor(momentUnit);
							// The input vectors are divided by their factors. With N and
							// NewtonMillimetre the factor is 1, so a force of (0, 0, -5) stays (0,
							// 0, -5); a factor of 1000 would give (0, 0, -0.005).
							Vector3d f = force.Value / forceFactor;
							Vector3d m = gh_moment.Value / momentFactor;

							List<int> entityIds = new List<int>();
							IfcStructuralLoadCase slc = ifcLC.Value as IfcStructuralLoadCase;
							// The load entity is created in the shared database under the Name
							// tag, and its StepId goes first into entityIds.
							IfcStructuralLoadSingleForce model = new IfcStructuralLoadSingleForce(belvaFenPriority.Instance.Database) { Name = tag, Force = f, Moment = m };
							entityIds.Add(model.StepId);

							// entityIds is passed to createPointActionModel and afterwards to
							// setData. The point wrappers are unwrapped with as, so any whose
							// Value is not an IfcStructuralPointConnection becomes null.
							List<IfcStructuralPointAction> sas =  slc.createPointActionModel(tag, points.ConvertAll(x => x.Value as IfcStructuralPointConnection), model, global, entityIds);
							// The description is applied only when it is non-empty, so an empty
							// input leaves the actions' existing description.
							if (!string.IsNullOrEmpty(description))
							{
								for (int i = 0; i < sas.Count; i++)
									sas[i].Description = description;
							}
							// Each created action is wrapped as a GH_IFCProduct and output
							// together as one list.
							DA.SetDataList(0, sas.ConvertAll(x => new GH_IFCProduct(x)));
							setData(belvaFenPriority.Instance.Database, entityIds);
						}
					}
				}
			}
		}
		public override Guid ComponentGuid { get { return new Guid("d6166370-da1b-46f3-90a8-262ecd391a68"); } }

		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcLoadCaseParams; } }
	} // Class

	public class ggCreateIFCStructuralLoadLinear : ggGHComp
	{
		public ggCreateIFCStructuralLoadLinear()
			: base(Lab.Prefix + "LoadLinear", "LoadLinear", "LoadLinear", Lab.Category, Lab.SubCategoryPrefix + "Structure")
		{
		}
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

		public override void ClearData()
		{
			base.ClearData();
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Load CaseParams", "Load CaseParams", "Load CaseParams", GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item, "");
			// The parameter is declared as geometry but is read as GH_IFCStructuralCurveMember
			// wrappers.
			pManager.AddGeometryParameter("Curve Members", "Curve Members", "Curve Members", GH_ParamAccess.list);
			pManager.AddVectorParameter("Linear Force", "Linear Force", "Linear Force", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Global", "Global", "Global", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("Projected", "Projected", "Projected", GH_ParamAccess.item, false);
			ParameterForcePerLength pfpl = new ParameterForcePerLength();
			// The unit defaults to integer 1, which is later cast to Units.ForcePerLength.
			pfpl.PersistentData.Append(new GH_Integer(1));
			ggGHBasic.AddNamedValues(pfpl, Enum.GetNames(typeof(Units.ForcePerLength)));
			pManager.AddParameter(pfpl, "Units", "\u25BA F", "Units", GH_ParamAccess.item);
			pManager[1].Optional = pManager[2].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("IfcObject", "IfcObj", "IfcObject", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_IFCStructuralLoadCase ifcLC = null;
			if (DA.GetData(0, ref ifcLC)) 
			{
				string tag = "", description = "";
				DA.GetData(1, ref tag);
				DA.GetData(2, ref description);
				List<GH_IFCStructuralCurveMember> ifcCurveMembers = new List<GH_IFCStructuralCurveMember>();
				if (DA.GetDataList(3, ifcCurveMembers))
				{
					GH_Vector force = null;
					if (DA.GetData(4, ref force))
					{
						// Global and Projected default to true and false if the reads fail, and
						// both flags go to createLinearActionModel.
						GH_Boolean global = new GH_Boolean(true), projected = new GH_Boolean(false);
						DA.GetData(5, ref global);
						DA.GetData(6, ref projected);
						Units.ForcePerLength unit = Units.ForcePerLength.KiloNewtonPerMetre;
						int id = 0;
						if (DA.GetData(7, ref id))
						{
							try
							{
								unit = (Units.ForcePerLength)id;
							}
							catch (Exception) { }

							double factor = 1;
							// NewtonPerMillimetre skips the lookup and keeps the factor at 1.
							if(unit != Units.ForcePerLength.NewtonPerMillimetre)
								factor = Units.getForcePerLengthUnitFactor(unit);
							// Here the vector is multiplied by the factor rather than divided:
							// with a factor of 1000, a linear force of (0, 0, -2) becomes (0, 0,
							// -2000).
							Vector3d f = force.Value * factor;

							List<int> entityIds = new List<int>();
							IfcStructuralLoadCase slc = ifcLC.Value as IfcStructuralLoadCase;
							// The bookkeeping matches the point load: create the LinearForce
							// entity, record its StepId, then pass the list through
							// createLinearActionModel to setData.
							IfcStructuralLoadLinearForce model = new IfcStructuralLoadLinearForce(belvaFenPriority.Instance.Database) { Name = tag, LinearForce = f };
							entityIds.Add(model.StepId);

							List<IfcStructuralLinearAction> sas = slc.createLinearActionModel(tag, ifcCurveMembers.ConvertAll(x => x.Value as IfcStructuralCurveMember), model, global.Value, projected.Value, entityIds);
							if (!string.IsNullOrEmpty(description))
							{
								for (int i = 0; i < sas.Count; i++)
									sas[i].Description = description;
							}
							DA.SetDataList(0, sas.ConvertAll(x => new GH_IFCProduct(x)));
							setData(belvaFenPriority.Instance.Database, entityIds);
						}
					}
				}
			}
		}
		/// <summary>
		/// Grasshopper stores this component in saved definitions under this fixed GUID.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("f864d3d5-dac6-47ad-9eee-2640c24e9411"); } }

		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcLoadCaseParams; } }
	} // Class
} // Namespace
