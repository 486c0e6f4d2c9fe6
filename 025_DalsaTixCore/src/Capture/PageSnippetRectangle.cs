/*
 * Holds a rectangle on a page rendition, keyed by document, page and rendition name, with integer
 * position and size.
 */
using System;

namespace DalsaTix.Core.Capture
{
    class PageSnippetRectangle
    {
        public string DocId { get; set;}
        public string PageId { get; set;}
        public string RenditionName { get; set; }
        public Int32 X { get; set; }
        public Int32 Y { get; set; }
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
    }
}
