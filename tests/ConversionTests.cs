/*
 * Runs SqSdpc2Svs and SqSdpc2Tiff on a CFunction in the test process. On success the tests expect
 * SqSuccess, a progress of 100 and a target identical byte for byte to the source. A missing
 * source must give SqOpenFileError, and a target in a missing folder must give SqWriteFileError.
 */
using System;
using System.IO;
using Xunit;

namespace CFunctionInterface.Tests
{
    /// <summary>
    /// Slide conversion through CFunction.
    /// </summary>
    public class ConversionTests
    {
        private readonly CFunction function = new CFunction();
        /// <summary>
        /// All three arrays hold zeros, the same shape as in the example and the server test.
        /// </summary>
        private readonly SqImageEncodeClass.SqColorParam param = new SqImageEncodeClass.SqColorParam { Gamma = new float[3], RGB = new short[3], HsvRate = new float[3] };

        [Fact]
        public void ConversionsCopyTheSourceWithTheProgressAt100()
        {
            // A new GUID-named folder keeps runs apart. It is removed recursively at the end, but
            // only if every assert before that passes.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            byte[] slide = new byte[300000];
            // Seed 6 gives the same 300000 bytes on every run.
            new Random(6).NextBytes(slide);
            string source = Path.Combine(folder, "slide.sdpc");
            File.WriteAllBytes(source, slide);

            Assert.Equal((int)SqImageEncodeClass.SqError.SqSuccess, function.SqSdpc2Svs(source, Path.Combine(folder, "slide.svs"), 90, false, false, param));
            // SqReturnProPer is read after the call returns and must report 100.0.
            Assert.Equal(100.0, function.SqReturnProPer());
            Assert.Equal(slide, File.ReadAllBytes(Path.Combine(folder, "slide.svs")));

            Assert.Equal((int)SqImageEncodeClass.SqError.SqSuccess, function.SqSdpc2Tiff(source, Path.Combine(folder, "slide.tiff"), 90, false, param));
            Assert.Equal(100.0, function.SqReturnProPer());
            Assert.Equal(slide, File.ReadAllBytes(Path.Combine(folder, "slide.tiff")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ConversionsReportASourceThatCantBeOpenedAndATargetThatCantBeWritten()
        {
            // This folder is never created, so a path under it can be neither read nor written.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // GetTempFileName creates a real empty file. That leaves the unwritable target as the
            // only cause of the Tiff failure.
            string source = Path.GetTempFileName();

            Assert.Equal((int)SqImageEncodeClass.SqError.SqOpenFileError, function.SqSdpc2Svs(Path.Combine(folder, "missing.sdpc"), Path.Combine(folder, "slide.svs"), 90, false, false, param));
            Assert.Equal((int)SqImageEncodeClass.SqError.SqWriteFileError, function.SqSdpc2Tiff(source, Path.Combine(folder, "slide.tiff"), 90, false, param));
            File.Delete(source);
        }
    }
}
