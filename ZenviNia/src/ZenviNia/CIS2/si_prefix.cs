/*
 * Enumerates SI prefixes from largest to smallest, with NONE for no prefix.
 */
namespace ZenviNia.CIS2
{
	public enum si_prefix { EXA, PETA, TERA, GIGA, MEGA, KILO, HECTO, DECA, DECI, CENTI, MILLI, MICRO, NANO, PICO, FEMTO, ATTO, NONE
  }
}
