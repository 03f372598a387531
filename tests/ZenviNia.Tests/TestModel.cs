/*
 * Supplies a fixed IFC4 STEP text and writes it into a temporary folder for this process, so tests
 * can load a real model from disk. Write stores the text under a given name, with an optional
 * different wall name. PathOf hands out a path in the same folder with any existing file removed,
 * for tests that write output.
 */
using System.IO;

namespace ZenviNia.Tests
{
	/// <summary>A small IFC4 model (project, building, storey, one extruded wall with a property and a
	/// quantity) written as a file.</summary>
	static class TestModel
	{
		/// <summary>
		/// The process id in the folder name keeps concurrent test runs from sharing files.
		/// </summary>
		internal static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zenvinia-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id)).FullName;
		const string Step = @"ISO-10303-21;
HEADER;
FILE_DESCRIPTION(('ViewDefinition [NotAssigned]'),'2;1');
FILE_NAME('test.ifc','2026-12-13T00:00:00',(''),(''),'','','');
FILE_SCHEMA(('IFC4'));
ENDSEC;
DATA;
#1= IFCCARTESIANPOINT((0.,0.,0.));
#2= IFCAXIS2PLACEMENT3D(#1,$,$);
#3= IFCLOCALPLACEMENT($,#2);
#4= IFCBUILDING('1z0H3P$YT7uhMEc$QvV_Fj',$,'Building',$,$,#3,$,$,.ELEMENT.,$,$,$);
#5= IFCPROJECT('0MAi9baYr5GuSHZnOElhbh',$,'Project',$,$,$,$,(#14),#6);
#6= IFCUNITASSIGNMENT((#7,#8));
#7= IFCSIUNIT(*,.LENGTHUNIT.,$,.METRE.);
#8= IFCSIUNIT(*,.PLANEANGLEUNIT.,$,.RADIAN.);
#14= IFCGEOMETRICREPRESENTATIONCONTEXT($,'Model',3,0.0001,#2,$);
#15= IFCRELAGGREGATES('3WWdXOOz1ARRDM4IvXlk5N',$,$,$,#5,(#4));
#18= IFCLOCALPLACEMENT(#3,#2);
#19= IFCBUILDINGSTOREY('3zWjTsb8P9Cx1wGfrHA6sW',$,'Level 1',$,$,#18,$,$,.ELEMENT.,0.);
#20= IFCRELAGGREGATES('1YL0GxM9zEU88CZphCpaC1',$,$,$,#4,(#19));
#21= IFCRECTANGLEPROFILEDEF(.AREA.,'Wall',$,5.,0.2);
#22= IFCDIRECTION((0.,0.,1.));
#23= IFCEXTRUDEDAREASOLID(#21,#2,#22,3.);
#24= IFCLOCALPLACEMENT(#18,#2);
#25= IFCGEOMETRICREPRESENTATIONSUBCONTEXT('Body','Model',*,*,*,*,#14,$,.MODEL_VIEW.,$);
#26= IFCSHAPEREPRESENTATION(#25,'Body','SweptSolid',(#23));
#27= IFCPRODUCTDEFINITIONSHAPE($,$,(#26));
#28= IFCWALL('1D1vLaVnf2owS7S7b0_h2n',$,'Wall 1',$,$,#24,#27,$,.NOTDEFINED.);
#29= IFCRELCONTAINEDINSPATIALSTRUCTURE('39c8TK4bicFG88CsrceHJ6',$,$,$,(#28),#19);
#30= IFCPROPERTYSINGLEVALUE('Load',$,IFCREAL(5.),$);
#31= IFCPROPERTYSET('2ZnF4Sg1r6bQmTf5lCkJ9a',$,'Pset_Test',$,(#30));
#32= IFCRELDEFINESBYPROPERTIES('0kD8s2Hq97XwbVh1YtT3Lm',$,$,$,(#28),#31);
#33= IFCQUANTITYLENGTH('Length',$,$,5.,$);
#34= IFCELEMENTQUANTITY('1Qw3Er5Ty7Ui9Op1As3Df5',$,'Qto_Test',$,$,(#33));
#35= IFCRELDEFINESBYPROPERTIES('3Gh5Jk7Lz9Xc1Vb3Nm5Qw7',$,$,$,(#28),#34);
ENDSEC;
END-ISO-10303-21;
";
		/// <summary>Writes the model under the name and returns its path.</summary>
		internal static string Write(string name, string wallName = "Wall 1")
		{
			// The folder is created again in case a test deleted it after the static field was
			// set.
			Directory.CreateDirectory(Folder);
			string path = Path.Combine(Folder, name);
			// Replacing the quoted form 'Wall 1' renames only the wall, since no other entity
			// carries that string.
			File.WriteAllText(path, Step.Replace("'Wall 1'", "'" + wallName + "'"));
			return path;
		}
		/// <summary>
		/// Deleting any existing file leaves the caller a path that does not exist yet; File.Delete
		/// does nothing when the file is absent.
		/// </summary>
		internal static string PathOf(string name) { Directory.CreateDirectory(Folder); string path = Path.Combine(Folder, name); File.Delete(path); return path; }
	}
}
