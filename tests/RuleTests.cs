/*
 * Checks the rules under the window. SetKeyByte turns a shortcut and its Combin value into key
 * bytes, with modifiers ORed into one byte (ctrl 1, shift 2, win 8). LedPanel draws glyph cells
 * and reads their dots in a fixed order. MatrixExtract pairs glyphs and draws page names, and
 * StorageProtocol's five parts point at one another through two-byte addresses. Expected values
 * are either fixed codes or bitmaps rebuilt from LedPanel and MatrixExtract, so the tests check
 * layout and order rather than exact glyph pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DormeRen;
using Xunit;

namespace DormeRen.Tests
{
    public class SetKeyByteTests
    {
        /// <summary>
        /// ByteValue is copied to an array so Assert.Equal can compare it with byte literals.
        /// </summary>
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
            // ctrl 1 OR shift 2 gives 3 and a is 4; win is 8 and d is 7, and the letter case of
            // names is ignored.
            Assert.Equal(new byte[] { 3, 4 }, Bytes("Ctrl+Shift+a", 1));
            Assert.Equal(new byte[] { 8, 7 }, Bytes("win+d", 1));
        }

        [Fact]
        public void PlusKeyIsReadFromTheEmptyEntries()
        {
            // Splitting ctrl++ on '+' leaves empty entries, which are read as the plus key, code
            // 46.
            Assert.Equal(new byte[] { 1, 46 }, Bytes("ctrl++", 1));
        }

        [Fact]
        public void FnMarkerAddsATrailingByte()
        {
            // fn adds no modifier bit but appends a trailing 1; fn alone still writes a zero key
            // byte.
            Assert.Equal(new byte[] { 0, 4, 1 }, Bytes("fn+a", 1));
            Assert.Equal(new byte[] { 0, 0, 1 }, Bytes("fn", 1));
        }

        [Fact]
        public void TypedTextGivesOneCodePerCharacterAndKbAddsReturn()
        {
            // Combin 4 types text one code per character, with case ignored (A 4, b 5); the kb:
            // prefix appends 40, the enter code.
            Assert.Equal(new byte[] { 4, 5 }, Bytes("Ab", 4));
            Assert.Equal(new byte[] { 11, 12, 40 }, Bytes("kb:hi", 4));
        }

        [Fact]
        public void SingleKeyGivesOneCode()
        {
            // With Combin 0 there is no modifier byte, only X's code 27.
            Assert.Equal(new byte[] { 27 }, Bytes("X", 0));
        }

        [Fact]
        public void NamedKeysGiveTheirOwnCodes()
        {
            string[] names = { "enter", "esc", "backspace", "tab", "space", "capslock", "f1", "f12", "printscreen", "pagedown", "right", "left", "down", "up" };
            // f1 to f12 run from 58 to 69, so f5 is 62, as in ctrl+f5 below.
            byte[] codes = { 40, 41, 42, 43, 44, 57, 58, 69, 70, 78, 79, 80, 81, 82 };
            Assert.Equal(codes, names.Select(name => Bytes(name, 0).Single()));
            Assert.Equal(new byte[] { 1, 62 }, Bytes("ctrl+f5", 1));
        }

        [Fact]
        public void NumpadNamesGiveKeypadCodes()
        {
            string[] names = { "numpad0", "numpad1", "numpad9", "numpaddecimal", "numpaddivide", "numpadmultiply", "numpadsubtract", "numpadadd" };
            // numpad1 to numpad9 are 89 to 97, and numpad0 follows at 98.
            byte[] codes = { 98, 89, 97, 99, 84, 85, 86, 87 };
            Assert.Equal(codes, names.Select(ParseToUSBCode.getCodeForNumpad));
        }

        [Fact]
        public void ModifiersBeforeAKeyMakeOnePair()
        {
            List<byte> bytes = new List<byte>();
            int used = 0;
            // The two modifiers before a merge into one byte, 3, followed by a's 4, and used is
            // expected to be 2.
            ParseToUSBCode.forSetByt(1, new[] { "ctrl", "shift", "a" }, 0, bytes, ref used, new KeyModel());
            Assert.Equal(new byte[] { 3, 4 }, bytes);
            Assert.Equal(2, used);
        }

        [Fact]
        public void UnknownKeyNameThrows()
        {
            // ReadGrid wraps this exception in the message naming the row.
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
            // These use the same index-to-cell mapping as LedPanel.Draw, so a code read in the
            // wrong order would swap the counts.
            Func<int, int> row = i => byColumn ? i % height : i / width;
            Func<int, int> column = i => byColumn ? i / height : i % width;
            // Gives the number of distinct rows and of distinct columns that hold ink.
            return Tuple.Create(dots.Select(row).Distinct().Count(), dots.Select(column).Distinct().Count());
        }

        [Fact]
        public void SixBySixIsRowByRow()
        {
            string dash = panel.GetCode6x6("-");
            // 8 dots by 6 rows is 48 characters.
            Assert.Equal(48, dash.Length);
            Tuple<int, int> ink = InkRowsAndColumns(dash, 8, 6, false);
            // A dash is wider than it is tall, which holds only if the code is read row by row.
            Assert.True(ink.Item1 < ink.Item2, dash);
        }

        [Fact]
        public void SixteenHighCellsAreColumnByColumn()
        {
            string dash = panel.GetCode12x16("-");
            // 12 columns of 16 dots make 192.
            Assert.Equal(192, dash.Length);
            Tuple<int, int> ink = InkRowsAndColumns(dash, 12, 16, true);
            Assert.True(ink.Item1 < ink.Item2, dash);
            string bar = panel.GetCode16x16("|");
            Assert.Equal(256, bar.Length);
            ink = InkRowsAndColumns(bar, 16, 16, true);
            // A bar is taller than it is wide, which confirms the column-by-column order for the
            // 16x16 cell.
            Assert.True(ink.Item1 > ink.Item2, bar);
        }

        [Fact]
        public void SpaceAndEmptyAreBlankAndGlyphsAreNot()
        {
            // A space and an empty string both draw nothing.
            Assert.DoesNotContain('1', panel.GetCode6x6(" ") + panel.GetCode6x6("") + panel.GetCode16x16(" "));
            Assert.Contains('1', panel.GetCode6x6("A"));
        }

        [Fact]
        public void YesVariantsBlankOnlyTheNamePadding()
        {
            // Both filler characters become a space, so they draw blank in every size.
            Assert.DoesNotContain('1', panel.GetCodeYes6x6("凅") + panel.GetCodeYes6x6("凎") + panel.GetCodeYes12x16("凅") + panel.GetCodeYes16x16("凎"));
            // Any other text passes through unchanged.
            Assert.Equal(panel.GetCode12x16("A"), panel.GetCodeYes12x16("A"));
        }
    }

    public class MatrixExtractTests
    {
        private readonly MatrixExtract extract = new MatrixExtract();

        /// <summary>
        /// Each left glyph's six rows joined to the right glyph's, pair by pair; a missing right
        /// character is blank.
        /// </summary>
        private static string Pairs(string left, string right)
        {
            // Builds the expected output: for each position, six 16-dot rows made of the left
            // glyph's 8 dots followed by the right glyph's.
            LedPanel panel = new LedPanel();
            StringBuilder rows = new StringBuilder();
            for (int i = 0; i < left.Length; i++)
            {
                string a = panel.GetCode6x6(left[i].ToString());
                // A position with no right character draws "", which is blank.
                string b = panel.GetCode6x6(i < right.Length ? right[i].ToString() : "");
                for (int j = 0; j < 6; j++)
                {
                    rows.Append(a.Substring(8 * j, 8) + b.Substring(8 * j, 8));
                }
            }
            return rows.ToString();
        }

        [Fact]
        public void SplitBySixteenPairsCharactersEightApartInEachBlock()
        {
            foreach (Func<StringBuilder, StringBuilder> split in new Func<StringBuilder, StringBuilder>[] { extract.stringpatchworkExtract, extract.stringpatchworkExtractYes })
            {
                // For 16 characters, A pairs with I, eight apart.
                Assert.Equal(Pairs("ABCDEFGH", "IJKLMNOP"), split(new StringBuilder("ABCDEFGHIJKLMNOP")).ToString());
                // For 26 characters the second block, QRSTUVWX, pairs with YZ and blanks.
                Assert.Equal(Pairs("ABCDEFGH", "IJKLMNOP") + Pairs("QRSTUVWX", "YZ"), split(new StringBuilder("ABCDEFGHIJKLMNOPQRSTUVWXYZ")).ToString());
            }
        }

        [Fact]
        public void SplitBySixPairsCharactersThreeApartInEachBlock()
        {
            foreach (Func<StringBuilder, StringBuilder> split in new Func<StringBuilder, StringBuilder>[] { extract.stringpatchworkExtract1, extract.stringpatchworkExtractYes1 })
            {
                // In blocks of six, A pairs with D, three apart.
                Assert.Equal(Pairs("ABC", "DEF"), split(new StringBuilder("ABCDEF")).ToString());
                // The second block, GHI, pairs with JK and a blank.
                Assert.Equal(Pairs("ABC", "DEF") + Pairs("GHI", "JK"), split(new StringBuilder("ABCDEFGHIJK")).ToString());
            }
        }

        [Fact]
        public void PageNameDrawsOnlyItsFirstSixteenCharacters()
        {
            // Characters after the sixteenth leave the name bitmap unchanged.
            Assert.Equal(extract.getMatrixName("ABCDEFGHIJKLMNOP", 0), extract.getMatrixName("ABCDEFGHIJKLMNOPQR", 0));
        }
    }

    public class StorageProtocolTests
    {
        private static KeyModel Key(string shortCut, string name)
        {
            KeyModel key = new KeyModel();
            key.ShortCut = shortCut;
            key.KeyName = name;
            ParseToUSBCode.SetKeyByte(key);
            return key;
        }

        private static int Pointer(DataModel data)
        {
            // Reads the big-endian address in an entry's first two bytes.
            return (data.byData[0] << 8) | data.byData[1];
        }

        /// <summary>
        /// Two layouts in whole pages as KeyLoad lays them out: one page with an empty slot, and
        /// two pages with a key on the second.
        /// </summary>
        private static StorageProtocol Build(out List<SoftwareModel> softs)
        {
            // These are whole pages with empty slots, as SetKeys would lay them out.
            SoftwareModel pad = new SoftwareModel { SoftName = "Pad", Page = 1, Keys = new KeyModel[15] };
            pad.Keys[0] = Key("ctrl+c", "Copy");
            pad.Keys[2] = Key("ctrl+v", "Paste");
            SoftwareModel two = new SoftwareModel { SoftName = "Two", Page = 2, Keys = new KeyModel[30] };
            two.Keys[1] = Key("a", "A");
            two.Keys[16] = Key("ctrl+z", "Undo");
            softs = new List<SoftwareModel> { pad, two };
            StorageProtocol protocol = new StorageProtocol();
            protocol.InitialPart1(softs);
            return protocol;
        }

        [Fact]
        public void PageEntriesPointAtTheirPagesAndPageNames()
        {
            List<SoftwareModel> softs;
            StorageProtocol protocol = Build(out softs);
            // Page entries start after 5 fixed entries and two per layout, at 9 for two layouts.
            int first = softs.Count * 2 + 5;
            // The second byte of the first entry is the page total, 1 + 2 = 3.
            Assert.Equal(3, protocol.part1[0].byData[1]);
            for (int page = 0; page < 3; page++)
            {
                // A full page takes 2 header entries and 10 entries a key in part 2.
                DataModel header = protocol.part2[152 * page];
                // 152 entries is 2 header entries plus 15 keys × 10; each page entry in part 1
                // points at its header, and the header points at its page name in part 5.
                Assert.Equal(header.Address, Pointer(protocol.part1[first + page]));
                Assert.Equal(protocol.part5[page].Address, Pointer(header));
            }
            // Each layout's slot in part 1 points at its first page entry.
            Assert.Equal(protocol.part1[first].Address, Pointer(protocol.part1[softs.Count + 5]));
            Assert.Equal(protocol.part1[first + 1].Address, Pointer(protocol.part1[softs.Count + 6]));
            // The third page is Two's second, so its name is drawn with index 1.
            Assert.Equal(new MatrixExtract().getMatrixName("Two", 1), protocol.part5[2].byData);
        }

        [Fact]
        public void KeyRecordsPointAtTheirBitmaps()
        {
            List<SoftwareModel> softs;
            StorageProtocol protocol = Build(out softs);
            int bitmap = 0;
            int firstPage = 0;
            foreach (SoftwareModel soft in softs)
            {
                for (int i = 0; i < soft.Keys.Length; i++)
                {
                    int page = firstPage + i / 15;
                    // After the 2 header entries, each key has a pair: a pointer to its record,
                    // then its length.
                    int slot = 152 * page + 2 + 2 * (i % 15);
                    // Records start after 2 + 15 × 2 = 32 entries, with 8 entries each.
                    int record = 152 * page + 32 + 8 * (i % 15);
                    Assert.Equal(protocol.part2[record].Address, Pointer(protocol.part2[slot]));
                    if (soft.Keys[i] == null)
                    {
                        // An empty slot keeps its record pointer but has length 0.
                        Assert.Equal(0, protocol.part2[slot + 1].byData[0]);
                        continue;
                    }
                    // The length is 13 plus the key bytes; ctrl+c, with 2 bytes, gives 15.
                    Assert.Equal(13 + soft.Keys[i].ByteValue.Count, protocol.part2[slot + 1].byData[0]);
                    // Record entries 6 and 7 point at the key's part 3 and part 4 bitmaps, which
                    // are used in order, one per non-empty key.
                    Assert.Equal(protocol.part3[bitmap].Address, Pointer(protocol.part2[record + 6]));
                    Assert.Equal(protocol.part4[bitmap].Address, Pointer(protocol.part2[record + 7]));
                    Assert.Equal(new MatrixExtract().getMatrix(soft.Keys[i].ShortCut, i), protocol.part4[bitmap].byData);
                    bitmap++;
                }
                firstPage += soft.Page;
            }
            // Only the four keys that are set get bitmaps.
            Assert.Equal(4, bitmap);
        }

        [Fact]
        public void PageNamePointersFollowALastPageThatIsNotFull()
        {
            // Nineteen slots give a short second page, unlike KeyLoad's whole pages.
            SoftwareModel short2 = new SoftwareModel { SoftName = "Short", Page = 2, Keys = new KeyModel[19] };
            short2.Keys[16] = Key("ctrl+z", "Undo");
            SoftwareModel pad = new SoftwareModel { SoftName = "Pad", Page = 1, Keys = new KeyModel[15] };
            pad.Keys[0] = Key("ctrl+c", "Copy");
            List<SoftwareModel> softs = new List<SoftwareModel> { short2, pad };
            StorageProtocol protocol = new StorageProtocol();
            protocol.InitialPart1(softs);
            int first = softs.Count * 2 + 5;
            for (int page = 0; page < 3; page++)
            {
                // Headers are found by address rather than at 152 × page, because the short page
                // makes later pages start earlier.
                DataModel header = protocol.part2.Single(d => d.Address == Pointer(protocol.part1[first + page]));
                Assert.Equal(protocol.part5[page].Address, Pointer(header));
            }
        }
    }
}
