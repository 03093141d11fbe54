/*
 * Holds one key's settings and its byte payload; the constructor presets LCD to 2, Combin and
 * PressMode to 1, and DisplayMode and LCDWay to 0.
 */
using System.Collections.Generic;

namespace DormeRen
{
    public class KeyModel
    {
        public byte Combin;
        public byte LCD;
        public string KeyName;
        public string ShortCut;
        public byte DisplayMode;
        public byte PressMode;
        public byte LCDWay;

        public List<byte> ByteValue;
        public KeyModel()
        {
            this.LCD = 2;
            this.Combin = 1;
            this.DisplayMode = 0;
            this.PressMode = 1;
            this.LCDWay = 0;
        }
    }
}
