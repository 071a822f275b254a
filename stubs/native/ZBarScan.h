/*
 * Part of the native stand-ins (CpuFocus, cudaopencv): reads barcodes with libzbar.
 */
#ifndef ZBARSCAN_H
#define ZBARSCAN_H

#include <zbar.h>

/*
 * Scans the region (x, y, width, height) of a packed 24-bit BGR image that is imgW pixels wide.
 * only is the one symbology to read, or ZBAR_NONE for all. The first text found goes into ret,
 * at most 100 bytes; returns its byte count, 0 when nothing was found.
 */
int ScanRegion(const unsigned char *bgr, int imgW, int x, int y, int width, int height, zbar_symbol_type_t only, signed char *ret);

#endif
