/*
 * Builds a read-only snapshot of one stored page for the API layer: the constructor reads every
 * value from the page entity once and stores it in a property with a private setter. Binary parts
 * such as text lines and the source image are wrapped in BinaryData objects that carry the context
 * and the owning page. Annotations and barcodes are copied into fixed lists. Classification
 * results are wrapped rather than copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
	internal class PageInfo : IPageInfo, IExtendedDataInfo, IContextObject
	{
		public PageInfo(PageEntity page, RepositoryContext context)
		{
            // Both arguments are checked before any use, so a null fails with
            // ArgumentNullException and not partway through the copying.
            if (page == null)
                throw new ArgumentNullException("page");
            if (context == null)
                throw new ArgumentNullException("context");

			Context = context;
			Id = page.GetIdAsString();
			// page.Parent is not checked here and must be set, or this line throws
			// NullReferenceException.
			DocumentId = page.Parent.GetIdAsString();
			// An explicit cast with no range check, so a stored value with no matching
			// RotationType member still comes through as a number.
			Rotation = (RotationType)page.Rotation;
			SplitPage = page.SplitPage;
			Rejected = page.Rejected;
			RejectionReason = page.RejectionReason;
			// The text data stays null when the page has no text-lines entity, so callers must
			// check it before reading.
			TextData = page.TextLinesBinaryDataEntity != null ? new BinaryData(page.TextLinesBinaryDataEntity, Context, page) : null;
			SourceFile = page.ImageFile != null ? new BinaryData(page.ImageFile, Context, page) : null;
			// ToList copies the annotations at construction, and AsReadOnly makes later Add or
			// Remove calls on the result throw.
			Annotations = new AnnotationsCollection(page).ToList().AsReadOnly();
			Barcodes = new Collection.BarcodesCollection(page).ToList().AsReadOnly();
			// These three wrap the entity's result collections directly instead of copying them
			// into a list.
			ContentClassificationResults = new Collection.ReadOnlyCollection<ClassificationResult>(page.ContentClassificationResults);
			LayoutClassificationResults = new Collection.ReadOnlyCollection<ClassificationResult>(page.LayoutClassificationResults);
			TdsResults = new Collection.ReadOnlyCollection<ClassificationResult>(page.TdsResults);
			RightToLeft = page.RightToLeft;
			Side = (PageSide)page.Side;
			SheetId = page.SheetId;
			// Width and height are put into one Size, for example 2480 and 3508 give Size(2480,
			// 3508).
			Size = new System.Drawing.Size(page.Width, page.Height);
			HorizontalResolution = page.HorizontalResolution;
			VerticalResolution = page.VerticalResolution;
            RejectedByFailure = page.RejectedByFailure;
		}


		public RepositoryContext Context { get; private set; }

		public string Id { get; private set; }

		public string DocumentId { get; private set; }

		public RotationType Rotation { get; private set; }

		public bool SplitPage { get; private set; }

		public bool Rejected { get; private set; }

		public string RejectionReason { get; private set; }

		public IBinaryData TextData { get; private set; }

		public IList<IAnnotation> Annotations { get; private set; }

		public IList<IBarcode> Barcodes { get; private set; }

		public bool RightToLeft { get; private set; }

		public Api.IReadOnlyCollection<ClassificationResult> ContentClassificationResults { get; private set; }

		public Api.IReadOnlyCollection<ClassificationResult> LayoutClassificationResults { get; private set; }

		public Api.IReadOnlyCollection<ClassificationResult> TdsResults { get; private set; }

		public PageSide Side { get; private set; }

		public string SheetId { get; private set; }

		public IBinaryData SourceFile { get; private set; }

		public System.Drawing.Size Size { get; private set; }

		public float HorizontalResolution { get; private set; }

		public float VerticalResolution { get; private set; }

        public bool RejectedByFailure { get; private set; }
	}
}
