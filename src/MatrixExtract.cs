/*
 * Converts text into dot-matrix byte data for an LED panel, either from glyph code strings of '1'
 * and '0' fetched from LedPanel or from characters drawn into a GDI+ bitmap. For the 6x6 tables,
 * characters are paired with a partner a fixed distance ahead (8, 5 or 3 places). Each pair's two
 * codes are spliced row by row into 16-character rows, and getMatrix, getYesMatrix and
 * getMatrixName then pack every row most-significant-bit first into two bytes. CreateMatrix and
 * CreateYesMatrix emit two bytes per glyph column instead, from either a 12x16 or 16x16 code or a
 * rendered bitmap. The class keeps no fields, so calls share no state and may come in any order.
 */
using System;
using System.Text;
using System.Drawing;
using System.Text.RegularExpressions;

namespace DormeRen
{
    /// <summary>
    /// Every method builds its own buffers and creates a new LedPanel for each code lookup.
    /// </summary>
    public class MatrixExtract
    {
        /// <summary>
        /// 设置字符串的长度 将字符串的长度按照4的倍数 不足的地方补0
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public StringBuilder setLCDStr(string str)
        {
            StringBuilder sb = new StringBuilder(str);
            // Pads with '0' characters up to the next multiple of 4: "abcde" gives num 1 and three
            // zeros, so "abcde000". An empty string or one already a multiple of 4 comes back as
            // an unchanged copy.
            int num = str.Length % 4;
            if (num != 0)
            {
                // Capacity is raised to the final length before the zeros are appended, so the
                // appends fit without regrowing the buffer.
                sb.Capacity = sb.Length + 4 - num;
                //将不足4的倍数长度用0补充
                for (int i = 0; i < 4 - num; i++)
                {
                    sb.Append("0");
                }
            }
            return sb;
        }
        /// <summary>
        /// 将输入的字符串进行拆64
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public StringBuilder stringpatchworkExtract(StringBuilder str)
        {

            //输入数据长度
            int length = str.Length / 16;//单个屏幕数据块数
            // The number of characters in the last block. When the length is a multiple of 16 this
            // is 0, so the last block keeps the full 8 pairs.
            int harfNum = str.Length % 16;//零散数据长度
            // Block count rounds up: 32 characters give 2 blocks, and 20 characters give length 1,
            // harfNum 4 and so 2 blocks.
            int resultNum = (harfNum % 16) == 0 ? length : length + 1;//拆分合成单屏数据块数

            // Each converted pair adds 96 characters, so this capacity covers the output with room
            // to spare.
            StringBuilder result = new StringBuilder(str.Length * 96);
            StringBuilder sb = new StringBuilder(96);
            int resultSum = 0;//数据块循环次数
            while (resultSum < resultNum)
            {
                int mosaicingNum = 8;//数据块内循环次数
                // Only the final block is shortened to its leftover characters, at most 8 pairs;
                // earlier blocks always run 8 pairs.
                if (resultSum == (resultNum - 1) && harfNum != 0) mosaicingNum = Math.Min(harfNum, 8);

                // Traced with 20 characters: block 1 runs 4 pairs, characters 16 to 19, whose
                // partners 24 to 27 lie past the end. With 28 characters, harfNum 12 still gives 8
                // pairs, and the partners 24 to 27 exist while 28 to 31 do not.
                for (int i = 0; i < mosaicingNum; i++)
                {
                    string str1 = "";
                    // The partner character is taken 8 places ahead in the same block; if that runs
                    // past the end, an empty string is looked up in its place.
                    if ((16 * resultSum + 8 + i) < str.Length) str1 = str[16 * resultSum + 8 + i].ToString();//如果该数据进行单枚转换 将下一字段添加到左边
                    // The first character's code lands at offset 0 of sb and the partner's code
                    // directly after it, which the row splice below reads at offset 48.
                    sb.Append(new LedPanel().GetCode6x6(str[16 * resultSum + i].ToString()) + new LedPanel().GetCode6x6(str1));//数据转化

                    string strs = sb.ToString();


                    //解码每一组
                    for (int j = 0; j < 6; j++)
                    {
                        // Output row j is the first glyph's 8 characters of row j followed by the
                        // partner's 8, giving one 16-column row. Six rows make 96 characters per
                        // pair, and each code must be at least 48 characters long or Substring
                        // throws.
                        result.Append(strs.Substring(8 * j, 8) + strs.Substring(48 + 8 * j, 8));
                    }
                    // Emptying sb puts the next pair's first code back at offset 0, where the
                    // offsets above expect it.
                    sb.Remove(0, sb.Length);
                }
                resultSum++;
            }
            return result;
        }
        /// <summary>
        /// 将输入的字符串进行拆6
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public StringBuilder stringpatchworkExtract1(StringBuilder str)
        {

            //输入数据长度
            int length = str.Length / 6;//单个屏幕数据块数
            int harfNum = str.Length % 6;//零散数据长度
            // With 8 characters: length 1, harfNum 2, so 2 blocks. The last block runs Math.Min(2,
            // 3) = 2 pairs, characters 6 and 7, whose partners 9 and 10 are past the end.
            int resultNum = (harfNum % 6) == 0 ? length : length + 1;//拆分合成单屏数据块数

            StringBuilder result = new StringBuilder(str.Length * 96);
            StringBuilder sb = new StringBuilder(96);
            int resultSum = 0;//数据块循环次数
            while (resultSum < resultNum)
            {
                // This variant splits by 6 and converts 3 pairs per block, reading the partner 3
                // places ahead, and splits rows at offsets 0 and 48, the same as the 16-character
                // version.
                int mosaicingNum = 3;//数据块内循环次数
                if (resultSum == (resultNum - 1) && harfNum != 0) mosaicingNum = Math.Min(harfNum, 3);

                for (int i = 0; i < mosaicingNum; i++)
                {
                    string str1 = "";
                    // The partner is 3 places ahead, so within a 6-character block positions 0, 1,
                    // 2 pair with 3, 4, 5.
                    if ((6 * resultSum + 3 + i) < str.Length) str1 = str[6 * resultSum + 3 + i].ToString();//如果该数据进行单枚转换 将下一字段添加到左边
                    sb.Append(new LedPanel().GetCode6x6(str[6 * resultSum + i].ToString()) + new LedPanel().GetCode6x6(str1));//数据转化

                    string strs = sb.ToString();


                    //解码每一组
                    for (int j = 0; j < 6; j++)
                    {
                        result.Append(strs.Substring(8 * j, 8) + strs.Substring(48 + 8 * j, 8));
                    }
                    sb.Remove(0, sb.Length);
                }
                resultSum++;
            }
            return result;
        }
        /// <summary>
        /// 将输入的汉字字符串进行拆64
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public StringBuilder stringpatchworkExtractYes(StringBuilder str)
        {

            //输入数据长度
            int length = str.Length / 16;//单个屏幕数据块数
            int harfNum = str.Length % 16;//零散数据长度
            int resultNum = (harfNum % 16) == 0 ? length : length + 1;//拆分合成单屏数据块数

            StringBuilder result = new StringBuilder(str.Length * 96);
            StringBuilder sb = new StringBuilder(96);
            int resultSum = 0;//数据块循环次数
            while (resultSum < resultNum)
            {
                int mosaicingNum = 8;//数据块内循环次数
                if (resultSum == (resultNum - 1) && harfNum != 0) mosaicingNum = Math.Min(harfNum, 8);

                for (int i = 0; i < mosaicingNum; i++)
                {
                    string str1 = "";
                    if ((16 * resultSum + 8 + i) < str.Length) str1 = str[16 * resultSum + 8 + i].ToString();//如果该数据进行单枚转换 将下一字段添加到左边
                    // Same pairing and row splice as stringpatchworkExtract, but both codes come
                    // from the GetCodeYes6x6 table.
                    sb.Append(new LedPanel().GetCodeYes6x6(str[16 * resultSum + i].ToString()) + new LedPanel().GetCodeYes6x6(str1));//数据转化

                    string strs = sb.ToString();


                    //解码每一组
                    for (int j = 0; j < 6; j++)
                    {
                        result.Append(strs.Substring(8 * j, 8) + strs.Substring(48 + 8 * j, 8));
                    }
                    sb.Remove(0, sb.Length);
                }
                resultSum++;
            }
            return result;
        }
        /// <summary>
        /// 将输入的汉字字符串进行拆6
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public StringBuilder stringpatchworkExtractYes1(StringBuilder str)
        {

            //输入数据长度
            int length = str.Length / 6;//单个屏幕数据块数
            int harfNum = str.Length % 6;//零散数据长度
            int resultNum = (harfNum % 6) == 0 ? length : length + 1;//拆分合成单屏数据块数

            StringBuilder result = new StringBuilder(str.Length * 96);
            StringBuilder sb = new StringBuilder(96);
            int resultSum = 0;//数据块循环次数
            while (resultSum < resultNum)
            {
                int mosaicingNum = 3;//数据块内循环次数
                if (resultSum == (resultNum - 1) && harfNum != 0) mosaicingNum = Math.Min(harfNum, 3);

                for (int i = 0; i < mosaicingNum; i++)
                {
                    string str1 = "";
                    if ((6 * resultSum + 3 + i) < str.Length) str1 = str[6 * resultSum + 3 + i].ToString();//如果该数据进行单枚转换 将下一字段添加到左边
                    // Same 6-character, 3-pair layout as stringpatchworkExtract1, with codes from
                    // the GetCodeYes6x6 table.
                    sb.Append(new LedPanel().GetCodeYes6x6(str[6 * resultSum + i].ToString()) + new LedPanel().GetCodeYes6x6(str1));//数据转化

                    string strs = sb.ToString();


                    //解码每一组
                    for (int j = 0; j < 6; j++)
                    {
                        result.Append(strs.Substring(8 * j, 8) + strs.Substring(48 + 8 * j, 8));
                    }
                    sb.Remove(0, sb.Length);
                }
                resultSum++;
            }
            return result;
        }

