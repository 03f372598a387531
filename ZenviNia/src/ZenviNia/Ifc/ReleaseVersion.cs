namespace ZenviNia.Ifc
{
	/// <summary>
	/// IFC releases in the order they were published, so releases compare by age.
	/// </summary>
	public enum ReleaseVersion { IFC2x3, IFC2x4, IFC4, IFC4A1, IFC4A2, IFC4X1, IFC4X2, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3, IFC4X3_RC4, IFC4X3, IFC4X3_ADD2, IFC4X4_DRAFT };
	/// <summary>
	/// The model view definition a file is written for; each belongs to one release.
	/// </summary>
	public enum ModelView { Ifc2x3NotAssigned, Ifc2x3Coordination, Ifc4NotAssigned, Ifc4Reference, Ifc4DesignTransfer, Ifc4X1NotAssigned, Ifc4X2NotAssigned, Ifc4X3NotAssigned, View3d };
	public enum FormatIfcSerialization { STEP, XML, JSON };
}
