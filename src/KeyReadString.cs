/*
 * Turns numbers and key byte codes into text. DtoB gives the binary digits of an int. ByteToChar
 * and ByteToCharTwo walk a byte array and map each code to one character through the same chain of
 * range and value tests. ByteToChar reads indices 3 to 8 and ByteToCharTwo reads 1 to 8. Both stop
 * at the first zero byte, and both write a lowered value back into the caller's array for codes
 * with the high bit set, so a second pass over the same array reads different codes: 0x84 gives
 * 'A' the first time and 'a' the next.
 */
namespace DormeRen
{
    public class KeyReadString
    {
        /// <summary>
        /// 把按键颜色、显示方式、各种字体效果等转换成String写入Byte[]
        /// </summary>
        /// <param name="lpByte"></param>
        /// <param name="keymodel"></param>
        /// <returns></returns>
        public static string KeyReadByByte(byte[] lpByte, KeyModel keymodel)
        {
            string KeyString = "";
            return KeyString;
        }

        /// <summary>
        /// 数字转二进制数
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static char[] DtoB(int d)
        {
            // Builds the digits as a string, most significant first, and then returns its
            // characters; any d below 2 is returned as its decimal text, so 0 gives "0", 1 gives
            // "1" and -5 gives the characters of "-5".
            string result = "";
            if (d < 2) result = d.ToString();//小于二的数不用转换直接返回
            else
            {
                // Counts how many times d can be halved before it drops below 2, which is the
                // number of digits after the leading 1; for d = 6 it halves to 3 and then to 1, so
                // n = 2.
                int n = 0;
                int tnum = d;
                while (tnum >= 2)
                {
                    n++;
                    tnum = tnum / 2;
                }
                // Holds the low-order bits with the lowest at index 0; the do-while below halves
                // on the same condition as the counting loop, so it fills exactly n entries.
                int[] intTemp = new int[n];
                int i = 0;
                do
                {
                    // Each pass stores the remainder as the next bit and keeps the quotient; for d
                    // = 6 the passes store 0 and then 1, and leave d = 1.
                    int t = d / 2;
                    intTemp[i] = d % 2;
                    d = t;
                    i++;
                }
                while (d >= 2);
                // When the loop ends d is 1, the top bit, so it starts the result.
                result = d.ToString();
                // Appends the stored bits from the highest index down, so 6 yields "1" + "1" + "0"
                // = "110".
                for (int j = intTemp.Length - 1; j >= 0; j--)
                {
                    result += intTemp[j].ToString();
                }
            }
            return result.ToCharArray();
        }

