using System;
using System.Linq;
using DormeRen;
using Xunit;

namespace DormeRen.Tests
{
    public class SetKeyByteTests
    {
        private static byte[] Bytes(string shortCut, byte combin)
        {
            KeyModel key = new KeyModel();
            key.ShortCut = shortCut;
            key.Combin = combin;
            ParseToUSBCode.SetKeyByte(key);
            return key.ByteValue.ToArray();
        }

        [Fact]
        public void ShortcutOrsModifiersIntoTheFirstByte()
        {
            Assert.Equal(new byte[] { 3, 4 }, Bytes("Ctrl+Shift+a", 1));
            Assert.Equal(new byte[] { 8, 7 }, Bytes("win+d", 1));
        }

        [Fact]
        public void PlusKeyIsReadFromTheEmptyEntries()
        {
            Assert.Equal(new byte[] { 1, 46 }, Bytes("ctrl++", 1));
        }

        [Fact]
        public void FnMarkerAddsATrailingByte()
        {
            Assert.Equal(new byte[] { 0, 4, 1 }, Bytes("fn+a", 1));
            Assert.Equal(new byte[] { 0, 0, 1 }, Bytes("fn", 1));
        }

        [Fact]
        public void TypedTextGivesOneCodePerCharacterAndKbAddsReturn()
        {
            Assert.Equal(new byte[] { 4, 5 }, Bytes("Ab", 4));
            Assert.Equal(new byte[] { 11, 12, 40 }, Bytes("kb:hi", 4));
        }

        [Fact]
        public void SingleKeyGivesOneCode()
        {
            Assert.Equal(new byte[] { 27 }, Bytes("X", 0));
        }

        [Fact]
        public void UnknownKeyNameThrows()
        {
            Assert.Throws<FormatException>(() => Bytes("ctrl+foo", 1));
        }
    }

    public class LedPanelTests
    {
        private readonly LedPanel panel = new LedPanel();

        /// <summary>
        /// How many rows and columns of the cell hold a dot, reading the code in its layout.
        /// </summary>
        private static Tuple<int, int> InkRowsAndColumns(string code, int width, int height, bool byColumn)
        {
            int[] dots = Enumerable.Range(0, width * height).Where(i => code[i] == '1').ToArray();
            Func<int, int> row = i => byColumn ? i % height : i / width;
            Func<int, int> column = i => byColumn ? i / height : i % width;
            return Tuple.Create(dots.Select(row).Distinct().Count(), dots.Select(column).Distinct().Count());
        }

        [Fact]
        public void SixBySixIsRowByRow()
        {
            string dash = panel.GetCode6x6("-");
            Assert.Equal(48, dash.Length);
            Tuple<int, int> ink = InkRowsAndColumns(dash, 8, 6, false);
            Assert.True(ink.Item1 < ink.Item2, dash);
        }

        [Fact]
        public void SixteenHighCellsAreColumnByColumn()
        {
            string dash = panel.GetCode12x16("-");
            Assert.Equal(192, dash.Length);
            Tuple<int, int> ink = InkRowsAndColumns(dash, 12, 16, true);
            Assert.True(ink.Item1 < ink.Item2, dash);
            string bar = panel.GetCode16x16("|");
            Assert.Equal(256, bar.Length);
            ink = InkRowsAndColumns(bar, 16, 16, true);
            Assert.True(ink.Item1 > ink.Item2, bar);
        }

        [Fact]
        public void SpaceAndEmptyAreBlankAndGlyphsAreNot()
        {
            Assert.DoesNotContain('1', panel.GetCode6x6(" ") + panel.GetCode6x6("") + panel.GetCode16x16(" "));
            Assert.Contains('1', panel.GetCode6x6("A"));
        }

        [Fact]
        public void YesVariantsBlankOnlyTheNamePadding()
        {
            Assert.DoesNotContain('1', panel.GetCodeYes6x6("凅") + panel.GetCodeYes6x6("凎") + panel.GetCodeYes12x16("凅") + panel.GetCodeYes16x16("凎"));
            Assert.Equal(panel.GetCode12x16("A"), panel.GetCodeYes12x16("A"));
        }
    }
}
