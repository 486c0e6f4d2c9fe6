/*
 * Serializable page rectangle that copies the page index and the height, width, top and left from
 * a data-layer rectangle; only the page index is declared here, as JSON member "p".
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public class PageRectangle : Layout
    {
        [DataMember(Name = "p", Order = 1)]
        public Int32 PageIndex;

        public PageRectangle(Galtarix.CEBPM.DataLayer.Api.IPageRectangle dlRectangle) 
        {
            PageIndex = dlRectangle.PageIndex;
            Height = dlRectangle.Height;
            Width = dlRectangle.Width;
            Top = dlRectangle.Top;
            Left = dlRectangle.Left;
        }        
    }
}
