/*
 * Carries a note's author, text, timestamp and position between the data-layer IAnnotation and its
 * serialized form, with height and width fixed at -1. The internal constructor reads an
 * IAnnotation, and UpdateDataLayer writes author, text, left, top and timestamp back; neither of
 * them touches AnnotationId, StickyNoteId or the size. With no Equals override of its own, a note
 * compares by type and Layout's four geometry values only, so notes that differ only in text or
 * author are equal.
 */
using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public class StickyNote : Layout
    {
        [DataMember(Name = "author")]
        public string Author { get; set; }
        [DataMember(Name = "text")]
        public string Text { get; set; }
        [DataMember(Name = "timestamp")]
        public DateTime? Timestamp { get; set; }
        /// <summary>
        /// Not a data member, so it is lost in serialization; only code inside the assembly can set
        /// it.
        /// </summary>
        public int PageIndex { get; internal set; }

        public StickyNote(string author, string text, int left, int top, DateTime timestamp)
            : base(
                -1, -1, left, top) //use bitmap dimensions/unknown height/width (in this case altered by creator)
        {
            Author = author;
            Text = text;
            Timestamp = timestamp;
        }

        public StickyNote(string author, string text, int left, int top, DateTime timestamp, float? annotationId)
            : this(author, text, left, top, timestamp)
        {
            AnnotationId = annotationId;
        }

        /// <summary>
        /// The id of the image annotation the note was read from, if any.
        /// </summary>
        [DataMember(Name = "annotationId")]
        public float? AnnotationId { get; set; }

        /// <summary>
        /// The id the document viewer knows the note by, if any.
        /// </summary>
        [DataMember(Name = "stickyNoteId")]
        public Guid? StickyNoteId { get; set; }

        /// <summary>
        /// Leaves AnnotationId and StickyNoteId null.
        /// </summary>
        internal StickyNote(IAnnotation dlAnnotation)
            : this(dlAnnotation.Author, dlAnnotation.Text, dlAnnotation.Left, dlAnnotation.Top, dlAnnotation.Timestamp)
        { }

        internal IAnnotation UpdateDataLayer(IAnnotation dlAnnotation)
        {
            dlAnnotation.Author = Author;
            dlAnnotation.Text = Text;
            dlAnnotation.Left = Left;
            dlAnnotation.Top = Top;
            // Timestamp can be null only after deserialization or a direct set, because both
            // constructors take a non-null DateTime; a null is stored as DateTime.MinValue.
            dlAnnotation.Timestamp = Timestamp ?? DateTime.MinValue;
            return dlAnnotation;
        }

        /// <summary>
        /// Has no entries for Height or Width, which on a note hold the -1 placeholders.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary
            <string, Func<IAnnotation, object>> DLGetters =
                new System.Collections.Generic.Dictionary<string, Func<IAnnotation, object>>()
                {
                    {"9335F2D66B904A7EB76F6689C33A2E2E", (a) => a.Text},
                    {"E3345EB5CE7648A894D792C204B44C76", (a) => a.Author},
                    {"4B28A29F1AA4463488A81C4263C48B77", (a) => a.Timestamp},
                    {"BC0BFE7CE83D448D86EF1EBB1308415E", (a) => a.Top},
                    {"9B3664814F774B37A0E8BA94288EFF4C", (a) => a.Left}
                };

        public static bool GetSystemPropertyValue(IAnnotation dlAnnotation, string fieldId, out object value, out Type type)
        {
            return Utils.GetPropertyValueFromDict(DLGetters, dlAnnotation, fieldId, out value, out type);
        }
    }
}
