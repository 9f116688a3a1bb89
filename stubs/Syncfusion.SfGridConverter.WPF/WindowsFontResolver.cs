// Part of the Syncfusion.Pdf stand-in: gives PDFsharp the font files of the Windows font folder for the families the
// export uses (Segoe UI, Arial, Times New Roman); any other family is drawn with Arial.
using System;
using System.IO;
using PdfSharp.Fonts;

namespace Syncfusion.Pdf.Graphics
{
    class WindowsFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string file;
            switch (familyName.ToLowerInvariant())
            {
                case "segoe ui": file = bold && italic ? "segoeuiz" : bold ? "segoeuib" : italic ? "segoeuii" : "segoeui"; break;
                case "times new roman": file = "times" + (bold && italic ? "bi" : bold ? "bd" : italic ? "i" : ""); break;
                default: file = "arial" + (bold && italic ? "bi" : bold ? "bd" : italic ? "i" : ""); break;
            }
            return new FontResolverInfo(file);
        }

        public byte[] GetFont(string faceName) =>
            File.ReadAllBytes(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), faceName + ".ttf"));
    }
}
