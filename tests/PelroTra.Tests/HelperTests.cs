using PelroTra;
using Xunit;

namespace PelroTra.Tests
{
    public class HelperTests
    {
        [Fact]
        public void PacksValuesForTheHostAndReadsThemBack()
        {
            var text = "ABCDE".Pelrotra_ConvertResult(16);
            Assert.Equal(new[] { 0x41424344, 0x45000000 }, text);
            Assert.Equal("ABCDE", text.Pelrotra_ToString(0, 2));

            Assert.Equal(new[] { 1, 2 }, ((1L << 32) + 2).Pelrotra_ConvertResult());
            // Two digits keep 1.23 and drop the rest, so 123, not 124.
            Assert.Equal(new[] { 123 }, 1.237.Pelrotra_ConvertResult(2));

            // Each string takes a 64-int slot: "first" packs into 2 ints, plus 62 zeros.
            var type0 = Pelrotra_Helper.ResultAll(7.Pelrotra_ConvertResult(), "first".Pelrotra_ConvertResult(256),
                new int[62], "second".Pelrotra_ConvertResult(256), new int[62], 9.Pelrotra_ConvertResult());
            Assert.Equal(new object[] { 7, "first", "second", 9 }, type0.Pelrotra_ToAll(0));

            // "name" fills 1 int plus 63 zeros; type 1 reads that slot, then the rest as an int
            // array.
            var type1 = Pelrotra_Helper.ResultAll("name".Pelrotra_ConvertResult(256), new int[63], new[] { 5, 6 });
            var all = type1.Pelrotra_ToAll(1);
            Assert.Equal("name", all[0]);
            Assert.Equal(new[] { 5, 6 }, all[1]);
        }

        [Fact]
        public void GetInfoOfBothControllersReturnsTheEquipmentId()
        {
            Assert.Equal(new[] { 4 }, Pelrotra_Controler.Pelrotra_GetInfo(null));
            Assert.Equal(new[] { 4 }, Pelrotra_ControlerEx.Pelrotra_GetInfo(null));
        }
    }
}
