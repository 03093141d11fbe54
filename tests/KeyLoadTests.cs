/*
 * Runs the main window against a separate data folder for each test. Each test writes layout
 * files, points Settings.Default.Address at the folder and opens KeyLoad, whose Load fills the
 * shared static RDingUSB.listSoft. It then checks the list, the grid, the saved file or the
 * downloaded image. Because listSoft and Settings.Default are shared by every test, parallel runs
 * are switched off and Dispose restores the address and language. The download tests name a file
 * in the RDINGUSB_FLASH environment variable, then expect the keypad image in it, or the
 * not-connected error when its folder does not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DormeRen;
using DormeRen.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DormeRen.Tests
{
    public class KeyLoadTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's files apart, and Dispose deletes the
        /// folder with everything written into it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dormeren-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Some tests flip the language, and Settings.Default outlives the test, so the starting
        /// value is kept here for Dispose to put back.
        /// </summary>
        private readonly bool language = Settings.Default.Language;

        public KeyLoadTests()
        {
            // Creating 按键信息 also creates 信息 above it; LoadLayouts lists names under 信息 and reads
            // each one's keys from 按键信息\name.txt.
            Directory.CreateDirectory(Path.Combine(folder, "信息", "按键信息"));
            // Folder returns Address whenever it is non-empty, so every read and write the window
            // makes goes to this folder.
            Settings.Default.Address = folder;
        }

        public void Dispose()
        {
            // With Address empty, Folder falls back to the program's own folder.
            Settings.Default.Address = "";
            Settings.Default.Language = language;
            Directory.Delete(folder, true);
        }

        private string KeyFile(string name)
        {
            return Path.Combine(folder, "信息", "按键信息", name + ".txt");
        }

        private void AddLayout(string name, params string[] lines)
        {
            File.WriteAllText(Path.Combine(folder, "信息", name + ".ini"), "");
            // Each line is one key record for ReadText; a line that starts with a comma has an
            // empty shortcut.
            File.WriteAllLines(KeyFile(name), lines);
        }

        /// <summary>
        /// Opens the main window as Program does; showing it raises Load.
        /// </summary>
        private static KeyLoad Open()
        {
            KeyLoad form = new KeyLoad();
            form.Show();
            return form;
        }

        [Fact]
        public void LoadShowsEachLayoutInWholePages()
        {
            // The middle line has no shortcut and the third has full-width letters; the asserts
            // below expect the empty line dropped and ｃｔｒｌ read back as ctrl.
            AddLayout("Pad", "ctrl+c,Copy,1,2,1,0,0", ",,0,0,0,0,0", "ｃｔｒｌ+ｖ,Paste,1,2,1,0,0");
            // Sixteen keys make (16 + 14) / 15 = 2 pages, so SetKeys gives 30 slots; Pad's two
            // keys give Max(1, 16 / 15) = 1 page of 15.
            AddLayout("Two", Enumerable.Range(0, 16).Select(i => "f" + (i % 12 + 1) + ",K" + i + ",1,2,1,0,0").ToArray());
            using (KeyLoad form = Open())
            {
                // The names are sorted because the order in which the folder lists them is not
                // relied on.
                Assert.Equal(new[] { "Pad", "Two" }, RDingUSB.listSoft.Select(s => s.SoftName).OrderBy(n => n));
                SoftwareModel pad = RDingUSB.listSoft.Single(s => s.SoftName == "Pad");
                Assert.Equal(15, pad.Keys.Length);
                Assert.Equal(1, pad.Page);
                Assert.Equal("ctrl+v", pad.Keys[1].ShortCut);
                Assert.Null(pad.Keys[2]);
                SoftwareModel two = RDingUSB.listSoft.Single(s => s.SoftName == "Two");
                Assert.Equal(2, two.Page);
                Assert.Equal(30, two.Keys.Length);

                // Either way Pad ends up shown: 15 slot rows, with the grid's new row left out by
                // IsNewRow.
                form.listSoftNames.SelectedItem = "Pad";
                Assert.Equal(15, form.gridKeys.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                Assert.Equal("Paste", form.gridKeys.Rows[1].Cells["KeyName"].Value);
            }
        }

        [Fact]
        public void SavedKeysAreShownOnTheNextStart()
        {
            AddLayout("Pad", "ctrl+c,Copy,1,2,1,0,0");
            using (KeyLoad form = Open())
            {
                // The comma in the name checks that the file format keeps it.
                form.gridKeys.Rows[0].Cells["KeyName"].Value = "Copy, all";
                // ReadGrid removes all whitespace, so this reads back as alt+x.
                form.gridKeys.Rows[1].Cells["ShortCut"].Value = "alt + x";
                form.gridKeys.Rows[1].Cells["KeyName"].Value = "Quit";
                form.gridKeys.Rows[1].Cells["LCD"].Value = "1";
                // A 16th key opens page 2.
                form.gridKeys.Rows.Add("x", "X");
                // There are 15 slot rows plus the added one, so ReadGrid passes 16 entries and
                // SetKeys widens the layout to 30 slots, one line each in the file.
                form.SaveLayout();
            }
            Assert.Equal(30, File.ReadAllLines(KeyFile("Pad")).Length);
            using (KeyLoad form = Open())
            {
                KeyModel[] keys = RDingUSB.listSoft[0].Keys;
                Assert.Equal("Copy, all", keys[0].KeyName);
                Assert.Equal("alt+x", keys[1].ShortCut);
                Assert.Equal(1, keys[1].LCD);
                // The first byte holds the modifiers (alt is 4) and the second holds x, 27.
                Assert.Equal(new byte[] { 4, 27 }, keys[1].ByteValue);
                // The second Open reads the file again, so the edits survive a fresh load.
                Assert.Equal("Quit", form.gridKeys.Rows[1].Cells["KeyName"].Value);
                // ReadText passes on no empty slot, so the 16th key moves up behind the others.
                Assert.Equal("x", keys[2].ShortCut);
            }
        }

        [Fact]
        public void BadRowStopsTheSaveAndNamesTheRow()
        {
            AddLayout("Pad", "ctrl+c,Copy,1,2,1,0,0");
            byte[] before = File.ReadAllBytes(KeyFile("Pad"));
            using (KeyLoad form = Open())
            {
                // Row index 1 is reported as "Row 2" because ReadGrid adds one; ctrl+foo is not a
                // key name.
                form.gridKeys.Rows[1].Cells["ShortCut"].Value = "ctrl+foo";
                Exception error = Assert.ThrowsAny<Exception>(() => form.SaveLayout());
                Assert.StartsWith(Settings.Default.Language ? "Row 2:" : "第2行：", error.Message);

                form.gridKeys.Rows[1].Cells["ShortCut"].Value = "ctrl+f";
                // Convert.ToByte rejects "two" for the LCD cell.
                form.gridKeys.Rows[1].Cells["LCD"].Value = "two";
                Assert.StartsWith(Settings.Default.Language ? "Row 2:" : "第2行：", Assert.ThrowsAny<Exception>(() => form.SaveLayout()).Message);
            }
            // ReadGrid throws before WriteText2 runs, so the file keeps its bytes.
            Assert.Equal(before, File.ReadAllBytes(KeyFile("Pad")));
        }

        [Fact]
        public void WriteTextKeepsCommasInShortcutsAndNames()
        {
            KeyModel key = new KeyModel { ShortCut = "ctrl+,", KeyName = "Copy, all" };
            // WriteText is given the data folder and writes Pad.txt where KeyFile looks.
            OperatingFiles.WriteText(new List<SoftwareModel> { new SoftwareModel { SoftName = "Pad", Keys = new[] { key } } }, folder);
            List<KeyModel> keys = new List<KeyModel>();
            OperatingFiles.ReadText(KeyFile("Pad"), (list, read) => list.Add(read), keys);
            // A shortcut that ends in a comma must not be split as a field separator.
            Assert.Equal("ctrl+,", keys.Single().ShortCut);
            Assert.Equal("Copy, all", keys[0].KeyName);
        }

        private string UseFlash(string path)
        {
            // The variable belongs to the process, so a later test sees it until that test sets
            // its own.
            Environment.SetEnvironmentVariable("RDINGUSB_FLASH", path);
            return path;
        }

        [Fact]
        public void DownloadWritesTheImageOfAllLayoutsToTheKeypad()
        {
            AddLayout("Pad", "ctrl+c,Copy,1,2,1,0,0", ",,0,0,0,0,0", "f5,Run,1,1,1,0,0");
            // ctrl+a to ctrl+p are 16 keys, two pages.
            AddLayout("Two", Enumerable.Range(0, 16).Select(i => "ctrl+" + (char)('a' + i) + ",K" + i + ",1,2,1,0,0").ToArray());
            string flash = UseFlash(Path.Combine(folder, "flash.bin"));
            using (KeyLoad form = Open())
            {
                form.Download();
            }
            // listSoft is static, so it still holds the loaded layouts after the form is disposed
            // and can rebuild the expected image.
            StorageProtocol protocol = new StorageProtocol();
            protocol.InitialPart1(RDingUSB.listSoft);
            DataModel[] parts = protocol.part1.Concat(protocol.part2).Concat(protocol.part3).Concat(protocol.part4).Concat(protocol.part5).ToArray();
            byte[] written = File.ReadAllBytes(flash);
            // Download sizes the image to the highest end address of any part, so the file must be
            // exactly that long.
            Assert.Equal(parts.Max(d => d.Address + d.byData.Count), written.Length);
            foreach (DataModel data in parts)
            {
                Assert.Equal(data.byData, written.Skip(data.Address).Take(data.byData.Count));
            }
        }

        [Fact]
        public void DownloadSaysWhenTheKeypadIsNotConnected()
        {
            AddLayout("Pad", "ctrl+c,Copy,1,2,1,0,0");
            // The folder "missing" is never created; the test expects this to count as no keypad.
            UseFlash(Path.Combine(folder, "missing", "flash.bin"));
            using (KeyLoad form = Open())
            {
                Exception error = Assert.ThrowsAny<Exception>(() => form.Download());
                Assert.Equal(Settings.Default.Language ? "The keypad is not connected." : "键盘未连接。", error.Message);
            }
        }

        [Fact]
        public void NameTooLongForItsLcdGivesThePageErrorInTheCurrentLanguage()
        {
            // A 16-character name on LCD mode 0 is expected to fail with a message naming the
            // page.
            AddLayout("Pad", "ctrl+c,SixteenCharsName,1,0,1,0,0");
            string flash = UseFlash(Path.Combine(folder, "flash.bin"));
            using (KeyLoad form = Open())
            {
                // The language is changed after opening, and the message still follows it because
                // the error is built during Download.
                Settings.Default.Language = true;
                Assert.StartsWith("This page-\"Pad\"", Assert.ThrowsAny<Exception>(() => form.Download()).Message);
                Settings.Default.Language = false;
                Assert.StartsWith("这个页\"Pad\"", Assert.ThrowsAny<Exception>(() => form.Download()).Message);
            }
            // Both failures happen before anything is written, so no flash file appears.
            Assert.False(File.Exists(flash));
        }

        [Fact]
        public void LanguageButtonSwitchesAndSavesTheLanguage()
        {
            Settings.Default.Language = true;
            using (KeyLoad form = Open())
            {
                Assert.Equal(Settings.Default.EnglishText, form.Text);
                // PerformClick runs btnLanguage_Click, which flips the language, saves the
                // settings and relabels the window.
                form.btnLanguage.PerformClick();
                Assert.False(Settings.Default.Language);
                Assert.Equal("自定义键盘-百按不如一键", form.Text);
                Assert.Equal("快捷键", form.gridKeys.Columns["ShortCut"].HeaderText);
                // Reload reads the saved settings back; they show both the new language and the
                // English title still in place rather than blanked.
                Settings.Default.Reload();
                Assert.False(Settings.Default.Language);
                Assert.Equal("DormeRen-As one hundred press", Settings.Default.EnglishText);
            }
        }
    }
}
