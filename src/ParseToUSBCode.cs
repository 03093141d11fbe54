/*
 * Turns key-binding text into byte sequences stored on a KeyModel. SetKeyByte is the entry point:
 * it reads key.Combin and key.ShortCut, splits the text on '+', sums modifier words into a bit
 * mask (ctrl 1, shift 2, alt 4, win 8) and gets each remaining token's code from GetUsbCode.
 * GetUsbCode tries a table of key names and falls back to ReturnByte for a single character.
 * forSetByt is a recursive helper for one of SetKeyByte's layouts. The name tables are built on
 * first use and kept in the shared LookupTables fields, so later calls reuse them. ToDBC,
 * KeyConvert and getCodeForNumpad are not called by the other methods of this class.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DormeRen
{
	public class ParseToUSBCode
	{
		/// <summary>
		/// Rewrites a string one char at a time. The ideographic space becomes a plain space, and
		/// U+FF01..U+FF5E drop by 65248, so 'Ａ' (65313) becomes 'A' (65). Four more ranges are
		/// shifted so their first code point becomes '1' (49). The runs starting at 9352, 9332 and
		/// 9312 are nine chars long and end on '9'. The run starting at 19968 ('一') is 1345 chars
		/// long, so 19969 gives '2' and later chars go past '9'. Any other char is kept.
		/// </summary>
		public static string ToDBC(string input)
		{
			char[] ca = input.ToCharArray();
			for (int i = 0; i < ca.Length; i++)
			{
				if (ca[i] == '\u3000')
				{
					ca[i] = ' ';
				}
				else if (ca[i] > '\uff00' && ca[i] < '\uff5f')
				{
					ca[i] = (char)(ca[i] - 65248);
				}
				else if (ca[i] >= 9352 && ca[i] < 9361)
				{
					ca[i] = (char)(ca[i] - 9352 + 49);
				}
				else if (ca[i] >= 9332 && ca[i] < 9341)
				{
					ca[i] = (char)(ca[i] - 9332 + 49);
				}
				else if (ca[i] >= 19968 && ca[i] < 21313)
				{
					ca[i] = (char)(ca[i] - '一' + 49);
				}
				else if (ca[i] >= 9312 && ca[i] < 9321)
				{
					ca[i] = (char)(ca[i] - 9312 + 49);
				}
			}
			return new string(ca);
		}

		/// <summary>
		/// Recursively gathers the modifiers that follow strs[index] into bys, then writes one
		/// (mask, key code) pair to byteList. If the next token is ctrl, shift, alt or win, its bit
		/// is added and the call repeats one token further on. Otherwise that token's GetUsbCode
		/// value completes the pair. iindex counts the tokens used so the caller can skip them.
		/// Example: ["ctrl","shift","a"] from index 0 with bys 1 gives bys 3, then writes 3 and 4,
		/// with iindex 2.
		/// </summary>
		public static void forSetByt(int bys, string[] strs, int index, List<byte> byteList, ref int iindex, KeyModel key)
		{
			if (index + 1 < strs.Length)
			{
				iindex++;
				string tempstr = strs[index + 1];
				bool flag = false;
				if (tempstr != null)
				{
					if (!(tempstr == "ctrl"))
					{
						if (!(tempstr == "shift"))
						{
							if (!(tempstr == "alt"))
							{
								if (tempstr == "win")
								{
									bys += 8;
									flag = true;
								}
							}
							else
							{
								bys += 4;
								flag = true;
							}
						}
						else
						{
							bys += 2;
							flag = true;
						}
					}
					else
					{
						bys++;
						flag = true;
					}
				}
				if (flag)
				{
					// This return means only the innermost call writes a pair. Without it, each
					// outer level would also write a pair that uses a modifier word as its key.
					ParseToUSBCode.forSetByt(bys, strs, index + 1, byteList, ref iindex, key);
					return;
				}
				byteList.Add(Convert.ToByte(bys));
				byteList.Add(ParseToUSBCode.GetUsbCode(strs[index + 1], key));
				return;
			}
			else
			{
				// Text that ends on a modifier writes the mask with a key code of 0, so
				// "ctrl+shift" gives [3, 0].
				byteList.Add(Convert.ToByte(bys));
				byteList.Add(Convert.ToByte(0));
			}
		}

		/// <summary>
		/// Fills key.ByteValue from key.ShortCut according to key.Combin. A value of 1 means
		/// modifier combinations, 4 means typed text, and 0 means one key name. Any other value
		/// leaves ByteValue as it was.
		/// </summary>
		public static void SetKeyByte(KeyModel key)
		{
			if (key.Combin == 1)
			{
				// The first layout is taken in two cases. One is lowered text of '#' plus six
				// chars from k, a-f or 0-9, with at least one letter and one digit. The other is
				// text containing sleep, logoff or shutdown. This layout writes a (mask, key code)
				// pair for each key, not one shared mask.
				if (Regex.IsMatch(key.ShortCut.ToLower(), "^#[ka-f0-9]{6}$") && Regex.IsMatch(key.ShortCut.ToLower(), "(?=.*?[a-z])(?=.*?\\d)[a-z\\d]+") || key.ShortCut.ToLower().IndexOf("sleep") != -1 || key.ShortCut.ToLower().IndexOf("logoff") != -1 || key.ShortCut.ToLower().IndexOf("shutdown") != -1)
				{
					List<byte> tempBytes = new List<byte>(14);
					int tempInt = 0;
					string[] tempStr = key.ShortCut.ToLower().Replace("\r", "").Split(new char[]
					{
						'+'
					});
					// Splitting on '+' leaves empty pieces where '+' is itself the key: "ctrl++"
					// gives ["ctrl","",""]. Half the empty count (here 1) is written back as "+",
					// starting at index Length minus the empty count. That gives ["ctrl","+",""].
					foreach (string item in tempStr)
					{
						if (string.IsNullOrEmpty(item))
						{
							tempInt++;
						}
					}
					int tempCount = tempInt / 2;
					for (int i = 0; i < tempCount; i++)
					{
						tempStr[tempStr.Length - tempInt + i] = "+";
					}
					for (int j = 0; j < tempStr.Length; j++)
					{
						// A modifier hands the rest of the combination to forSetByt, and j then
						// skips the tokens it used. A plain token becomes a pair with mask 0.
						int tempbys = 0;
						int iindex = 0;
						string tempstr = tempStr[j];
						if (tempstr != null)
						{
							if (!(tempstr == "ctrl"))
							{
								if (!(tempstr == "shift"))
								{
									if (!(tempstr == "alt"))
									{
										if (tempstr == "win")
										{
											tempbys = 8;
											ParseToUSBCode.forSetByt(tempbys, tempStr, j, tempBytes, ref iindex, key);
											j += iindex;
											continue;
										}
									}
									else
									{
										tempbys = 4;
										ParseToUSBCode.forSetByt(tempbys, tempStr, j, tempBytes, ref iindex, key);
										j += iindex;
										continue;
									}
								}
								else
								{
									tempbys = 2;
									ParseToUSBCode.forSetByt(tempbys, tempStr, j, tempBytes, ref iindex, key);
									j += iindex;
									continue;
								}
							}
							else
							{
								tempbys = 1;
								ParseToUSBCode.forSetByt(tempbys, tempStr, j, tempBytes, ref iindex, key);
								j += iindex;
								continue;
							}
						}
						tempBytes.Add(0);
						tempBytes.Add(ParseToUSBCode.GetUsbCode(tempStr[j], key));
					}
					key.ByteValue = new List<byte>(14);
					key.ByteValue.AddRange(tempBytes);
					return;
				}
				// The second layout writes one mask byte for all modifiers, then the key codes,
				// then an optional extra byte.
				List<byte> bytes = new List<byte>(4);
				int bys = 0;
				int tempInt2 = 0;
				string shortCut = key.ShortCut.ToLower().Replace("\r", "");
				byte low = 0;
				bool hasLow = false;
				// Only the first of fn, pn and cn found, checked in that order, sets the extra
				// byte (1, 4 or 2). All three, plus the kb:, win: and broad: prefixes, are then
				// removed wherever they appear before the text is split.
				if (shortCut.IndexOf("fn") != -1)
				{
					low = 1;
					hasLow = true;
				}
				else if (shortCut.IndexOf("pn") != -1)
				{
					low = 4;
					hasLow = true;
				}
				else if (shortCut.IndexOf("cn") != -1)
				{
					low = 2;
					hasLow = true;
				}
				shortCut = shortCut.Replace("fn", "").Replace("pn", "").Replace("cn", "").Replace("kb:", "").Replace("win:", "").Replace("broad:", "");
				string[] tempStr2 = shortCut.ToLower().Replace("\r", "").Split(new char[]
				{
					'+'
				});
				foreach (string item2 in tempStr2)
				{
					if (string.IsNullOrEmpty(item2))
					{
						tempInt2++;
					}
				}
				int tempCount2 = tempInt2 / 2;
				for (int i = 0; i < tempCount2; i++)
				{
					tempStr2[tempStr2.Length - tempInt2 + i] = "+";
				}
				// Modifiers add into one mask whatever their order, so "shift+ctrl+a" and
				// "ctrl+shift+a" both give [3, 4]. Empty pieces left after the '+' fix-up are
				// skipped, so "ctrl++" gives [1, 46].
				foreach (string item3 in tempStr2)
				{
					if (!string.IsNullOrEmpty(item3))
					{
						int tempbys2 = 0;
						string tempstr2 = item3;
						if (tempstr2 == "ctrl")
						{
							tempbys2 = 1;
						}
						else if (tempstr2 == "shift")
						{
							tempbys2 = 2;
						}
						else if (tempstr2 == "alt")
						{
							tempbys2 = 4;
						}
						else if (tempstr2 == "win")
						{
							tempbys2 = 8;
						}
						else
						{
							bytes.Add(ParseToUSBCode.GetUsbCode(item3, key));
						}
						bys += tempbys2;
					}
				}
				key.ByteValue = new List<byte>(4);
				key.ByteValue.Add(Convert.ToByte(bys));
				// When only fn, pn or cn was given, the stripped text is empty and 0 is written as
				// the key code, so "fn" gives [0, 0, 1].
				if (hasLow && shortCut.Length == 0)
				{
					key.ByteValue.Add(0);
				}
				else
				{
					key.ByteValue.AddRange(bytes);
				}
				if (low != 0)
				{
					key.ByteValue.Add(low);
					return;
				}
			}
			else
			{
				// Each character becomes one ReturnByte code, so "Hi" gives [11, 12]. When "kb:"
				// appears, it is removed and 40 is appended, the code GetUsbCode gives "enter".
				if (key.Combin == 4)
				{
					key.ByteValue = new List<byte>(15);
					bool hasm = false;
					// Only the raw text is used here, not lowered, because ReturnByte gives
					// letters of both cases the same code.
					string tempMouse = key.ShortCut;
					if (key.ShortCut.IndexOf("kb:") > -1)
					{
						tempMouse = tempMouse.Replace("kb:", "");
						hasm = true;
					}
					char[] tempMouse2 = tempMouse.ToCharArray();
					foreach (char tempChar in tempMouse2)
					{
						key.ByteValue.Add(ParseToUSBCode.ReturnByte(tempChar));
					}
					if (hasm)
					{
						key.ByteValue.Add(40);
						return;
					}
				}
				else if (key.Combin == 0)
				{
					// The whole lowered text is taken as one key, so it must be a table name or a
					// single character for GetUsbCode to accept it.
					key.ByteValue = new List<byte>(1);
					key.ByteValue.Add(ParseToUSBCode.GetUsbCode(key.ShortCut.ToLower(), key));
				}
			}
		}

		/// <summary>
		/// Maps a numeric key number to the code scheme used by the rest of the class through a
		/// chain of ranges and single values. Unmatched numbers, and 0, give 0. 65..90 give 4..29,
		/// the same codes ReturnByte gives 'A'..'Z'. 112..123 give 58..69, as GetUsbCode gives
		/// "f1".."f12". 48 and 96 both give 39, and 49..57 and 97..105 both give 30..38.
		/// </summary>
		public static byte KeyConvert(byte KeyNumber)
		{
			byte result;
			if (KeyNumber == 0)
			{
				result = 0;
			}
			else if (KeyNumber >= 65 && KeyNumber <= 90)
			{
				result = (byte)(KeyNumber - 61);
			}
			else if (KeyNumber == 48)
			{
				result = 39;
			}
			else if (KeyNumber >= 49 && KeyNumber <= 57)
			{
				result = (byte)(KeyNumber - 19);
			}
			else if (KeyNumber == 96)
			{
				result = 39;
			}
			else if (KeyNumber >= 97 && KeyNumber <= 105)
			{
				result = (byte)(KeyNumber - 67);
			}
			else if (KeyNumber == 110)
			{
				result = 99;
			}
			else if (KeyNumber >= 112 && KeyNumber <= 123)
			{
				result = (byte)(KeyNumber - 54);
			}
			else if (KeyNumber == 8)
			{
				result = 42;
			}
			else if (KeyNumber == 9)
			{
				result = 43;
			}
			else if (KeyNumber == 13)
			{
				result = 40;
			}
			else if (KeyNumber == 19)
			{
				result = 72;
			}
			else if (KeyNumber == 20)
			{
				result = 57;
			}
			else if (KeyNumber == 27)
			{
				result = 41;
			}
			else if (KeyNumber == 32)
			{
				result = 44;
			}
			else if (KeyNumber == 33)
			{
				result = 75;
			}
			else if (KeyNumber == 34)
			{
				result = 78;
			}
			else if (KeyNumber == 35)
			{
				result = 77;
			}
			else if (KeyNumber == 36)
			{
				result = 74;
			}
			else if (KeyNumber == 37)
			{
				result = 80;
			}
			else if (KeyNumber == 38)
			{
				result = 82;
			}
			else if (KeyNumber == 39)
			{
				result = 79;
			}
			else if (KeyNumber == 40)
			{
				result = 81;
			}
			else if (KeyNumber == 45)
			{
				result = 73;
			}
			else if (KeyNumber == 46)
			{
				result = 76;
			}
			else if (KeyNumber == 144)
			{
				result = 83;
			}
			else if (KeyNumber == 44)
			{
				result = 70;
			}
			else if (KeyNumber == 145)
			{
				result = 71;
			}
			else if (KeyNumber == 189)
			{
				result = 45;
			}
			else if (KeyNumber == 187)
			{
				result = 46;
			}
			else if (KeyNumber == 219)
			{
				result = 47;
			}
			else if (KeyNumber == 221)
			{
				result = 48;
			}
			else if (KeyNumber == 220)
			{
				result = 49;
			}
			else if (KeyNumber == 186)
			{
				result = 51;
			}
			else if (KeyNumber == 222)
			{
				result = 52;
			}
			else if (KeyNumber == 111)
			{
				result = 84;
			}
			else if (KeyNumber == 106)
			{
				result = 85;
			}
			else if (KeyNumber == 109)
			{
				result = 86;
			}
			else if (KeyNumber == 107)
			{
				result = 87;
			}
			else if (KeyNumber == 188)
			{
				result = 54;
			}
			else if (KeyNumber == 190)
			{
				result = 55;
			}
			else if (KeyNumber == 191)
			{
				result = 56;
			}
			else if (KeyNumber == 192)
			{
				result = 53;
			}
			else if (KeyNumber == 93)
			{
				result = 101;
			}
			else
			{
				result = 0;
			}
			return result;
		}

		/// <summary>
		/// Looks a name up in two steps: the table gives an index, and the switch turns that index
		/// into a code. For example, "f1" is index 7 and gives 58, while "return" and "enter" share
		/// 40. A name not in the table goes to ReturnByte through char.Parse. char.Parse throws for
		/// null and for any string that is not exactly one character, so "a" gives 4 but an
		/// unlisted word throws.
		/// </summary>
		public static byte GetUsbCode(string s, KeyModel key)
		{
			if (s != null)
			{
				// The table is built once and stored in LookupTables.TokenIdsPrimary, so later
				// calls skip this block.
				if (LookupTables.TokenIdsPrimary == null)
				{
					Dictionary<string, int> dictionary = new Dictionary<string, int>(38);
					dictionary.Add("return", 0);
					dictionary.Add("enter", 1);
					dictionary.Add("esc", 2);
					dictionary.Add("backspace", 3);
					dictionary.Add("tab", 4);
					dictionary.Add("space", 5);
					dictionary.Add("capslock", 6);
					dictionary.Add("f1", 7);
					dictionary.Add("f2", 8);
					dictionary.Add("f3", 9);
					dictionary.Add("f4", 10);
					dictionary.Add("f5", 11);
					dictionary.Add("f6", 12);
					dictionary.Add("f7", 13);
					dictionary.Add("f8", 14);
					dictionary.Add("f9", 15);
					dictionary.Add("f10", 16);
					dictionary.Add("f11", 17);
					dictionary.Add("f12", 18);
					dictionary.Add("printscreen", 19);
					dictionary.Add("scrolllock", 20);
					dictionary.Add("pause", 21);
					dictionary.Add("insert", 22);
					dictionary.Add("home", 23);
					dictionary.Add("pageup", 24);
					dictionary.Add("delete", 25);
					dictionary.Add("end", 26);
					dictionary.Add("pagedown", 27);
					dictionary.Add("right", 28);
					dictionary.Add("left", 29);
					dictionary.Add("down", 30);
					dictionary.Add("up", 31);
					dictionary.Add("printscreen2", 32);
					dictionary.Add("stop", 33);
					dictionary.Add("play", 34);
					dictionary.Add("prev", 35);
					dictionary.Add("next", 36);
					dictionary.Add("mute", 37);
					LookupTables.TokenIdsPrimary = dictionary;
				}
				int num;
				if (LookupTables.TokenIdsPrimary.TryGetValue(s, out num))
				{
					switch (num)
					{
					case 0:
						return 40;
					case 1:
						return 40;
					case 2:
						return 41;
					case 3:
						return 42;
					case 4:
						return 43;
					case 5:
						return 44;
					case 6:
						return 57;
					case 7:
						return 58;
					case 8:
						return 59;
					case 9:
						return 60;
					case 10:
						return 61;
					case 11:
						return 62;
					case 12:
						return 63;
					case 13:
						return 64;
					case 14:
						return 65;
					case 15:
						return 66;
					case 16:
						return 67;
					case 17:
						return 68;
					case 18:
						return 69;
					case 19:
						return 70;
					case 20:
						return 71;
					case 21:
						return 72;
					case 22:
						return 73;
					case 23:
						return 74;
					case 24:
						return 75;
					case 25:
						return 76;
					case 26:
						return 77;
					case 27:
						return 78;
					case 28:
						return 79;
					case 29:
						return 80;
					case 30:
						return 81;
					case 31:
						return 82;
					case 32:
						return 156;
					case 33:
						return 101;
					case 34:
						return 1;
					case 35:
						return 2;
					case 36:
						return 4;
					case 37:
						return 8;
					}
				}
			}
			return ParseToUSBCode.ReturnByte(char.Parse(s));
		}

		/// <summary>
		/// Uses the same two-step lookup for numpad names, but the indices run in a different order
		/// from the codes. "numpad0" is index 5 and gives 98, and "numpad1" to "numpad9" give 89 to
		/// 97. Null or unlisted names give 0 instead of falling back to ReturnByte.
		/// </summary>
		public static byte getCodeForNumpad(string str)
		{
			if (str != null)
			{
				if (LookupTables.TokenIdsSecondary == null)
				{
					LookupTables.TokenIdsSecondary = new Dictionary<string, int>(15)
					{
						{
							"numpad0",
							5
						},
						{
							"numpad1",
							6
						},
						{
							"numpad2",
							7
						},
						{
							"numpad3",
							8
						},
						{
							"numpad4",
							9
						},
						{
							"numpad5",
							10
						},
						{
							"numpad6",
							11
						},
						{
							"numpad7",
							12
						},
						{
							"numpad8",
							13
						},
						{
							"numpad9",
							14
						},
						{
							"numpaddecimal",
							4
						},
						{
							"numpaddivide",
							0
						},
						{
							"numpadmultiply",
							1
						},
						{
							"numpadsubtract",
							2
						},
						{
							"numpadadd",
							3
						}
					};
				}
				int num;
				if (LookupTables.TokenIdsSecondary.TryGetValue(str, out num))
				{
					switch (num)
					{
					case 0:
						return 84;
					case 1:
						return 85;
					case 2:
						return 86;
					case 3:
						return 87;
					case 4:
						return 99;
					case 5:
						return 98;
					case 6:
						return 89;
					case 7:
						return 90;
					case 8:
						return 91;
					case 9:
						return 92;
					case 10:
						return 93;
					case 11:
						return 94;
					case 12:
						return 95;
					case 13:
						return 96;
					case 14:
						return 97;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Maps one character to a code by offset arithmetic and carries no modifier bit. A shifted
		/// symbol therefore gets the same code as the key it shares: 'a' and 'A' both give 4, '1'
		/// and '!' give 30, '2' and '@' give 31, '-' and '_' give 45, and '/' and '?' give 56.
		/// Characters not listed give 0.
		/// </summary>
		public static byte ReturnByte(char a)
		{
			if (a >= 'a' && a <= 'z')
			{
				return (byte)(a - 93);
			}
			if (a >= 'A' && a <= 'Z')
			{
				return (byte)(a - 61);
			}
			if (a >= '1' && a <= '9')
			{
				return (byte)(a - 19);
			}
			if (a == '0')
			{
				return (byte)(a - 9);
			}
			// '#' to '%' (35 to 37) become 32 to 34, the same codes as '3' to '5'.
			if (a == '!' || (a >= '#' && a <= '%'))
			{
				return (byte)(a - 3);
			}
			if (a == '@')
			{
				return (byte)(a - 33);
			}
			if (a == '^')
			{
				return (byte)(a - 59);
			}
			if (a == '&' || a == '(' || a == ')')
			{
				return (byte)(a - 2);
			}
			if (a == '*')
			{
				return (byte)(a - 5);
			}
			if (a == '_')
			{
				return (byte)(a - 50);
			}
			if (a == '-')
			{
				return (byte)a;
			}
			if (a == '+')
			{
				return (byte)(a + 3);
			}
			if (a == '=')
			{
				return (byte)(a - 15);
			}
			if (a == '{')
			{
				return (byte)(a - 76);
			}
			if (a == '[')
			{
				return (byte)(a - 44);
			}
			if (a == '}')
			{
				return (byte)(a - 77);
			}
			if (a == ']')
			{
				return (byte)(a - 45);
			}
			if (a == '|')
			{
				return (byte)(a - 75);
			}
			if (a == '\\')
			{
				return (byte)(a - 43);
			}
			if (a == ' ')
			{
				return 44;
			}
			if (a == ':')
			{
				return (byte)(a - 7);
			}
			if (a == ';')
			{
				return 51;
			}
			if (a == '"')
			{
				return (byte)(a + 18);
			}
			if (a == '\'')
			{
				return 52;
			}
			if (a == '~')
			{
				return (byte)(a - 73);
			}
			if (a == '<')
			{
				return (byte)(a - 6);
			}
			if (a == ',')
			{
				return 54;
			}
			if (a == '>' || a == '?')
			{
				return (byte)(a - 7);
			}
			if (a == '.')
			{
				return 55;
			}
			if (a == '`')
			{
				return 53;
			}
			if (a == '/')
			{
				return 56;
			}
			return 0;
		}
	}
}
