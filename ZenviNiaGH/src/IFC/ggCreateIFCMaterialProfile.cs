/*
 * Holds three Grasshopper components for IFC material profiles. The first builds a material
 * profile from an optional material and a profile given as a profile wrapper, as text parsed by
 * StructBaseProperties, or as a single-face brep or a curve lying on the world XY plane. A
 * material or profile from another database is duplicated into the shared one first. The second
 * groups a list of material profiles into a named set. The third links a start set to an end set
 * through mTaperEnd and remembers each start set it changed so that ClearData can undo the links.
 * Each component passes the StepIds it creates to setData with the database.
 */
using ZenviNia.Ifc;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCMaterialProfile : ggGHComp
	{
		public ggCreateIFCMaterialProfile()
		  : base("Material Profile", "MPro",
			"Create Material Layer",
			CategoryName.Name(),
			SubCategoryName.Cat5a())
		{ }
		public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Inputs are added only when none exist yet, so calling this again does not register
			// them twice.
			if (Params.Input.Count == 0)
			{
                pManager.AddTextParameter("Name", "Nam", "Name", GH_ParamAccess.item);
				pManager.AddTextParameter("ProfileName", "PName", "Profile Name for profile definition or GUID", GH_ParamAccess.item);
				pManager.AddGenericParameter("Material", "Mat", "Material", GH_ParamAccess.item);
				pManager.AddGenericParameter("Profile", "Pro", "Profile", GH_ParamAccess.item);
				pManager.AddNumberParameter("Priority", "Pri", "Priority", GH_ParamAccess.item, -1);
				pManager.AddTextParameter("Category", "Cat", "Category", GH_ParamAccess.item, "");
			}
            // Every input except Profile (index 3) is optional; this line runs even when
            // registration was skipped, so it depends on all six inputs already being present.
            Params.Input[0].Optional = Params.Input[1].Optional = Params.Input[2].Optional = Params.Input[4].Optional = Params.Input[5].Optional = true;
        }

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGenericParameter("MaterialProfile", "Pro", "GH IFC MaterialProfile", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
                base.SolveInstance(DA);
				string name = "", profilename = "", category = "";
                DA.GetData(0, ref name);
                DA.GetData(1, ref profilename);
				GH_IFCMaterial ghm = null;
				IfcMaterial material = null;
				DatabaseIfc db = belvaFenPriority.Instance.Database;
				// If the material lives in a database whose DatabaseId differs from the shared
				// one, it is duplicated into the shared database and tracked in mGeneratedObjects.
				if (DA.GetData(2, ref ghm))
				{
					material = ghm.Value as IfcMaterial;
					if (material.Database.DatabaseId != db.DatabaseId)
					{
						material = db.Factory.Duplicate(material) as IfcMaterial;
                        mGeneratedObjects.Add(material);
					}
				}
				IGH_Goo goo = null;
				if (DA.GetData(3, ref goo))
				{
					IfcProfileDef profile = null;
					GH_IFCProfileDef ghp = goo as GH_IFCProfileDef;
					List<int> ids = new List<int>();

					// A profile wrapper is used directly, and is duplicated in the same way when
					// it comes from another database.
					if (ghp != null)
					{
						profile = ghp.Value as IfcProfileDef;
						if (profile.Database.DatabaseId != db.DatabaseId)
						{
							profile = db.Factory.Duplicate(profile) as IfcProfileDef;
                            mGeneratedObjects.Add(profile);
						}
					}
					else
					{
						// Any other input is first tried as text: StructBaseProperties.Parse reads
						// it, and Create builds the profile under profilename at the mScaleToCAD
						// scale, adding new StepIds to ids.
						String s = goo.ToString();
						if (!String.IsNullOrEmpty(s))
						{
							StructBaseProperties prop = StructBaseProperties.Parse(s);
							if (prop != null)
								profile = prop.Create(db, profilename, ZenviNia.SolviFen.GGRhino.mScaleToCAD, ids);
						}

                        // The database tolerances serve both for the plane checks below and as the
                        // curve conversion options.
                        double tolerance = db.Tolerance, arad = db.ToleranceAngleRadians;
                        IfcRepresentationItem.ConvertCurveOptions c = new IfcRepresentationItem.ConvertCurveOptions(tolerance, tolerance, arad);
						if (profile == null)
						{
							if (goo.CastTo(out Rhino.Geometry.Brep brep))
							{
								brep = brep.DuplicateBrep();
								Rhino.Geometry.Plane p = Rhino.Geometry.Plane.WorldXY;
								// Only a brep with exactly one face is accepted, because the
								// profile is built from that single planar face.
								if (brep.Faces.Count == 0 || brep.Faces.Count > 1)
								{
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep requires 1 face");
									return;
								}
								if (brep.Faces[0].TryGetPlane(out p, tolerance))
								{
                                    // The plane's origin must lie within tolerance of world XY,
                                    // and its normal must be parallel to Z. For example, a face at
                                    // z = 0.5 with tolerance 0.01 has distance 0.5 to its
                                    // projection and is rejected. IsParallelTo returns 0 only when
                                    // the normal is not parallel, so a face whose normal points
                                    // down -Z still passes.
                                    if(Rhino.Geometry.Plane.WorldXY.ClosestPoint(p.Origin).DistanceTo(p.Origin)> tolerance || p.ZAxis.IsParallelTo(Rhino.Geometry.Vector3d.ZAxis, arad)==0)
                                    {
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot use brep with non XY plane");
                                        return;
                                    }
									// Extrusion direction is world Z; the out parameter replaces p
									// with the plane the profile was built on.
									profile = IfcArbitraryClosedProfileDef.create(db, profilename, brep, c, Rhino.Geometry.Vector3d.ZAxis, ids, out p);
								}
								else
								{
                                    // Reached when the face is not planar within tolerance; it
                                    // gives the same message as the off-plane case.
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot use brep with non XY plane");
                                    return;
								}
							}
							else if (goo.CastTo(out Rhino.Geometry.Curve curve))
							{
								// Conversion works on a copy, so the input curve held by
								// Grasshopper is left as it was.
								curve = curve.DuplicateCurve();
								Rhino.Geometry.Plane p = Rhino.Geometry.Plane.WorldXY;
								if (curve.TryGetPlane(out p, tolerance))
								{
                                    if(Rhino.Geometry.Plane.WorldXY.ClosestPoint(p.Origin).DistanceTo(p.Origin) > tolerance || p.ZAxis.IsParallelTo(Rhino.Geometry.Vector3d.ZAxis, arad) == 0)
                                    {
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot use curve with non XY plane");
                                        return;
                                    }
                                    // Gets the database through the singleton again, which is the
                                    // same source db was read from.
                                    profile = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, profilename, curve, c, ids);
								}
								else
								{
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot use curve with non XY plane");
                                    return;
								}
							}
							else
							{
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input not supported");
                                return;
							}
						}
                    }
					// Catches any path that finished without a profile, such as a creation call
					// that returned null.
					if(profile == null)
					{
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input not supported");
                        return;
					}
                    // Priority defaults to -1 and is truncated by the int cast, so 2.9 becomes 2.
                    double priority = -1;
                    DA.GetData(4, ref priority);
					DA.GetData(5, ref category);
                    // An empty or missing Name falls back to the profile's ProfileName.
                    IfcMaterialProfile imp = new IfcMaterialProfile(String.IsNullOrEmpty(name) ? profile.ProfileName : name, material, profile) { Priority = (int)priority, Category = category };
                    // ids may already hold StepIds from profile conversion; the material profile's
                    // own StepId is added after them.
                    ids.Add(imp.StepId);

                    GH_IFCMaterialProfile gh_set = new GH_IFCMaterialProfile(imp);
                    setData(db, ids);

                    DA.SetData(0, gh_set);
                }
            }
            catch (System.Exception ex)
			{
				// Failures here are reported as warnings, whereas the layer set component reports
				// them as errors.
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Creation Failed in the process due to\n" + ex.Message + ex.StackTrace);
			}
		}
		public override System.Guid ComponentGuid {get { return new Guid("E7667174-16E6-4993-9B45-1C472E0FA9D7"); }}
        protected override Bitmap Icon {get {return Properties.Resources.CreateIfcMatProfile;}}
        public override void ClearData() { base.ClearData(); }
    }



    public class ggCreateIFCMaterialProfileSet : ggGHComp
	{
		public ggCreateIFCMaterialProfileSet()
		  : base("Profile Set", "MPSet", "Create Material Profile set", CategoryName.Name(), SubCategoryName.Cat5a()) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "Nam", "Name", GH_ParamAccess.item);
			pManager.AddTextParameter("Description", "Des", "Description", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Profiles", "Pro", "GH IFC Material Profiles", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("GH_IFCMaterialLayerSet", "Set", "GH IFC Material Layer set", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
                base.SolveInstance(DA);
				string name = "", desc = "";
                // Name has no default, so nothing is built until a name is supplied.
                if(DA.GetData(0, ref name))
				{
					DA.GetData(1, ref desc);
					List<GH_IFCMaterialProfile> mlayers = new List<GH_IFCMaterialProfile>();
					if (DA.GetDataList(2, mlayers))
					{
						List<int> ids = new List<int>();
                        // Each wrapper's Value is cast with `as`, so a wrapper holding another
                        // type gives a null entry in the set's list.
                        IfcMaterialProfileSet imc = new IfcMaterialProfileSet(name, mlayers.ConvertAll(x => x.Value as IfcMaterialProfile)) { Description = desc };
						ids.Add(imc.StepId);
						setData(belvaFenPriority.Instance.Database, ids);
						DA.SetData(0, new GH_IFCMaterialProfileSet(imc));
					}
				}
            }
            catch (System.Exception ex)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Creation Failed in the process due to\n" + ex.Message + ex.StackTrace);
			}
		}
		public override System.Guid ComponentGuid { get { return new Guid("E5DC15FC-C543-435D-B0C5-E0FAA54F7D70"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.CreateIfcMatProfile; } }
    }


	public class ggCreateIFCMaterialProfileSetTapering : ggGHComp
	{
        /// <summary>
        /// Holds start sets whose mTaperEnd this component assigned, so ClearData can reset those
        /// links before the next solve.
        /// </summary>
        List<IfcMaterialProfileSet> enclosedData = new List<IfcMaterialProfileSet>();

        public ggCreateIFCMaterialProfileSetTapering()
		  : base("Profile Set Tapering", "MPSetT", "Create Material Profile set Tapering", CategoryName.Name(), SubCategoryName.Cat5a()) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
            pManager.AddGenericParameter("GH_IFCMaterialProfile(Set) start", "StartPro", "GH IFC Material Profile / ProfileSet to apply to start length position of member", GH_ParamAccess.item);
            pManager.AddGenericParameter("GH_IFCMaterialProfile(Set) end", "EndPro", "GH IFC Material Profile / ProfileSet to apply to end length position of member", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("GH_IFCMaterialProfileSetT", "Sets", "GH IFC Material Profile Sets", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
				base.SolveInstance(DA);
				IGH_Goo start = null, end = null;
                // End is not checked here; if it is missing, end stays null, fails both casts
                // below and ends the solve with "Input Error".
                if (DA.GetData(0, ref start))
				{
					DA.GetData(1, ref end);
					List<int> ids = new List<int>();
					IfcMaterialProfileSet ilayerset = null, ilayersetEnd = null;

                    GH_IFCMaterialProfile ghp = start as GH_IFCMaterialProfile;
					// A single material profile is wrapped in a new one-member set named after it,
					// and its StepId is recorded. A set input is used as is and is not recorded.
					if (ghp != null)
					{
						IfcMaterialProfile ilayer = ghp.Value as IfcMaterialProfile;
						ilayerset = new IfcMaterialProfileSet(ilayer.Name, ilayer);
						ids.Add(ilayerset.StepId);
					}
					else
					{
						GH_IFCMaterialProfileSet ghs = start as GH_IFCMaterialProfileSet;
						if (ghs == null)
						{
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input Error");
							return;
						}
						ilayerset = ghs.Value as IfcMaterialProfileSet;
					}

					ghp = end as GH_IFCMaterialProfile;
					if (ghp != null)
					{
						IfcMaterialProfile ilayer = ghp.Value as IfcMaterialProfile;
						ilayersetEnd = new IfcMaterialProfileSet(ilayer.Name, ilayer);
						ids.Add(ilayersetEnd.StepId);
					}
					else
					{
						GH_IFCMaterialProfileSet ghs = end as GH_IFCMaterialProfileSet;
						if (ghs == null)
						{
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input Error");
							return;
						}
						ilayersetEnd = ghs.Value as IfcMaterialProfileSet;
					}

                    // The start set is changed in place, so a set coming from upstream components
                    // also carries this taper link until ClearData runs.
                    this.enclosedData.Add(ilayerset);
					ilayerset.mTaperEnd = ilayersetEnd;
					// When both inputs were existing sets, no new entity was created and setData
					// is skipped.
					if (ids.Count > 0)
						setData(belvaFenPriority.Instance.Database, ids);
					DA.SetData(0, new GH_IFCMaterialProfileSet(ilayerset));
				}
			}
			catch (System.Exception ex)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Creation Failed in the process due to\n" + ex.Message + ex.StackTrace);
			}
		}
		public override System.Guid ComponentGuid { get { return new Guid("D25E91BB-A960-4937-AA1F-4F3F6C6DC78E"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.CreateIfcMatProfile; } }
		/// <summary>
		/// Clears mTaperEnd on every set linked in earlier solves and then empties the list, so old
		/// links do not outlive the data that made them.
		/// </summary>
		public override void ClearData()
		{
			for (int i = 0; i < enclosedData.Count; i++)
			{
                IfcMaterialProfileSet profile = enclosedData[i];
                profile.mTaperEnd = null;
			}
            enclosedData.Clear();
			base.ClearData();
		}
	}
}
