/*
 * Assigns an IFC object definition to an IFC group on each solve and records every pair it
 * assigns, so that ClearData can take those objects back out of the group's grouping relationships
 * before the next solution.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using linq = System.Linq.Enumerable;

namespace ZenviNia.GH.IFC
{
	public class ggAssignToGroup : ggGHComp
	{
		/// <summary>
		/// Pairs assigned since the last ClearData; this list is the only record used to undo the
		/// assignments.
		/// </summary>
		List<Tuple<IfcGroup, IfcObjectDefinition>> mDone = new List<Tuple<IfcGroup, IfcObjectDefinition>>();
		public ggAssignToGroup()
		  : base(ggGHInfo.NamePrefix + "Group", "Register", "Group", CategoryName.Name(), SubCategoryName.Name())
		{
            base.Hidden = true;
        }

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.senary; }
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Group", "G", "Group", GH_ParamAccess.item);
			pManager.AddGenericParameter("Object", "O", "Object", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
			GH_IFCGroup goG = null;
			if (DA.GetData(0, ref goG))
			{
				GH_IFCObjectDefinition goOD = null;
				// Both inputs must be read; if either is missing, nothing is assigned or recorded.
				if (DA.GetData(1, ref goOD))
				{
					IfcGroup g = goG.Value as IfcGroup;
					IfcObjectDefinition od = goOD.Value as IfcObjectDefinition;
					g.AssignObject(od);
					mDone.Add(new Tuple<IfcGroup, IfcObjectDefinition>(g, od));
				}
			}
		}

		public override void ClearData()
		{
			// Removes each recorded object from the RelatedObjects of every relationship in its
			// group's mIsGroupedBy, before the record and then the base data are cleared.
			foreach (Tuple<IfcGroup,IfcObjectDefinition> tag in mDone)
			{
				foreach (IfcRelAssignsToGroup rag in tag.Item1.mIsGroupedBy)
					rag.RelatedObjects.Remove(tag.Item2);
			}
			mDone.Clear();
			base.ClearData();
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{3e44e6a7-feeb-43dd-8d0e-7c194482abbb}"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return (Properties.Resources.IFC);
			}
		}
	}
}
