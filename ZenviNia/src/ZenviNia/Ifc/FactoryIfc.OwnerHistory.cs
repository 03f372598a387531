using System;
using System.Collections.Generic;

namespace ZenviNia.Ifc
{
	public partial class FactoryIfc
	{
		private IfcPerson mPerson = null;
		private IfcOrganization mOrganization = null;
		internal IfcPersonAndOrganization mPersonAndOrganization = null;
		private IfcApplication mApplication = null;
		internal IfcOwnerHistory mOwnerHistoryAdded = null;
		private Dictionary<IfcChangeActionEnum, IfcOwnerHistory> mOwnerHistories = new Dictionary<IfcChangeActionEnum, IfcOwnerHistory>();

		/// <summary>
		/// The person and organization of the owner histories made here.
		/// </summary>
		public IfcPerson Person
		{
			get { if (mPerson == null) mPerson = new IfcPerson(mDatabase); return mPerson; }
			set { mPerson = value; mPersonAndOrganization = null; }
		}
		public IfcOrganization Organization
		{
			get { if (mOrganization == null) mOrganization = new IfcOrganization(mDatabase, ""); return mOrganization; }
			set { mOrganization = value; mPersonAndOrganization = null; }
		}
		/// <summary>
		/// The application of the owner histories made here: this product, developed by the
		/// organization.
		/// </summary>
		public IfcApplication Application
		{
			get
			{
				if (mApplication == null)
					mApplication = IfcApplication.Construct(Organization, AppConstants.ProductName, AppConstants.ProductName, LicenseConstants.tkm);
				return mApplication;
			}
			set { mApplication = value; }
		}
		public string ApplicationFullName { get { return Application.ApplicationFullName; } set { Application.ApplicationFullName = value; } }
		public string ApplicationVersion { get { return Application.Version; } set { Application.Version = value; } }
		private IfcPersonAndOrganization PersonAndOrganization
		{
			get
			{
				if (mPersonAndOrganization == null)
					mPersonAndOrganization = new IfcPersonAndOrganization(Person, Organization);
				return mPersonAndOrganization;
			}
		}
		public IfcOwnerHistory OwnerHistoryAdded { get { return OwnerHistory(IfcChangeActionEnum.ADDED); } }

		/// <summary>
		/// The owner history of the change action, of the person, organization and application
		/// here; one of each action is made and shared.
		/// </summary>
		public IfcOwnerHistory OwnerHistory(IfcChangeActionEnum changeAction)
		{
			if (changeAction == IfcChangeActionEnum.ADDED && mOwnerHistoryAdded != null)
				return mOwnerHistoryAdded;
			IfcOwnerHistory result;
			if (!mOwnerHistories.TryGetValue(changeAction, out result))
			{
				result = new IfcOwnerHistory(PersonAndOrganization, Application, changeAction);
				mOwnerHistories[changeAction] = result;
			}
			if (changeAction == IfcChangeActionEnum.ADDED)
				mOwnerHistoryAdded = result;
			return result;
		}
		/// <summary>
		/// A new owner history of the change of the entity (from or to other): its owning user,
		/// application and creation date stay those of its owner history (else of other's), and
		/// the change is made now by the person, organization and application here.
		/// </summary>
		public IfcOwnerHistory OwnerHistory(IfcChangeActionEnum changeAction, IfcRoot entity, IfcRoot other)
		{
			IfcOwnerHistory original = entity == null ? null : entity.OwnerHistory;
			if (original == null && other != null)
				original = other.OwnerHistory;
			IfcOwnerHistory result = new IfcOwnerHistory(PersonAndOrganization, Application, changeAction);
			if (original != null)
			{
				result.OwningUser = mDatabase.Factory.Duplicate(original.OwningUser);
				result.OwningApplication = mDatabase.Factory.Duplicate(original.OwningApplication);
				result.mCreationDate = original.mCreationDate;
			}
			result.LastModifyingUser = PersonAndOrganization;
			result.LastModifyingApplication = Application;
			result.mLastModifiedDate = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return result;
		}
	}
}
