using System.Collections.Generic;

namespace ZenviNia.Ifc
{
	public partial class DuplicateOptions
	{
		/// <summary>
		/// The owner history the duplicates take.
		/// </summary>
		public IfcOwnerHistory OwnerHistory { get { return mOwnerHistory as IfcOwnerHistory; } set { mOwnerHistory = value; } }
		/// <summary>
		/// The geometry duplicated with CommonGeometry, by a key of what it is made of, to be shared.
		/// </summary>
		internal class GeometryCache
		{
			internal Dictionary<string, IfcFaceBound> FaceBounds = new Dictionary<string, IfcFaceBound>();
			internal Dictionary<string, IfcConnectedFaceSet> FaceBasedSurfaceModels = new Dictionary<string, IfcConnectedFaceSet>();
		}
		private GeometryCache mCommonGeometryCache = null;
		internal GeometryCache CommonGeometryCache { get { if (mCommonGeometryCache == null) mCommonGeometryCache = new GeometryCache(); return mCommonGeometryCache; } }
	}
}
