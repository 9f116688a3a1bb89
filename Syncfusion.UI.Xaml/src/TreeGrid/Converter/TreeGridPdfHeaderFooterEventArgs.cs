using Syncfusion.Pdf;
using Syncfusion.UI.Xaml.Grid;
using System;

namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
     /// <summary>
    /// Provides data for the Header and footer templating of the exported pdfdocument.
    /// </summary>

    public sealed class TreeGridPdfHeaderFooterEventArgs : GridEventArgs
    {
        /// <summary>
        /// The instance of <see cref="Syncfusion.Pdf.PdfPage"/>.
        /// </summary>
        public readonly PdfPage PdfPage;

        /// <summary>
        /// Initializes a new instance class of <see cref="TreeGridPdfHeaderFooterEventArgs"/>.
        /// </summary>
        /// <param name="treeGrid">Represents the instance of class <see cref="SfTreeGrid">TreeGrid</see>.</param>
        /// <param name="pdfPage">Represents the instance of class <see cref="Syncfusion.Pdf.PdfPage">PdfPage</see>.</param>
        /// <param name="pdfDocumentTemplate">Represents the instance of class <see cref="Syncfusion.Pdf.PdfDocumentTemplate">PdfDocumentTemplate</see>.</param>
        public TreeGridPdfHeaderFooterEventArgs(SfTreeGrid treeGrid, PdfPage pdfPage, PdfDocumentTemplate pdfDocumentTemplate)
            : base(treeGrid)
        {
            // The page is the first one of the document; pages added by pagination are not exposed
            // here.
            this.PdfPage = pdfPage;
            // Templates set here repeat across all pages of the document.
            this.PdfDocumentTemplate = pdfDocumentTemplate;
        }

        /// <summary>
        /// The instance of <see cref="Syncfusion.Pdf.PdfDocumentTemplate"/>.
        /// </summary>
        public PdfDocumentTemplate PdfDocumentTemplate
        {
            get;
            private set;
        }
    }
}
