/*
 * Declares the managed entry points of three native libraries, SqFileDll.dll, SqJpegDll.dll and
 * SqJpegDll2.dll, as static extern methods, along with the packed structs and enums those calls
 * exchange. No logic runs here: each call is forwarded by the P/Invoke marshaler, which turns
 * string arguments into ANSI char pointers, copies structs field by field under Pack = 1 and hands
 * primitive arrays over as pointers. Most names ending in 2 use EntryPoint to bind an export of
 * the same name in SqJpegDll2.dll, so one process can call both libraries side by side. Field
 * order and sizes in the structs are the binary contract with the native code.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace CFunctionInterface
{
    /// <summary>
    /// 图像编码动态库接口类
    /// </summary>
    public class SqImageEncodeClass
    {
        #region EncodeForDll

        #region EncodeForSqFileDll

        /// <summary>
        /// Receives only an address and returns nothing, so no size or status comes back to managed
        /// code and the caller alone decides which pointers reach it.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SqFreeMemory(IntPtr buf);

        /// <summary>
        /// Arguments follow C memset order: destination, byte value, byte count. Because dst is a
        /// raw pointer, managed memory passed here must stay pinned with fixed for the whole call.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe IntPtr SqMemset(void* dst, int val, ulong size);

        /// <summary>
        /// Both strings go out as ANSI char pointers under the default DllImport CharSet. Path
        /// characters outside the system code page are remapped during that conversion.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SqOpenFile(string path, string mode);

        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SqCloseFile(IntPtr file);

        /// <summary>
        /// Unlike SqWriteData, size here is a single total byte count rather than an element size
        /// times an element count.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe ulong SqWriteFileData(IntPtr file, void* data, ulong size);

        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SqGetFileSize(IntPtr file);

        /// <summary>
        /// Takes a path instead of a handle, so it can be called without opening the file first.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SqGetFileSizeSystemCall(string path);

        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SqReadFileData(IntPtr file);

        /// <summary>
        /// Arguments follow C fread order: buffer, size of one element, number of elements, then
        /// the file. For example, 256 uints are described as elementSize 4 and elementCount 256,
        /// which is 1024 bytes.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe ulong SqReadData(void* data, ulong elementSize, ulong elementCount, IntPtr file);

        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe ulong SqWriteData(void* data, ulong elementSize, ulong elementCount, IntPtr file);

        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SqRewind(IntPtr file);

        /// <summary>
        /// origin takes the int value of a Seek member: 0, 1 or 2, as in C stdio. The 64-bit offset
        /// lets positions beyond 2 GiB be reached.
        /// </summary>
        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqFseeki64(IntPtr file, long offset, int origin);

        [DllImport("SqFileDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern long SqFtelli64(IntPtr file);

        #endregion EncodeForSqFileDll

        #region EncodeForSqJpegDll
        /// <summary>
        /// When the caller omits colrSpace it becomes JCS_EXT_BGR, which has the value 8. dst is
        /// passed by ref, so the native side can overwrite the pointer held in the caller's
        /// variable.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern long SqEncodeJpeg(IntPtr src, ref IntPtr dst, int quality, int width, int height, J_COLOR_SPACE colrSpace = J_COLOR_SPACE.JCS_EXT_BGR);

        /// <summary>
        /// srcSize is a 32-bit uint, so on this signature one compressed input can be at most
        /// 4294967295 bytes. buffer is passed by ref, like SqEncodeJpeg's dst.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SqDecodeJpeg(IntPtr src, uint srcSize, ref IntPtr buffer, J_COLOR_SPACE colrSpace = J_COLOR_SPACE.JCS_EXT_BGR);

        /// <summary>
        /// jf is passed by ref. The marshaler builds a native copy of the whole struct, strings
        /// included, and copies it back afterwards, so fields written natively show up in the
        /// caller's variable.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqGetLayers(ref SqJpegFormat jf, int minWidth, int minHeight);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWritePicHead(ref SqJpegFormat jf, IntPtr file);
        /// <summary>
        /// EntryPoint keeps the export name SqWritePicHead, while the 2 suffix gives C# a distinct
        /// name for the SqJpegDll2.dll copy. The other Dll2 declarations with EntryPoint follow the
        /// same pattern.
        /// </summary>
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWritePicHead", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWritePicHead2(ref SqJpegFormat jf, IntPtr file);

        /// <summary>
        /// mode and path are ANSI-converted in the same way as for SqOpenFile.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SqOpenEncodePicFile(string path, string mode);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqCloseEncodePicFile(IntPtr file);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqOpenEncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SqOpenEncodePicFile2(string path, string mode);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqCloseEncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqCloseEncodePicFile2(IntPtr file);
        /// <summary>
        /// rect is a SqRectangle, not a PRectangle. Both are four packed ints totalling 16 bytes,
        /// but C# treats them as unrelated types, so values need copying between them. xScale and
        /// yScale are 64-bit.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqGetSliceRgbAndEncodeSlice(ref SqJpegFormat jf, SqRectangle rect, long xScale, long yScale, int Num, IntPtr jss);

        /// <summary>
        /// layerSize (ulong), layer (uint), curScale (float) and defaultX/defaultY (uint) have
        /// exactly the types of the same-named fields in SqPicInfo, so values read from that struct
        /// pass through without casts.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWritePicInfor(IntPtr file, ref SqJpegFormat jf, ulong layerSize, uint layer, float curScale, uint defaultX, uint defaultY);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWritePicInfor", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWritePicInfor2(IntPtr file, ref SqJpegFormat jf, ulong layerSize, uint layer, float curScale, uint defaultX, uint defaultY);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern ulong SqWritePicData(void* data, ulong elementSize, ulong elementCount, IntPtr file);
        /// <summary>
        /// In SqJpegDll2.dll the export is named SqReadPicData. The SqJpegDll.dll counterpart below
        /// binds SqReadDataEncodePicFile instead, so the two managed names reach differently named
        /// exports.
        /// </summary>
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqReadPicData", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern ulong SqReadPicData2(void* data, ulong elementSize, ulong elementCount, IntPtr file);

        [DllImport("SqJpegDll.dll", EntryPoint = "SqReadDataEncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern ulong SqReadPicData(void* data, ulong elementSize, ulong elementCount, IntPtr file);
        /// <summary>
        /// size is passed as a pointer to its first element, and picNum is the only count that
        /// travels with it. The array therefore needs at least picNum entries.
        /// </summary>
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWriteSliceSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteSliceSize2(IntPtr file, uint[] size, int picNum);
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteSliceSize(IntPtr file, uint[] size, int picNum);

        /// <summary>
        /// sliceData and sliceSize share the single count picNum, so both arrays need at least
        /// picNum entries.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteSliceData(IntPtr file, IntPtr[] sliceData, uint[] sliceSize, int picNum);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWriteSliceData", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteSliceData2(IntPtr file, IntPtr[] sliceData, uint[] sliceSize, int picNum);
        /// <summary>
        /// The IntPtr and ulong pair has the same types that SqEncodeThumbJpeg yields through its
        /// ref jpeg argument and its return value, so that output can be passed straight in.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteThumbInforAndData(ref SqJpegFormat jf, IntPtr thumbJpeg, ulong size, IntPtr file);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWriteThumbInforAndData", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteThumbInforAndData2(ref SqJpegFormat jf, IntPtr thumbJpeg, ulong size, IntPtr file);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteMacrographInfoAndData(ref SqMacrographInfo mi, IntPtr file);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWriteMacrographInfoAndData", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteMacrographInfoAndData2(ref SqMacrographInfo mi, IntPtr file);
        /// <summary>
        /// pi is passed by ref, so the marshaler rebuilds the 6808-byte packed SqPersonInfo from
        /// the managed fields on every call and copies it back afterwards.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWritePersonInfor(ref SqPersonInfo pi, IntPtr file);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWritePersonInfor", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWritePersonInfor2(ref SqPersonInfo pi, IntPtr file);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteExtraInfor(ref SqExtraInfo ei, IntPtr file);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWriteExtraInfor", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqWriteExtraInfor2(ref SqExtraInfo ei, IntPtr file);
        /// <summary>
        /// origin uses the same Seek values, 0 to 2, as SqFseeki64.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqFseeki64EncodePicFile(IntPtr file, long offset, int origin);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqFseeki64EncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SqFseeki64EncodePicFile2(IntPtr file, long offset, int origin);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern long SqFtelli64EncodePicFile(IntPtr file);
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqFtelli64EncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern long SqFtelli64EncodePicFile2(IntPtr file);

        /// <summary>
        /// Sizes and the result are signed long here, whereas SqWriteData and SqWritePicData use
        /// ulong. Mixing the two families of writers therefore needs explicit casts.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe long SqWriteDataEncodePicFile(void* data, long elementSize, long elementCount, IntPtr file);

        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SqRewindEncodePicFile(IntPtr file);

        /// <summary>
        /// Takes no arguments, so its result cannot depend on any particular open file handle.
        /// </summary>
        [DllImport("SqJpegDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern long SqGetStructFileSizeOffset();

        /// <summary>
        /// Uses StdCall, unlike the Cdecl file functions. On a 32-bit process a convention mismatch
        /// unbalances the stack, while on x64 the setting is ignored. jf, rp and ExtraS are passed
        /// by value, so native changes to them never reach the caller. The three int pointers must
        /// stay pinned, or be natively allocated, for the whole call.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeLessThanZeroLayerSlice", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeLessThanZeroLayerSlice(SqJpegFormat jf, SqLayerParam[] layerParam, SqRgbParam rp, IntPtr jss, SqLayerRgb[] layerRgb, ExtraStr ExtraS, long off, int* layerNo, int* sliceNo, int* jpegsize);

        /// <summary>
        /// wholejpeg and jpeg are byte pointers supplied by the caller. No_Size is passed as a
        /// plain int next to the three int pointers used by the encoders.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqRecopyJpegData", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqRecopyJpegData(IntPtr jss, int* layerNo, int* sliceNo, int* jpegsize, int No_Size, byte* wholejpeg, byte* jpeg);

        [DllImport("SqJpegDll.dll", EntryPoint = "SqRecopyJpegMoreThanZeroData", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqRecopyJpegMoreThanZeroData(IntPtr jss, int* layerNo, int* sliceNo, int* jpegsize, int No_Size, byte* wholejpeg);

        /// <summary>
        /// Unlike the LessThanZero variant, this takes no SqRgbParam, ExtraStr or offset, so its
        /// pixel input arrives only through jf, layerParam and layerRgb.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeMoreThanZeroLayerSlice", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeMoreThanZeroLayerSlice(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, SqLayerRgb[] layerRgb, int* layerNoMore, int* sliceNoMore, int* jpegsizeMore);

        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeThumbJpeg", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong SqEncodeThumbJpeg(IntPtr src, PSize srcSize, ref IntPtr jpeg, PSize thumbSize, PSize affluent, int quailty);

        /// <summary>
        /// Despite the suffix, this binds SqJpegDll.dll. The SqJpegDll2.dll export of the same name
        /// is reached through SqEncodeMoreThanZeroLayerSlice3.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeMoreThanZeroLayerSlice2", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeMoreThanZeroLayerSlice2(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, SqLayerRgb[] layerRgb, int* layerNoMore, int* sliceNoMore, int* jpegsizeMore);

        /// <summary>
        /// This overload has eleven parameters, ends with layerRgb2 and binds SqJpegDll.dll. The
        /// ten-parameter overload of the same C# name binds SqJpegDll2.dll's
        /// SqEncodeLessThanZeroLayerSlice, so the argument list alone decides which library runs.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeLessThanZeroLayerSlice2", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeLessThanZeroLayerSlice2(SqJpegFormat jf, SqLayerParam[] layerParam, SqRgbParam rp, IntPtr jss, SqLayerRgb[] layerRgb, ExtraStr ExtraS, long off, int* layerNo, int* sliceNo, int* jpegsize, SqLayerRgb[] layerRgb2);

        /// <summary>
        /// Reads from a raw YUV byte pointer and returns an int, whereas the slice encoders above
        /// return void.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeLessThanZeroLayerByHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqEncodeLessThanZeroLayerByHevc(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, byte* bufferYUV, int picNum, int currentLine, int* layerNo, int* sliceNo, int* jpegsize);

        /// <summary>
        /// Takes the same jf, layerParam, rp, layerRgb and extra inputs as the LessThanZero slice
        /// encoders, but no jss, offset or counters. Its bufferYUV pointer has the same type as the
        /// input of the HEVC encode calls.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqCutPicCover2YUV", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqCutPicCover2YUV(SqJpegFormat jf, SqLayerParam[] layerParam, SqRgbParam rp, SqLayerRgb[] layerRgb, ExtraStr extraS, byte* bufferYUV);

        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeLessThanZeroLayerSlice3", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqEncodeLessThanZeroLayerSlice3(SqJpegFormat jf, SqLayerParam[] layerParam, SqRgbParam rp, IntPtr jss, SqLayerRgb[] layerRgb, ExtraStr ExtraS, long off, int* layerNo, int* sliceNo, int* jpegsize, int threadId);

        /// <summary>
        /// The bool return is marshaled as a 4-byte Win32 BOOL by default, so any nonzero native
        /// value reads as true. Init, the HEVC encode calls and SqDisposeHevcEncode pass no handle
        /// among themselves, so any state they share lives inside the loaded DLL. SqJpegDll2.dll's
        /// copies are a separate module with their own.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqInitHevcEncode", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SqInitHevcEncode(SqJpegFormat jf, SqLayerParam[] layerParam, int highQuality, int lowQuality, int threadCount);

        [DllImport("SqJpegDll.dll", EntryPoint = "SqDisposeHevcEncode", CallingConvention = CallingConvention.StdCall)]
        public static extern void SqDisposeHevcEncode();

        /// <summary>
        /// picStart and picEnd bound a range of pictures, and currentLine and threadId are plain
        /// ints. SqEncodeOtherLayerByHevc below has the same shape but no threadId.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeOriginalLayerByHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqEncodeOriginalLayerByHevc(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, byte* bufferYUV, int picStart, int picEnd, int currentLine, int* layerNo, int* sliceNo, int* jpegsize, int threadId);

        [DllImport("SqJpegDll.dll", EntryPoint = "SqEncodeOtherLayerByHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqEncodeOtherLayerByHevc(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, byte* bufferYUV, int picStart, int picEnd, int currentLine, int* layerNo, int* sliceNo, int* jpegsize);

        /// <summary>
        /// Takes no YUV buffer and adds totalNum alongside the picStart to picEnd range.
        /// </summary>
        [DllImport("SqJpegDll.dll", EntryPoint = "SqSetNullHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqSetNullHevc(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, int picStart, int picEnd, int totalNum, int currentLine, int* layerNo, int* sliceNo, int* jpegsize);

        #region EncodeForSqJpegDll2

        /// <summary>
        /// Each SqJpegDll2.dll binding in this region keeps the same calling convention as its
        /// SqJpegDll.dll counterpart: Cdecl for the file helpers and StdCall for the encoders.
        /// </summary>
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqWriteDataEncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe long SqWriteDataEncodePicFile2(void* data, long elementSize, long elementCount, IntPtr file);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqRewindEncodePicFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SqRewindEncodePicFile2(IntPtr file);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqGetStructFileSizeOffset", CallingConvention = CallingConvention.Cdecl)]
        public static extern long SqGetStructFileSizeOffset2();

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqCutPicCover2YUV", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqCutPicCover2YUV2(SqJpegFormat jf, SqLayerParam[] layerParam, SqRgbParam rp, SqLayerRgb[] layerRgb, ExtraStr extraS, byte* bufferYUV);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqInitHevcEncode", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SqInitHevcEncode2(SqJpegFormat jf, SqLayerParam[] layerParam, int highQuality, int lowQuality, int threadCount);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqDisposeHevcEncode", CallingConvention = CallingConvention.StdCall)]
        public static extern void SqDisposeHevcEncode2();

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqEncodeOriginalLayerByHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqEncodeOriginalLayerByHevc2(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, byte* bufferYUV, int picStart, int picEnd, int currentLine, int* layerNo, int* sliceNo, int* jpegsize, int threadId);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqEncodeOtherLayerByHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqEncodeOtherLayerByHevc2(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, byte* bufferYUV, int picStart, int picEnd, int currentLine, int* layerNo, int* sliceNo, int* jpegsize);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqSetNullHevc", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe int SqSetNullHevc2(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, int picStart, int picEnd, int totalNum, int currentLine, int* layerNo, int* sliceNo, int* jpegsize);

        /// <summary>
        /// Binds the SqJpegDll2.dll export SqEncodeMoreThanZeroLayerSlice2 under the managed name
        /// ending in 3, because SqEncodeMoreThanZeroLayerSlice2 is already taken by the
        /// SqJpegDll.dll binding.
        /// </summary>
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqEncodeMoreThanZeroLayerSlice2", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeMoreThanZeroLayerSlice3(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, SqLayerRgb[] layerRgb, int* layerNoMore, int* sliceNoMore, int* jpegsizeMore);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqEncodeLessThanZeroLayerSlice", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeLessThanZeroLayerSlice2(SqJpegFormat jf, SqLayerParam[] layerParam, SqRgbParam rp, IntPtr jss, SqLayerRgb[] layerRgb, ExtraStr ExtraS, long off, int* layerNo, int* sliceNo, int* jpegsize);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqRecopyJpegData", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqRecopyJpegData2(IntPtr jss, int* layerNo, int* sliceNo, int* jpegsize, int No_Size, byte* wholejpeg, byte* jpeg);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqRecopyJpegMoreThanZeroData", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqRecopyJpegMoreThanZeroData2(IntPtr jss, int* layerNo, int* sliceNo, int* jpegsize, int No_Size, byte* wholejpeg);

        /// <summary>
        /// The _2 suffix avoids a clash with the managed SqEncodeMoreThanZeroLayerSlice2. This
        /// binds SqJpegDll2.dll's unsuffixed SqEncodeMoreThanZeroLayerSlice.
        /// </summary>
        [DllImport("SqJpegDll2.dll", EntryPoint = "SqEncodeMoreThanZeroLayerSlice", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void SqEncodeMoreThanZeroLayerSlice_2(SqJpegFormat jf, SqLayerParam[] layerParam, IntPtr jss, SqLayerRgb[] layerRgb, int* layerNoMore, int* sliceNoMore, int* jpegsizeMore);

        [DllImport("SqJpegDll2.dll", EntryPoint = "SqEncodeThumbJpeg", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong SqEncodeThumbJpeg2(IntPtr src, PSize srcSize, ref IntPtr jpeg, PSize thumbSize, PSize affluent, int quailty);
        #endregion


        /// <summary>
        /// Four packed ints making 16 bytes, passed by value wherever an ExtraS or extraS argument
        /// appears.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public unsafe struct ExtraStr
        {
            public int rawW;
            public int rawH;
            public int roiX;
            public int roiY;
        }
        #endregion EncodeForSqJpegDll

        #region EncodeEnum
        /// <summary>
        /// Two packed ints making 8 bytes. The encoders receive it by value, both on its own and
        /// inside the layer structs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PSize
        {
            public int Width;
            public int Height;

            public PSize(int w, int h)
            {
                Width = w;
                Height = h;
            }
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PPoint
        {
            public int X;
            public int Y;

            public PPoint(int x, int y)
            {
                X = x;
                Y = y;
            }
        }
        /// <summary>
        /// Both constructors produce the same 16-byte value. For example, new PRectangle(new
        /// PPoint(10, 20), new PSize(640, 480)) equals new PRectangle(10, 20, 640, 480).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PRectangle
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;

            public PRectangle(PPoint p, PSize s)
            {
                X = p.X;
                Y = p.Y;
                Width = s.Width;
                Height = s.Height;
            }

            public PRectangle(int x, int y, int w, int h)
            {
                X = x;
                Y = y;
                Width = w;
                Height = h;
            }
        }
        /// <summary>
        /// Members take implicit values from 0 (JCS_UNKNOWN) to 16 (JCS_RGB565) and reach native
        /// code as 4-byte ints. Inserting or reordering members therefore changes the number every
        /// caller sends.
        /// </summary>
        public enum J_COLOR_SPACE
        {
            JCS_UNKNOWN,       /* error/unspecified */
            JCS_GRAYSCALE,     /* monochrome */
            JCS_RGB,           /* red/green/blue */
            JCS_YCbCr,         /* Y/Cb/Cr (also known as YUV) */
            JCS_CMYK,          /* C/M/Y/K */
            JCS_YCCK,          /* Y/Cb/Cr/K */
            JCS_EXT_RGB,       /* red/green/blue */
            JCS_EXT_RGBX,      /* red/green/blue/x */
            JCS_EXT_BGR,       /* blue/green/red */
            JCS_EXT_BGRX,      /* blue/green/red/x */
            JCS_EXT_XBGR,      /* x/blue/green/red */
            JCS_EXT_XRGB,      /* x/red/green/blue */
            /* When out_color_space it set to JCS_EXT_RGBX, JCS_EXT_BGRX, JCS_EXT_XBGR,
               or JCS_EXT_XRGB during decompression, the X byte is undefined, and in
               order to ensure the best performance, libjpeg-turbo can set that byte to
               whatever value it wishes.  Use the following colorspace constants to
               ensure that the X byte is set to 0xFF, so that it can be interpreted as an
               opaque alpha channel. */
            JCS_EXT_RGBA,      /* red/green/blue/alpha */
            JCS_EXT_BGRA,      /* blue/green/red/alpha */
            JCS_EXT_ABGR,      /* alpha/blue/green/red */
            JCS_EXT_ARGB,      /* alpha/red/green/blue */
            JCS_RGB565         /* 5-bit red/6-bit green/5-bit blue */
        }

        /// <summary>
        /// SEEK_SET, SEEK_CUR and SEEK_END take the values 0, 1 and 2, the same as C stdio, and are
        /// passed cast to int as the origin argument.
        /// </summary>
        public enum Seek
        {
            SEEK_SET,
            SEEK_CUR,
            SEEK_END
        }

        /// <summary>
        /// The byte base type makes sliceFmt occupy exactly one byte in SqJpegFormat. Jpeg is 0 and
        /// Hevc is 4.
        /// </summary>
        public enum SliceFormat : byte
        {
            Jpeg,
            Bmp,
            Png,
            Tiff,
            Hevc
        }
        /// <summary>
        /// With Pack = 1 the struct is 34 bytes. Each array must hold at least 3 elements before
        /// marshaling, or the marshaler throws because the length does not match SizeConst.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqColorParam
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] Gamma;
            public short Contrast;
            public short Brightness;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public short[] RGB;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] HsvRate;
        }
        /// <summary>
        /// Zero means success, and each failure kind has a distinct negative value from -1 to -15.
        /// An int result is compared after a cast to SqError.
        /// </summary>
        public enum SqError
        {
            SqSuccess = 0,
            SqFileFormatError = -1,
            SqOpenFileError = -2,
            SqReadFileError = -3,
            SqWriteFileError = -4,
            SqJpegFormatError = -5,
            SqEncodeJpegError = -6,
            SqDecodeJpegError = -7,
            SqSliceNumError = -8,
            SqGetSliceRgbError = -9,
            SqPicInfoError = -10,
            SqGetThumbnailError = -11,
            SqPicHeadError = -12,
            SqPersonInforError = -13,
            SqMacrographInforError = -14,
            SqExtraInforError = -15
        }
        /// <summary>
        /// With Pack = 1 and one byte per ANSI character, the fields add up to 768 bytes. Resizing
        /// or inserting any field shifts every later offset that the native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqExtraInfo
        {
            public ushort flag;
            public uint inforSize;
            public ulong nextOffset;
            /// <summary>
            /// ByValTStr stores the string inline. A SizeConst of 20 holds at most 19 characters
            /// plus a terminator, and longer text is truncated.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string model;
            public float ccmGamma;//the of gamma
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] ccmRgbRate;// the rate of rgb
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] ccmHsvRate;// the rate of hsv
            /// <summary>
            /// SizeConst counts elements, so this reserves 9 floats, which is 36 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public float[,] ccm;


            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string timeConsuming;
            public uint scanTime; //unit  millisecond
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public ushort[] stepTime; // just 10 test for use
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string serial;
            public byte fusionLayer;
            public float step;
            public ushort focusPoint; //all focus points
            public ushort validFocusPoint;//valid focus points  just 10 test for use
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string barCode;
            public float cameraGamma;
            public float cameraExposure;
            public float cameraGain;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] reversed2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string ObjectiveType;
            /// <summary>
            /// Padding that must be allocated with exactly 297 bytes to keep the 768-byte total.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 297)]
            public byte[] reversed;
        }
        /// <summary>
        /// With two IntPtr fields, the layout is 2201 bytes in a 64-bit process and 2193 bytes in a
        /// 32-bit one. That total includes two 1024-byte paths, a 1-byte sliceFmt and a 4-byte
        /// isExtraInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqJpegFormat
        {
            public J_COLOR_SPACE colrSpace;
            public int quality;
            public int hierarchy;
            public int zeroLayer;

            /// <summary>
            /// Inline ANSI buffer of 1024 bytes, so at most 1023 characters survive marshaling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string srcPath;
            public int srcWidth;
            public int srcHeight;
            public int srcStep;
            public IntPtr src;

            public int picWidth;
            public int picHeight;
            public int picNumX;
            public int picNumY;

            public int dstWidth;
            public int dstHeight;
            public IntPtr dst;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string dstPath;
            public int thumbnailWidth;
            public int thumbnailHeight;
            public float scale;

            public int sliceWidth;
            public int sliceHeight;
            public int sliceNumX;
            public int sliceNumY;
            public int sliceStep;
            public int sliceSize;

            public int rate;

            public uint personInfor;
            public uint macrograph;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string version;
            public double ruler;
            public SliceFormat sliceFmt;
            /// <summary>
            /// A bool struct field is marshaled as a 4-byte Win32 BOOL by default, not as one byte.
            /// </summary>
            public bool isExtraInfo;
            public ulong tileOffset;

        }
        /// <summary>
        /// Each array must be allocated with 8388608 elements. That is 32 MiB of uints plus 64 MiB
        /// of pointers in a 64-bit process, all copied whenever the struct is marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqJpegScliceSize
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8388608)]
            public uint[] scliceSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8388608)]
            public IntPtr[] jpegDst;
        }
        /// <summary>
        /// A blittable layout of 40 bytes: two PSize values, a long, a float, another PSize and an
        /// int. Arrays of it are passed as a pointer to their first element.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqLayerParam
        {
            public PSize size;
            public long step;
            public float scale;
            public PSize sliceNumOfLayer;
            public PSize sliceNumOfPic;
            public int layer;
        }
        /// <summary>
        /// A layout of 20 bytes in 64-bit processes and 16 in 32-bit ones, because rgb is
        /// pointer-sized.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqLayerRgb
        {
            public PSize size;
            public int layer;
            public IntPtr rgb;
        }
        /// <summary>
        /// Because rgb is pointer-sized, the packed size is 123 bytes on 64-bit and 119 on 32-bit.
        /// The process bitness must therefore match what the native side expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqMacrographInfo
        {
            public ushort flag;
            public IntPtr rgb;
            public uint width;
            public uint height;
            public uint chance;
            public uint step;
            public ulong rgbSize;
            public ulong encodeSize;
            public byte quality;
            public ulong nextLayerOffset;
            public uint headSpace_1;
            public uint headSpace_2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] headSpace;
        }
        /// <summary>
        /// With Pack = 1 and ANSI strings, the struct totals 6808 bytes. The reversed array must
        /// hold 256 bytes, and each string is cut at one character less than its SizeConst.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqPersonInfo
        {
            public ushort flag;
            public uint inforSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string pathologyID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
            public byte sex;
            public byte age;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string departments;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string hospital;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string submittedSamples;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string clinicalDiagnosis;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string pathologicalDiagnosis;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string reportDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string attendingDoctor;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string remark;
            public ulong nextOffset;
            public uint reversed_1;
            public uint reversed_2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] reversed;
        }
        /// <summary>
        /// The packed size is 156 bytes. bpp and quality are single bytes here, whereas
        /// SqJpegFormat.quality is an int, so copying between them narrows the value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqPicHead
        {
            public ushort flag;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string version;
            public uint headSize;
            public ulong fileSize;
            public uint macrograph;
            public uint personInfor;
            public uint hierarchy;
            public uint srcWidth;
            public uint srcHeight;
            public uint sliceWidth;
            public uint sliceHeight;
            public uint thumbnailWidth;
            public uint thumbnailHeight;
            public byte bpp;
            public byte quality;
            /// <summary>
            /// An enum field is marshaled as a 4-byte int, even though bpp and quality next to it
            /// are bytes.
            /// </summary>
            public J_COLOR_SPACE colrSpace;
            public float scale;
            public double ruler;
            public uint rate;
            public ulong extraOffset;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
            public byte[] headSpace;
        }
        /// <summary>
        /// The packed size is 122 bytes, with headSpace holding 63 bytes after the single BmpFlag
        /// byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqPicInfo
        {
            public ushort flag;
            public uint infoSize;
            public uint layer;
            public uint sliceNum;
            public uint sliceNumX;
            public uint sliceNumY;
            public ulong layerSize;
            public ulong nextLayerOffset;
            public float curScale;
            public double ruler;
            public uint defaultX;
            public uint defaultY;
            public byte BmpFlag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 63)]
            public byte[] headSpace;
        }
        /// <summary>
        /// The same 16-byte layout as PRectangle, but without constructors, so its fields are set
        /// one by one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqRectangle
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;
        }
        /// <summary>
        /// The packed size is 36 bytes on 64-bit and 32 on 32-bit, with step stored as a 64-bit
        /// long, unlike the int steps in SqJpegFormat.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SqRgbParam
        {
            public PPoint point;
            public PSize size;
            public long step;
            public int layer;
            public IntPtr rgb;
        }
        #endregion EncodeEnum

        #endregion EncodeForDll
    }
}
