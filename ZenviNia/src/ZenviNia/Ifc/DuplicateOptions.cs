using System;
using System.Collections.Generic;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// What a duplicate into another database brings with the entity.
	/// </summary>
	[Serializable]
	public partial class DuplicateOptions
	{
		private double mTolerance = 0.0001, mDeviationTolerance = double.NaN;
		private bool mDuplicateDownstream = false, mDuplicateHost = true;
		private bool mDuplicateProperties = true, mDuplicateAssociations = true, mDuplicateRepresentation = true;
		private bool mDuplicatePresentationStyling = true, mCommonPropertySets = true, mCommonGeometry = false, mDuplicateAxisRepresentations = true;
		internal BaseClassIfc mOwnerHistory = null;// IfcOwnerHistory
		private HashSet<BaseClassIfc> mShallowExceptions = new HashSet<BaseClassIfc>();

		public double Tolerance { get { return mTolerance; } set { mTolerance = value; } }
		/// <summary>
		/// The deviation allowed where the duplicate's geometry is approximated; the tolerance when
		/// not set.
		/// </summary>
		public double DeviationTolerance { get { return double.IsNaN(mDeviationTolerance) ? mTolerance : mDeviationTolerance; } set { mDeviationTolerance = value; } }
		/// <summary>
		/// Also duplicates what the entity holds (the contents of a spatial element, nested parts).
		/// </summary>
		public bool DuplicateDownstream { get { return mDuplicateDownstream; } set { mDuplicateDownstream = value; } }
		/// <summary>
		/// Also duplicates the spatial element or element that hosts the entity.
		/// </summary>
		public bool DuplicateHost { get { return mDuplicateHost; } set { mDuplicateHost = value; } }
		public bool DuplicateProperties { get { return mDuplicateProperties; } set { mDuplicateProperties = value; } }
		public bool DuplicateAssociations { get { return mDuplicateAssociations; } set { mDuplicateAssociations = value; } }
		public bool DuplicateRepresentation { get { return mDuplicateRepresentation; } set { mDuplicateRepresentation = value; } }
		public bool DuplicatePresentationStyling { get { return mDuplicatePresentationStyling; } set { mDuplicatePresentationStyling = value; } }
		public bool CommonPropertySets { get { return mCommonPropertySets; } set { mCommonPropertySets = value; } }
		/// <summary>
		/// Geometry that comes out the same is duplicated once and shared.
		/// </summary>
		public bool CommonGeometry { get { return mCommonGeometry; } set { mCommonGeometry = value; } }
		/// <summary>
		/// Shape models identified as Axis are duplicated with the shape that holds them.
		/// </summary>
		public bool DuplicateAxisRepresentations { get { return mDuplicateAxisRepresentations; } set { mDuplicateAxisRepresentations = value; } }
		/// <summary>
		/// Entities duplicated with their downstream content even when DuplicateDownstream is off.
		/// </summary>
		public HashSet<BaseClassIfc> ShallowExceptions { get { return mShallowExceptions; } }

		public DuplicateOptions(double tolerance) { mTolerance = tolerance; }
		public DuplicateOptions(DuplicateOptions options)
		{
			mTolerance = options.mTolerance;
			mDuplicateDownstream = options.mDuplicateDownstream;
			mDuplicateHost = options.mDuplicateHost;
			mDuplicateProperties = options.mDuplicateProperties;
			mDuplicateAssociations = options.mDuplicateAssociations;
			mDuplicateRepresentation = options.mDuplicateRepresentation;
			mDuplicatePresentationStyling = options.mDuplicatePresentationStyling;
			mCommonPropertySets = options.mCommonPropertySets;
			mDeviationTolerance = options.mDeviationTolerance;
			mCommonGeometry = options.mCommonGeometry;
			mDuplicateAxisRepresentations = options.mDuplicateAxisRepresentations;
			mOwnerHistory = options.mOwnerHistory;
			mShallowExceptions = new HashSet<BaseClassIfc>(options.mShallowExceptions);
		}
	}
}
