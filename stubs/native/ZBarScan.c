/*
 * Part of the native stand-ins (CpuFocus, cudaopencv): reads barcodes with libzbar.
 */
#include <stdlib.h>
#include <string.h>
#include "ZBarScan.h"

int ScanRegion(const unsigned char *bgr, int imgW, int x, int y, int width, int height, zbar_symbol_type_t only, signed char *ret)
{
    unsigned char *grey = malloc((size_t)width * height);
    for (int row = 0; row < height; row++)
    {
        for (int col = 0; col < width; col++)
        {
            const unsigned char *pixel = bgr + ((size_t)(y + row) * imgW + x + col) * 3;
            grey[(size_t)row * width + col] = (unsigned char)((pixel[0] * 29 + pixel[1] * 150 + pixel[2] * 77) >> 8);
        }
    }

    zbar_image_scanner_t *scanner = zbar_image_scanner_create();
    if (only != ZBAR_NONE)
    {
        zbar_image_scanner_set_config(scanner, ZBAR_NONE, ZBAR_CFG_ENABLE, 0);
        zbar_image_scanner_set_config(scanner, only, ZBAR_CFG_ENABLE, 1);
    }
    zbar_image_t *image = zbar_image_create();
    zbar_image_set_format(image, zbar_fourcc('Y', '8', '0', '0'));
    zbar_image_set_size(image, width, height);
    zbar_image_set_data(image, grey, (unsigned long)width * height, zbar_image_free_data);

    int length = 0;
    if (zbar_scan_image(scanner, image) > 0)
    {
        const zbar_symbol_t *symbol = zbar_image_first_symbol(image);
        length = (int)zbar_symbol_get_data_length(symbol);
        if (length > 100)
        {
            length = 100;
        }
        memcpy(ret, zbar_symbol_get_data(symbol), length);
    }
    zbar_image_destroy(image);
    zbar_image_scanner_destroy(scanner);
    return length;
}
