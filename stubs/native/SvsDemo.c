/*
 * Stand-in for the maker's SvsDemo.dll, the converter of its own slide format, which no package
 * reads: it does not decode the slide format. Both conversions copy the source file's bytes to the
 * target path in chunks and, after each chunk, set the progress, a percentage from 0 to 100, that
 * SqReturnProPer returns; the quality, colour and label arguments go unused. They return codes of
 * SqImageEncodeClass.SqError. Cancel makes a running conversion stop after its current chunk,
 * leaving the target incomplete.
 */
#include <stdio.h>

enum SqError
{
    SqSuccess = 0,
    SqOpenFileError = -2,
    SqWriteFileError = -4
};

#pragma pack(push, 1)
typedef struct
{
    float Gamma[3];
    short Contrast;
    short Brightness;
    short RGB[3];
    float HsvRate[3];
} SqColorParam;
#pragma pack(pop)

static volatile double progress;
static volatile int cancelled;

static int CopyInChunks(const char *sourcePath, const char *targetPath)
{
    FILE *source = fopen(sourcePath, "rb");
    if (source == NULL)
    {
        return SqOpenFileError;
    }
    FILE *target = fopen(targetPath, "wb");
    if (target == NULL)
    {
        fclose(source);
        return SqWriteFileError;
    }
    fseek(source, 0, SEEK_END);
    long total = ftell(source);
    fseek(source, 0, SEEK_SET);

    cancelled = 0;
    progress = 0;
    int code = SqSuccess;
    long copied = 0;
    char chunk[65536];
    size_t count;
    while ((count = fread(chunk, 1, sizeof chunk, source)) > 0)
    {
        if (fwrite(chunk, 1, count, target) != count)
        {
            code = SqWriteFileError;
            break;
        }
        copied += (long)count;
        progress = 100.0 * copied / total;
        if (cancelled)
        {
            code = SqWriteFileError;
            break;
        }
    }
    if (fclose(target) != 0)
    {
        code = SqWriteFileError;
    }
    fclose(source);
    if (code == SqSuccess)
    {
        progress = 100;
    }
    return code;
}

int SqSdpc2Svs(const char *sdpcPath, const char *svsPath, int JPEG_Quality, int colorCorrect, int label, SqColorParam param)
{
    return CopyInChunks(sdpcPath, svsPath);
}

int SqSdpc2Tiff(const char *sdpcPath, const char *svsPath, int JPEG_Quality, int colorCorrect, SqColorParam param)
{
    return CopyInChunks(sdpcPath, svsPath);
}

double SqReturnProPer(void)
{
    return progress;
}

/*
 * Returns the percentage reached.
 */
double Cancel(void)
{
    cancelled = 1;
    return progress;
}
