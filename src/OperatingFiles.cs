/*
 * Reads and writes one key-definition text file per software, one key per line as seven
 * comma-separated fields, and lists the .ini names in a directory. WriteText and WriteText2 write
 * each KeyModel, with StringPlace escaping commas inside the text fields. ReadText splits each
 * line, reverses the escaping with PlaceString and parses the numeric fields as bytes. It then
 * hands each key to a caller-supplied delegate. Both sides use Encoding.Default, so a file is read
 * back correctly only under the same system code page it was written with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DormeRen
{
    public class OperatingFiles
    {
        /// <summary>
        /// 获取目录下所有文件（不包含文件后缀）
        /// </summary>
        /// <param name="DirFullPath">目录全路径</param>
        /// <returns></returns>
        public static List<string> GetDirFiles(string DirFullPath)
        {
            // Returns null, not an empty list, when the directory is missing; an existing
            // directory with no .ini files gives an empty list.
            if (Directory.Exists(DirFullPath))
            {
                string[] filenames = Directory.GetFiles(DirFullPath);
                List<string> names = new List<string>(6);
                foreach (string file in filenames)
                {
                    // The comparison is exact and case-sensitive, so a file named A.INI is not
                    // listed.
                    if (Path.GetExtension(file) == ".ini")
                    {
                        names.Add(Path.GetFileNameWithoutExtension(file));
                    }
                }
                return names;
            }
            return null;
        }
        /// <summary>
        /// 写txt
        /// </summary>
        /// <param name="txtPath">txt路径</param>
        public static void WriteText(List<SoftwareModel> Softs,string txtPath)
        {
            try
            {
                
                //创建文件
                StreamWriter streamWriter = null;
                FileInfo info = null;
                // Each file goes under txtPath\信息\按键信息\ and is named after SoftName; no folder is
                // created here, so a missing folder makes the StreamWriter constructor throw.
                string path = txtPath+"\\"+"信息\\";            
                foreach (SoftwareModel model in Softs)
                {
                    // The append argument is false, so any existing file for that software is
                    // overwritten.
                    streamWriter = new StreamWriter(path+@"按键信息\"+model.SoftName+".txt", false, Encoding.Default);
              
                    info = new FileInfo(path+ @"按键信息\"+model.SoftName+".txt");
                    info.Attributes &= ~FileAttributes.ReadOnly;
                    info.Attributes &= ~FileAttributes.Hidden;
                    foreach (KeyModel KEY in model.Keys)
                    {
                        // A null slot is written as a single comma; ReadText skips such a line.
                        if (KEY == null)
                        {
                            streamWriter.WriteLine(",");
                        }
                        else
                        {
                            // The field order is ShortCut, KeyName, Combin, LCD, PressMode,
                            // DisplayMode, LCDWay. Only the two text fields are escaped, because
                            // ReadText parses the other five as bytes.
                            streamWriter.WriteLine(StringPlace(KEY.ShortCut) + "," + StringPlace(KEY.KeyName) + "," + KEY.Combin.ToString() + "," + KEY.LCD.ToString() + "," + KEY.PressMode + "," + KEY.DisplayMode + "," + KEY.LCDWay.ToString());
                        }

                    }
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 读txt行数
        /// </summary>
        /// <param name="path">txt路径</param>
        /// <returns></returns>
        public int ReadRownum(string path)
        {
            // Counts every line, including blank ones, up to end of file; an empty file gives 0.
            int rownum = 0;
            StreamReader objReader = new StreamReader(path, System.Text.Encoding.Default);
            try
            {
                while (objReader.ReadLine() != null)
                {
                    rownum++;
                }
                objReader.Close();
                return rownum;
            }
            finally
            {
                if (objReader != null)
                {
                    objReader.Dispose();
                }
            }          
        }
        /// <summary>
        /// 读txt
        /// </summary>
        /// <param name="path">txt路径</param>
        /// <param name="method">添加按键信息项</param>
        /// <param name="listkeys">按键集合</param>
        public static void ReadText(string path, DeleMethod method, List<KeyModel> listkeys)
        {
            // Reading stops at the first blank line as well as at end of file, because
            // IsNullOrEmpty treats both alike, so lines after a blank line are never read.
            StreamReader objReader = new StreamReader(path, System.Text.Encoding.Default);
            string sLine = "";
            string[] arrayItem;
            KeyModel key = null;
            sLine = objReader.ReadLine();
            while (!string.IsNullOrEmpty(sLine))
            {
                try
                {
                    // Reset on each pass so that a line whose fields fail to convert leaves key
                    // null and is skipped, instead of passing the previous line's key again.
                    key = null;
                    arrayItem = sLine.Split(',');
                    // A line that starts with a comma, such as the one written for an empty slot,
                    // yields no key, and the delegate is not called for it.
                    if (string.IsNullOrEmpty(arrayItem[0]))
                    {
                        key = null;
                    }
                    else
                    {
                        KeyModel newKey = new KeyModel();
                        // The shortcut passes through ParseToUSBCode.ToDBC, then has all
                        // whitespace removed and is unescaped; KeyName is unescaped but keeps its
                        // spaces.
                        newKey.ShortCut = PlaceString(Regex.Replace(ParseToUSBCode.ToDBC(arrayItem[0]), @"\s*", ""));
                        newKey.KeyName = PlaceString(arrayItem[1]);
                        // Each numeric field must fit in a byte once its whitespace is removed. "
                        // 12 " becomes 12, while "300", an empty field or a line with fewer than
                        // seven fields throws, and the catch drops the whole line.
                        newKey.Combin = Convert.ToByte(Regex.Replace(arrayItem[2], @"\s*", ""));
                        newKey.LCD = Convert.ToByte(Regex.Replace(arrayItem[3], @"\s*", ""));
                        newKey.PressMode = Convert.ToByte(Regex.Replace(arrayItem[4], @"\s*", ""));
                        newKey.DisplayMode = Convert.ToByte(Regex.Replace(arrayItem[5], @"\s*", ""));
                        newKey.LCDWay = Convert.ToByte(Regex.Replace(arrayItem[6], @"\s*", ""));
                        key = newKey;
                        // This runs after key is assigned, so if it throws, the key is still
                        // passed to the delegate.
                        ParseToUSBCode.SetKeyByte(key);
                    }
                }
                catch { }               
               // The delegate decides how the key is stored; listkeys is only passed through to
               // it.
               if (key != null)
                method(listkeys,key);
                sLine = objReader.ReadLine();
            }
            objReader.Close();
        }
        /// <summary>
        /// Uses the same line layout as WriteText, but for a single SoftwareModel, written directly
        /// under txtPath\按键信息\ without the 信息 level. An empty slot becomes ",,0,0,0,0,0" so that
        /// every line keeps seven fields.
        /// </summary>
        public static void WriteText2(SoftwareModel Softs, int KeyIndex,string txtPath)
        {
            try
            {

                //创建文件
                StreamWriter streamWriter = null;
                FileInfo info = null;

                
                streamWriter = new StreamWriter(txtPath + @"\按键信息\" + Softs.SoftName + ".txt", false, Encoding.Default);

                info = new FileInfo(txtPath + @"\按键信息\" + Softs.SoftName + ".txt");
                info.Attributes &= ~FileAttributes.ReadOnly;
                info.Attributes &= ~FileAttributes.Hidden;
                foreach (KeyModel KEY in Softs.Keys)
                {
                    if (KEY == null)
                    {
                        streamWriter.WriteLine(",,0,0,0,0,0");
                    }
                    else
                    {
                        // Unlike WriteText, LCD also goes through StringPlace, which leaves the
                        // digits of a number unchanged.
                        streamWriter.WriteLine(StringPlace(KEY.ShortCut) + "," + StringPlace(KEY.KeyName) + "," + KEY.Combin.ToString() + "," + StringPlace(KEY.LCD.ToString()) + "," + KEY.PressMode + "," + KEY.DisplayMode + "," + KEY.LCDWay.ToString());
                    }

                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string StringPlace(string str)
        {
            return str.Replace(@",", "@3a9")
                      .Replace(@"@\", "@505c");
        }

        public static string PlaceString(string str)
        {
            return str.Replace("@3a9", @",")
                      .Replace(@"@505c", @"@\")
                      .Replace(@"@005e", @"^");
        }
    }
}
