/*
 * Stand-in for the maker's cudaopencv.dll, a Windows GPU build that can't be had: only the export
 * that CFunction calls, reading barcodes with libzbar.
 *
 * The contract: the image is 24-bit BGR, rows packed, width x height x 3 bytes; the text found
 * goes into the caller's 100-byte buffer, at most 100 bytes; the return value is its byte count,
 * 0 when nothing was found.
 */
#include "ZBarScan.h"

/*
 * Reads the whole image; height precedes width.
 */
int DecodeBarCodeByZBar2(unsigned char *inImg, int imgH, int imgW, signed char *ret)
{
    return ScanRegion(inImg, imgW, 0, 0, imgW, imgH, ZBAR_NONE, ret);
}
