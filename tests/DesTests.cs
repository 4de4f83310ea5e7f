/*
 * Each test hands des1, sType and sKey to des.Program through Obterel and compares the des2 it
 * leaves with fixed text, so a change to the key handling or the output format shows up here.
 */
using Xunit;

namespace tests
{
    public class DesTests
    {
        static string Run(string des1, string sType, string sKey)
        {
            Obterel.Set("des1", des1, "sType", sType, "sKey", sKey);
            Obterel.RunMain(typeof(des.dessrvitem).Assembly, "des.Program");
            return Obterel.Get("des2");
        }

        [Fact]
        public void EncodeTurnsTheEscapesBackAndEncrypts()
        {
            Assert.Equal("\"cardNo\":Xdk7t17/UY2mufnTJagEoW8OXB4SYFJU+JXMO/H/gQ8=",
                Run("%2A%2DcardNo%2D:%2D6217000099998888%2D%2C", "En", "key2024x"));
        }

        [Fact]
        public void DecodeGivesTheTextBack()
        {
            // This input is the encode test's expected ciphertext with its '+' written as %2B, so
            // the two tests check one value in both directions.
            Assert.Equal("\"cardNo\":{\"cardNo\":\"6217000099998888\"}",
                Run("Xdk7t17/UY2mufnTJagEoW8OXB4SYFJU%2BJXMO/H/gQ8=", "De", "key2024x"));
        }

        [Theory]
        [InlineData("Xdk7t17/UY2mufnTJagEoW8OXB4SYFJU%2BJXMO/H/gQ8=", "wrongkey")]
        [InlineData("not base64!", "key2024x")]
        public void DecodeOfWrongKeyOrTextGivesNothing(string des1, string key)
        {
            // A wrong key and text that is not Base64 both expect only the "cardNo": prefix, so
            // these cases pass only if the program returns that bare prefix instead of throwing.
            Assert.Equal("\"cardNo\":", Run(des1, "De", key));
        }
    }
}
