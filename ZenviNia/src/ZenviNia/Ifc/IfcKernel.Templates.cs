using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Ifc
{
	public abstract partial class IfcContext
	{
		/// <summary>
		/// The type objects this context declares, in the order of its IfcRelDeclares.
		/// </summary>
		public List<IfcTypeObject> DeclaredTypes() { return Declares.SelectMany(x => x.RelatedDefinitions).OfType<IfcTypeObject>().ToList(); }
	}
	public partial class IfcPropertySetTemplate
	{
		/// <summary>
		/// ApplicableEntity lists entities separated by commas, each optionally followed by a slash and
		/// a predefined type ("IfcWall/SOLIDWALL,IfcSlab"). An entity applies to itself and its
		/// subtypes; an empty list applies to everything.
		/// </summary>
		public bool IsApplicable(IfcObjectDefinition obj)
		{
			if (string.IsNullOrEmpty(mApplicableEntity))
				return true;
			foreach (string entity in mApplicableEntity.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
			{
				string[] parts = entity.Split('/');
				bool isClass = false;
				for (Type t = obj.GetType(); t != null && t != typeof(BaseClassIfc); t = t.BaseType)
				{
					if (string.Compare(t.Name, parts[0], true) == 0)
					{
						isClass = true;
						break;
					}
				}
				if (!isClass)
					continue;
				if (parts.Length < 2 || string.IsNullOrEmpty(parts[1]))
					return true;
				System.Reflection.PropertyInfo predefined = obj.GetType().GetProperty("PredefinedType");
				object value = predefined == null ? null : predefined.GetValue(obj);
				if (value != null && string.Compare(value.ToString(), parts[1].Trim(), true) == 0)
					return true;
			}
			return false;
		}
	}
}