        /// <summary>
        /// 把Byte值转Char值
        /// </summary>
        /// <param name="lpByte"></param>
        /// <returns></returns>
        public static string ByteToChar(byte[] lpByte)
        {
            // Collects one character per decoded byte, so the result has at most six characters.
            string KeyChar = "";
            char cChar = ' ';
            // lpByte must hold at least 9 bytes or indexing throws; the bytes before index 3 are
            // not read.
            for (int i = 3; i < 9; i++)
            {
                #region 根据Byte值转字母值
                // Codes 0x04 to 0x1D become lowercase letters: 0x04 + 93 = 97 is 'a' and 0x1D + 93
                // = 122 is 'z'.
                if (lpByte[i] >= 0x04 && lpByte[i] <= 0x1D)
                {
                    cChar = (char)(lpByte[i] + 93);
                }
                else if (lpByte[i] >= 0x84 && lpByte[i] <= 0x9d)
                {
                    // With the high bit set, a letter code gives its uppercase form: 0x84 minus
                    // 0x80 is 0x04, and 4 + 61 = 65 is 'A'. The lowered value stays in lpByte.
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 61);
                }
                else if (lpByte[i] >= 0x1E && lpByte[i] <= 0x26)
                {
                    // Codes 0x1E to 0x26 give the digits '1' to '9': 30 + 19 = 49 is '1' and 38 +
                    // 19 = 57 is '9'.
                    cChar = (char)(lpByte[i] + 19);
                }
                else if (lpByte[i] == 0x27)
                {
                    // 0x27 follows '9' in this code order but maps to '0', since 39 + 9 = 48.
                    cChar = (char)(lpByte[i] + 9);
                }
                else if (lpByte[i] == 0x9E || lpByte[i] >= 0xA0 && lpByte[i] <= 0xA2)
                {
                    // Here and in the high-bit branches below, 0x80 is removed first and an offset
                    // is added: 0x9E becomes 30, and 30 + 3 = 33 is '!'; 0xA0 becomes 32, giving
                    // 35, '#'.
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 3);
                }
                else if (lpByte[i] == 0x9F)
                {
                    lpByte[i] -= 0x80;
                    // 0x9F becomes 31, and 31 + 33 = 64 is '@'.
                    cChar = (char)(lpByte[i] + 33);
                }
                else if (lpByte[i] == 0xA3)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 59);
                }
                else if (lpByte[i] == 0Xa4 || lpByte[i] == 0xA6 || lpByte[i] == 0xA7)
                {
                    lpByte[i] -= 0x80;
                    // 0xA4, 0xA6 and 0xA7 become 36, 38 and 39, and adding 2 gives '&', '(' and
                    // ')'.
                    cChar = (char)(lpByte[i] + 2);
                }
                else if (lpByte[i] == 0Xa5)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 5);
                }
                else if (lpByte[i] == 0XAD)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 50);
                }
                else if (lpByte[i] == 0X2D)
                {
                    // 0x2D is used as its own code point, 45, which is '-'.
                    cChar = (char)(lpByte[i]);
                }
                else if (lpByte[i] == 0XAE)
                {
                    lpByte[i] -= 0x80;
                    // 0xAE becomes 46, and 46 - 3 = 43 is '+', while the unshifted 0x2E below
                    // gives 46 + 15 = 61, '='.
                    cChar = (char)(lpByte[i] - 3);
                }
                else if (lpByte[i] == 0X2E)
                {
                    cChar = (char)(lpByte[i] + 15);
                }
                else if (lpByte[i] == 0XAF)
                {
                    lpByte[i] -= 0x80;
                    // 0xAF becomes 47, and 47 + 76 = 123 is '{', while the unshifted 0x2F gives 47
                    // + 44 = 91, '['.
                    cChar = (char)(lpByte[i] + 76);
                }
                else if (lpByte[i] == 0X2F)
                {
                    cChar = (char)(lpByte[i] + 44);
                }
                else if (lpByte[i] == 0XB0)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 77);
                }
                else if (lpByte[i] == 0X30)
                {
                    cChar = (char)(lpByte[i] + 45);
                }
                else if (lpByte[i] == 0XB1)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 75);
                }
                else if (lpByte[i] == 0X31)
                {
                    cChar = (char)(lpByte[i] + 43);
                }
                else if (lpByte[i] == 0xB3)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 7);
                }
                else if (lpByte[i] == 0X33)
                {
                    cChar = ';';
                }
                else if (lpByte[i] == 0Xb4)
                {
                    lpByte[i] -= 0x80;
                    // 0xB4 becomes 52, and 52 - 18 = 34 is the double quote, while the unshifted
                    // 0x34 below gives the single quote.
                    cChar = (char)(lpByte[i] - 18);
                }
                else if (lpByte[i] == 0X34)
                {
                    cChar = '\'';
                }
                else if (lpByte[i] == 0Xb5)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 73);
                }
                else if (lpByte[i] == 0Xb6)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 6);
                }
                else if (lpByte[i] == 0X36)
                {
                    cChar = ',';
                }
                else if (lpByte[i] == 0Xb7 || lpByte[i] == 0Xb8)
                {
                    lpByte[i] -= 0x80;
                    // 0xB7 becomes 55, giving 62 '>', and 0xB8 becomes 56, giving 63 '?'.
                    cChar = (char)(lpByte[i] + 7);
                }
                else if (lpByte[i] == 0X37)
                {
                    cChar = '.';
                }
                else if (lpByte[i] == 0X38)
                {
                    cChar = '/';
                }
                else if (lpByte[i] == 0X35)
                {
                    cChar = '`';
                }
                else if (lpByte[i] == 0X00)
                {
                    // A zero byte ends the text: the loop stops before appending, so zero padding
                    // adds nothing and any bytes after the first zero are ignored.
                    break;
                }
                #endregion
                KeyChar = KeyChar + cChar;//把每一个字符都装入
            }
            return KeyChar;
        }
        /// <summary>
        /// 把Byte值转Char值(按键显示内容)
        /// </summary>
        /// <param name="lpByte"></param>
        /// <returns></returns>
        public static string ByteToCharTwo(byte[] lpByte)
        {
            // Uses the same mapping as ByteToChar but starts at index 1, so up to eight characters
            // come from indices 1 to 8; the array still needs at least 9 bytes, and high-bit codes
            // are lowered in place here too.
            string KeyChar = "";
            char cChar = ' ';
            for (int i = 1; i < 9; i++)
            {
                #region 根据Byte值转字母值
                // The two chains currently decode every code the same way, so a change to one
                // branch needs the same change in ByteToChar.
                if (lpByte[i] >= 0x04 && lpByte[i] <= 0x1D)
                {
                    cChar = (char)(lpByte[i] + 93);
                }
                else if (lpByte[i] >= 0x84 && lpByte[i] <= 0x9d)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 61);
                }
                else if (lpByte[i] >= 0x1E && lpByte[i] <= 0x26)
                {
                    cChar = (char)(lpByte[i] + 19);
                }
                else if (lpByte[i] == 0x27)
                {
                    cChar = (char)(lpByte[i] + 9);
                }
                else if (lpByte[i] == 0x9E || lpByte[i] >= 0xA0 && lpByte[i] <= 0xA2)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 3);
                }
                else if (lpByte[i] == 0x9F)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 33);
                }
                else if (lpByte[i] == 0xA3)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 59);
                }
                else if (lpByte[i] == 0Xa4 || lpByte[i] == 0xA6 || lpByte[i] == 0xA7)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 2);
                }
                else if (lpByte[i] == 0Xa5)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 5);
                }
                else if (lpByte[i] == 0XAD)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 50);
                }
                else if (lpByte[i] == 0X2D)
                {
                    cChar = (char)(lpByte[i]);
                }
                else if (lpByte[i] == 0XAE)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] - 3);
                }
                else if (lpByte[i] == 0X2E)
                {
                    cChar = (char)(lpByte[i] + 15);
                }
                else if (lpByte[i] == 0XAF)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 76);
                }
                else if (lpByte[i] == 0X2F)
                {
                    cChar = (char)(lpByte[i] + 44);
                }
                else if (lpByte[i] == 0XB0)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 77);
                }
                else if (lpByte[i] == 0X30)
                {
                    cChar = (char)(lpByte[i] + 45);
                }
                else if (lpByte[i] == 0XB1)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 75);
                }
                else if (lpByte[i] == 0X31)
                {
                    cChar = (char)(lpByte[i] + 43);
                }
                else if (lpByte[i] == 0xB3)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 7);
                }
                else if (lpByte[i] == 0X33)
                {
                    cChar = ';';
                }
                else if (lpByte[i] == 0Xb4)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] - 18);
                }
                else if (lpByte[i] == 0X34)
                {
                    cChar = '\'';
                }
                else if (lpByte[i] == 0Xb5)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 73);
                }
                else if (lpByte[i] == 0Xb6)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 6);
                }
                else if (lpByte[i] == 0X36)
                {
                    cChar = ',';
                }
                else if (lpByte[i] == 0Xb7 || lpByte[i] == 0Xb8)
                {
                    lpByte[i] -= 0x80;
                    cChar = (char)(lpByte[i] + 7);
                }
                else if (lpByte[i] == 0X37)
                {
                    cChar = '.';
                }
                else if (lpByte[i] == 0X38)
                {
                    cChar = '/';
                }
                else if (lpByte[i] == 0X35)
                {
                    cChar = '`';
                }
                else if (lpByte[i] == 0X00)
                {
                    // As in ByteToChar, the first zero byte stops decoding, so a zero at index 1
                    // returns an empty string.
                    break;
                }
                #endregion
                KeyChar = KeyChar + cChar;//把每一个字符都装入
            }
            return KeyChar;
        }

    }
}
