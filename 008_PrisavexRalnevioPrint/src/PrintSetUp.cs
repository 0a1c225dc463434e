/*
 * Copies saved print preferences onto a DevExpress PrintingSystem: paper kind, orientation and
 * four margins. Only the first PrintSetting entry is read. The paper name is matched by exact
 * string against PaperKind member names, and margins are converted from centimetre figures to
 * hundredths of an inch.
 */
using System;
using System.Drawing.Printing;

using DevExpress.XtraPrinting;

using Prisavex.Ralnevio.Manager;
using Prisavex.Ralnevio.Print;
using Prisavex.Ralnevio.Util;
using Prisavex.Ralnevio.Data;


namespace Prisavex.Ralnevio.Print
{
	public class PrintSetUp
	{
		public PrintSetUp()
		{
		}
        /// <summary>
        /// ps is only mutated, never reassigned, so the caller's PrintingSystem receives all
        /// changes.
        /// </summary>
        public void PagerSetUp(ref PrintingSystem ps, ref LocalSetting setting)
        {
            // Matching is exact and case-sensitive; a null or unrecognised name matches no case
            // and leaves the current PaperKind unchanged.
            string tempstring = setting.PrintSetting[0].PageSize;

            switch (tempstring)
            {
                // Each case label is spelled exactly as its PaperKind member, so a stored name
                // must use the same spelling.
                case "A2":
                    ps.PageSettings.PaperKind = PaperKind.A2;
                    break;
                case "A3":
                    ps.PageSettings.PaperKind = PaperKind.A3;
                    break;
                // Extra, Transverse and Rotated variants are separate names, not modifiers of A3.
                case "A3Extra":
                    ps.PageSettings.PaperKind = PaperKind.A3Extra;
                    break;
                case "A3ExtraTransverse":
                    ps.PageSettings.PaperKind = PaperKind.A3ExtraTransverse;
                    break;
                case "A3Rotated":
                    ps.PageSettings.PaperKind = PaperKind.A3Rotated;
                    break;
                case "A3Transverse":
                    ps.PageSettings.PaperKind = PaperKind.A3Transverse;
                    break;
                case "A4":
                    ps.PageSettings.PaperKind = PaperKind.A4;
                    break;
                case "A4Extra":
                    ps.PageSettings.PaperKind = PaperKind.A4Extra;
                    break;
                case "A4Plus":
                    ps.PageSettings.PaperKind = PaperKind.A4Plus;
                    break;
                case "A4Rotated":
                    ps.PageSettings.PaperKind = PaperKind.A4Rotated;
                    break;
                case "A4Small":
                    ps.PageSettings.PaperKind = PaperKind.A4Small;
                    break;
                case "A4Transverse":
                    ps.PageSettings.PaperKind = PaperKind.A4Transverse;
                    break;
                case "A5":
                    ps.PageSettings.PaperKind = PaperKind.A5;
                    break;
                case "A5Extra":
                    ps.PageSettings.PaperKind = PaperKind.A5Extra;
                    break;
                case "A5Rotated":
                    ps.PageSettings.PaperKind = PaperKind.A5Rotated;
                    break;
                case "A5Transverse":
                    ps.PageSettings.PaperKind = PaperKind.A5Transverse;
                    break;
                case "A6":
                    ps.PageSettings.PaperKind = PaperKind.A6;
                    break;
                case "A6Rotated":
                    ps.PageSettings.PaperKind = PaperKind.A6Rotated;
                    break;
                case "APlus":
                    ps.PageSettings.PaperKind = PaperKind.APlus;
                    break;
                // B and ISO B sizes; JIS and envelope variants each need their own stored name.
                case "B4":
                    ps.PageSettings.PaperKind = PaperKind.B4;
                    break;
                case "B4Envelope":
                    ps.PageSettings.PaperKind = PaperKind.B4Envelope;
                    break;
                case "B4JisRotated":
                    ps.PageSettings.PaperKind = PaperKind.B4JisRotated;
                    break;
                case "B5":
                    ps.PageSettings.PaperKind = PaperKind.B5;
                    break;
                case "B5Envelope":
                    ps.PageSettings.PaperKind = PaperKind.B5Envelope;
                    break;
                case "B5Extra":
                    ps.PageSettings.PaperKind = PaperKind.B5Extra;
                    break;
                case "B5JisRotated":
                    ps.PageSettings.PaperKind = PaperKind.B5JisRotated;
                    break;
                case "B5Transverse":
                    ps.PageSettings.PaperKind = PaperKind.B5Transverse;
                    break;
                case "B6Envelope":
                    ps.PageSettings.PaperKind = PaperKind.B6Envelope;
                    break;
                case "B6Jis":
                    ps.PageSettings.PaperKind = PaperKind.B6Jis;
                    break;
                case "B6JisRotated":
                    ps.PageSettings.PaperKind = PaperKind.B6JisRotated;
                    break;
                case "BPlus":
                    ps.PageSettings.PaperKind = PaperKind.BPlus;
                    break;
                // C-series envelope sizes.
                case "C3Envelope":
                    ps.PageSettings.PaperKind = PaperKind.C3Envelope;
                    break;
                case "C4Envelope":
                    ps.PageSettings.PaperKind = PaperKind.C4Envelope;
                    break;
                case "C5Envelope":
                    ps.PageSettings.PaperKind = PaperKind.C5Envelope;
                    break;
                case "C65Envelope":
                    ps.PageSettings.PaperKind = PaperKind.C65Envelope;
                    break;
                case "C6Envelope":
                    ps.PageSettings.PaperKind = PaperKind.C6Envelope;
                    break;
                // Engineering sheet sizes.
                case "CSheet":
                    ps.PageSettings.PaperKind = PaperKind.CSheet;
                    break;
                // Selects Custom here, but no paper dimensions are set in this method.
                case "Custom":
                    ps.PageSettings.PaperKind = PaperKind.Custom;
                    break;
                case "DLEnvelope":
                    ps.PageSettings.PaperKind = PaperKind.DLEnvelope;
                    break;
                case "DSheet":
                    ps.PageSettings.PaperKind = PaperKind.DSheet;
                    break;
                case "ESheet":
                    ps.PageSettings.PaperKind = PaperKind.ESheet;
                    break;
                // North American and other named office sizes.
                case "Executive":
                    ps.PageSettings.PaperKind = PaperKind.Executive;
                    break;
                case "Folio":
                    ps.PageSettings.PaperKind = PaperKind.Folio;
                    break;
                case "GermanLegalFanfold":
                    ps.PageSettings.PaperKind = PaperKind.GermanLegalFanfold;
                    break;
                case "GermanStandardFanfold":
                    ps.PageSettings.PaperKind = PaperKind.GermanStandardFanfold;
                    break;
                case "InviteEnvelope":
                    ps.PageSettings.PaperKind = PaperKind.InviteEnvelope;
                    break;
                case "IsoB4":
                    ps.PageSettings.PaperKind = PaperKind.IsoB4;
                    break;
                case "Ledger":
                    ps.PageSettings.PaperKind = PaperKind.Ledger;
                    break;
                case "Legal":
                    ps.PageSettings.PaperKind = PaperKind.Legal;
                    break;
                case "LegalExtra":
                    ps.PageSettings.PaperKind = PaperKind.LegalExtra;
                    break;
                case "Letter":
                    ps.PageSettings.PaperKind = PaperKind.Letter;
                    break;
                case "LetterExtra":
                    ps.PageSettings.PaperKind = PaperKind.LetterExtra;
                    break;
                case "LetterExtraTransverse":
                    ps.PageSettings.PaperKind = PaperKind.LetterExtraTransverse;
                    break;
                case "LetterPlus":
                    ps.PageSettings.PaperKind = PaperKind.LetterPlus;
                    break;
                case "LetterRotated":
                    ps.PageSettings.PaperKind = PaperKind.LetterRotated;
                    break;
                case "LetterSmall":
                    ps.PageSettings.PaperKind = PaperKind.LetterSmall;
                    break;
                case "LetterTransverse":
                    ps.PageSettings.PaperKind = PaperKind.LetterTransverse;
                    break;
                // Named envelope sizes.
                case "MonarchEnvelope":
                    ps.PageSettings.PaperKind = PaperKind.MonarchEnvelope;
                    break;
                case "Note":
                    ps.PageSettings.PaperKind = PaperKind.Note;
                    break;
                case "Number10Envelope":
                    ps.PageSettings.PaperKind = PaperKind.Number10Envelope;
                    break;
                case "Number11Envelope":
                    ps.PageSettings.PaperKind = PaperKind.Number11Envelope;
                    break;
                case "Number12Envelope":
                    ps.PageSettings.PaperKind = PaperKind.Number12Envelope;
                    break;
                case "Number14Envelope":
                    ps.PageSettings.PaperKind = PaperKind.Number14Envelope;
                    break;
                case "Number9Envelope":
                    ps.PageSettings.PaperKind = PaperKind.Number9Envelope;
                    break;
                case "PersonalEnvelope":
                    ps.PageSettings.PaperKind = PaperKind.PersonalEnvelope;
                    break;
                case "Quarto":
                    ps.PageSettings.PaperKind = PaperKind.Quarto;
                    break;
                // Standard sizes named by their dimensions in inches.
                case "Standard10x11":
                    ps.PageSettings.PaperKind = PaperKind.Standard10x11;
                    break;
                case "Standard10x14":
                    ps.PageSettings.PaperKind = PaperKind.Standard10x14;
                    break;
                case "Standard11x17":
                    ps.PageSettings.PaperKind = PaperKind.Standard11x17;
                    break;
                case "Standard12x11":
                    ps.PageSettings.PaperKind = PaperKind.Standard12x11;
                    break;
                case "Standard15x11":
                    ps.PageSettings.PaperKind = PaperKind.Standard15x11;
                    break;
                case "Standard9x11":
                    ps.PageSettings.PaperKind = PaperKind.Standard9x11;
                    break;
                case "Statement":
                    ps.PageSettings.PaperKind = PaperKind.Statement;
                    break;
                case "Tabloid":
                    ps.PageSettings.PaperKind = PaperKind.Tabloid;
                    break;
                case "TabloidExtra":
                    ps.PageSettings.PaperKind = PaperKind.TabloidExtra;
                    break;
                case "USStandardFanfold":
                    ps.PageSettings.PaperKind = PaperKind.USStandardFanfold;
                    break;
            }
            
            // Orientation is set explicitly either way, so a value left from an earlier call does
            // not carry over.
            if (setting.PrintSetting[0].Landscape)
            {

                ps.PageSettings.Landscape = true;
            }
            else
            {
                ps.PageSettings.Landscape = false;
            }

            // value * 100 / 2.54 turns a centimetre figure into hundredths of an inch;
            // Convert.ToInt32 rounds to nearest, ties to even, e.g. 2 gives 78.74, stored as 79,
            // and 1.27 gives exactly 50.
            ps.PageSettings.BottomMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].BottomMargin) * 100 / new decimal(2.54));
            ps.PageSettings.LeftMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].LeftMargin) * 100 / new decimal(2.54));
            ps.PageSettings.RightMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].RightMargin) * 100 / new decimal(2.54));
            
            // Top margin uses the same conversion, set after the other three.
            ps.PageSettings.TopMargin = Convert.ToInt32(StaticLib.ToDecimal(setting.PrintSetting[0].TopMargin) * 100 / new decimal(2.54));


            
        }
	}
}
