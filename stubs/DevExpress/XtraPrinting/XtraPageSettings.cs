// Stand-in for DevExpress XtraPrinting's page settings: paper kind, orientation and margins (hundredths of an inch), and the useful page size they leave.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    public class XtraPageSettings
    {
        private PaperKind paperKind = PaperKind.A4;
        private SizeF paperMM = new SizeF(210, 297);

        public bool Landscape;
        public int LeftMargin = 100;
        public int RightMargin = 100;
        public int TopMargin = 100;
        public int BottomMargin = 100;

        /// <summary>The paper; a kind with no size in the table below (Custom) keeps the size it had.</summary>
        public PaperKind PaperKind
        {
            get { return paperKind; }
            set
            {
                paperKind = value;
                SizeF size;
                if (Sizes.TryGetValue(value, out size)) paperMM = size;
            }
        }

        /// <summary>The paper less the margins, in hundredths of an inch, oriented.</summary>
        public SizeF UsefulPageSize
        {
            get
            {
                SizeF page = PageSizeMM;
                return new SizeF(page.Width / 0.254f - LeftMargin - RightMargin, page.Height / 0.254f - TopMargin - BottomMargin);
            }
        }

        /// <summary>The oriented paper in millimetres.</summary>
        internal SizeF PageSizeMM
        {
            get { return Landscape ? new SizeF(paperMM.Height, paperMM.Width) : paperMM; }
        }

        /// <summary>The area inside the margins, in millimetres from the paper's corner.</summary>
        internal RectangleF UsefulAreaMM
        {
            get
            {
                SizeF useful = UsefulPageSize;
                return new RectangleF(LeftMargin * 0.254f, TopMargin * 0.254f, useful.Width * 0.254f, useful.Height * 0.254f);
            }
        }

        internal void ApplyTo(PageSettings settings)
        {
            // A PaperSize built from a name and a size reports Kind Custom, so TakeFrom on
            // settings this method filled sets PaperKind to Custom with the size rounded to
            // hundredths of an inch: A4's 210 mm is written as 827 and read back as 210.058 mm.
            settings.PaperSize = new PaperSize(paperKind.ToString(), (int)System.Math.Round(paperMM.Width / 0.254f), (int)System.Math.Round(paperMM.Height / 0.254f));
            settings.Landscape = Landscape;
            settings.Margins = new Margins(LeftMargin, RightMargin, TopMargin, BottomMargin);
        }

        /// <summary>Takes paper, orientation and margins back from a page setup dialog.</summary>
        internal void TakeFrom(PageSettings settings)
        {
            PaperKind = settings.PaperSize.Kind;
            if (settings.PaperSize.Kind == PaperKind.Custom)
                paperMM = new SizeF(settings.PaperSize.Width * 0.254f, settings.PaperSize.Height * 0.254f);
            Landscape = settings.Landscape;
            LeftMargin = settings.Margins.Left;
            RightMargin = settings.Margins.Right;
            TopMargin = settings.Margins.Top;
            BottomMargin = settings.Margins.Bottom;
        }

        private static SizeF MM(float w, float h) { return new SizeF(w, h); }
        private static SizeF In(float w, float h) { return new SizeF(w * 25.4f, h * 25.4f); }

        /// <summary>Portrait paper sizes of the paper kinds, in millimetres.</summary>
        private static readonly Dictionary<PaperKind, SizeF> Sizes = new Dictionary<PaperKind, SizeF>
        {
            { PaperKind.A2, MM(420, 594) }, { PaperKind.A3, MM(297, 420) }, { PaperKind.A3Extra, MM(322, 445) },
            { PaperKind.A3ExtraTransverse, MM(322, 445) }, { PaperKind.A3Rotated, MM(420, 297) }, { PaperKind.A3Transverse, MM(297, 420) },
            { PaperKind.A4, MM(210, 297) }, { PaperKind.A4Extra, MM(236, 322) }, { PaperKind.A4Plus, MM(210, 330) },
            { PaperKind.A4Rotated, MM(297, 210) }, { PaperKind.A4Small, MM(210, 297) }, { PaperKind.A4Transverse, MM(210, 297) },
            { PaperKind.A5, MM(148, 210) }, { PaperKind.A5Extra, MM(174, 235) }, { PaperKind.A5Rotated, MM(210, 148) },
            { PaperKind.A5Transverse, MM(148, 210) }, { PaperKind.A6, MM(105, 148) }, { PaperKind.A6Rotated, MM(148, 105) },
            { PaperKind.APlus, MM(227, 356) }, { PaperKind.B4, MM(257, 364) }, { PaperKind.B4Envelope, MM(250, 353) },
            { PaperKind.B4JisRotated, MM(364, 257) }, { PaperKind.B5, MM(182, 257) }, { PaperKind.B5Envelope, MM(176, 250) },
            { PaperKind.B5Extra, MM(201, 276) }, { PaperKind.B5JisRotated, MM(257, 182) }, { PaperKind.B5Transverse, MM(182, 257) },
            { PaperKind.B6Envelope, MM(176, 125) }, { PaperKind.B6Jis, MM(128, 182) }, { PaperKind.B6JisRotated, MM(182, 128) },
            { PaperKind.BPlus, MM(305, 487) }, { PaperKind.C3Envelope, MM(324, 458) }, { PaperKind.C4Envelope, MM(229, 324) },
            { PaperKind.C5Envelope, MM(162, 229) }, { PaperKind.C65Envelope, MM(114, 229) }, { PaperKind.C6Envelope, MM(114, 162) },
            { PaperKind.CSheet, In(17, 22) }, { PaperKind.DLEnvelope, MM(110, 220) }, { PaperKind.DSheet, In(22, 34) },
            { PaperKind.ESheet, In(34, 44) }, { PaperKind.Executive, In(7.25f, 10.5f) }, { PaperKind.Folio, In(8.5f, 13) },
            { PaperKind.GermanLegalFanfold, In(8.5f, 13) }, { PaperKind.GermanStandardFanfold, In(8.5f, 12) },
            { PaperKind.InviteEnvelope, MM(220, 220) }, { PaperKind.IsoB4, MM(250, 353) }, { PaperKind.Ledger, In(17, 11) },
            { PaperKind.Legal, In(8.5f, 14) }, { PaperKind.LegalExtra, In(9.275f, 15) }, { PaperKind.Letter, In(8.5f, 11) },
            { PaperKind.LetterExtra, In(9.275f, 12) }, { PaperKind.LetterExtraTransverse, In(9.275f, 12) },
            { PaperKind.LetterPlus, In(8.5f, 12.69f) }, { PaperKind.LetterRotated, In(11, 8.5f) }, { PaperKind.LetterSmall, In(8.5f, 11) },
            { PaperKind.LetterTransverse, In(8.275f, 11) }, { PaperKind.MonarchEnvelope, In(3.875f, 7.5f) }, { PaperKind.Note, In(8.5f, 11) },
            { PaperKind.Number10Envelope, In(4.125f, 9.5f) }, { PaperKind.Number11Envelope, In(4.5f, 10.375f) },
            { PaperKind.Number12Envelope, In(4.75f, 11) }, { PaperKind.Number14Envelope, In(5, 11.5f) },
            { PaperKind.Number9Envelope, In(3.875f, 8.875f) }, { PaperKind.PersonalEnvelope, In(3.625f, 6.5f) },
            { PaperKind.Quarto, MM(215, 275) }, { PaperKind.Standard10x11, In(10, 11) }, { PaperKind.Standard10x14, In(10, 14) },
            { PaperKind.Standard11x17, In(11, 17) }, { PaperKind.Standard12x11, In(12, 11) }, { PaperKind.Standard15x11, In(15, 11) },
            { PaperKind.Standard9x11, In(9, 11) }, { PaperKind.Statement, In(5.5f, 8.5f) }, { PaperKind.Tabloid, In(11, 17) },
            { PaperKind.TabloidExtra, In(11.69f, 18) }, { PaperKind.USStandardFanfold, In(14.875f, 11) }
        };
    }
}
