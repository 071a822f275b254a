/*
 * Gives callers one object for decoding codes from base64-encoded image bytes, for running
 * slide-file conversions and for starting a separate server process and returning a remote proxy
 * to it. DecodeDM starts 20 worker tasks that take threshold values from a shared queue and call
 * the native Data Matrix decoder until one gets a non-empty result, the queue runs out or a call
 * throws. The barcode methods each make a single native call into a 100-byte buffer.
 * GetCFunctionInterface launches the server with a fresh GUID, records the process in a static
 * table, and CloseInterface later looks it up by that GUID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static CFunctionInterface.CStaticFunction;

namespace CFunctionInterface
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets remoting hand out a proxy, so calls on the object
    /// returned by GetCFunctionInterface go to the object served at its ipc URL rather than to a
    /// local copy.
    /// </summary>
    [Serializable]
    public class CFunction : MarshalByRefObject
    {
        #region 普通C++接口
        /// <summary>
        /// Writes the decoded bytes into result and returns their count; callers pass a 100-byte
        /// buffer, and thresh is the only argument that changes between attempts.
        /// </summary>
        [DllImport("CpuFocus.dll", EntryPoint = "DecodeDM", CharSet = CharSet.None, CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int CDecodeDM(byte* data, int width, int height, byte* result, int rectX, int rectY, int rectWidth, int rectHeight, int thresholdBlockSize, int thresholdParam, int thresh);

        #region 
        /// <summary>
        /// 分解转换接口
        /// </summary>
        /// <param name="sdpcPath">SDPC 路径</param>
        /// <param name="svsPath">SVS 路径</param>
        /// <param name="JPEG_Quality">质量</param>
        /// <param name="colorCorrect">颜色校正</param>
        /// <param name="label">标签</param>
        /// <param name="param">镜像、反转、旋转参数</param>
        [DllImport("SvsDemo.dll", EntryPoint = "SqSdpc2Svs", CharSet = CharSet.None, CallingConvention = CallingConvention.StdCall)]
        static extern int CSqSdpc2Svs(string sdpcPath, string svsPath, int JPEG_Quality, Boolean colorCorrect, Boolean label, SqImageEncodeClass.SqColorParam param);

        /// <summary>
        /// 转换功能接口
        /// </summary>
        /// <param name="sdpcPath">Sdpc路径</param>
        /// <param name="svsPath">SVS路径</param>
        /// <param name="JPEG_Quality">质量</param>
        /// <param name="colorCorrect">颜色校正</param>
        [DllImport("SvsDemo.dll", EntryPoint = "SqSdpc2Tiff", CharSet = CharSet.None, CallingConvention = CallingConvention.StdCall)]
        static extern int CSqSdpc2Tiff(string sdpcPath, string svsPath, int JPEG_Quality, Boolean colorCorrect, SqImageEncodeClass.SqColorParam param);

        /// <summary>
        /// 转换进度
        /// </summary>
        [DllImport("SvsDemo.dll", EntryPoint = "SqReturnProPer", CharSet = CharSet.None, CallingConvention = CallingConvention.StdCall)]
        static extern Double CSqReturnProPer();

        /// <summary>
        /// 取消转换
        /// </summary>
        [DllImport("SvsDemo.dll", EntryPoint = "Cancel", CharSet = CharSet.None, CallingConvention = CallingConvention.StdCall)]
        static extern Double CCancel();
        #endregion

        /// <summary>
        /// 解析DM码接口
        /// </summary>
        public string DecodeDM(string data, int width, int height, int rectX, int rectY, int rectWidth, int rectHeight, int thresholdBlockSize, int thresholdParam, string encoding = "utf-8")
        {
            //调用之前，先清空队列，以防万一
            while (Queuethresh.TryDequeue(out _)) ;
            while (QueueResult.TryDequeue(out _)) ;

            // Fills the queue with pairs from 60 down: 60,61, 57,58, ..., 3,4. That is 20 loop
            // passes and 40 thresholds, because n stops once it would drop below 2.
            for (int n = 60, m = 61; n >= 2; n -= 3, m -= 3)
            {
                Queuethresh.Enqueue(n);
                Queuethresh.Enqueue(m);
            }

            // A previous call ends with this flag false, so it must be reset before the workers
            // start or they would exit at once.
            isContinue = true;
            List<Task> tasks = new List<Task>();
            // The 20 tasks pull thresholds concurrently, so the first successful threshold is not
            // necessarily the highest one still queued.
            for (int i = 0; i < 20; i++)
            {
                Task t = new Task(() =>
                {
                    DecodeDMNew(data, width, height, rectX, rectY, rectWidth, rectHeight, thresholdBlockSize, thresholdParam, encoding);
                });
                t.Start();
                tasks.Add(t);
            }
            // If any worker rethrows, WaitAll throws an AggregateException that wraps it, and no
            // result is returned.
            Task.WaitAll(tasks.ToArray());

            string result;
            // If no threshold decoded anything, the queue is empty and result stays null. If two
            // workers succeed before either sees the flag, the one that was enqueued first is
            // returned.
            QueueResult.TryDequeue(out result);
            return result;
        }

        /// <summary>
        /// Volatile so that a stop set by one worker is seen by the loop checks in the others.
        /// </summary>
        volatile bool isContinue = true; //是否继续解析下去
        public ConcurrentQueue<int> Queuethresh = new ConcurrentQueue<int>();
        public ConcurrentQueue<string> QueueResult = new ConcurrentQueue<string>();
        /// <summary>
        /// Worker loop run by each task in DecodeDM. It shares the threshold queue, the result
        /// queue and the stop flag with the other workers.
        /// </summary>
        private unsafe void DecodeDMNew(string data, int width, int height, int rectX, int rectY, int rectWidth, int rectHeight, int thresholdBlockSize, int thresholdParam, string encoding = "utf-8")
        {
            while (isContinue)
            {
                try
                {
                    int thresh = 0;
                    //从队列中取 thresh
                    if (!Queuethresh.TryDequeue(out thresh))
                    {
                        isContinue = false;
                        break;
                    }
                    int length = 0;
                    byte[] decodeResult = new byte[100];
                    // Each attempt decodes its own copy of the image, so concurrent native calls
                    // never share an input buffer.
                    byte[] cData = Base64ToByte(data);
                    fixed (byte* pData = cData)
                    {
                        fixed (byte* result = decodeResult)
                        {
                            length = CDecodeDM(pData, width, height, result, rectX, rectY, rectWidth, rectHeight, thresholdBlockSize, thresholdParam, thresh);
                        }
                    }
                    // GetString throws if the returned length is negative or larger than the
                    // 100-byte buffer.
                    string currentResult = Encoding.GetEncoding(encoding).GetString(decodeResult, 0, length);
                    // An empty decode counts as failure, and the loop moves on to the next
                    // threshold.
                    if (!string.IsNullOrEmpty(currentResult))
                    {
                        isContinue = false;
                        //把结果存放到队列中
                        QueueResult.Enqueue(currentResult);
                        break;
                    }
                }
                catch (Exception)
                {
                    // Stops the other workers before rethrowing, so the failure reaches WaitAll
                    // without the rest using up the queue.
                    isContinue = false;
                    throw;
                }
            }
        }
        #endregion


        /// <summary>
        /// Passes height before width to the native function. Passing ref decodeResult[0] pins the
        /// array and gives the native side a pointer to its first element.
        /// </summary>
        public unsafe string DecodeBarcodeByZbar(string data, int width, int height, string encoding = "utf-8")
        {
            int length = 0;
            sbyte[] decodeResult = new sbyte[100];
            byte[] cData = Base64ToByte(data);
            fixed (byte* pData = cData)
            {
                length = CStaticFunction.DecodeBarCodeByZBar2(pData, height, width, ref decodeResult[0]);
            }
            // The cast keeps the bit pattern, so an sbyte of -1 becomes the byte 255 before the
            // text is decoded.
            byte[] targetBytes = Array.ConvertAll(decodeResult, b => (byte)b);
            return Encoding.GetEncoding(encoding).GetString(targetBytes, 0, length);
        }

        /// <summary>
        /// Same buffer handling as DecodeBarcodeByZbar, but the native call also receives a point
        /// and an image region.
        /// </summary>
        public unsafe string DecodeBarcodeByZbar3(string data, int x, int y, int imgX, int imgY, int imgH, int imgW, string encoding = "utf-8")
        {
            int length = 0;
            sbyte[] decodeResult = new sbyte[100];
            byte[] cData = Base64ToByte(data);
            fixed (byte* pData = cData)
            {
                length = CStaticFunction.DecodeBarCodeByZBar3(pData, x, y, imgX, imgY, imgH, imgW, ref decodeResult[0]);
            }
            byte[] targetBytes = Array.ConvertAll(decodeResult, b => (byte)b);
            return Encoding.GetEncoding(encoding).GetString(targetBytes, 0, length);
        }

        /// <summary>
        /// Same buffer handling as the ZBar variants, plus a folder path that the native decoder
        /// receives.
        /// </summary>
        public unsafe string DecodeBarCodeByWeChat(string data, int x, int y, int imgX, int imgY, int imgH, int imgW, string encoding = "utf-8")
        {
            int length = 0;
            sbyte[] decodeResult = new sbyte[100];
            byte[] cData = Base64ToByte(data);
            
            fixed (byte* pData = cData)
            {
                // The path of the BarCode3rdparty folder next to the application is passed as
                // bytes in the system default code page, ending in a zero byte, as the native
                // side takes no length.
                length = CStaticFunction.DecodeBarCodeByWeChat(pData, x, y, imgX, imgY, imgH, imgW, ref decodeResult[0], Encoding.Default.GetBytes(AppDomain.CurrentDomain.BaseDirectory + "\\BarCode3rdparty\0"));
            }
            byte[] targetBytes = Array.ConvertAll(decodeResult, b => (byte)b);
            var str = Encoding.GetEncoding(encoding).GetString(targetBytes, 0, length);
            // Only the encoding name is logged, not the decoded text.
            ZalvitixLog.SqLog.Log("Encoding:" + encoding, ZalvitixLog.LogLevel.Info);
            return str;
        }

        public String GetBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException on text that is not valid base64, so
        /// every decode method fails on such input.
        /// </summary>
        public byte[] Base64ToByte(String base64)
        {
            return Convert.FromBase64String(base64);
        }

        #region 转换接口
        /// <summary>
        /// 分解转换接口
        /// </summary>
        /// <param name="sdpcPath">SDPC 路径</param>
        /// <param name="svsPath">SVS 路径</param>
        /// <param name="JPEG_Quality">质量</param>
        /// <param name="colorCorrect">颜色校正</param>
        /// <param name="param">镜像、反转、旋转参数</param>
        public int SqSdpc2Svs(string sdpcPath, string svsPath, int JPEG_Quality, Boolean colorCorrect, Boolean label, SqImageEncodeClass.SqColorParam param)
        {
            // The conversion runs in the native library, and its integer result is returned
            // unchanged.
            return CSqSdpc2Svs(sdpcPath, svsPath, JPEG_Quality, colorCorrect, label, param);
        }

        /// <summary>
        /// 转换功能接口
        /// </summary>
        /// <param name="sdpcPath">Sdpc路径</param>
        /// <param name="svsPath">SVS路径</param>
        /// <param name="JPEG_Quality">质量</param>
        /// <param name="colorCorrect">颜色校正</param>
        public int SqSdpc2Tiff(string sdpcPath, string svsPath, int JPEG_Quality, Boolean colorCorrect, SqImageEncodeClass.SqColorParam param)
        {
            return CSqSdpc2Tiff(sdpcPath, svsPath, JPEG_Quality, colorCorrect, param);
        }

        /// <summary>
        /// 转换进度
        /// </summary>
        public Double SqReturnProPer()
        {
            // Reports progress of the conversion in the native library, so it is meaningful while
            // SqSdpc2Svs or SqSdpc2Tiff is running.
            return CSqReturnProPer();
        }

        /// <summary>
        /// 取消转换
        /// </summary>
        public Double SqCancelConvert()
        {
            // Returns the native cancel call's value unchanged.
            return CCancel();
        }
        #endregion

        /// <summary>
        /// 全局唯一的 UUID
        /// </summary>
        public string GuidString { get; set; }

        /// <summary>
        /// 自动化进程
        /// </summary>
        private static Dictionary<string, Process> _dicProcess = new Dictionary<string, Process>();

        public CFunction GetCFunctionInterface(string serverPath)
        {
            Process cmd = new Process();
            bool cmdStart = false;
            Exception startError = null;
            // The GUID is the server's only command-line argument and forms part of its ipc port
            // name, which lets each launched server be addressed separately.
            GuidString = Guid.NewGuid().ToString();
            // The process is started on a pool task while the calling thread polls the two
            // captured variables below.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    cmd.StartInfo.FileName = serverPath + @"\CFunctionServer.exe";
                    cmd.StartInfo.UseShellExecute = false;
                    cmd.StartInfo.Arguments = GuidString;
                    cmd.StartInfo.RedirectStandardInput = true;
                    cmd.StartInfo.CreateNoWindow = true;
                    cmd.Start();
                    cmdStart = true;
                }
                catch (Exception ex)
                {
                    startError = ex;
                }
            });

            // Blocks the caller until Start has returned on the background task, and throws what
            // Start threw if the server could not be started.
            while (!cmdStart)
            {
                if (startError != null)
                {
                    throw startError;
                }
                Thread.Sleep(1);
            }
            // GetObject only builds a proxy, and the first call through it is what contacts the
            // server; this fixed 300 ms pause comes between starting the process and that first
            // call.
            Thread.Sleep(300);
            string url = "Zalvitix-CFunctionServer-" + GuidString;
            CFunction func = (CFunction)Activator.GetObject(typeof(CFunction), "ipc://" + url + "/CFunction");
            // Setting the property through the proxy is a remote call, so it is the first contact
            // with the new server.
            func.GuidString = GuidString;
            // The table is static, so it is shared by every instance in this process; Add throws
            // if the GUID is already present.
            _dicProcess.Add(GuidString, cmd);
            return func;
        }

        public static void CloseInterface(string guidString)
        {
            // An unknown GUID leaves process null, and the method does nothing.
            _dicProcess.TryGetValue(guidString, out Process process);
            if (process != null)
            {
                // Process.Close releases this object's handle to the process; the GUID entry is
                // removed afterwards so the same GUID cannot be closed twice.
                process.Close();
                _dicProcess.Remove(guidString);
                ZalvitixLog.SqLog.Log("服务Sqray - CFunctionServer -" + guidString + "已关闭", ZalvitixLog.LogLevel.Info);
            }
        }
    }
}
