/*
 * Declares static extern bindings that let managed code call exported functions in several native
 * DLLs, most of which take raw byte buffers with their width and height. Every call goes straight
 * from the managed caller to the DLL named in its attribute. Whatever state a group of calls
 * shares lives inside that DLL, not in this class. Many exports are bound twice or more under
 * different C# names, either from parallel DLL files (the "2", "3" and "4" suffixed names) or as
 * overloads that the compiler tells apart by parameter list.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace CFunctionInterface
{
    /// <summary>
    /// Holds only extern declarations, so it has no managed state. Each DLL file name is loaded
    /// once per process and then reused by every declaration that names it. Declarations that use
    /// pointers need the project built with unsafe code enabled.
    /// </summary>
    public class CStaticFunction
    {
        #region Scanner
        /// <summary>
        /// The three int and double arrays are pinned and passed as pointers to their first
        /// elements. No length goes with them, so the caller must size them for whatever the native
        /// side writes.
        /// </summary>
        [DllImport("ChromosomeAlgorithm.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int SearchSinglePic(byte* rawData, int imgW, int imgH, int[] XPoint, int[] YPoint, double[] value);

        /// <summary>
        /// Binds focusdetect in FocusCal.dll with StdCall. FocusDetect further down binds an export
        /// of the same name in CpuFocus.dll with Cdecl, so the two C# names differ only in case and
        /// each reaches a different file.
        /// </summary>
        [DllImport("FocusCal.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern double focusdetect(byte* matdata, int imgW, int imgH, int ksize);
        /// <summary>
        /// The same export, SAreadetection, is bound from three files under three C# names: this
        /// one, SAreadetectionNew, and SAreadetection itself. The signatures are identical, so
        /// choosing the C# name is what chooses the DLL. Every int* output must point to pinned or
        /// stack memory that lives through the call.
        /// </summary>
        [DllImport("areanewpoints15dll.dll", EntryPoint = "SAreadetection", CallingConvention=CallingConvention.StdCall)]
        public unsafe static extern int SAreadetection15(byte* matdata, int imgW, int imgH, float gridnum, int* rectpoint, int* rectdata, int* upx, int* upy, int* downx, int* downy, int* num);
        [DllImport("cudaopencv.dll", EntryPoint = "SAreadetection", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int SAreadetectionNew(byte* matdata, int imgW, int imgH, float gridnum, int* rectpoint, int* rectdata, int* upx, int* upy, int* downx, int* downy, int* num);
        /// <summary>
        /// Has no EntryPoint, so the export is looked up by the method name itself, and that lookup
        /// is case-sensitive. The managed arrays are pinned only for the duration of the call. The
        /// raw byte pointers, including the three buffers at the end, must already be fixed by the
        /// caller.
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp(int imgW, int imgH, int scanlayers, byte* rawdatain, byte* bgrdatain, int[] index, ushort[] caliarray_ratioB, ushort[] caliarray_ratioG, ushort[] caliarray_ratioR, float lamda, int gausek, int medfk, int datarotateOn, byte* buff0, byte* buff1, byte* buff2);
        /// <summary>
        /// Takes one buffer pointer and no separate output pointer.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "datarotate", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int DataRotate(byte* inout, int imgW, int imgH);
        /// <summary>
        /// Without a CharSet, the char[] path is converted to one byte per character. The array
        /// carries no length, so any end marker the native side needs must already be in the array.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "binarywrite", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void BinaryWrite(byte* src, long length, char[] path);
        /// <summary>
        /// MCY and MCY2 bind the same export, mcy, from cudaopencv.dll and CpuFocus.dll. The start
        /// offsets and the length are 64-bit, so a value such as 5,000,000,000 passes through
        /// intact where an int would overflow.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "mcy", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int MCY(byte* sour, byte* dest, ulong sourstart, ulong deststart, ulong lenth);
        [DllImport("CpuFocus.dll", EntryPoint = "mcy", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int MCY2(byte* sour, byte* dest, ulong sourstart, ulong deststart, ulong lenth);
		/// <summary>
		/// The Rectangle structs go by value, each as four ints (X, Y, Width, Height). The ref
		/// doubles and the ref Point pass the addresses of the caller's variables, so native writes
		/// land there. matchratioMinTre_XDir is passed by value and is input only.
		/// </summary>
		[DllImport("cudaopencv.dll", EntryPoint = "matchopencv_rgb", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void MatchOpenCVRgb(byte* sourcedata, byte* templatedata, int source_imgW, int source_imgH, int template_imgW, int template_imgH, Rectangle sourcerect, Rectangle templaterect, ref double matchrate, ref double matchratioMinX, double matchratioMinTre_XDir, ref Point matchpoint);
        /// <summary>
        /// The float and ushort calibration arrays are pinned for the call only. The native side
        /// must not keep their addresses after it returns.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "correctfun", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int CorrectFun(int[] index, int scanW, int scanH, byte* datain, byte* dataout, float[] caliarray, ushort[] caliarray_ratio);
        /// <summary>
        /// Overloaded by the ImageProcess.dll binding of mergefun further down. That one takes
        /// eleven arguments (it adds sourceW and sourceH) and uses StdCall, while this one takes
        /// nine and uses Cdecl.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "mergefun", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void MergeFun(byte* sourcedata, byte* curdata, int imgW, int imgH, int resizeW, int resizeH, float* sourceedge_resize, int edgeblurk, int force);
        /// <summary>
        /// Has the same shape as MatchOpenCVRgb but without the matchratioMinX output and the
        /// X-direction threshold input.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "matchopencv_gray", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void MatchOpenCVGray(byte* sourcedata, byte* templatedata, int source_imgW, int source_imgH, int template_imgW, int template_imgH,Rectangle sourcerect, Rectangle templaterect, ref double matchrate, ref Point matchpoint);
        [DllImport("CpuFocus.dll", EntryPoint = "focusdetect", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern double FocusDetect(byte* rawdata, int imgW, int imgH, int ksize);
        /// <summary>
        /// Binds a different export from FocusDetect and adds a double resize_rate argument.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "focusdetect2", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern double FocusDetect2(byte* rawdata, int imgW, int imgH, int ksize,double resize_rate);
        /// <summary>
        /// XYMoveCut, XYMove and YMove all take separate input and output pointers, and both
        /// buffers must be fixed for the call.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "XYmove_Cut", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void XYMoveCut(byte* imgin, byte* imgout, int imgW, int imgH, int Xmove, int Ymove, int cutX,int cutY);
        [DllImport("cudaopencv.dll", EntryPoint = "XYmove", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void XYMove(byte* imgin, byte* imgout, int imgW, int imgH, int Xmove,int Ymove);
        [DllImport("cudaopencv.dll", EntryPoint = "Ymove", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void YMove(byte* imgin, byte* imgout, int imgW, int imgH, int Ymove);
        /// <summary>
        /// The string is copied to a null-terminated ANSI buffer for the call. data is a raw
        /// address, so the caller supplies unmanaged or pinned memory of at least length bytes.
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern long SqDecodeFile(string fileName, IntPtr data, long length);
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern long SqEncodeFile(string fileName, IntPtr data, long length);
        /// <summary>
        /// Overloaded by the foucusprocessdll.dll binding further down, which differs in DLL,
        /// calling convention, parameters and return type. The compiler picks between them by
        /// argument list.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "focusprocess", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int FocusProcess(int interstartX, int interstopX, int interstartY, int interstopY, double[] interX, double[] interY, double[] interX_multi, double[] interY_multi, int interNO_multi, int Pt_No, int interNO, double[] xi, double[] yi, double[] zi, double[] interOut, int thre, double nearthre);
        /// <summary>
        /// Private, so only code inside this class can call it. The Win32 tick count is in
        /// milliseconds as a uint and wraps after 2^32 ms, which is about 49.7 days, so elapsed
        /// times should be taken as unsigned differences.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetTickCount")]
        private static extern uint GetTickCount();
        /// <summary>
        /// All sizes and positions are plain ints, and the two byte pointers must stay fixed for
        /// the whole call.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "imgcp", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int ImgCP(int distortioncount,int cutX,int cutY,int Xcount,int Ycount, int scanimgW, int WholeW,int WholeH,int singleW,int singleH,byte*pcolor,byte*pout,int wholecorX,int wholecorY);
        /// <summary>
        /// Needs no unsafe modifier because it passes only managed arrays, which are pinned for the
        /// call. size travels separately because the native side sees no array lengths.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "rawlightdis", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RawLightDis(int size,double[]pcali,byte[]praw);
        /// <summary>
        /// Mixes a caller-fixed byte* input with a managed byte[] output. The output array is
        /// pinned only while the call runs.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "undisfun", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int UndisFun(int[] index, int scanW, int scanH, byte* datain, byte[]dataout, double[]caliarray);
        /// <summary>
        /// Takes two short* buffers alongside the byte pointers. All four must point to memory that
        /// stays in place during the call.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "imgcover", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int ImgCover(byte*saveimgcolorPt,short*presbpointer,byte*zstackpointer,short*currentsbpointer,int imgW,int imgH,int offset,int forcecp);
        /// <summary>
        /// Writes float output through a float* instead of the byte output used by UndisFun. It
        /// also takes its calibration as float[] rather than double[].
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "undisfunnew", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int UndisFunNew(int[] index, int scanW, int scanH, byte* datain, float*dataout, float[] caliarray);
        /// <summary>
        /// Adds a short* buffer, a float amount and a forcecp flag to the float-calibration form,
        /// and writes byte output.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "undisfunnewnew", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int UndisFunNewNew(int[] index, int scanW, int scanH, byte* datain, byte*dataout, float[] caliarray,short*gau,float amount,int forcecp);
        /// <summary>
        /// The C# name MatchFun maps to the export matchfunold. Results come back through the
        /// pinned matchposition and matchresult arrays.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "matchfunold", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int MatchFun(int sourceW, int sourceH, int templateW, int templateH, byte* sourceimg, byte* templateimg, int[] matchposition, int corrangeX,int corrangeY, float[] matchresult);
        [DllImport("cudaopencv.dll", EntryPoint = "afinitial", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int AFInitial();
        /// <summary>
        /// SobelAF takes a ushort array, while SobelAFGray below takes only the image pointer and
        /// its size.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "sobelaf", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern float SobelAF(int imgW,int imgH,byte*img,ushort[]bb);
        [DllImport("cudaopencv.dll", EntryPoint = "sobelaf_gray", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern float SobelAFGray(int imgW, int imgH, byte* img);
        /// <summary>
        /// Takes imgH before imgW, unlike most bindings here. Swapping the two compiles without
        /// complaint but hands the native side transposed dimensions.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "zstack", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int ZStack(byte* lastimgbgr, byte* midgray, float* lastimgsobel, byte[] currentimgbgr, int imgH, int imgW, float[] sbout);
        #endregion


        #region 光场图像拼接新光照校正
        /// <summary>
        /// waveDll.dll exports WavesWithCuda in more than one form, and this is the one without a
        /// handle. The later overload takes a byte* a1 and an IntPtr MStr, and the compiler picks
        /// by argument types.
        /// </summary>
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void WavesWithCuda(float* o1, float* a1, float* a, int width, int height, int count);
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void WavesRecomCuda(byte* o1, byte* rgb, float* a, int width, int height);//拼接
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void by2fl(byte* output, float* rgb, int size);
        /// <summary>
        /// Binds addWithCuda from tifCuda.dll. The AddWithCuda further down binds the same export
        /// name from cudaDemo.dll, and the two are told apart only by their parameter lists.
        /// </summary>
        [DllImport("tifCuda.dll", EntryPoint = "addWithCuda", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void AddWithCuda(int[] output, byte* inputNew, byte* input, int cutSize, int width, int height, int moveSize);
        /// <summary>
        /// The int[] ss is pinned for the call, and its length is not passed.
        /// </summary>
        [DllImport("teet.dll", EntryPoint = "add", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void Add(byte* inputNew, byte* input, int[] ss);
        /// <summary>
        /// The three correctfun variants take one in-place data pointer and no output pointer. The
        /// intensity form takes no index array.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "correctfun_all_bgr", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int CorrectFunAllBgr(int[] index, int scanW, int scanH, byte* datain, ushort[] caliarray_ratio);
        [DllImport("cudaopencv.dll", EntryPoint = "correctfun_intensity_raw", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int CorrectFunIntensityRaw(int scanW, int scanH, byte* datain, ushort[] caliarray_ratio);//raw校正
        [DllImport("cudaopencv.dll", EntryPoint = "correctfun_distortion_bgr", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int CorrectFunDistortionBgr(int[] index, int scanW, int scanH, byte* datain);
        #endregion
        #region OpenCL函数
        /// <summary>
        /// Same export name "sobelaf_gray" as the three-argument SobelAFGray above, but with eight
        /// parameters. Both bind the identical cudaopencv.dll entry point.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "sobelaf_gray", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern float SobelAFGray(int imgW,int imgH,byte*img,int callcnt,int restrainonon,byte*restrainmask,double tresthre,float*hsv);
        /// <summary>
        /// The char[] path is converted byte by byte as for BinaryWrite, and quality is passed
        /// through unchanged.
        /// </summary>
        [DllImport("cudaopencv.dll", EntryPoint = "encodeJpegAndSave", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void EncodeJpegAndSave(byte* src, int quality, int width,int height, char[] path);
        [DllImport("cudaDemo.dll", EntryPoint = "addWithCuda", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void AddWithCuda(int[] c, int[] a, int[] b, uint size);
        /// <summary>
        /// Puts imgH before imgW, as ZStack does.
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void RotationCorrection(byte* inImg, byte* outImg, int imgH, int imgW);
        /// <summary>
        /// ref sbyte passes the address of one sbyte. Passing ref to the first element of an sbyte
        /// array hands the native side that array's storage for the call.
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int DecodeBarCodeByZBar(byte* inImg, int imgH, int imgW,ref sbyte ret);
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int DecodeBarCodeByZBar2(byte* inImg, int imgH, int imgW, ref sbyte ret);
        /// <summary>
        /// The double-returning form binds CalculateStd. The void overload below maps to
        /// CalculateStd2 and returns its values through a pinned double[].
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern double CalculateStd(byte* rgbmat, int imgW, int imgH);
        [DllImport("cudaopencv.dll", EntryPoint = "CalculateStd2", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void CalculateStd(byte* rgbmat, int imgW, int imgH, double[]result);
        [DllImport("Areadetectiondll.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int SAreadetection(byte* matdata, int imgW, int imgH, float gridnum, int* rectpoint, int* rectdata, int* upx, int* upy, int* downx, int* downy,int* num);
        [DllImport("foucusprocessdll.dll", EntryPoint = "focusprocess", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern bool FocusProcess(float* rawdata, int datasize, int* location);
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void IntializeMem(int width, int height, IntPtr MStr);
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void FreeMem(IntPtr MStr);
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void WavesWithCuda(float* output, byte* a1, byte* a, int width, int height, int count, IntPtr MStr);
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void WavesWithCudaFloat(float* output, byte* a1, float* a, int width, int height, int count, IntPtr MStr);
        [DllImport("waveDll.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void WavesRecomCuda(byte* output, byte* rgb, float* input, int width, int height, IntPtr MStr);
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp_all(byte* rawin, byte* bgrin, int scanlayers, int imgW, int imgH, float lamda, int gausek, int medfk, int rotateOn, short[] caliarray_ratio_mixed,int paraCnt,int imgNum);
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp_all_GPU(byte* rawin, byte* bgrin, int scanlayers, int imgW, int imgH, float lamda, int gausek, int medfk, int rotateOn, int paraCnt, int imgNum);
  
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void InitGpu(int paraCnt, int imgH, int imgW, int rotateOn);
        /// <summary>
        /// Init and Init2 differ only in the element type of the final array. The same 16-bit
        /// pattern 0xFFFF reads as -1 in short[] but 65535 in ushort[], so a value such as 40000
        /// can be stored only through Init2.
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void Init(int imgH, int imgW, int imgNum,int paraCnt,int bgrCnt,int rawCnt,int denoiseK,int sharpcircle,float sharpratio, int scanlayers, float k1, float k2,int rotateOn, long[] bgr, long[] raw, short[] caliarray_ratio_mixed);
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void Init2(int imgH, int imgW, int imgNum, int paraCnt, int bgrCnt, int rawCnt, int denoiseK, int sharpcircle, float sharpratio, int scanlayers, float k1, float k2, int rotateOn, long[] bgr, long[] raw, ushort[] caliarray_ratio_mixed);
        /// <summary>
        /// Takes three of the counts that Init and Init2 also receive.
        /// </summary>
        [DllImport("cudaopencv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void Release(int bgrCnt, int rawCnt, int paraCnt);

        /// <summary>
        /// FocusDLL2.dll exports the same signature, bound as raw2bgr_resizeout_focusdetect2. The
        /// double[] focusresults is pinned for the call.
        /// </summary>
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void raw2bgr_resizeout_focusdetect(byte* raw_in, byte* bgr_out, int thread_id, double[] focusresults, int isDownloadBgr, int isFirstFocus);

        /// <summary>
        /// Takes the same gamma and white-balance values that the Initial function below receives.
        /// </summary>
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void lut_refresh(double gamma, double wb_r, double wb_b);

        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void Initial_raw2bgr_resizeout_focusdetect(int targetW, int targetH, double gamma,double wb_r, double wb_b, int rawW, int rawH, int thread_num,int std_resize_W,int std_resize_H,int edge_resize_W,int edge_resize_H);

        /// <summary>
        /// The exports are spelled ReleseBgr, MemrawData and ReleseRaw. Export lookup is
        /// case-sensitive, so the EntryPoint must keep "MemrawData" exactly even though the C# name
        /// is MemRawData.
        /// </summary>
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemBgrData(long[] bgr, int imgW, int imgH);
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleseBgr();
        [DllImport("FocusDLL.dll", EntryPoint = "MemrawData", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemRawData(long[] raw, int imgW, int imgH);
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleseRaw();

        /// <summary>
        /// Takes raw input as a long[] plus a start and end index, unlike the cudaopencv form with
        /// byte* rawin.
        /// </summary>
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp_all(long[] rawin, byte* bgrin, int scanlayers, int imgNum, int startIndex,int endIndex);
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void toResizeBgr_all(byte* bgrin, byte* bgrout, int imgNum);
        /// <summary>
        /// Obmulti defaults to 0 in C# only: the compiler inserts 0 when it is omitted, so the
        /// native side always receives an argument. The ImageProcess2.dll binding of this export
        /// takes no Obmulti.
        /// </summary>
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void Refresh_filter_cudacali_remap(float lamda, int sharpK, float[] cali_from_file_plain, int light_cali_file_W, int light_cali_file_H, double k1, double k2, double gamma, double wb_r, double wb_b,int Obmulti=0);
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void Initial_tobgr_light_distortionbgr_roatate_sharp_all(int rawW, int rawH, int targetW, int targetH, int targetW2, int targetH2, float lamda, int sharpK, int rotateOn, int flipyOn, float[] cali_from_file_plain, int light_cali_file_W, int light_cali_file_H, double k1, double k2, int paraCnt, double gamma, double wb_r, double wb_b, int Obmulti = 0);

        /// <summary>
        /// ref long passes the address of the caller's long, so the native side can write a 64-bit
        /// value back into it.
        /// </summary>
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemBgrLine(int imgW, int imgH, int imgCnt, ref long bgr);
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemResizeBgrLine(int imgW, int imgH, int imgCnt, ref long bgr);
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseBgrLine();
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseResizeBgrLine();
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseFilter();
        /// <summary>
        /// Aliases the export Release from ImageProcess.dll. Because the file differs, it reaches a
        /// different function from the cudaopencv.dll Release above.
        /// </summary>
        [DllImport("ImageProcess.dll", EntryPoint = "Release", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseImageProcess();
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseFocusGpuMem();





        /// <summary>
        /// This ImageProcess.dll mergefun uses StdCall and adds sourceW and sourceH, and it
        /// overloads the nine-argument cudaopencv.dll MergeFun.
        /// </summary>
        [DllImport("ImageProcess.dll", EntryPoint = "mergefun", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void MergeFun(byte* sourcedata, byte* curdata, int sourceW, int sourceH,  int imgW, int imgH, int resizeW, int resizeH, float* sourceedge_resize, int edgeblurk, int force);
        /// <summary>
        /// Takes a region position and size plus the image size, again with imgH before imgW.
        /// </summary>
        [DllImport("CpuFocus.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int DecodeBarCodeByZBar3(byte* inImg, int x,int y,int imgX,int imgY, int imgH, int imgW, ref sbyte ret);
        /// <summary>
        /// A byte[] path is passed as raw bytes with no conversion, so the caller chooses the
        /// encoding and any terminator. This differs from the char[] paths elsewhere.
        /// </summary>
        [DllImport("CpuFocus.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern int DecodeBarCodeByWeChat(byte* inImg, int x, int y, int imgX, int imgY, int imgH, int imgW, ref sbyte ret,byte[] path);

       

        #endregion

        #region 第二路函数
        /// <summary>
        /// Each binding in this group reaches the same export name in a separate file such as
        /// ImageProcess2.dll or FocusDLL2.dll. Globals in one loaded file are distinct from those
        /// in the other, so the two copies can hold separate state.
        /// </summary>
        [DllImport("ImageProcess2.dll", EntryPoint = "tobgr_light_distortionbgr_roatate_sharp_all", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp_all2(long[] rawin, byte* bgrin, int scanlayers, int imgNum, int startIndex, int endIndex);
        [DllImport("ImageProcess2.dll", EntryPoint = "toResizeBgr_all", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void toResizeBgr_all2(byte* bgrin, byte* bgrout, int imgNum);
        /// <summary>
        /// Unlike its ImageProcess.dll counterpart, it takes no Obmulti argument. The Initial
        /// function below likewise stops at wb_b.
        /// </summary>
        [DllImport("ImageProcess2.dll", EntryPoint = "Refresh_filter_cudacali_remap", CallingConvention = CallingConvention.StdCall)]
        public static extern void Refresh_filter_cudacali_remap2(float lamda, int sharpK, float[] cali_from_file_plain, int light_cali_file_W, int light_cali_file_H, double k1, double k2, double gamma, double wb_r, double wb_b);
        [DllImport("ImageProcess2.dll", EntryPoint = "Initial_tobgr_light_distortionbgr_roatate_sharp_all", CallingConvention = CallingConvention.StdCall)]
        public static extern void Initial_tobgr_light_distortionbgr_roatate_sharp_all2(int rawW, int rawH, int targetW, int targetH, int targetW2, int targetH2, float lamda, int sharpK, int rotateOn, int flipyOn, float[] cali_from_file_plain, int light_cali_file_W, int light_cali_file_H, double k1, double k2, int paraCnt, double gamma, double wb_r, double wb_b);

        [DllImport("ImageProcess2.dll", EntryPoint = "MemBgrLine", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemBgrLine2(int imgW, int imgH, int imgCnt, ref long bgr);
        [DllImport("ImageProcess2.dll", EntryPoint = "MemResizeBgrLine", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemResizeBgrLine2(int imgW, int imgH, int imgCnt, ref long bgr);
        [DllImport("ImageProcess2.dll", EntryPoint = "ReleaseResizeBgrLine", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseResizeBgrLine2();
        [DllImport("ImageProcess2.dll", EntryPoint = "ReleaseBgrLine", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseBgrLine2();
        [DllImport("ImageProcess2.dll", EntryPoint = "ReleaseFilter", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseFilter2();
        [DllImport("ImageProcess2.dll", EntryPoint = "Release", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseImageProcess2();
        [DllImport("FocusDLL2.dll", EntryPoint = "raw2bgr_resizeout_focusdetect", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void raw2bgr_resizeout_focusdetect2(byte* raw_in, byte* bgr_out, int thread_id, double[] focusresults, int isDownloadBgr, int isFirstFocus);
        /// <summary>
        /// Uses Cdecl while most other FocusDLL.dll bindings use StdCall. Each declaration must
        /// match how its own export was built.
        /// </summary>
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void raw2bgr_resizeout_focusdetect3(byte* raw_in, int thread_id, double[] focusresults, int X, int Y, int w, int h);
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Initial_raw2bgr_resizeout_focusdetect3(int w, int h, int rawW, int rawH, int thread_num, double gamma, double wb_r, double wb_b);
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Initial_callimg(int rawW, int rawH, int width, int height, int thread_num, double gamma, double wb_r, double wb_b);
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void callimg(byte* raw_in, byte* bgr_out, int thread_id, int isDownloadBgr);
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void release_callimg();
        /// <summary>
        /// Binds the FocusDLL.dll focusdetect3 and callimg exports again from FocusDLL3.dll, under
        /// the C# suffixes 4 and 2.
        /// </summary>
        [DllImport("FocusDLL3.dll", EntryPoint = "raw2bgr_resizeout_focusdetect3", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void raw2bgr_resizeout_focusdetect4(byte* raw_in, int thread_id, double[] focusresults, int X, int Y, int w, int h);
        [DllImport("FocusDLL3.dll", EntryPoint = "Initial_raw2bgr_resizeout_focusdetect3", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Initial_raw2bgr_resizeout_focusdetect4(int w, int h, int rawW, int rawH, int thread_num, double gamma, double wb_r, double wb_b);
        [DllImport("FocusDLL3.dll", EntryPoint = "Initial_callimg", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Initial_callimg2(int rawW, int rawH, int width, int height, int thread_num, double gamma, double wb_r, double wb_b);
        [DllImport("FocusDLL3.dll", EntryPoint = "callimg", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void callimg2(byte* raw_in, byte* bgr_out, int thread_id, int isDownloadBgr);

        /// <summary>
        /// FocusDLL2.dll copies of the lut, init, memory and release exports, under C# names that
        /// end in 2.
        /// </summary>
        [DllImport("FocusDLL2.dll", EntryPoint = "lut_refresh", CallingConvention = CallingConvention.StdCall)]
        public static extern void lut_refresh2(double gamma, double wb_r, double wb_b);

        [DllImport("FocusDLL2.dll", EntryPoint = "Initial_raw2bgr_resizeout_focusdetect", CallingConvention = CallingConvention.StdCall)]
        public static extern void Initial_raw2bgr_resizeout_focusdetect2(int targetW, int targetH, double gamma, double wb_r, double wb_b, int rawW, int rawH, int thread_num, int std_resize_W, int std_resize_H, int edge_resize_W, int edge_resize_H);

        [DllImport("FocusDLL2.dll", EntryPoint = "MemBgrData", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemBgrData2(long[] bgr, int imgW, int imgH);
        [DllImport("FocusDLL2.dll", EntryPoint = "ReleseBgr", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleseBgr2();
        [DllImport("FocusDLL2.dll", EntryPoint = "MemrawData", CallingConvention = CallingConvention.StdCall)]
        public static extern void MemRawData2(long[] raw, int imgW, int imgH);
        [DllImport("FocusDLL2.dll", EntryPoint = "ReleseRaw", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleseRaw2();
        [DllImport("FocusDLL2.dll", EntryPoint = "ReleaseFocusGpuMem", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseFocusGpuMem2();
        /// <summary>
        /// ReleaseFocusGpuMem3 is a separate export in FocusDLL.dll. ReleaseFocusGpuMem4 below
        /// binds an export of that same name from FocusDLL3.dll.
        /// </summary>
        [DllImport("FocusDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseFocusGpuMem3();
        [DllImport("FocusDLL3.dll", EntryPoint = "ReleaseFocusGpuMem3", CallingConvention = CallingConvention.StdCall)]
        public static extern void ReleaseFocusGpuMem4();

        /// <summary>
        /// The double[] rect and byte[] path are pinned for the call. The path bytes pass
        /// unconverted.
        /// </summary>
        [DllImport("CpuFocus.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void GetBarCodePic(byte* data, byte* outdata, int width, int height, int x, int y, int recwidth, int rectheight, double[] rect, byte[] path);
        /// <summary>
        /// No extension is given, so ".dll" is appended when FusionDLL is looked up. A
        /// seven-argument call sends the defaults 48 and 0.3 in place of the last two arguments.
        /// </summary>
        [DllImport("FusionDLL", CallingConvention = CallingConvention.StdCall)]
        public static extern void match_init(int rawW, int rawH, int _coarseW, int _coarseH, int scanimgW, int scanimgH, int thread_nums, int _mergematchsize = 48, double _coarserate = 0.3);
        /// <summary>
        /// When omitted, first is sent as 1 and last as 0. All seven byte and float pointers must
        /// be fixed for the call.
        /// </summary>
        [DllImport("FusionDLL", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void fusionraw(byte* indata2, byte* sourcedata, float* sourceedge_resize, byte* bdata,byte* g1data, byte* g2data, byte* rdata,int rawW, int rawH,int _coarseW, int _coarseH, int id,int l,int first=1,int last=0);
        /// <summary>
        /// The same two exports bound from FusionDLL2, with the same C# defaults.
        /// </summary>
        [DllImport("FusionDLL2", EntryPoint = "match_init", CallingConvention = CallingConvention.StdCall)]
        public static extern void match_init2(int rawW, int rawH, int _coarseW, int _coarseH, int scanimgW, int scanimgH, int thread_nums, int _mergematchsize = 48, double _coarserate = 0.3);
        [DllImport("FusionDLL2", EntryPoint = "fusionraw", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void fusionraw2(byte* indata2, byte* sourcedata, float* sourceedge_resize, byte* bdata, byte* g1data, byte* g2data, byte* rdata, int rawW, int rawH, int _coarseW, int _coarseH, int id, int l, int first = 1, int last = 0);
        #endregion

        #region newfusion
        /// <summary>
        /// The newfusion export bound from ImageProcess.dll and ImageProcess2.dll, with the same
        /// parameters as the long[] conversion bindings.
        /// </summary>
        [DllImport("ImageProcess.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp_all_newfusion(long[] rawin, byte* bgrin, int scanlayers, int imgNum, int startIndex, int endIndex);
        [DllImport("ImageProcess2.dll", EntryPoint = "tobgr_light_distortionbgr_roatate_sharp_all_newfusion", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void tobgr_light_distortionbgr_roatate_sharp_all_newfusion2(long[] rawin, byte* bgrin, int scanlayers, int imgNum, int startIndex, int endIndex);

        #endregion

        #region 清晰图融合算法
        /// <summary>
        /// Takes rawh before raww. The FocusDLLNew2.dll copies below use the same order.
        /// </summary>
        [DllImport("FocusDLLNew.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void eav_init(int rawh, int raww, int thread_num);
        /// <summary>
        /// The double[] focusresults is pinned for the call, and its length is not passed.
        /// </summary>
        [DllImport("FocusDLLNew.dll", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void eav_gpu(byte* indata2, int w, int h, int id, double[] focusresults);
        [DllImport("FocusDLLNew2.dll", EntryPoint = "eav_init", CallingConvention = CallingConvention.StdCall)]
        public static extern void eav_init2(int rawh, int raww, int thread_num);
        [DllImport("FocusDLLNew2.dll", EntryPoint = "eav_gpu", CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void eav_gpu2(byte* indata2, int w, int h, int id, double[] focusresults);

        /// <summary>
        /// Takes the buffer first, then the results array, then the width and height.
        /// </summary>
        [DllImport("FocusDLLNew.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void focus_eav(byte* indata2, double[] focusresults, int w, int h);
        [DllImport("FocusDLLNew2.dll", EntryPoint = "focus_eav", CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void focus_eav2(byte* indata2, double[] focusresults, int w, int h);
        #endregion
    }   
}
