/*
 * Stand-in for the maker's CpuFocus.dll, a Windows GPU build that can't be had: only the three
 * exports that CFunction calls. Data Matrix codes are read with libdmtx, barcodes with libzbar;
 * the WeChat decoder's models can't be had either, so it reads QR codes with libzbar too and
 * leaves the model folder's path unread.
 *
 * The contract: the image is 24-bit BGR, rows packed, width x height x 3 bytes; the text found
 * goes into the caller's 100-byte buffer, at most 100 bytes; the return value is its byte count,
 * 0 when nothing was found.
 */
#include <string.h>
#include <dmtx.h>
#include "ZBarScan.h"

/*
 * Looks only inside (rectX, rectY, rectWidth, rectHeight); thresh is libdmtx's edge threshold.
 * thresholdBlockSize and thresholdParam go unused.
 */
int DecodeDM(unsigned char *data, int width, int height, unsigned char *result, int rectX, int rectY, int rectWidth, int rectHeight, int thresholdBlockSize, int thresholdParam, int thresh)
{
    DmtxImage *image = dmtxImageCreate(data + ((size_t)rectY * width + rectX) * 3, rectWidth, rectHeight, DmtxPack24bppBGR);
    dmtxImageSetProp(image, DmtxPropRowPadBytes, (width - rectWidth) * 3);
    DmtxDecode *decode = dmtxDecodeCreate(image, 1);
    dmtxDecodeSetProp(decode, DmtxPropEdgeThresh, thresh);

    int length = 0;
    DmtxRegion *region;
    while (length == 0 && (region = dmtxRegionFindNext(decode, NULL)) != NULL)
    {
        DmtxMessage *message = dmtxDecodeMatrixRegion(decode, region, DmtxUndefined);
        if (message != NULL)
        {
            length = message->outputIdx < 100 ? message->outputIdx : 100;
            memcpy(result, message->output, length);
            dmtxMessageDestroy(&message);
        }
        dmtxRegionDestroy(&region);
    }
    dmtxDecodeDestroy(&decode);
    dmtxImageDestroy(&image);
    return length;
}

/*
 * (x, y) is the region's top-left corner, imgX and imgY its width and height, imgH and imgW the
 * whole image's height and width.
 */
int DecodeBarCodeByZBar3(unsigned char *inImg, int x, int y, int imgX, int imgY, int imgH, int imgW, signed char *ret)
{
    return ScanRegion(inImg, imgW, x, y, imgX, imgY, ZBAR_NONE, ret);
}

/*
 * As DecodeBarCodeByZBar3, for QR codes alone.
 */
int DecodeBarCodeByWeChat(unsigned char *inImg, int x, int y, int imgX, int imgY, int imgH, int imgW, signed char *ret, const unsigned char *path)
{
    return ScanRegion(inImg, imgW, x, y, imgX, imgY, ZBAR_QRCODE, ret);
}
