/*
 * Stand-in for the keypad and its HID library RDingUSB.dll, for systems without the keypad.
 * Built to libRDingUSB.so beside DormeRen.exe, where Mono loads it for "RDingUSB.dll". Only
 * the members KeyLoad calls are here. The keypad's flash memory is a file: its path is the
 * environment variable RDINGUSB_FLASH, or RDingUSB.flash in the working directory. A report
 * is byte 0 the report id, bytes 1 and 2 the start address big-endian, byte 3 the number of
 * data bytes, then the data.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define REPORT_LENGTH 65

/* Opens the flash afresh, empty; NULL when it cannot be opened, as when the keypad is not connected. */
void *OpenUSBDevice(int pid, int vid)
{
    const char *path = getenv("RDINGUSB_FLASH");

    (void)pid;
    (void)vid;
    return fopen(path && *path ? path : "RDingUSB.flash", "w+b");
}

void *CloseUSBDevice(void *device)
{
    if (device)
        fclose((FILE *)device);
    return NULL;
}

uint16_t GetOutputLength(void *device)
{
    (void)device;
    return REPORT_LENGTH;
}

/* Stores the report's data bytes at the report's address. */
int WriteUSB(void *device, const unsigned char *buffer, unsigned int length, uint64_t *written)
{
    unsigned int address, count;

    if (!device || length < 4)
        return 0;
    address = ((unsigned int)buffer[1] << 8) | buffer[2];
    count = buffer[3];
    if (count > length - 4 || fseek((FILE *)device, address, SEEK_SET) != 0 ||
        fwrite(buffer + 4, 1, count, (FILE *)device) != count || fflush((FILE *)device) != 0)
        return 0;
    *written = length;
    return 1;
}