        /// <summary>
        /// 字符串转化为位图
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="width">宽</param>
        /// <param name="height">高</param>
        /// <returns></returns>
        public Bitmap GetMatrixBMP(string str, int width, int height, float size)
        {
            StringFormat sf = new StringFormat();//创建文本对齐方式   
            sf.Alignment = StringAlignment.Center;//水平方向对齐方式   
            // Centring on both axes places the glyph in the middle of the width by height
            // rectangle.
            sf.LineAlignment = StringAlignment.Center;//垂直方向对齐方式
            // One extra column of width is allocated beyond the drawing rectangle; callers read
            // only columns 0 to width - 1.
            Bitmap mapinfo = new Bitmap(width + 1, height);//定义位图
            // Only the drawn text changes pixels; the rest keeps the new bitmap's initial colour,
            // which CreateMatrix reads as unset.
            Graphics g = Graphics.FromImage(mapinfo);//设置输出为图象
            Font font = new Font("华文琥珀", size);
            g.DrawString(str, font, Brushes.Black, new Rectangle(0, 0, width, height), sf);
            // The font, format and graphics are released here, but the returned bitmap belongs to
            // the caller, who must dispose it.
            font.Dispose();
            sf.Dispose();
            g.Dispose();
            return mapinfo;
        }

        /// <summary>
        /// Rounds length / 16 up to whole 16-character screens: 17 gives 2, 16 gives 1, 0 gives 0.
        /// </summary>
        public int Get6X6Length16(int length)
        {

            int num = length / 16;//单个屏幕数据块数
            int harfNum = length % 16;//零散数据长度
            int resultNum = (harfNum % 16) == 0 ? num : num + 1;//拆分合成单屏数据块数
            return resultNum;

        }
        /// <summary>
        /// Used by the 10-character layout in getMatrix and getYesMatrix, which also call it again
        /// on the already padded length and get the same block count back.
        /// </summary>
        public int Get6X6Length10(int length)
        {

            // Counts 10-character blocks, rounding up: 23 gives 3, 20 gives 2, and 0 gives 0.
            int num = length / 10;//单个屏幕数据块数
            int harfNum = length % 10;//零散数据长度
            int resultNum = (harfNum % 10) == 0 ? num : num + 1;//拆分合成单屏数据块数
            return resultNum;

        }

