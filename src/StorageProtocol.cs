/*
 * Builds a byte image for a device as five lists of DataModel entries. Each entry's Address is its
 * byte offset, and each part starts where the one before it ends. InitialPart1 is the entry point.
 * It writes part1 (counts, per-set and per-page pointer slots) and then calls InitialPart2 to
 * InitialPart5 in order: page and key records, name bitmaps, shortcut bitmaps, and page-name
 * bitmaps. It ends with three passes that write 2-byte big-endian addresses into earlier slots:
 * part1 page slots point to part2 page starts, part2 key records point to part3 and part4 bitmaps,
 * and part2 page headers point to part5. These passes recompute list indices from the same page
 * and key counts, so the layout of each part and the index arithmetic must change together.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DormeRen
{
    public class StorageProtocol
    {
        /// <summary>
        /// The five parts of the image, filled by InitialPart1. Together they cover one contiguous
        /// address range in the order part1 to part5, because each part takes its first address
        /// from the last entry of the part before.
        /// </summary>
        public List<DataModel> part1;
        public List<DataModel> part2;
        public List<DataModel> part3;
        public List<DataModel> part4;
        public List<DataModel> part5;

        /// <summary>
        /// 获取字母&符号长度
        /// </summary>
        public int Get6X6Length(int length)
        {
            // Rounds length/4 up and doubles it. For example, 5 gives 1 with remainder 1, so 2
            // groups and a result of 4; 8 gives 4; 0 gives 0.
            int num = length / 4;
            int num2 = (((length % 4) == 0) ? num : (num + 1));
            return num2 * 2;
        }

        /// <summary>
        /// 获取字母符号长度
        /// </summary>
        public int Get6X6Length16(int length)
        {
            // Rounds length/16 up and multiplies by 8. For example, 20 gives 2 groups and a result
            // of 16; 16 gives 8. InitialPart2 multiplies this by 6 for names outside column 1.
            int num = length / 16;
            int num2 = (((length % 16) == 0) ? num : (num + 1));
            return num2 * 8;
        }

        /// <summary>
        /// Returns the ceiling of length/10 without scaling, so 20 gives 2, 21 gives 3 and 0 gives
        /// 0. InitialPart2 multiplies it by 0x20 for column 1.
        /// </summary>
        public int Get6X6Length10(int length)
        {
            int num = length / 10;
            return (length % 10) == 0 ? num : (num + 1);
        }

        /// <summary>
        /// 初始化数据序
        /// </summary>
        /// <param name="listsoft"></param>
        public void InitialPart1(List<SoftwareModel> listsoft)
        {
            // This is only a starting capacity. The list ends with 5 + 2n + totalPages entries,
            // where n is the number of sets.
            int count = (listsoft.Count * 2) + 5 + (listsoft.Count * 5);
            this.part1 = new List<DataModel>(count);//实例化第一序list
            //初始化序1
            DataModel item;
            int num17;
            int num2 = 0;
            int num3 = 0;
            SoftwareModel model = null;

            #region 初始化序1

            // Entry 0 sits at address 0. Its second byte is set below to the total page count over
            // all sets.
            item = new DataModel()
            {
                Address = 0,
                byData = new List<byte>(2) { 0, 0 }
            };
            item.byData[0] = 0;
            foreach (SoftwareModel model5 in listsoft)
            {
                num2 += model5.Page;
            }
            // Convert.ToByte throws OverflowException if the pages add up to more than 255.
            // InitialPart5 later reads this byte as its list capacity.
            item.byData[1] = Convert.ToByte(num2);
            this.part1.Add(item);
            // Part1 addresses chain by byData.Capacity. Each list here is created with a capacity
            // equal to its contents, so this equals its byte length. Entry 1 lands at 2 and entry
            // 2 at 4.
            item = new DataModel()
            {
                Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                byData = new List<byte>(2) { 0, 0 }
            };
            this.part1.Add(item);
            item = new DataModel()
            {
                Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                byData = new List<byte>(1) { 0 }
            };
            // One byte holds the number of sets. More than 255 sets throw.
            item.byData[0] = Convert.ToByte(listsoft.Count);
            this.part1.Add(item);

            #region 套序
            DataModel item2;
            // Adds one 1-byte entry per set holding its page count, at indices 3 to 2+n.
            foreach (SoftwareModel temp in listsoft)
            {
                item2 = new DataModel()
                {
                    Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                    byData = new List<byte>(1) { 0 }
                };
                item2.byData[0] = Convert.ToByte(temp.Page);
                this.part1.Add(item2);
            }

            #endregion

            // Two zeroed 4-byte entries at indices 3+n and 4+n. None of the methods here write to
            // them later.
            item = new DataModel()
            {
                Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                byData = new List<byte>(4) { 0, 0, 0, 0 }
            };
            this.part1.Add(item);
            item = new DataModel()
            {
                Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                byData = new List<byte>(4) { 0, 0, 0, 0 }
            };
            this.part1.Add(item);


            #region 套序

            // Adds one 4-byte entry per set at index 5+n+i. Its first two bytes get the address of
            // that set's first page slot in the loop below.
            foreach (SoftwareModel temp in listsoft)
            {
                item = new DataModel()
                {
                    Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                    byData = new List<byte>(4) { 0, 0, 0, 0 }
                };
                this.part1.Add(item);
            }

            #endregion

            #region 循环写序
            // Adds one 4-byte slot per page, in global page order, starting at index 5+2n.
            // InitPageAdress later fills these slots with part2 page addresses.
            for (int i = 0; i < listsoft.Count; i++)
            {
                //记录序偏移
                num3 += (i == 0) ? 0 : listsoft[i - 1].Page;

                model = listsoft[i];
                for (int j = 0; j < model.Page; j++)
                {
                    item = new DataModel()
                    {
                        Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                        byData = new List<byte>(4) { 0, 0, 0, 0 }
                    };
                    this.part1.Add(item);

                    if (j == 0)
                    {
                        // Here Count is 5+2n+num3+1, so num17 reduces to 5+n+i, which is set i's
                        // entry. For example, with sets of 2 and 1 pages (n=2), set 0 gives
                        // 10-2+1-0-2 = 7 and set 1 gives 12-2+2-2-2 = 8.
                        num17 = (this.part1.Count - listsoft.Count) + ((i + 1) - num3) - 2;
                        // Addresses are stored high byte first. An address of 65536 or more makes
                        // Convert.ToByte throw here.
                        this.part1[num17].byData[0] = Convert.ToByte(item.Address >> 8);
                        this.part1[num17].byData[1] = Convert.ToByte(item.Address & 0xff);
                    }
                }
            }
            #endregion

            #endregion

            #region 初始化第二序
            // The order of these calls matters. Each part reads the last entry of the part before
            // it, and InitialPart5 reads part1[0].
            this.InitialPart2(listsoft);
            #endregion

            #region 初始化第三序
            this.InitialPart3(listsoft);
            #endregion

            #region 初始化第四序
            this.InitialPart4(listsoft);
            #endregion

            #region 初始化第五序
            this.InitialPart5(listsoft);
            #endregion



            #region 给第1序的指针赋值，指向第2序
            // The pointer passes run last because they need the final addresses of all five parts.
            this.InitPageAdress(listsoft);
            #endregion

            #region 给第2序的指针赋值，指向第3，4序
            this.InitKeyAdress(listsoft);
            #endregion

            #region 给第2序赋值，指向第5序
            this.InitialPageAdr(listsoft);
            #endregion
        }

        /// <summary>
        /// Writes a page block for each page of each set. A block has a 4-byte header, a 1-byte
        /// header, a pointer table with two entries per key, and then one 8-entry record per key. A
        /// page with m keys therefore takes 2+10m entries.
        /// </summary>
        private void InitialPart2(List<SoftwareModel> listsoft)
        {
            //计算第二序长度
            int count = 0;
            foreach (SoftwareModel temp in listsoft)
            {
                count += temp.Page;
            }
            // Reserves 152 entries per page, which fits a full page of 15 keys (2 + 15*10).
            int num4 = 0x98 * count; //初始化序2
            int column = 0;
            int slot;
            DataModel item = null;
            this.part2 = new List<DataModel>(num4);
            KeyModel model8 = null;
            // Reset to 13 for each key, the byte total of the fixed record fields: five single
            // bytes plus two 4-byte entries.
            int recordSize = 0;//byte14增加的值，为跳转用
            foreach (SoftwareModel temp in listsoft)
            {
                // Each page holds up to 15 keys. The last page of a set takes every remaining key,
                // from firstKey to Keys.Length.
                for (int pageIndex = 0; pageIndex < temp.Page; pageIndex++)
                {
                    int firstKey = pageIndex * 15;
                    int endKey = (pageIndex < (temp.Page - 1)) ? ((pageIndex + 1) * 15) : temp.Keys.Length;
                    #region 写页
                    // Only the first part2 entry continues from part1, using Capacity as part1
                    // does. Every later entry adds the previous entry's byte Count.
                    if (this.part2.Count <= 0)
                    {
                        item = new DataModel()
                        {
                            Address = this.part1[this.part1.Count - 1].Address + this.part1[this.part1.Count - 1].byData.Capacity,
                            byData = new List<byte>(4) { 0x00, 0x00, 0x00, 0x00 }
                        };
                        item.byData[0] = 0;
                        this.part2.Add(item);
                    }
                    else
                    {
                        item = new DataModel()
                        {
                            Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                            byData = new List<byte>(4) { 0x00, 0x00, 0x00, 0x00 }
                        };
                        item.byData[0] = 0;
                        this.part2.Add(item);
                    }
                    item = new DataModel()
                    {
                        Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                        byData = new List<byte>(1) { 0 }
                    };
                    // The second header byte is always 96. The 4-byte header entry above is filled
                    // by InitialPageAdr with the address of the page's part5 name bitmap.
                    item.byData[0] = Convert.ToByte(96);
                    this.part2.Add(item);
                    #endregion

                    // Pointer table: for each key, a 4-byte entry for the record address and a
                    // 1-byte entry for the record size. Both are filled after the record is
                    // written.
                    for (int j = firstKey; j < endKey; j++)
                    {
                        item = new DataModel()
                        {
                            Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                            byData = new List<byte>(4) { 0x00, 0x00, 0x00, 0x00 }
                        };
                        item.byData[0] = 0;
                        this.part2.Add(item);
                        item = new DataModel()
                        {
                            Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                            byData = new List<byte>(1) { 0 }
                        };
                        this.part2.Add(item);
                    }
                    // Writes the records in the same key order as the pointer table, so the k-th
                    // record on the page belongs to slot pageStart+2+2k.
                    for (int j = firstKey; j < endKey; j++)
                    {
                        recordSize = 13;
                        model8 = temp.Keys[j];
                        // column is the key's place within a row of 3 on the page. Column 1 is
                        // rendered at a different size than columns 0 and 2.
                        column = j % 15 % 3;
                        #region 写键
                        try
                        {
                            // A null key still gets a full 13-byte record with the same eight
                            // positions: zeros, then 0x42, then 1, then zero, then two zero 4-byte
                            // entries.
                            if (model8 == null)
                            {
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                item.byData[0] = 0;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                item.byData[0] = 0;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                item.byData[0] = 0;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                item.byData[0] = 0x42;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                item.byData[0] = 1;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                item.byData[0] = 0;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(4) { 0, 0, 0, 0 }
                                };
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(4) { 0, 0, 0, 0 }
                                };
                                this.part2.Add(item);
                                // After the 8 record entries of key k = j%15 are added, Count is
                                // pageStart+2+2m+8(k+1), where m = endKey-firstKey. slot therefore
                                // lands on pageStart+2+2k, the key's slot in the pointer table.
                                // Count-8 is the first entry of this key's record.
                                slot = (this.part2.Count - (8 * ((j % 15) + 1))) - ((endKey - firstKey) * 2) + (2 * (j % 15));
                                this.part2[slot].byData[0] = Convert.ToByte(this.part2[this.part2.Count - 8].Address >> 8);
                                this.part2[slot].byData[1] = Convert.ToByte(this.part2[this.part2.Count - 8].Address & 0xff);
                                // A size byte of 0 marks an empty key. A defined key gets 13 plus
                                // its byte count.
                                this.part2[slot + 1].byData[0] = 0;
                            }
                            else
                            {
                                // First record byte: DisplayMode in bit 3, the ByteValue count
                                // from bit 4, and a combination code in the low bits.
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                int combinFlag = 1;//是否组合键，地址加一连体标记为2
                                // When Combin is 1, a shortcut containing "win", "lwim" or "rwim"
                                // (case-insensitive) gives code 2. Any other shortcut reaches the
                                // else-if and gives 5. When Combin is not 1, the code is Combin
                                // itself.
                                if (model8.Combin == 1)
                                {
                                    if (model8.ShortCut.ToLower().IndexOf("win") != -1 || model8.ShortCut.ToLower().IndexOf("lwim") != -1 || model8.ShortCut.ToLower().IndexOf("rwim") != -1)
                                    {
                                        combinFlag = 2;
                                    }
                                    else if (!(Regex.IsMatch(model8.ShortCut.ToLower(), "shift") && Regex.IsMatch(model8.ShortCut.ToLower(), "windows")))
                                    {
                                        combinFlag = 5;
                                    }
                                }
                                // For example, DisplayMode 1, two key bytes and Combin 0 give 8 |
                                // 32 | 0 = 40. A result over 255 throws and is reported by the
                                // catch below.
                                item.byData[0] = Convert.ToByte((model8.DisplayMode << 3) | (model8.ByteValue.Count << 4) | ((combinFlag == 1) ? model8.Combin : combinFlag));
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                // The name bitmap length depends on LCD. LCD 1 uses 12 per
                                // character and LCD 0 uses 16. Otherwise, a hex-only name uses 12
                                // or 16 depending on the column, and any other name uses
                                // 6*Get6X6Length16, or 32*Get6X6Length10 in column 1. For example,
                                // a 20-character name in column 1 gives 32*2 = 64. A result over
                                // 255 throws.
                                item.byData[0] = Convert.ToByte((model8.LCD == 1) ? (12 * model8.KeyName.Length) : ((model8.LCD == 0) ? (model8.KeyName.Length * 0x10) : (Regex.IsMatch(model8.KeyName, @"^[0-9A-Fa-f]+$") ? ((column != 1) ? (12 * model8.KeyName.Length) : (0x10 * model8.KeyName.Length)) : ((column != 1) ? (6 * this.Get6X6Length16(model8.KeyName.Length)) : (0x20 * this.Get6X6Length10(model8.KeyName.Length))))));//键名长度
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                // The shortcut length byte follows the name rules, except that a
                                // hex-only shortcut gives 0 when LCD is neither 0 nor 1.
                                item.byData[0] = Convert.ToByte((model8.LCD == 1) ? (12 * model8.ShortCut.Length) : ((model8.LCD == 0) ? (model8.ShortCut.Length * 0x10) : (Regex.IsMatch(model8.ShortCut, @"^[0-9A-Fa-f]+$") ? 0 : ((column != 1) ? (6 * this.Get6X6Length16(model8.ShortCut.Length)) : (0x20 * this.Get6X6Length10(model8.ShortCut.Length)))))); //键值长度
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                // The fourth record byte is 0x42 in both the null and the defined
                                // branch.
                                item.byData[0] = 0x42;
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(1) { 0 }
                                };
                                // The fifth record byte is the key's LCDWay value. Values over 255
                                // throw.
                                item.byData[0] = Convert.ToByte(model8.LCDWay);//方向码
                                this.part2.Add(item);
                                #region 写字节数据
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(15)
                                };
                                // recordSize grows by the number of key bytes, so the size byte in the
                                // table is 13 plus ByteValue.Count.
                                item.byData.AddRange(model8.ByteValue);
                                recordSize += item.byData.Count;
                                this.part2.Add(item);
                                #endregion

                                // These are record positions 6 and 7. InitKeyAdress fills them
                                // with the part3 name-bitmap address and the part4 shortcut-bitmap
                                // address of this key.
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(4) { 0x00, 0x00, 0x00, 0x00 }
                                };
                                this.part2.Add(item);
                                item = new DataModel()
                                {
                                    Address = this.part2[this.part2.Count - 1].Address + this.part2[this.part2.Count - 1].byData.Count,
                                    byData = new List<byte>(4) { 0x00, 0x00, 0x00, 0x00 }
                                };
                                this.part2.Add(item);
                                // Uses the same slot formula as the null branch. Count-8 is still
                                // the record's first entry, because the ByteValue bytes form a
                                // single entry. For example, two key bytes give a size byte of
                                // 13+2 = 15.
                                slot = (this.part2.Count - (8 * ((j % 15) + 1))) - ((endKey - firstKey) * 2) + (2 * (j % 15));
                                this.part2[slot].byData[0] = Convert.ToByte(this.part2[this.part2.Count - 8].Address >> 8);
                                this.part2[slot].byData[1] = Convert.ToByte(this.part2[this.part2.Count - 8].Address & 0xff);
                                this.part2[slot + 1].byData[0] = Convert.ToByte(recordSize);
                            }
                        }
                        catch
                        {
                            // Any exception while writing a key, including a byte overflow, is
                            // replaced by a new Exception naming the set's SoftName and the
                            // KeyName. A false Language setting picks the Chinese text, otherwise
                            // the English text. The original exception is not kept.
                            if (!global::DormeRen.Properties.Settings.Default.Language)
                            {
                                throw new Exception("这个页\"" + temp.SoftName + "\"给SOFT KEY定义的键\"" + model8?.KeyName + "\"出错！");
                            }
                            throw new Exception("This page-\"" + temp.SoftName + "\"assign to SOFT KEY of\"" + model8?.KeyName + "\"error!");
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Adds one entry per non-null key, in set order and then key order, holding the key name's
        /// bitmap. InitKeyAdress relies on this order matching part4.
        /// </summary>
        private void InitialPart3(List<SoftwareModel> listsoft)
        {
            int count = 0;
            foreach (SoftwareModel temp in listsoft)
            {
                count += temp.Keys.Length;
            }
            // Null keys are counted in this capacity but get no entry.
            this.part3 = new List<DataModel>(count);
            DataModel item = null;
            DataModel model2 = null;
            foreach (SoftwareModel temp in listsoft)
            {
                int l1 = temp.Keys.Length;
                for (int i = 0; i < l1; i++)
                {
                    try
                    {
                        // This is the same column-in-row rule as in InitialPart2. The bitmap
                        // chosen here uses the same cases as the name length byte.
                        int num6 = i % 15 % 3;
                        //键的值为空就避开
                        if (temp.Keys[i] == null)
                        {
                            continue;
                        }
                        // The first part3 entry starts right after the last part2 entry.
                        if (part3.Count <= 0)
                        {
                            model2 = this.part2[this.part2.Count - 1];
                            item = new DataModel()
                            {
                                Address = model2.Address + model2.byData.Count,
                                byData = new List<byte>(1640)
                            };
                            // The bitmap follows the same cases as the name length byte in
                            // InitialPart2. The index passed to getYesMatrix is the key's index
                            // within the whole set, not within its page.
                            item.byData.AddRange((temp.Keys[i].LCD == 0) ? new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 0x10, 0x10, 9f) : ((temp.Keys[i].LCD == 1) ? new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 12, 0x10, 9f) : (Regex.IsMatch(temp.Keys[i].KeyName, "^[0-9A-Fa-f]+$") ? ((num6 != 1) ? new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 12, 0x10, 9f) : new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 0x10, 0x10, 9f)) : new MatrixExtract().getYesMatrix(temp.Keys[i].KeyName, i))));
                            part3.Add(item);
                            continue;//跳到for循环自加一步
                        }
                        model2 = this.part3[this.part3.Count - 1];
                        item = new DataModel()
                        {
                            Address = model2.Address + model2.byData.Count,
                            byData = new List<byte>(1640)
                        };
                        item.byData.AddRange((temp.Keys[i].LCD == 0) ? new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 0x10, 0x10, 9f) : ((temp.Keys[i].LCD == 1) ? new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 12, 0x10, 9f) : (Regex.IsMatch(temp.Keys[i].KeyName, "^[0-9A-Fa-f]+$") ? ((num6 != 1) ? new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 12, 0x10, 9f) : new MatrixExtract().CreateYesMatrix(temp.Keys[i].KeyName, 0x10, 0x10, 9f)) : new MatrixExtract().getYesMatrix(temp.Keys[i].KeyName, i))));
                        part3.Add(item);
                    }
                    catch
                    {
                        // Any failure while building the bitmap is rethrown with only the key name
                        // as its message.
                        throw new Exception(temp.Keys[i].KeyName);
                    }
                   
                }
            }
        }

        /// <summary>
        /// Adds one entry per non-null key, in the same order as part3, holding the shortcut's
        /// bitmap.
        /// </summary>
        private void InitialPart4(List<SoftwareModel> listsoft)
        {
            int count = 0;
            foreach (SoftwareModel temp in listsoft)
            {
                count += temp.Keys.Length;
            }
            this.part4 = new List<DataModel>(count);
            DataModel item = null;
            DataModel model3 = null;
            foreach (SoftwareModel temp in listsoft)
            {
                int l1 = temp.Keys.Length;
                for (int i = 0; i < l1; i++)
                {
                    if (temp.Keys[i] == null)
                    {
                        continue;
                    }
                    // part3 is non-empty here, because it gets an entry for every non-null key
                    // that also reaches this point.
                    if (part4.Count <= 0)
                    {
                        model3 = this.part3[this.part3.Count - 1];
                        item = new DataModel()
                        {
                            Address = model3.Address + model3.byData.Count,
                            byData = new List<byte>(1640)
                        };
                        // Only LCD decides the size here. There is no hex-only or column case,
                        // unlike the name bitmaps in part3.
                        item.byData.AddRange((temp.Keys[i].LCD == 0) ? new MatrixExtract().CreateMatrix(temp.Keys[i].ShortCut, 0x10, 0x10, 9f) : ((temp.Keys[i].LCD == 1) ? new MatrixExtract().CreateMatrix(temp.Keys[i].ShortCut, 12, 0x10, 9f) : new MatrixExtract().getMatrix(temp.Keys[i].ShortCut, i)));
                        part4.Add(item);
                        continue;
                    }
                    model3 = this.part4[this.part4.Count - 1];
                    item = new DataModel()
                    {
                        Address = model3.Address + model3.byData.Count,
                        byData = new List<byte>(1640)
                    };
                    item.byData.AddRange((temp.Keys[i].LCD == 0) ? new MatrixExtract().CreateMatrix(temp.Keys[i].ShortCut, 0x10, 0x10, 9f) : ((temp.Keys[i].LCD == 1) ? new MatrixExtract().CreateMatrix(temp.Keys[i].ShortCut, 12, 0x10, 9f) : new MatrixExtract().getMatrix(temp.Keys[i].ShortCut, i)));
                    part4.Add(item);
                }
            }
        }

        /// <summary>
        /// Adds one entry per page, in global page order, holding a bitmap of the set's name built
        /// by getMatrixName.
        /// </summary>
        public void InitialPart5(List<SoftwareModel> listsoft)
        {
            DataModel item, model2;
            DataModel outp = null;
            // Uses part1's total-page byte as the capacity, so part1 must be built before this
            // method runs.
            this.part5 = new List<DataModel>(part1[0].byData[1]);
            string s;
            foreach (SoftwareModel temp in listsoft)
            {
                for (int i = 0; i < temp.Page; i++)
                {
                    //取页名前16个字符
                    if (this.part5.Count <= 0)
                    {
                        // With no key in any set, parts 3 and 4 are empty and part 2 comes last.
                        outp = (this.part4.Count > 0) ? this.part4[this.part4.Count - 1] : this.part2[this.part2.Count - 1];
                        item = new DataModel()
                        {
                            Address = outp.Address + outp.byData.Count,
                        };
                        // Names of 16 characters or fewer are kept whole. Longer names keep their
                        // first 16, so a 20-character name is cut to 16.
                        s = temp.SoftName.Length < 17 ? temp.SoftName : temp.SoftName.Substring(0, 16);
                        item.byData = new List<byte>(96);
                        // The page index within the set is passed with the name, so each page of a
                        // set gets its own call for the same text.
                        item.byData.AddRange(new MatrixExtract().getMatrixName(s, i));
                        this.part5.Add(item);
                        continue;
                    }

                    model2 = this.part5[this.part5.Count - 1];
                    item = new DataModel()
                    {
                        Address = model2.Address + model2.byData.Count,
                    };
                    s = temp.SoftName.Length < 17 ? temp.SoftName : temp.SoftName.Substring(0, 16);
                    item.byData = new List<byte>(96);
                    item.byData.AddRange(new MatrixExtract().getMatrixName(s, i));
                    this.part5.Add(item);
                }
            }
        }



        /// <summary>
        /// Fills each page slot in part1 with the address of that page's first part2 entry.
        /// </summary>
        private void InitPageAdress(List<SoftwareModel> listsoft)
        {
            int num = 0;
            // 5+2n is the index of the first page slot in part1. num3 counts pages across all
            // sets, and num9 is the part2 index where the current page starts.
            int num2 = listsoft.Count * 2 + 5;
            int num3 = 0;
            int num9 = 0;
            int j;
            int num7;
            int num8;
            foreach (SoftwareModel model in listsoft)
            {
                j = 0;
                while (j < model.Page)
                {
                    //计算页键开始和结束位置

                    num7 = j * 15;
                    num8 = num7;
                    num = (j < (model.Page - 1)) ? ((j + 1) * 15) : model.Keys.Length;
                    part1[num2 + num3].byData[0] = Convert.ToByte(this.part2[num9].Address >> 8);
                    part1[num2 + num3].byData[1] = Convert.ToByte(this.part2[num9].Address & 0xff);
                    num3++;
                    // Skips the whole page block of 2 + 10 entries per key. For example, 15 keys
                    // advance 152 and 4 keys advance 42.
                    num9 += ((num - num8) * 10) + 2;
                    j++;
                }
            }
        }

        /// <summary>
        /// Walks part2 page by page and writes the part3 and part4 addresses into record positions
        /// 6 and 7 of each non-null key.
        /// </summary>
        private void InitKeyAdress(List<SoftwareModel> listsoft)
        {
            int num = 0;
            int num2 = 0;
            KeyModel model = null;
            int j;
            int num4;
            foreach (SoftwareModel temp in listsoft)
            {
                int i = 0;

                while (i < temp.Page)
                {
                    j = i * 15;
                    num4 = (i < (temp.Page - 1)) ? ((i + 1) * 15) : temp.Keys.Length;
                    // Skips the page's two header entries and its 2m pointer entries, landing on
                    // the first record at pageStart+2+2m.
                    num += ((num4 - j) + 1) * 2; //每页的中所有键的偏移                                                                                        
                    while (j < num4)
                    {
                        model = temp.Keys[j];
                        // The first key on the page is already at its record. Each later key moves
                        // 8 entries to the next record.
                        num += (j % 15 == 0) ? 0 : 8;

                        // A null key keeps zeros in its record pointers and does not consume a
                        // part3 or part4 index.
                        if (!(model == null))
                        {
                            // num2 indexes part3 and part4 together. This works because both hold
                            // exactly one entry per non-null key, in the same order.
                            part2[num + 6].byData[0] = Convert.ToByte(part3[num2].Address >> 8);
                            part2[num + 6].byData[1] = Convert.ToByte(part3[num2].Address & 0xff);
                            part2[num + 7].byData[0] = Convert.ToByte(part4[num2].Address >> 8);
                            part2[num + 7].byData[1] = Convert.ToByte(part4[num2].Address & 0xff);
                            num2++;
                        }

                        j++;
                    }
                    // After the last key, num is at the last record's start. Adding 8 reaches the
                    // next page start: for m=3 that is P+8+16+8 = P+32 = P+2+30.
                    num += 8;
                    i++;
                }
            }
        }

        /// <summary>
        /// Writes into each page's 4-byte header entry in part2 the address of that page's name
        /// bitmap in part5.
        /// </summary>
        private void InitialPageAdr(List<SoftwareModel> listsoft)
        {
            int num = 0;
            // A full page of 15 keys takes 152 entries; the last page of a set takes 2 header
            // entries plus 10 entries per key it holds, as in InitPageAdress.
            int num4 = 0x98;
            int num5 = 0;
            int j;
            foreach (SoftwareModel temp in listsoft)
            {
                j = 0;
                while (j < temp.Page)
                {
                    // num5 is the part2 index of the current page start. num counts pages
                    // globally, which matches the order of part5.
                    part2[num5].byData[0] = Convert.ToByte(this.part5[num].Address >> 8);
                    part2[num5].byData[1] = Convert.ToByte(this.part5[num].Address & 0xff);
                    num5 += (j < (temp.Page - 1)) ? num4 : ((temp.Keys.Length - j * 15) * 10) + 2;
                    num++;
                    j++;
                }
            }
        }
    }



}
