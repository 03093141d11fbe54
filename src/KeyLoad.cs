using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DormeRen.Properties;

namespace DormeRen
{
    /// <summary>
    /// The main window: the layouts in a list, the chosen layout's key slots in a grid, and the
    /// buttons that save them, download them to the keypad and switch the language.
    /// </summary>
    public class KeyLoad : Form
    {
        /// <summary>
        /// The keypad's USB product and vendor ids. Placeholders: the real ones are not known here.
        /// </summary>
        private const int PID = 0x0001;
        private const int VID = 0x0001;

        internal ListBox listSoftNames = new ListBox();
        internal DataGridView gridKeys = new DataGridView();
        private FlowLayoutPanel panelButtons = new FlowLayoutPanel();
        private Button btnSave = new Button();
        private Button btnDownload = new Button();
        internal Button btnLanguage = new Button();

        /// <summary>
        /// The index in RDingUSB.listSoft of the layout the grid shows, -1 while none is shown.
        /// </summary>
        private int shownIndex = -1;

        public KeyLoad()
        {
            InitializeComponent();
            ShowText();
        }

        private void InitializeComponent()
        {
            this.listSoftNames.Dock = DockStyle.Left;
            this.listSoftNames.Width = 180;
            this.listSoftNames.SelectedIndexChanged += new EventHandler(this.listSoftNames_SelectedIndexChanged);
            this.gridKeys.Dock = DockStyle.Fill;
            this.gridKeys.AllowUserToAddRows = true;
            this.gridKeys.AllowUserToDeleteRows = false;
            this.gridKeys.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string name in new string[] { "ShortCut", "KeyName", "Combin", "LCD", "PressMode", "DisplayMode", "LCDWay" })
            {
                this.gridKeys.Columns.Add(name, name);
            }
            this.btnSave.AutoSize = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnDownload.AutoSize = true;
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
            this.btnLanguage.AutoSize = true;
            this.btnLanguage.Click += new EventHandler(this.btnLanguage_Click);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.AutoSize = true;
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Controls.Add(this.btnDownload);
            this.panelButtons.Controls.Add(this.btnLanguage);
            this.Controls.Add(this.gridKeys);
            this.Controls.Add(this.listSoftNames);
            this.Controls.Add(this.panelButtons);
            this.ClientSize = new System.Drawing.Size(820, 460);
            this.Load += new EventHandler(this.KeyLoad_Load);
        }

        /// <summary>
        /// The data folder: Settings.Default.Address, or the program's own folder while that is
        /// empty.
        /// </summary>
        private static string Folder
        {
            get { return string.IsNullOrEmpty(Settings.Default.Address) ? Application.StartupPath : Settings.Default.Address; }
        }

        /// <summary>
        /// English when Settings.Default.Language is True, as Program reads it, else Chinese.
        /// </summary>
        private static string T(string english, string chinese)
        {
            return Settings.Default.Language ? english : chinese;
        }

        private void ShowText()
        {
            this.Text = Settings.Default.Language ? Settings.Default.EnglishText : Settings.Default.CNText;
            this.btnSave.Text = T("Save", "保存");
            this.btnDownload.Text = T("Download", "下载");
            this.btnLanguage.Text = T("中文", "English");
            this.gridKeys.Columns["ShortCut"].HeaderText = T("Shortcut", "快捷键");
            this.gridKeys.Columns["KeyName"].HeaderText = T("Key name", "键名");
            this.gridKeys.Columns["Combin"].HeaderText = T("Combination", "组合方式");
            this.gridKeys.Columns["LCD"].HeaderText = T("LCD", "液晶");
            this.gridKeys.Columns["PressMode"].HeaderText = T("Press mode", "按键方式");
            this.gridKeys.Columns["DisplayMode"].HeaderText = T("Display mode", "显示方式");
            this.gridKeys.Columns["LCDWay"].HeaderText = T("LCD direction", "显示方向");
            this.gridKeys.Invalidate();
        }

