namespace Galtarix.Common.ImageProcessing.PDF
{
}
