// Zendania.A55.DocumentProcessor: the product's document processor library, missing from the fragment.
// Declared here with the members Entities/File.cs calls; the work is done by the document processor issue.
using System;

namespace Zendania.A55.DocumentProcessor.Ocr
{
    public static class Processor
    {
        /// <summary>
        /// Same values as File.PdfQualityType, which is cast to it.
        /// </summary>
        public enum PdfQualityType
        {
            Standard,
            ReducedBlackWhite,
            ReducedColored = 3
        }

        public class ProcessorSettings
        {
            public bool AddRecognizedTextToDocument { get; set; }

            public bool SaveImagesAsPdf { get; set; }

            public PdfQualityType PdfQuality { get; set; }
        }

        /// <summary>
        /// Returns the recognised text; converted content and type come back when isConverted is true.
        /// </summary>
        public static string OpticalCharacterRecognition(byte[] content, string contentType, ProcessorSettings settings, out bool isConverted, out byte[] convertedContent, out string convertedContentType)
        {
            throw new NotImplementedException();
        }
    }
}
