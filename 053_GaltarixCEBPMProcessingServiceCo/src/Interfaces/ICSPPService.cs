using System.Collections.Generic;
using System.ServiceModel;
using Galtarix.CEBPM.DataLayer.Imaging;

namespace Galtarix.CEBPM.ProcessingService.Interfaces
{
    /// <summary>
    /// The processing service (capture server pre-processing) that a worker host process serves to
    /// the transformation server: bar and patch code detection, image enhancement, image quality
    /// analysis and PDF split, merge and creation.
    /// </summary>
    [ServiceContract]
    public interface ICSPPService
    {
        [OperationContract]
        [FaultContract(typeof(ProcessingServiceFault))]
        [FaultContract(typeof(InvalidDataTypeFault))]
        BarcodeResult DetectBarcode(BarcodeDetectionTask task);

        [OperationContract]
        [FaultContract(typeof(ProcessingServiceFault))]
        [FaultContract(typeof(InvalidDataTypeFault))]
        EnhancementResult ProcessImage(EnhanceImageTask task);

        [OperationContract]
        [FaultContract(typeof(ProcessingServiceFault))]
        ImageQualityResult AnalyseImageQuality(ImageQualityTask imageQualityTask);

        [OperationContract]
        [FaultContract(typeof(ProcessingServiceFault))]
        List<PdfSplitPage> SplitPdf(string inputFile, string pageFolder, List<string> passwords);

        [OperationContract]
        [FaultContract(typeof(ProcessingServiceFault))]
        void MergePdfs((string, ImageRotation)[] pageFiles, string outputFile, PdfMetadata metaData);

        [OperationContract]
        [FaultContract(typeof(ProcessingServiceFault))]
        void PdfCreate((string, string)[] pages, string outputFile, int version, int compliance,
            OptimizationSettings optimizationSettings, bool autoTag, PdfMetadata metaData, List<string> embeddedFiles);

        [OperationContract(IsOneWay = true)]
        void ExitHostProcess();
    }
}
