/*
 * Declares P/Invoke entry points into RDingUSB.dll for opening a USB device by product and vendor
 * ID, reading and writing raw buffers, querying endpoint packet lengths and fetching error text.
 * The handle returned by OpenUSBDevice is the one that the read, write, length and close calls
 * take. A static list of SoftwareModel entries is shared by the whole program.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DormeRen
{
    public class RDingUSB
    {
        [DllImport("RDingUSB.dll")]
        public static extern IntPtr OpenUSBDevice(int PID, int VID);//打开HID库所管理控制的USB设备 PID：产品ID  VID：厂商ID

        [DllImport("RDingUSB.dll")]
        public static extern IntPtr CloseUSBDevice(IntPtr hDevice);//关闭USB设备 hDevice：USB设备句柄

        [DllImport("RDingUSB.dll")]
        public static extern bool WriteUSB(IntPtr hDevice, byte[] pBuffer, uint dwBytesToWrite, ref ulong lpNumberOfBytesWritten);//向USB设备写数据 pBuffer：输入数据  dwBytesToWrite：输入数据长度  lpNumberOfBytesWritten：实际发送数据长度

        [DllImport("RDingUSB.dll")]
        public static extern bool ReadUSB(IntPtr hDevice, byte[] pBuffer, uint dwBytesToRead, ref ulong lpNumberOfBytesRead);//从USB设备读数据 pBuffer：输出数据  dwBytesToRead：期望读取长度  lpNumberOfBytesRead：实际接收数据长度

        [DllImport("RDingUSB.dll")]
        public static extern UInt16 GetInputLength(IntPtr hDevice);//获取设备输入端点最大输出包长度 hDevice：USB设备句柄

        [DllImport("RDingUSB.dll")]
        public static extern UInt16 GetOutputLength(IntPtr hDevice);//获取设备输出端点最大输入包长度 hDevice：USB设备句柄

        [DllImport("RDingUSB.dll")]
        public static extern UInt32 GetErrorMsg(ref string[] lpErrorMsg, UInt32 dwErrorMsgSize);//获取错误描述


        /// <summary>
        /// The capacity of 10 only presizes the list, which can still grow; being static, it lasts
        /// for the life of the process.
        /// </summary>
        public static List<SoftwareModel> listSoft = new List<SoftwareModel>(10);
    }

}
