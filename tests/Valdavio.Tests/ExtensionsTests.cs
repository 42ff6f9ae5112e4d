using Valdavio.WinApp.Core;
using Xunit;

namespace Valdavio.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void ParseJsonReadsStringsNumbersAndNullsAndSkipsObjects()
        {
            var res = "{\"s\":\"a\\\"b\",\"n\":12.5,\"z\":null,\"o\":{\"x\":\"1\"},\"t\":\"end\"}".ParseJson();

            Assert.Equal("a\"b", res["s"]);
            Assert.Equal("12.5", res["n"]);
            Assert.Equal("", res["z"]);
            Assert.Equal("end", res["t"]);
            Assert.Equal(4, res.Count);
            Assert.Empty("[\"auth\"]".ParseJson());

            var formatted = "{ \"b\": true, \"w\": \"x\", \"v\": 7 }".ParseJson();

            Assert.Equal("true", formatted["b"]);
            Assert.Equal("x", formatted["w"]);
            Assert.Equal("7", formatted["v"]);
            Assert.Equal(3, formatted.Count);
        }

        [Fact]
        public void HexConversions()
        {
            Assert.Equal("FF", Extensions.IntToHex(255));
            Assert.Equal("000A", Extensions.IntToHex(10, 4));
            Assert.Equal(255, "ff".HexToInt());
            Assert.Equal(0, "1G".HexToInt());
        }
    }
}
