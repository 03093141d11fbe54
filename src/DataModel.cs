/*
 * Plain data holders: a numeric address with its byte payload, and a named page of key settings.
 */
using System.Collections.Generic;

namespace DormeRen
{
    public class DataModel
    {
        public int Address;
        public List<byte> byData;
    }
    public class SoftwareModel
    {
        public int Page;
        public string SoftName;
        public KeyModel[] Keys;
    }
}
