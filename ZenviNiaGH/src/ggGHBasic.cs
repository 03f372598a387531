/*
 * Static helpers used by the components: aliases for tab, panel and name-prefix strings, message
 * texts assembled around awn.uzl strings, and named values for integer inputs taken from string
 * arrays or enum names. It also checks for duplicate input names and resolves file paths against
 * the folder of the Grasshopper document's saved file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using ZenviNia.SolviFen;
using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    public static class ggGHBasic
    {
        // The name prefix, tab and panel of the components that read them here: ggGHInfo's, and
        // ggHMGlobal's for the Revit components.
        internal static string IfcPrefix => ggGHInfo.NamePrefix;
        internal static string BUILD_TAB => ggGHInfo.NamePrefix;
        internal static string mCategory => ggGHInfo.NamePrefix;
        internal static string subCategoryTxt => ggGHInfo.Category;
        internal static string sstrd => ggGHInfo.Category;
        internal static string categoryTxt => ggGHInfo.SubCategory;
        internal static string csc => ggGHInfo.SubCategory;
        internal static string RevitPrefix => ggHMGlobal.CategoryRvt;
        internal static string mSubCategoryComponents => ggHMGlobal.CategoryRvt;
        internal static string PopulateTabName => ggHMGlobal.SubCategoryRvt;
        internal static string mRevitIcons => ggHMGlobal.SubCategoryRvt;
        /// <summary>
        /// A hidden string that stands for its own name.
        /// </summary>
        internal static string descriptionPrefix() { return nameof(descriptionPrefix); }

        internal static string FirstNote()
        {
            return awn.uzl(28478);
        }
        internal static string SecondNote()
        {
            return awn.uzl(28562);
        }

        /// <summary>
        /// paths must hold at least one entry, or paths[0] throws. Example: {"a","b","c"} gives
        /// uzl(28273)+"a", then uzl(28283)+"1"+uzl(28281)+"b", then the same with "2" and "c",
        /// closed by uzl(28167). Numbering starts at 1 for the second entry.
        /// </summary>
        internal static string ListPaths(string[] paths)
        {
            string ret = awn.uzl(28273) + paths[0];
            for (int i = 1; i < paths.Length; i++)
                ret += awn.uzl(28283) + i.ToString() + awn.uzl(28281) + paths[i];
            return ret + awn.uzl(28167);
        }

        /// <summary>
        /// The optional flag does not affect the result.
        /// </summary>
        internal static void SetNamedValues(Param_Integer param, string[] names, bool optional)
        {
            AddNamedValues(param, names);
        }

        /// <summary>
        /// Each name gets its array position as its value, for example {"None","Some"} gives 0 and
        /// 1. For an enum with explicit values, the integer is the name's position in
        /// Enum.GetNames, not the enum's value.
        /// </summary>
        internal static void AddNamedValues(this Param_Integer param, string[] names)
        {
            for (int i=0; i < names.Length; i++)
                param.AddNamedValue(names[i], i);
        }

        /// <summary>
        /// The names of the enum T, as ListPaths lists them.
        /// </summary>
        internal static string GetGraftEnumName<T>()
        {
            return ListPaths(Enum.GetNames(typeof(T)));
        }
        internal static void SetGraftEnum(Param_Integer param, Type enumType)
        {
            AddNamedValues(param, Enum.GetNames(enumType));
        }
        internal static void SetToolTip(IGH_Param param, string text)
        {
            param.Description = text;
        }
        /// <summary>
        /// True when an earlier input has the name of the input at index.
        /// </summary>
        internal static bool IsDuplicateParameter(int index, GH_Component.GH_InputParamManager pManager)
        {
            // Only inputs before index are compared, so the first of several equal names reports
            // false.
            for (int i = 0; i < index; i++)
                if (pManager[i].Name == pManager[index].Name)
                    return true;
            return false;
        }

        internal static string FunctionDescription(string functionName)
        {
            return awn.uzl(28165) + functionName + awn.uzl(28366);
        }

        internal static string ClassDescription(string className)
        {
            return awn.uzl(28340) + className + awn.uzl(26966);
        }

        /// <summary>
        /// The extension must include its dot and is compared case-insensitively, for example
        /// ".ifc" matches "a.IFC". Existence on disk is checked only when directoryValid is true.
        /// </summary>
        internal static bool IsValidPath(string path, string fileExtension, bool directoryValid)
        {
            bool valid = string.Compare(fileExtension, Path.GetExtension(path), true) == 0;
            if (valid && directoryValid)
                valid = Directory.Exists(path) || File.Exists(path);
            return valid;
        }

        /// <summary>
        /// Example: with the document saved as C:\p\model.gh and extension ".ifc", an empty
        /// fileName gives C:\p\model.ifc, and "out.ifc" gives C:\p\out.ifc. If the document has
        /// never been saved, both cases throw, but a fileName that includes a folder is kept as
        /// given.
        /// </summary>
        internal static string ResolveFilePath(string fileName, GH_Document doc, string fileExtension, bool extensionMandatory)
        {
            string path = doc.FilePath;
            if (string.IsNullOrEmpty(fileName))
            {
                if (string.IsNullOrEmpty(path))
                    throw new System.Exception(awn.uzl(26964));
                fileName = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + fileExtension);
            }
            else
            {
                if (string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
                {
                    if (string.IsNullOrEmpty(path))
                        throw new System.Exception(awn.uzl(26964));
                    fileName = Path.Combine(Path.GetDirectoryName(path), fileName);
                }
            }
            if (extensionMandatory)
            {
                // Only fileName is lower-cased, so an extension given with capitals is always
                // appended again.
                if (!fileName.ToLower().EndsWith(fileExtension))
                    fileName += fileExtension;
            }
            return fileName;
        }
    }

}
