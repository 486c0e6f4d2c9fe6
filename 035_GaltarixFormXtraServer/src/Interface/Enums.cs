using System;

namespace Galtarix.FormXtra.Server.Interface
{
    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface
    /// </summary>
    [Flags]
    public enum Language
    {
        /// <summary>
        /// Powers of two, so languages combine with bitwise OR, e.g. English | French is 5.
        /// </summary>
        English = 1,
        German = 2,
        French = 4,
        Russian = 8,
        BrazilianPortuguese = 16,
        LatinAmericanSpanish = 32
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface
    /// </summary>
    public enum LineRemovalMode
    {
        None = 0,
        VerticalLines = 1,
        HorizontalLines = 2,
        /// <summary>
        /// Set to 1 | 2 so it equals both single modes combined, but the enum is not marked Flags.
        /// </summary>
        VerticalAndHorizontalLines = 3,
        VerticalAndHorizontalDashLines = 4
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface
    /// </summary>
    public enum PhoneFormat
    {
        SevenOrTenDigit = 0,
        TenDigit = 1,
        SevenDigit = 2,
        AreaCode = 3
    }

    /// <summary>
    /// Values are fixed wire or interop constants, not 0-based; the trailing comments give each hex
    /// value in decimal, e.g. 0x030_101 is 196_865. Renumbering breaks callers that store or pass
    /// the raw integer.
    /// </summary>
    public enum PixelFormat
    {
        Format24bppRgb = 0x021_808,  //  137_224

        Format1bppIndexed = 0x030_101,  //  196_865
        
        Format8bppIndexed = 0x030_803   //  198_659
    }

    /// <summary>
    /// Byte-sized so the request kind fits in one byte; NONE is 0, the default of an unset field.
    /// </summary>
    public enum Request : byte
    {
        NONE,
        RecognitionRequest,
        ShutdownRequest,
        Content,
        CreateResponse,
        Headers,
    }

    public enum Response : byte
    {
        NONE,
        RecognitionResponse,
        ErrorResponse
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface
    /// </summary>
    public enum SpeedAccuracyMode
    {
        Accuracy=0,
        Speed=1,
        Default=2
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface
    /// </summary>
    [Flags]
    public enum WritingStyle
    {
        Cursive = 0x0001,
        Handprint = 0x0002,
        BoxedHandprint = 0x0004
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface; the values pass to the engine as numbers.
    /// </summary>
    public enum FieldType
    {
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface; the values pass to the engine as numbers.
    /// </summary>
    public enum DateFormat
    {
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface; the values pass to the engine as numbers.
    /// </summary>
    public enum Country
    {
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface; the values pass to the engine as numbers.
    /// </summary>
    public enum FullNameFormat
    {
    }

    /// <summary>
    /// Documentation in Galtarix.FormXtra.Engine.Interface; the values pass to the engine as numbers.
    /// </summary>
    public enum BoxRemovalMode
    {
    }
}