        /// <summary>
        /// Reads every layout of the data folder into RDingUSB.listSoft, lists them and shows the
        /// first.
        /// </summary>
        private void LoadLayouts()
        {
            RDingUSB.listSoft.Clear();
            List<string> names = OperatingFiles.GetDirFiles(Folder + @"\信息") ?? new List<string>();
            foreach (string name in names)
            {
                List<KeyModel> keys = new List<KeyModel>();
                OperatingFiles.ReadText(Folder + @"\信息\按键信息\" + name + ".txt", new DeleMethod(AddKey), keys);
                SoftwareModel soft = new SoftwareModel();
                soft.SoftName = name;
                SetKeys(soft, keys);
                RDingUSB.listSoft.Add(soft);
                this.listSoftNames.Items.Add(name);
            }
            if (names.Count > 0)
            {
                this.listSoftNames.SelectedIndex = 0;
            }
        }

        private static void AddKey(List<KeyModel> listkeys, KeyModel key)
        {
            listkeys.Add(key);
        }

        /// <summary>
        /// The keys followed by empty slots up to a whole number of 15-key pages, at least one.
        /// </summary>
        private static void SetKeys(SoftwareModel soft, List<KeyModel> keys)
        {
            soft.Keys = new KeyModel[Math.Max(1, (keys.Count + 14) / 15) * 15];
            keys.CopyTo(soft.Keys);
            soft.Page = soft.Keys.Length / 15;
        }

        private static object[] RowValues(KeyModel key)
        {
            return new object[] { key.ShortCut, key.KeyName, key.Combin, key.LCD, key.PressMode, key.DisplayMode, key.LCDWay };
        }

        private void ShowLayout(int index)
        {
            this.gridKeys.Rows.Clear();
            foreach (KeyModel key in RDingUSB.listSoft[index].Keys)
            {
                this.gridKeys.Rows.Add(RowValues(key ?? new KeyModel()));
            }
            this.shownIndex = index;
        }

        /// <summary>
        /// Reads the grid back into the shown layout. A row with an empty shortcut is an empty
        /// slot; a row that does not convert throws a message that names it, and the layout stays
        /// as it was.
        /// </summary>
        private void ReadGrid()
        {
            List<KeyModel> keys = new List<KeyModel>();
            foreach (DataGridViewRow row in this.gridKeys.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string shortCut = Convert.ToString(row.Cells["ShortCut"].Value);
                if (string.IsNullOrEmpty(shortCut))
                {
                    keys.Add(null);
                    continue;
                }
                try
                {
                    KeyModel key = new KeyModel();
                    key.ShortCut = Regex.Replace(ParseToUSBCode.ToDBC(shortCut), @"\s*", "");
                    key.KeyName = Convert.ToString(row.Cells["KeyName"].Value);
                    key.Combin = ToByte(row.Cells["Combin"].Value, key.Combin);
                    key.LCD = ToByte(row.Cells["LCD"].Value, key.LCD);
                    key.PressMode = ToByte(row.Cells["PressMode"].Value, key.PressMode);
                    key.DisplayMode = ToByte(row.Cells["DisplayMode"].Value, key.DisplayMode);
                    key.LCDWay = ToByte(row.Cells["LCDWay"].Value, key.LCDWay);
                    ParseToUSBCode.SetKeyByte(key);
                    keys.Add(key);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(T("Row {0}: {1}", "第{0}行：{1}"), row.Index + 1, ex.Message), ex);
                }
            }
            SetKeys(RDingUSB.listSoft[this.shownIndex], keys);
        }

        /// <summary>
        /// An empty cell, as in a row just added, keeps the new key's default.
        /// </summary>
        private static byte ToByte(object value, byte empty)
        {
            string text = Convert.ToString(value);
            return text.Length == 0 ? empty : Convert.ToByte(text);
        }

