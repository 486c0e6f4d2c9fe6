/*
 * CaptureAnnotation is a serializable data contract for a sticky note, holding its author, text,
 * optional time stamp, position and page index. Its second constructor copies these values from a
 * KTAPl.StickyNote, and ConvertToDocumentServicesStickyNote builds one back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using KTAPl = Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class CaptureAnnotation
    {
        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Nullable, so an annotation made with the parameterless constructor, or deserialized
        /// without this member, has no time stamp until one is set.
        /// </summary>
        [DataMember]
        public DateTime? Timestamp { get; set; }

        [DataMember(IsRequired = false)]
        public int Left { get; set; }

        [DataMember(IsRequired = false)]
        public int Top { get; set; }

        [DataMember(IsRequired = false)]
        public int PageIndex { get; set; }

        public CaptureAnnotation() { Initialize(); }

        public CaptureAnnotation(KTAPl.StickyNote annotation)
        {
            // The argument is checked before any of its members are read.
            ArgumentValidator.ValidateForNotNull("annotaion", annotation);

            Initialize();

            Author = annotation.Author;
            Text = annotation.Text;
            Timestamp = annotation.Timestamp;

            Left = annotation.Left;
            Top = annotation.Top;
            PageIndex = annotation.PageIndex;
        }

        /// <summary>
        /// The document services sticky note with the same values; a missing time stamp becomes
        /// the current time.
        /// </summary>
        public KTAPl.StickyNote ConvertToDocumentServicesStickyNote()
        {
            // DateTime.Now is local time and is read on each call, so two conversions of a note
            // without a time stamp get different stamps.
            return new KTAPl.StickyNote(Author, Text, Left, Top, Timestamp ?? DateTime.Now) { PageIndex = PageIndex };
        }

        private void Initialize() { }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
