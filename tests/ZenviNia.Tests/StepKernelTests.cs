using System;
using Xunit;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.Tests
{
	public class StepKernelTests
	{
		[Theory]
		// Bytes 01 02 .. 10: the first byte gives "01", each following 3 bytes four 6-bit digits
		// (02 03 04 = 000000 100000 001100 000100 = "0WC4").
		[InlineData("01020304-0506-0708-090a-0b0c0d0e0f10", "010WC41GO720aA2mmD3WyG")]
		[InlineData("00000000-0000-0000-0000-000000000000", "0000000000000000000000")]
		[InlineData("ffffffff-ffff-ffff-ffff-ffffffffffff", "3$$$$$$$$$$$$$$$$$$$$$")]
		public void GlobalIdIsTheGuidIn22Base64Digits(string guid, string globalId)
		{
			Assert.Equal(globalId, ParserIfc.EncodeGuid(new Guid(guid)));
			Assert.Equal(new Guid(guid), ParserIfc.DecodeGlobalID(globalId));
		}
		[Theory]
		[InlineData("4$$$$$$$$$$$$$$$$$$$$$")]
		[InlineData("010WC41GO720aA2mmD3Wy")]
		[InlineData("010WC41GO720aA2mmD3Wy-")]
		public void GlobalIdBeyond128BitsOrAlphabetIsNoGuid(string globalId)
		{
			Assert.Equal(Guid.Empty, ParserIfc.DecodeGlobalID(globalId));
		}
		[Fact]
		public void StringsAndRealsAreWrittenAsIso10303_21()
		{
			string encoded = ParserSTEP.Encode("Bâtiment 'α' \\ 😀");
			Assert.Equal("B\\X2\\00E2\\X0\\timent ''\\X2\\03B1\\X0\\'' \\\\ \\X4\\0001F600\\X0\\", encoded);
			Assert.Equal("Bâtiment 'α' \\ 😀", ParserSTEP.Decode(encoded));
			Assert.Equal("á", ParserSTEP.Decode("\\S\\a"));
			Assert.Equal("1.", ParserSTEP.DoubleToString(1));
			Assert.Equal("-0.25", ParserSTEP.DoubleToString(-0.25));
			Assert.Equal("1.5E-07", ParserSTEP.DoubleToString(1.5e-7));
		}
	}
}
