// Stand-in for the FormXtra handwriting recognition engine's interface assembly
// (Galtarix.FormXtra.Engine.Interface), which is not in the tree and not served: the types the
// FormXtra server passes to the engine, with the members it uses.
using System;
using System.Collections.Generic;

namespace Galtarix.FormXtra.Engine.Interface
{
    /// <summary>The recognition engine.</summary>
    public interface IEngine
    {
        RecognitionResult Recognize(Image image, RecognitionSettings settings);
    }

    /// <summary>A field image: raw rows of <see cref="Stride"/> bytes.</summary>
    public class Image
    {
        public Image(int width, int height, int stride, int dpi, PixelFormat pixelFormat, ArraySegment<byte> bytes)
        {
            Width = width;
            Height = height;
            Stride = stride;
            Dpi = dpi;
            PixelFormat = pixelFormat;
            Bytes = bytes;
        }

        public int Width { get; }
        public int Height { get; }
        public int Stride { get; }
        public int Dpi { get; }
        public PixelFormat PixelFormat { get; }
        public ArraySegment<byte> Bytes { get; }
    }

    /// <summary>The date range a date field may hold.</summary>
    public class ValidDates
    {
        public ValidDates(string startDate, string endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public string StartDate { get; }
        public string EndDate { get; }
    }

    /// <summary>How one field is to be recognised.</summary>
    public class RecognitionSettings
    {
        public RecognitionSettings(Language language, FieldType fieldType, WritingStyle writingStyle, SpeedAccuracyMode speedAccuracyMode,
            string[] vocabularyFiles, PhoneFormat phoneFormat, DateFormat dateFormat, ValidDates validDates, Country countryISO,
            bool useCheckSum, string template, string specialCharset, FullNameFormat fullNameFormat, bool removeNoise,
            LineRemovalMode lineRemovalMode, BoxRemovalMode boxRemovalMode, bool deskew)
        {
            Language = language;
            FieldType = fieldType;
            WritingStyle = writingStyle;
            SpeedAccuracyMode = speedAccuracyMode;
            VocabularyFiles = vocabularyFiles;
            PhoneFormat = phoneFormat;
            DateFormat = dateFormat;
            ValidDates = validDates;
            CountryISO = countryISO;
            UseCheckSum = useCheckSum;
            Template = template;
            SpecialCharset = specialCharset;
            FullNameFormat = fullNameFormat;
            RemoveNoise = removeNoise;
            LineRemovalMode = lineRemovalMode;
            BoxRemovalMode = boxRemovalMode;
            Deskew = deskew;
        }

        public Language Language { get; }
        public FieldType FieldType { get; }
        public WritingStyle WritingStyle { get; }
        public SpeedAccuracyMode SpeedAccuracyMode { get; }
        public string[] VocabularyFiles { get; }
        public PhoneFormat PhoneFormat { get; }
        public DateFormat DateFormat { get; }
        public ValidDates ValidDates { get; }
        public Country CountryISO { get; }
        public bool UseCheckSum { get; }
        public string Template { get; }
        public string SpecialCharset { get; }
        public FullNameFormat FullNameFormat { get; }
        public bool RemoveNoise { get; }
        public LineRemovalMode LineRemovalMode { get; }
        public BoxRemovalMode BoxRemovalMode { get; }
        public bool Deskew { get; }
    }

    /// <summary>The text of a field and its characters.</summary>
    public class RecognitionResult
    {
        public RecognitionResult(string textResult, int confidence, IList<CharacterResult> characters)
        {
            TextResult = textResult;
            Confidence = confidence;
            Characters = characters;
        }

        public string TextResult { get; }
        public int Confidence { get; }
        public IList<CharacterResult> Characters { get; }
    }

    /// <summary>One recognised character and its box.</summary>
    public class CharacterResult
    {
        public CharacterResult(char result, int confidence, int left, int top, int width, int height)
        {
            Result = result;
            Confidence = confidence;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public char Result { get; }
        public int Confidence { get; }
        public int Left { get; }
        public int Top { get; }
        public int Width { get; }
        public int Height { get; }
    }

    [Flags]
    public enum Language
    {
        English = 1,
        German = 2,
        French = 4,
        Russian = 8,
        BrazilianPortuguese = 16,
        LatinAmericanSpanish = 32
    }

    public enum LineRemovalMode
    {
        None = 0,
        VerticalLines = 1,
        HorizontalLines = 2,
        VerticalAndHorizontalLines = 3,
        VerticalAndHorizontalDashLines = 4
    }

    public enum PhoneFormat
    {
        SevenOrTenDigit = 0,
        TenDigit = 1,
        SevenDigit = 2,
        AreaCode = 3
    }

    public enum PixelFormat
    {
        Format24bppRgb = 0x021_808,
        Format1bppIndexed = 0x030_101,
        Format8bppIndexed = 0x030_803
    }

    public enum SpeedAccuracyMode
    {
        Accuracy = 0,
        Speed = 1,
        Default = 2
    }

    [Flags]
    public enum WritingStyle
    {
        Cursive = 0x0001,
        Handprint = 0x0002,
        BoxedHandprint = 0x0004
    }

    public enum FieldType
    {
    }

    public enum DateFormat
    {
    }

    public enum Country
    {
    }

    public enum FullNameFormat
    {
    }

    public enum BoxRemovalMode
    {
    }
}
