namespace ZenviNia.DSTV
{
	#region Enumerations
	/// <summary>
	/// Original DSTV Block Name = 'ST'
	/// </summary>
	public enum SubStructureTypeEnum
	{
		/// <summary>
		/// Member names are kept as written so that each one maps to a sub-structure keyword by
		/// name.
		/// </summary>
		TWO_DIM,
		THREE_DIM,
		BEAM_GRID,
		CONT_BEAM,
	}
	/// <summary>
	/// Original DSTV Block Name = 'BX'
	/// </summary>
	public enum Cross_SectionTypeEnum
	{
		/// <summary>
		/// Member names match the cross-section codes, so renaming one breaks parsing by name.
		/// </summary>
		I,
		L,
		U,
		B,
		RU,
		RO,
		M,
		C,
		T,
		Z,
		KA,
		KQ,
		CCS,
		PL1,
		PL2,
		SO,
		CSE
	}
	/// <summary>
	/// Original DSTV Block Name = 'KO'
	/// </summary>
	public enum ElementTypeEnum
	{
		/// <summary>
		/// Element kinds are declared in the order of the original block's option list.
		/// </summary>
		BEAM,
		TRUSS,
		CABLE,
		TENSION,
		COMPRESSION,
		ZERO,
		EULER
	}
	/// <summary>
	/// Original DSTV Block Name = 'KO' - KS coordinate system to be applied on force or moment
	/// </summary>
	public enum Element_ActionKSEnum
	{
		/// <summary>
		/// Reference frames for element actions, covering world, structure and element systems and
		/// their pairings.
		/// </summary>
		WCS,
		WCS_ECS,
		SCS,
		SCS_ECS,
		ECS
	}
	/// <summary>
	/// Original DSTV Block Name = 'KO' - resulting internal force or moment
	/// </summary>
	public enum Element_ActionRIEnum
	{
		UX,
		UY,
		UZ,
		MX,
		MY,
		MZ,
		MW
	}
	/// <summary>
	/// Original DSTV Block Name = 'KO' - type of action
	/// </summary>
	public enum Element_ActionTypeEnum
	{
		FORCE,
		TEMPERATURE,
		IMPERFECTION
	}
	/// <summary>
	/// Original DSTV Block Name = 'KN' - coordinate system to be applied on force or moment
	/// </summary>
	public enum Nodal_ActionKSEnum
	{
		/// <summary>
		/// Nodal actions allow only the world and structure systems, not the element system.
		/// </summary>
		WCS,
		SCS
	}
	/// <summary>
	/// Original DSTV Block Name = 'KN' - resulting internal force or moment
	/// </summary>
	public enum Nodal_ActionRIEnum
	{
		UX,
		UY,
		UZ,
		MX,
		MY,
		MZ,
		MW
	}
	/// <summary>
	/// Original DSTV Block Name = 'KN' - type of action
	/// </summary>
	public enum Nodal_ActionTypeEnum
	{
		FORCE,
		DISPLACEMENT
	}
	/// <summary>
	/// Original DSTV Block Name = 'LA'
	/// </summary>
	public enum ActionTypeEnum
	{
		IMPERFECTION,
		PERMANENT,
		VARIABLE,
		/// <summary>
		/// If members are looked up by name, a renamed member will no longer match the text read
		/// in.
		/// </summary>
		EXTRAORDINARY //not sure if DSTV naming convention persists
	}
	/// <summary>
	/// Original DSTV Block Name = 'LA'
	/// </summary>
	public enum ActionVerfEnum
	{
		/// <summary>
		/// Names are kept verbatim, so any mapping by name must use these exact spellings.
		/// </summary>
		E_TH_I_O,
		E_TH_II_O,
		P_TH_I_O,
		P_TH_II_O
	}
	#endregion
}