        /// <summary>
        /// 获取6X6屏幕数据
        /// </summary>
        /// <param name="StrFont"></param>
        /// <returns></returns>
        public byte[] getMatrix(string StrFont, int index)
        {
            int i = 0;
            byte tempChar = 0;//接收赋值的字段变量
            byte[] fontData = null;//返回值
            int index1;

            // Picks the layout: index 4 gives 4 % 15 = 4, then 4 % 3 = 1, so the 10-character
            // branch; index 3 gives 0 and index 15 gives 0, so the 16-character branch. A negative
            // index leaves a remainder of 0 or below, which also takes the 16-character branch.
            index1 = index % 15 % 3;//模上开机屏幕停留的时间（以秒为单位，统一处理秒类型）最大为15

            if (index1 != 1)
            {//6X16格式
                StringBuilder mArray = new StringBuilder(StrFont);
                int length = Get6X6Length16(mArray.Length);
                // Pads with spaces to whole 16-character blocks, so 20 characters become 32. An
                // empty string gets no blocks and yields an empty array.
                for (int k = mArray.Length; k < 16 * length; k++)
                {
                    mArray.Append(' ');
                }

                StringBuilder res = new StringBuilder(mArray.Length * 96);
                StringBuilder sb = new StringBuilder(96);
                for (int k = 0; k < 8 * length; k++)
                {
                    // width skips the partner half of each block: k 0 to 7 reads characters 0 to 7
                    // with partners 8 to 15, then k 8 to 15 reads 16 to 23 with partners 24 to 31.
                    int width = (k / 8) * 8;
                    sb.Append(new LedPanel().GetCode6x6(mArray[k + width].ToString()) + new LedPanel().GetCode6x6(mArray[8 + k + width].ToString()));
                    string str = sb.ToString();

                    for (int i1 = 0; i1 < 6; i1++)
                    {
                        res.Append(str.Substring(8 * i1, 8) + str.Substring(48 + 8 * i1, 8));
                    }
                    // Removing exactly 96 characters needs the two codes to total at least 96, or
                    // Remove throws.
                    sb.Remove(0, 96);
                }

                // Six bytes per character, since every character supplies half of 6 rows of 2
                // bytes: 32 padded characters give 192 bytes.
                fontData = new byte[mArray.Length * 2 * 6 / 2];

                // res holds 48 characters per padded character, which is mArray.Length * 3 rows of
                // 16 columns, each row becoming 2 bytes.
                for (int k = 0; k < mArray.Length * 3; k++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        if (res[16 * k + j] == '1')
                        {
                            // Column j sets bit 7 - j % 8, so the row "1000000001000000" packs to
                            // 0x80 then 0x40.
                            tempChar += (byte)Math.Pow(2, 7 - (j % 8));

                        }
                        // tempChar and i carry across the whole loop; a byte is stored and the
                        // accumulator reset after every eighth column.
                        if ((j % 8 == 7))
                        {
                            fontData[i] = tempChar;
                            tempChar = 0;
                            i++;
                        }
                    }
                }
            }
            else
            {//6X10格式

                StringBuilder mArray = new StringBuilder(StrFont);
                int length = Get6X6Length10(mArray.Length);
                // Pads with spaces to whole 10-character blocks, so 12 characters become 20.
                for (int k = mArray.Length; k < 10 * length; k++)
                {
                    mArray.Append(' ');
                }

                StringBuilder res = new StringBuilder(mArray.Length * 96);
                StringBuilder sb = new StringBuilder(96);
                for (int k = 0; k < 5 * length; k++)
                {
                    // Within each 10-character block, k 0 to 4 reads characters 0 to 4 paired with
                    // 5 to 9, and k 5 to 9 reads 10 to 14 paired with 15 to 19.
                    int width = (k / 5) * 5;

                    sb.Append(new LedPanel().GetCode6x6(mArray[k + width].ToString()) + new LedPanel().GetCode6x6(mArray[5 + k + width].ToString()));
                    string str = sb.ToString();


                    for (int i1 = 0; i1 < 6; i1++)
                    {
                        res.Append(str.Substring(8 * i1, 8) + str.Substring(48 + 8 * i1, 8));
                    }

                    // After each block's fifth pair res holds 480 characters for that block.
                    // Spaces then fill it to 512, i.e. 32 rows of 16, and spaces later pack as
                    // zero bits.
                    if ((k + 1) % 5 == 0 && k > 0)
                    {
                        for (int k1 = res.Length; k1 < 512 * ((k + 1) / 5); k1++)
                        {

                            res.Append(' ');

                        }
                    }

                    if ((k == 5 * length - 1))
                    {
                        // Fills res to 512 characters per block once the last pair is in, so the
                        // packing loop can read 32 rows for every block.
                        for (int k1 = res.Length; k1 < 512 * length; k1++)
                        {

                            res.Append(' ');
                        }
                    }

                    sb.Remove(0, 96);
                }

                // Allocates 8 bytes per padded character, 80 per block. The loop below fills 64
                // bytes per block in order, so the last 16 bytes per block at the end of the array
                // stay zero: 20 padded characters give 160 bytes with 128 filled.
                fontData = new byte[mArray.Length * 2 * 8 / 2];

                // mArray is already padded, so this recomputes the same block count and reads 32
                // rows per block.
                for (int k = 0; k < Get6X6Length10(mArray.Length) * 32; k++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        if (res[16 * k + j] == '1')
                        {
                            tempChar += (byte)Math.Pow(2, 7 - (j % 8));

                        }
                        if ((j % 8 == 7))
                        {
                            fontData[i] = tempChar;
                            tempChar = 0;
                            i++;
                        }
                    }
                }
            }

