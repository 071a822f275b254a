/*
 * The first test gets an object from GetCFunctionInterface using the test assembly's folder. It
 * checks that the object is a transparent proxy with the caller's GuidString, runs a decode and a
 * conversion through it, then closes the same GUID twice and an unknown GUID once without an
 * exception. The second test points at an empty folder and requires GetCFunctionInterface to throw
 * within 10 seconds rather than hang.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using Xunit;
using ZXing;

namespace CFunctionInterface.Tests
{
    /// <summary>
    /// The library starts CFunctionServer.exe from the test's own folder and is reached through a
    /// proxy.
    /// </summary>
    public class ServerTests
    {
        [Fact]
        public void CallsOnTheProxyRunInTheServerProcess()
        {
            // The folder ends with a separator, as AppDomain.BaseDirectory does in the example.
            string folder = Path.GetDirectoryName(typeof(ServerTests).Assembly.Location) + Path.DirectorySeparatorChar;
            CFunction caller = new CFunction();
            CFunction function = caller.GetCFunctionInterface(folder);
            Assert.True(RemotingServices.IsTransparentProxy(function));
            // Equal GUIDs show that the remote object reports the GUID its caller created.
            Assert.Equal(caller.GuidString, function.GuidString);

            string image = DecoderTests.Image(515, 288, BarcodeFormat.CODE_128, "THROUGH-IPC", 90, 150, 400, 90);
            Assert.Equal("THROUGH-IPC", function.DecodeBarcodeByZbar(image, 515, 288));

            string source = Path.GetTempFileName();
            string target = source + ".svs";
            File.WriteAllBytes(source, new byte[] { 1, 2, 3, 4, 5 });
            var param = new SqImageEncodeClass.SqColorParam { Gamma = new float[3], RGB = new short[3], HsvRate = new float[3] };
            Assert.Equal((int)SqImageEncodeClass.SqError.SqSuccess, function.SqSdpc2Svs(source, target, 90, false, false, param));
            Assert.Equal(100.0, function.SqReturnProPer());
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(target));
            File.Delete(source);
            File.Delete(target);

            // Closing the same GUID twice, and then a GUID never opened, must not throw.
            CFunction.CloseInterface(caller.GuidString);
            CFunction.CloseInterface(caller.GuidString);
            CFunction.CloseInterface(Guid.NewGuid().ToString());
        }

        [Fact]
        public async Task AServerThatCannotStartIsReportedToTheCaller()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            // Task.Run lets a hang be detected. Record.Exception returns the exception instead of
            // failing the test.
            Task<Exception> call = Task.Run(() => Record.Exception(() => new CFunction().GetCFunctionInterface(folder)));
            // WhenAny returns the call task only if it finishes before the 10-second delay.
            Assert.Same(call, await Task.WhenAny(call, Task.Delay(10000)));
            Assert.NotNull(await call);
            // The non-recursive delete succeeds only if the folder is still empty.
            Directory.Delete(folder);
        }
    }
}