        /// <summary>
        /// Reads the grid back and writes the shown layout to its .txt file.
        /// </summary>
        public void SaveLayout()
        {
            ReadGrid();
            OperatingFiles.WriteText2(RDingUSB.listSoft[this.shownIndex], this.shownIndex, Folder + @"\信息");
        }

        /// <summary>
        /// Reads the grid back, builds the keypad's memory image from every layout and writes it
        /// to the keypad.
        /// </summary>
        public void Download()
        {
            ReadGrid();
            StorageProtocol protocol = new StorageProtocol();
            protocol.InitialPart1(RDingUSB.listSoft);
            List<DataModel> parts = protocol.part1.Concat(protocol.part2).Concat(protocol.part3).Concat(protocol.part4).Concat(protocol.part5).ToList();
            byte[] image = new byte[parts.Max(data => data.Address + data.byData.Count)];
            foreach (DataModel data in parts)
            {
                data.byData.CopyTo(image, data.Address);
            }
            WriteToKeypad(image);
        }

        /// <summary>
        /// Writes the image in output reports: the report id 0, the start address big-endian in
        /// two bytes, the number of data bytes, then the data.
        /// </summary>
        private static void WriteToKeypad(byte[] image)
        {
            IntPtr device = RDingUSB.OpenUSBDevice(PID, VID);
            if (device == IntPtr.Zero)
            {
                throw new Exception(T("The keypad is not connected.", "键盘未连接。"));
            }
            try
            {
                byte[] report = new byte[RDingUSB.GetOutputLength(device)];
                for (int address = 0; address < image.Length; address += report.Length - 4)
                {
                    int count = Math.Min(report.Length - 4, image.Length - address);
                    Array.Clear(report, 0, report.Length);
                    report[1] = (byte)(address >> 8);
                    report[2] = (byte)(address & 0xff);
                    report[3] = (byte)count;
                    Array.Copy(image, address, report, 4, count);
                    ulong written = 0;
                    if (!RDingUSB.WriteUSB(device, report, (uint)report.Length, ref written))
                    {
                        throw new Exception(T("Writing to the keypad failed.", "写入键盘失败。"));
                    }
                }
            }
            finally
            {
                RDingUSB.CloseUSBDevice(device);
            }
        }

        private void KeyLoad_Load(object sender, EventArgs e)
        {
            try
            {
                LoadLayouts();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text);
            }
        }

        private void listSoftNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.listSoftNames.SelectedIndex;
            if (index < 0 || index == this.shownIndex)
            {
                return;
            }
            if (this.shownIndex >= 0)
            {
                try
                {
                    ReadGrid();
                }
                catch (Exception ex)
                {
                    // The bad row stays on screen to be mended.
                    this.listSoftNames.SelectedIndex = this.shownIndex;
                    MessageBox.Show(ex.Message, this.Text);
                    return;
                }
            }
            ShowLayout(index);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveLayout();
                MessageBox.Show(T("The layout is saved.", "已保存。"), this.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text);
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // The window stays covered while the download works, whatever its outcome.
            MyOpaqueLayer cover = new MyOpaqueLayer();
            cover.Dock = DockStyle.Fill;
            this.Controls.Add(cover);
            cover.BringToFront();
            cover.Refresh();
            string message = T("The download is complete.", "下载完成。");
            try
            {
                Download();
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            finally
            {
                this.Controls.Remove(cover);
                cover.Dispose();
            }
            MessageBox.Show(message, this.Text);
        }

        private void btnLanguage_Click(object sender, EventArgs e)
        {
            Settings.Default.Language = !Settings.Default.Language;
            // Mono saves a setting still at its default value as empty, which would blank the
            // titles Program searches for; set, they are saved as they are.
            Settings.Default.EnglishText = Settings.Default.EnglishText;
            Settings.Default.CNText = Settings.Default.CNText;
            Settings.Default.Save();
            ShowText();
        }
    }
}
