/*
 * Turns one STEP data line into a CIS/2 entity, and reads STEP logical values from a string at a
 * moving position.
 */
using ZenviNia.STEP;
using System;
using ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
    public static class ParserCIS2
    {
        static internal BaseClassCIS2 ParseLine(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            s.ToUpper();
            if (s.Length < 5)
                return null;
            int number;
            string name, subset;
            ParserSTEP.splitLine(s, out number, out name, out subset);
            if (string.IsNullOrEmpty(name))
                return null;
            subset = subset.Trim();
            // Null for names that have no CIS/2 entity.
            BaseClassCIS2 bc = BaseClassCIS2.CreateEntity(name, subset);
            if (bc == null)
                return null;
            // The number split from the line becomes the entity's step id, which the database uses
            // as its index.
            bc.StepId = number;
            return bc;
        }
        /// <summary>
        /// Advances pos past the value and its separator. For ".T.," at pos 0 it reads '.', takes
        /// T, then adds 2 to end at 4, after the comma. '$' returns UNKNOWN after skipping past the
        /// next comma, and a letter other than T or F also gives UNKNOWN; anything that doesn't
        /// start with '.' throws.
        /// </summary>
        public static logical StripLogical(string s, ref int pos, int len)
        {
            logical ret = logical.UNKNOWN;
            while (char.IsWhiteSpace(s[pos]))
            {
                if (++pos == len)
                    break;
            }
            if (s[pos] == '$')
            {
                if (++pos < len)
                    while (s[pos++] != ',')
                        if (pos == len)
                            break;
                return ret;
            }
            if (s[pos++] != '.')
                throw new Exception("parser exception: boolean");
            char c = char.ToUpper(s[pos++]);
            if (c == 'T')
                ret = logical.TRUE;
            else if (c == 'F')
                ret = logical.FALSE;
            pos = pos + 2; //ignore separator too
            return ret;
        }
        /// <summary>
        /// Anything other than TRUE or FALSE maps to IfcLogicalEnum.UNKNOWN.
        /// </summary>
        public static IfcLogicalEnum convert(logical logical)
        {
            switch (logical)
            {
                case logical.TRUE:
                    return IfcLogicalEnum.TRUE;
                case logical.FALSE:
                    return IfcLogicalEnum.FALSE;
            }
            return IfcLogicalEnum.UNKNOWN;
        }
    }
}
