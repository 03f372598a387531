/*
 * xUnit tests that check the STEP layer both ways. An IFC model written to .ifc and .ifczip reads
 * back with the same instances, release, model view and project attributes. The written header and
 * data lines follow ISO 10303-21. GUIDs convert to 22-character GlobalIds and back. A CIS/2 line
 * parsed from argument strings converts to an IfcLine. Strings and reals are encoded in STEP form.
 * The tests that write files each use their own file name inside TestModel.Folder.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.Tests
{
	public class StepKernelTests
	{
		[Theory]
		[InlineData(".ifc")]
		[InlineData(".ifczip")]
		public void WrittenModelReadsBackWithItsEntitiesAndGlobalIds(string extension)
		{
			DatabaseIfc db = new DatabaseIfc(ModelView.Ifc2x3Coordination);
			// The name and description hold an accented letter, a quote and the characters that
			// separate STEP arguments, so the read-back comparison checks that they are escaped
			// and restored.
			IfcProject project = new IfcProject(db, "Bâtiment 'A'") { Description = "x,(y);z" };
			string path = Path.Combine(TestModel.Folder, "StepKernelTests" + extension);
			Assert.True(db.WriteFile(path));

			DatabaseIfc read = new DatabaseIfc(path);
			Assert.Empty(read.mErrors);
			Assert.Equal(ReleaseVersion.IFC2x3, read.Release);
			Assert.Equal(ModelView.Ifc2x3Coordination, read.ModelView);
			// Comparing step id plus class name, in enumeration order, checks that the reader
			// keeps every instance under its number and type.
			Assert.Equal(db.Select(x => x.StepId + x.StepClassName), read.Select(x => x.StepId + x.StepClassName));
			Assert.Equal(new[] { project.GlobalId, project.Name, project.Description }, new[] { read.Project.GlobalId, read.Project.Name, read.Project.Description });
			// the owner history is a reference to an instance written after the project
			Assert.True(project.OwnerHistory.StepId > project.StepId);
			Assert.Same(read[project.OwnerHistory.StepId], read.Project.OwnerHistory);
		}
		[Fact]
		public void WrittenFileIsIso10303_21()
		{
			DatabaseIfc db = new DatabaseIfc(false, ReleaseVersion.IFC4);
			new IfcWall(db) { Name = "it's" };
			string path = Path.Combine(TestModel.Folder, "StepKernelTests4.ifc");
			db.WriteFile(path);
			string[] lines = File.ReadAllLines(path);
			Assert.Equal(new[] { "ISO-10303-21;", "HEADER;" }, lines.Take(2));
			Assert.Matches(@"^FILE_DESCRIPTION\(\('ViewDefinition \[NotAssigned\]'\),'2;1'\);$", lines[2]);
			Assert.Matches(@"^FILE_NAME\('StepKernelTests4.ifc','\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d',\(''\),\(''\),'[^']*','[^']*',''\);$", lines[3]);
			Assert.Equal(new[] { "FILE_SCHEMA(('IFC4'));", "ENDSEC;", "", "DATA;" }, lines.Skip(4).Take(4));
			// The quote in "it's" must be written doubled, and unset attributes appear as $.
			Assert.Matches(@"^#1= IFCWALL\('[0-9A-Za-z_$]{22}',\$,'it''s',\$,\$,\$,\$,\$,.NOTDEFINED.\);$", lines[8]);
			Assert.Equal(new[] { "ENDSEC;", "", "END-ISO-10303-21;" }, lines.Skip(9));
		}
		[Theory]
		// Bytes 01 02 .. 10: the first byte gives "01", each following 3 bytes four 6-bit digits
		// (02 03 04 = 000000 100000 001100 000100 = "0WC4").
		[InlineData("01020304-0506-0708-090a-0b0c0d0e0f10", "010WC41GO720aA2mmD3WyG")]
		[InlineData("00000000-0000-0000-0000-000000000000", "0000000000000000000000")]
		[InlineData("ffffffff-ffff-ffff-ffff-ffffffffffff", "3$$$$$$$$$$$$$$$$$$$$$")]
		public void GlobalIdIsTheGuidIn22Base64Digits(string guid, string globalId)
		{
			// With all bits set, the first byte splits into 2 and 6 bits, giving 3 and 63. So the
			// leading digit never exceeds 3, and 63 is $, the last digit of the alphabet.
			Assert.Equal(globalId, ParserIfc.EncodeGuid(new Guid(guid)));
			Assert.Equal(new Guid(guid), ParserIfc.DecodeGlobalID(globalId));
		}
		[Theory]
		[InlineData("4$$$$$$$$$$$$$$$$$$$$$")]
		[InlineData("010WC41GO720aA2mmD3Wy")]
		[InlineData("010WC41GO720aA2mmD3Wy-")]
		public void GlobalIdBeyond128BitsOrAlphabetIsNoGuid(string globalId)
		{
			// A leading 4 needs more than 128 bits, 21 digits is too short, and '-' is outside the
			// alphabet; each case yields Guid.Empty instead of a value.
			Assert.Equal(Guid.Empty, ParserIfc.DecodeGlobalID(globalId));
		}
		[Fact]
		public void Cis2LineTakesItsDirectionFromItsVector()
		{
			ZenviNia.CIS2.DatabaseCIS2 cis = new ZenviNia.CIS2.DatabaseCIS2();
			ZenviNia.CIS2.BaseClassCIS2[] entities = { new ZenviNia.CIS2.cartesian_point(), new ZenviNia.CIS2.direction(), new ZenviNia.CIS2.vector(), new ZenviNia.CIS2.line() };
			string[] arguments = { "'',(1.,2.,0.)", "'',(1.,0.,0.)", "'',#2,5.", "'',#1,#3" };
			// pos is reset for each entity because ParseArguments advances it. Storing at i + 1
			// makes the #1, #2 and #3 references match step ids, and each entity is stored before
			// the one that cites it.
			for (int i = 0, pos = 0; i < entities.Length; i++, pos = 0)
			{
				entities[i].ParseArguments(arguments[i], ref pos, arguments[i].Length);
				cis[i + 1] = entities[i];
			}
			ZenviNia.CIS2.line line = (ZenviNia.CIS2.line)entities[3];
			Assert.True(line.isXYPlane(out Rhino.Geometry.Plane plane, 0.001));
			Assert.Equal(Rhino.Geometry.Vector3d.XAxis, plane.XAxis);
			// The translation moves point (1,2,0) to (1,2,3), while the direction stays along X.
			IfcLine converted = (IfcLine)line.convert(new DatabaseIfc(false, ReleaseVersion.IFC4), Rhino.Geometry.Transform.Translation(0, 0, 3), false);
			Assert.Equal(new Rhino.Geometry.Point3d(1, 2, 3), converted.Pnt.Location);
			Assert.Equal(Rhino.Geometry.Vector3d.XAxis, converted.Dir.Vector3d);
		}
		[Fact]
		public void StringsAndRealsAreWrittenAsIso10303_21()
		{
			string encoded = ParserSTEP.Encode("Bâtiment 'α' \\ 😀");
			// Non-ASCII characters become \X2\ with four hex digits, or \X4\ with eight for the
			// emoji; quotes and backslashes are doubled.
			Assert.Equal("B\\X2\\00E2\\X0\\timent ''\\X2\\03B1\\X0\\'' \\\\ \\X4\\0001F600\\X0\\", encoded);
			Assert.Equal("Bâtiment 'α' \\ 😀", ParserSTEP.Decode(encoded));
			// \S\ adds 128 to the next character: 'a' (0x61) becomes 0xE1, 'á'.
			Assert.Equal("á", ParserSTEP.Decode("\\S\\a"));
			// Whole numbers end with a bare dot, and small magnitudes use exponent form with a
			// two-digit exponent.
			Assert.Equal("1.", ParserSTEP.DoubleToString(1));
			Assert.Equal("-0.25", ParserSTEP.DoubleToString(-0.25));
			Assert.Equal("1.5E-07", ParserSTEP.DoubleToString(1.5e-7));
		}
	}
}