            return fontData;

        }
        /// <summary>
        /// 6X6带通道
        /// </summary>
        /// <param name="StrFont"></param>
        /// <returns></returns>
        public byte[] getMatrixName(string StrFont, int index)
        {
            int i = 0;
            byte tempChar = 0;//接收赋值的字段变量
            byte[] fontData = null;//返回值
            StringBuilder mArray = new StringBuilder(StrFont);

            // Pads to exactly 16 characters. A longer string is left as is, and only its first 16
            // characters are read by the loop below.
            for (int k = mArray.Length; k < 16; k++)
            {
                mArray.Append(' ');
            }

            StringBuilder res = new StringBuilder(mArray.Length * 96);
            StringBuilder sb = new StringBuilder(96);
            // Pairs character k with character 8 + k, the same as the first block of the
            // 16-character layout in getMatrix.
            for (int k = 0; k < 8; k++)
            {

                sb.Append(new LedPanel().GetCode6x6(mArray[k].ToString()) + new LedPanel().GetCode6x6(mArray[8 + k].ToString()));
                string str = sb.ToString();

                for (int i1 = 0; i1 < 6; i1++)
                {
                    res.Append(str.Substring(8 * i1, 8) + str.Substring(48 + 8 * i1, 8));
                }
                sb.Remove(0, sb.Length);
            }

            // Fixed at 96 bytes, which is one 16-character screen of 48 rows at 2 bytes each, the
            // rows the packing loop below reads.
            fontData = new byte[16 * 6];

            // Packs 48 rows of 16 columns into 2 bytes each, most significant bit first, filling
            // all 96 bytes.
            for (int k = 0; k < 16 * 3; k++)
            {
                for (int j = 0; j < 16; j++)
                {
                    if (res[16 * k + j] == '1')
                    {
                        tempChar += (byte)Math.Pow(2, 7 - (j % 8));

                    }
                    if ((j % 8 == 7))
                    {
                        fontData[i] = tempChar;
                        tempChar = 0;
                        i++;
                    }
                }
            }
            return fontData;

        }
        /// <summary>
        /// Mirrors getMatrix step for step, but looks codes up with GetCodeYes6x6 and pads the
        /// string with a fixed fill character instead of a space.
        /// </summary>
        public byte[] getYesMatrix(string StrFont, int index)
        {
            int i = 0;

            byte tempChar = 0;//接收赋值的字段变量
            byte[] fontData = null;//返回值
            int index1;

            // Same layout choice as getMatrix: a remainder of 1 after % 15 % 3 selects the
            // 10-character branch.
            index1 = index % 15 % 3;//模上开机屏幕停留的时间（以秒为单位，统一处理秒类型）最大为15

            if (index1 != 1)
            {//6X16格式
                StringBuilder mArray = new StringBuilder(StrFont);
                int length = Get6X6Length16(mArray.Length);
                for (int k = mArray.Length; k < 16 * length; k++)
                {
                    // The fill character is looked up in the GetCodeYes6x6 table like any other
                    // character, so whatever that table returns for it fills the unused positions.
                    mArray.Append('凅');
                }

                StringBuilder res = new StringBuilder(mArray.Length * 96);
                StringBuilder sb = new StringBuilder(96);
                for (int k = 0; k < 8 * length; k++)
                {
                    int width = (k / 8) * 8;
                    sb.Append(new LedPanel().GetCodeYes6x6(mArray[k + width].ToString()) + new LedPanel().GetCodeYes6x6(mArray[8 + k + width].ToString()));
                    string str = sb.ToString();

                    for (int i1 = 0; i1 < 6; i1++)
                    {
                        res.Append(str.Substring(8 * i1, 8) + str.Substring(48 + 8 * i1, 8));
                    }
                    sb.Remove(0, 96);
                }

                fontData = new byte[mArray.Length * 2 * 6 / 2];

                for (int k = 0; k < mArray.Length * 3; k++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        if (res[16 * k + j] == '1')
                        {
                            tempChar += (byte)Math.Pow(2, 7 - (j % 8));

                        }
                        if ((j % 8 == 7))
                        {
                            fontData[i] = tempChar;
                            tempChar = 0;
                            i++;
                        }
                    }
                }
            }
            else
            {//6X10格式

                StringBuilder mArray = new StringBuilder(StrFont);
                int length = Get6X6Length10(mArray.Length);
                for (int k = mArray.Length; k < 10 * length; k++)
                {
                    // The 10-character branch pads with its own fill character, but the row
                    // padding inside res below still uses spaces, which pack as zero bits.
                    mArray.Append('凎');
                }

                StringBuilder res = new StringBuilder(mArray.Length * 96);
                StringBuilder sb = new StringBuilder(96);
                for (int k = 0; k < 5 * length; k++)
                {
                    int width = (k / 5) * 5;

                    sb.Append(new LedPanel().GetCodeYes6x6(mArray[k + width].ToString()) + new LedPanel().GetCodeYes6x6(mArray[5 + k + width].ToString()));
                    string str = sb.ToString();



                    for (int i1 = 0; i1 < 6; i1++)
                    {
                        res.Append(str.Substring(8 * i1, 8) + str.Substring(48 + 8 * i1, 8));
                    }

                    if ((k + 1) % 5 == 0 && k > 0)
                    {
                        for (int k1 = res.Length; k1 < 512 * ((k + 1) / 5); k1++)
                        {

                            // Brings res to 512 characters per block, 32 rows of 16, matching the
                            // 32 rows per block that the packing loop reads.
                            res.Append(' ');

                        }
                    }

                    if ((k == 5 * length - 1))
                    {
                        for (int k1 = res.Length; k1 < 512 * length; k1++)
                        {

                            res.Append(' ');
                        }
                    }
                    sb.Remove(0, 96);
                }

                fontData = new byte[mArray.Length * 2 * 8 / 2];

                for (int k = 0; k < Get6X6Length10(mArray.Length) * 32; k++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        if (res[16 * k + j] == '1')
                        {
                            tempChar += (byte)Math.Pow(2, 7 - (j % 8));

                        }
                        if ((j % 8 == 7))
                        {
                            fontData[i] = tempChar;
                            tempChar = 0;
                            i++;
                        }
                    }
                }
            }

            return fontData;
        }
        /// <summary>
        /// 生成待发送的内码数据
        /// </summary>
        /// <param name="StrFont">待发送数据</param>
        /// <returns>内码数据流</returns>
        public byte[] CreateMatrix(string StrFont, int width, int height, float size)
        {
            int index = 0;
            byte tempChar = 0;
            // Sized for two bytes per glyph column, which matches glyphs 16 dots high: a 12-wide
            // glyph takes 24 bytes and a 16-wide glyph 32 bytes.
            byte[] fontData = new byte[width * 2 * StrFont.Length];

            // Only a non-empty string made up entirely of characters above 0xFF is drawn as
            // bitmaps. A string with any character in 0x00 to 0xFF, or an empty one, uses the code
            // tables.
            if (Regex.IsMatch(StrFont, @"^[^\x00-\xff]+$"))
            {
                for (int i = 0; i < StrFont.Length; i++)
                {
                    // Each character is drawn alone into its own bitmap, then read column by
                    // column, top to bottom.
                    Bitmap mapinfo = GetMatrixBMP(StrFont[i].ToString(), width, height, size);
                    for (int j = 0; j < width; j++)
                    {
                        for (int k = 0; k < height; k++)
                        {
                            // Color.FromArgb(0, 0, 0) is opaque black, so only pixels that read
                            // back as fully opaque pure black become 1 bits.
                            if (mapinfo.GetPixel(j, k) == Color.FromArgb(0, 0, 0))
                            {
                                // Row k sets bit 7 - k % 8, so in one column, black rows 0 and 9
                                // give the bytes 0x80 then 0x40.
                                tempChar += (byte)Math.Pow(2, 7 - (k % 8));
                            }

                            // A byte is flushed after every eighth row, giving height / 8 bytes
                            // per column.
                            if (k % 8 == 7)
                            {
                                fontData[index] = tempChar;
                                tempChar = 0;
                                index++;
                            }
                        }
                    }
                    // Each bitmap is disposed as soon as its columns are packed, since
                    // GetMatrixBMP hands ownership to the caller.
                    mapinfo.Dispose();
                }
            }
            else
            {
                // The code string is read as 12 groups of 16 characters, one group per column,
                // each packed into 2 bytes, so 24 bytes per character.
                if (width == 12)//12 16
                {
                    for (int i = 0; i < StrFont.Length; i++)
                    {
                        string str = new LedPanel().GetCode12x16(StrFont[i].ToString());
                        for (int j = 0; j < 12; j++)
                        {
                            for (int k = 0; k < 16; k++)
                            {
                                if (str[16 * j + k] == '1')
                                {
                                    tempChar += (byte)Math.Pow(2, 7 - (k % 8));
                                }
                                if ((k % 8 == 7))
                                {
                                    fontData[index] = tempChar;
                                    tempChar = 0;
                                    index++;
                                }
                            }
                        }
                    }
                }
                else if (width == 16)//16 16
                {
                    // For width 16 the code is read as 16 groups of 16, making 32 bytes per
                    // character. Any width other than 12 or 16 skips both branches and returns the
                    // array still zeroed.
                    for (int i = 0; i < StrFont.Length; i++)
                    {
                        string str = new LedPanel().GetCode16x16(StrFont[i].ToString());
                        for (int j = 0; j < 16; j++)
                        {
                            for (int k = 0; k < 16; k++)
                            {
                                if (str[16 * j + k] == '1')
                                {
                                    tempChar += (byte)Math.Pow(2, 7 - (k % 8));
                                }
                                if ((k % 8 == 7))
                                {
                                    fontData[index] = tempChar;
                                    tempChar = 0;
                                    index++;
                                }
                            }
                        }
                    }
                }
            }
            return fontData;
        }
        /// <summary>
        /// Same packing as CreateMatrix, but the bitmap path is chosen by a marker character, and
        /// the tables are GetCodeYes12x16 and GetCodeYes16x16.
        /// </summary>
        public byte[] CreateYesMatrix(string StrFont, int width, int height, float size)
        {
            int index = 0;
            byte tempChar = 0;
            byte[] fontData = new byte[width * 2 * StrFont.Length];

            // If the marker character appears anywhere in the string, every character, the marker
            // included, is drawn and sampled from a bitmap.
            if (Regex.IsMatch(StrFont, @"凛"))
            {
                for (int i = 0; i < StrFont.Length; i++)
                {
                    Bitmap mapinfo = GetMatrixBMP(StrFont[i].ToString(), width, height, size);
                    for (int j = 0; j < width; j++)
                    {
                        for (int k = 0; k < height; k++)
                        {
                            if (mapinfo.GetPixel(j, k) == Color.FromArgb(0, 0, 0))
                            {
                                tempChar += (byte)Math.Pow(2, 7 - (k % 8));
                            }

                            if (k % 8 == 7)
                            {
                                fontData[index] = tempChar;
                                tempChar = 0;
                                index++;
                            }
                        }
                    }
                    mapinfo.Dispose();
                }
            }
            else
            {
                if (width == 12)//12 16
                {
                    for (int i = 0; i < StrFont.Length; i++)
                    {
                        // Every character, whatever its range, is looked up in the GetCodeYes12x16
                        // table, giving 24 bytes per character.
                        string str = new LedPanel().GetCodeYes12x16(StrFont[i].ToString());
                        for (int j = 0; j < 12; j++)
                        {
                            for (int k = 0; k < 16; k++)
                            {
                                if (str[16 * j + k] == '1')
                                {
                                    tempChar += (byte)Math.Pow(2, 7 - (k % 8));
                                }
                                if ((k % 8 == 7))
                                {
                                    fontData[index] = tempChar;
                                    tempChar = 0;
                                    index++;
                                }
                            }
                        }
                    }
                }
                else if (width == 16)//16 16
                {
                    for (int i = 0; i < StrFont.Length; i++)
                    {
                        // Each code is read as 16 groups of 16, giving 32 bytes per character.
                        string str = new LedPanel().GetCodeYes16x16(StrFont[i].ToString());
                        for (int j = 0; j < 16; j++)
                        {
                            for (int k = 0; k < 16; k++)
                            {
                                if (str[16 * j + k] == '1')
                                {
                                    tempChar += (byte)Math.Pow(2, 7 - (k % 8));
                                }
                                if ((k % 8 == 7))
                                {
                                    fontData[index] = tempChar;
                                    tempChar = 0;
                                    index++;
                                }
                            }
                        }
                    }
                }
            }
            // For a width other than 12 or 16 outside the bitmap path, the array comes back all
            // zeros.
            return fontData;
        }
    }
}
