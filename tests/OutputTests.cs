/*
 * Drives the colour editor, image export and printing through Form1's menu handlers, then checks
 * the results both in the data and in pixels. Each modal step is answered by one action passed to
 * Ui.Answer, in the order the dialogs appear. PickColour, SaveAs and Greyscale are such answers.
 * The pixel checks rest on grid geometry: exported images scale their cells with the image size
 * (100x40 at 800x560, 150x60 at 1200x840). The print checks count vertical grid lines on the
 * preview page and track which pages were previewed or printed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Drawing.Printing;
using System.Windows.Forms;
using Xunit;

namespace QuadaRa.Tests
{
    public class OutputTests
    {
        static Singleton S { get { return Singleton.Instance; } }

        /// <summary>
        /// Picks red 10, green 20, blue 30 in the standard colour dialog that FormStyle opens, and
        /// answers it with OK.
        /// </summary>
        static void PickColour(Form style)
        {
            ColorDialog dialog = Ui.Get<ColorDialog>(style, "colorDialog1");
            string[] boxes = { "redTextBox", "greenTextBox", "blueTextBox" };
            // For i = 0, 1, 2 the boxes get 10, 20 and 30, giving red 10, green 20, blue 30.
            for (int i = 0; i < 3; i++)
            {
                Ui.Set(dialog, "internal_textbox_change", true);   // as a key typed into the box sets it under Mono
                Ui.Get<TextBox>(dialog, boxes[i]).Text = (10 * i + 10).ToString();
            }
            Ui.Get<Button>(dialog, "okButton").PerformClick();
        }

        [Fact]
        public void EditColoursKeepsTheChosenColourOnOkOnly()
        {
            Form1 form = Ui.Import("timetable.htm");
            Form style = null;

            // The btnColour click opens the colour dialog modally, so the PickColour answer runs
            // inside it, before btnOK closes the style form. The style form is captured in the
            // first answer so that PickColour can find colorDialog1 on it.
            Ui.Answer(() => Ui.Raise(form, "coloursAndStylesToolStripMenuItem_Click"),
                f => { style = f; Ui.Select(f, "lvbSubjects", 1); Ui.Click(f, "btnColour"); Ui.Click(f, "btnOK"); },   // PHYS1001, after MATH1001
                f => PickColour(style));

            // Row 1 of lvbSubjects is PHYS1001, which is SubjectList[0]. The new colour must reach
            // both the data and the painted Monday 9am lecture cell.
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), S.SubjectList[0].colour.ToArgb());
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), MainWindowTests.Cell(MainWindowTests.Paint(form), 1, 9).ToArgb());

            // This round picks MATH1001 but leaves with btnCancel, so its colour must stay Blue.
            Ui.Answer(() => Ui.Raise(form, "coloursAndStylesToolStripMenuItem_Click"),
                f => { Ui.Select(f, "lvbSubjects", 0); Ui.Click(f, "btnColour"); Ui.Click(f, "btnCancel"); },
                f => PickColour(style));

            Assert.Equal(Color.Blue.ToArgb(), S.SubjectList[1].colour.ToArgb());
        }
    
        /// <summary>
        /// Answers the export's save dialog with a file name, as typed into it.
        /// </summary>
        static Action<Form> SaveAs(Form1 form, string path)
        {
            // The dialog is looked up on Form1 rather than on the form passed in, which this
            // answer ignores.
            return f =>
            {
                SaveFileDialog dialog = Ui.Get<SaveFileDialog>(form, "saveFileDialogImg");
                Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
            };
        }

        [Fact]
        public void ExportImageSavesTheGridWithoutShadingByItsExtension()
        {
            Form1 form = Ui.Import("timetable.htm");
            // A fresh random folder means the listing at the end holds only what this test wrote.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);

            Ui.Answer(() => Ui.Raise(form, "colourToolStripMenuItem_Click"), SaveAs(form, Path.Combine(folder, "colour.png")));
            Ui.Answer(() => Ui.Raise(form, "greyscaleToolStripMenuItem_Click"), SaveAs(form, Path.Combine(folder, "grey.JPEG")));
            // A .txt name is answered with "Invalid file type." and writes nothing, as the
            // two-file listing below confirms.
            var messages = Ui.Answer(() => Ui.Raise(form, "colourToolStripMenuItem_Click"), SaveAs(form, Path.Combine(folder, "timetable.txt")), Ui.Ok);

            Assert.Equal(new[] { "Invalid file type." }, messages);
            // "grey.JPEG" is accepted and, per the RawFormat check, saved as JPEG, so the
            // extension is matched regardless of case.
            Assert.Equal(new[] { "colour.png", "grey.JPEG" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            using (Bitmap colour = new Bitmap(Path.Combine(folder, "colour.png")))
            using (Bitmap grey = new Bitmap(Path.Combine(folder, "grey.JPEG")))
            {
                // Both sizes keep the grid's 10:7 ratio: 800x560 for colour and 1200x840 for
                // greyscale.
                Assert.Equal(new Size(800, 560), colour.Size);
                Assert.Equal(ImageFormat.Jpeg, grey.RawFormat);
                Assert.Equal(new Size(1200, 840), grey.Size);
                // Cells of 100x40 from (50, 39): Monday 9am holds the red lecture, Saturday 8am is free
                Assert.Equal(Color.Red.ToArgb(), colour.GetPixel(155, 85).ToArgb());
                // (740, 70) falls in column 6 (Saturday) and row 0 (8am); white there shows that
                // the export, unlike the window, does not shade free hours.
                Assert.Equal(Color.White.ToArgb(), colour.GetPixel(740, 70).ToArgb());
                // Cells of 150x60 from (75, 59): the lecture is grey
                Color lecture = grey.GetPixel(232, 125);
                Assert.InRange(lecture.R, 200, 222);
                Assert.InRange(lecture.B, 200, 222);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Answers the colour question with No (greyscale).
        /// </summary>
        static readonly Action<Form> Greyscale = f => Ui.Close(f, DialogResult.No);

        /// <summary>
        /// The vertical lines of the grid on the preview's page: runs of columns dark over a
        /// quarter of the page's height or more. The whole week has 8, Saturday's right edge last.
        /// </summary>
        static int PreviewGridLines(Form1 form)
        {
            // GeneratePreview and page_infos are internal members of the preview control, reached
            // by name so the page renders without the dialog being shown.
            PrintPreviewControl preview = Ui.Get<PrintPreviewDialog>(form, "printPreviewDialog1").PrintPreviewControl;
            Ui.Call(preview, "GeneratePreview");
            Bitmap page = (Bitmap)Ui.Get<PreviewPageInfo[]>(preview, "page_infos")[0].Image;
            int lines = 0;
            bool inLine = false;
            // A column counts as dark when more than a quarter of its pixels have brightness below
            // 0.5. A line is counted only on the first dark column of a run, so a rule three
            // pixels wide at x = 10, 11 and 12 adds one.
            for (int x = 0; x < page.Width; x++)
            {
                int dark = 0;
                for (int y = 0; y < page.Height; y++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        dark++;
                if (dark > page.Height / 4 && !inLine)
                    lines++;
                inLine = dark > page.Height / 4;
            }
            return lines;
        }

        [Fact]
        public void PreviewPrintAndPreviewAgainEachDoTheirOwnJobWithTheWholeWeek()
        {
            Form1 form = Ui.Import("timetable.htm");
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");   // where cups-pdf prints
            Directory.CreateDirectory(folder);
            // Existing files are kept so that the printed PDF can be found later by difference.
            string[] printed = Directory.GetFiles(folder);
            int[] lines = new int[2];
            PrintDocument document = Ui.Get<PrintDocument>(form, "printDocument1");
            string pages = "";   // p for a page previewed, P for one printed, | between the steps
            // IsPreview on the document's print controller tells previewed pages from printed
            // ones.
            document.PrintPage += (sender, e) => pages += document.PrintController.IsPreview ? "p" : "P";

            // For preview, the colour question comes first, then the preview dialog. There the
            // grid lines are counted before cancelling.
            Ui.Answer(() => Ui.Raise(form, "printPreviewToolStripMenuItem_Click"), Greyscale, f => { lines[0] = PreviewGridLines(form); Ui.Cancel(f); });
            pages += "|";
            // For printing, the print dialog comes first and is accepted, then the colour
            // question.
            Ui.Answer(() => Ui.Raise(form, "printToolStripMenuItem_Click"),
                f => Ui.Get<Button>(Ui.Get<PrintDialog>(form, "printDialog1"), "accept_button").PerformClick(), Greyscale);
            pages += "|";
            Ui.Answer(() => Ui.Raise(form, "printPreviewToolStripMenuItem_Click"), Greyscale, f => { lines[1] = PreviewGridLines(form); Ui.Cancel(f); });

            // At least one previewed page, exactly one printed page, then preview again, so each
            // action renders its own pages.
            Assert.Matches("^p+\\|P\\|p+$", pages);
            // Both previews show the whole week, 8 lines each, so printing in between did not
            // change what the second preview draws.
            Assert.Equal(new[] { 8, 8 }, lines);
            // Waits up to 600 x 100 ms = 60 s for the PDF printer to write its file.
            for (int i = 0; i < 600 && Directory.GetFiles(folder).Length == printed.Length; i++)
                Thread.Sleep(100);
            // Exactly one new file must have appeared; it is removed so that later runs start from
            // the same folder.
            File.Delete(Assert.Single(Directory.GetFiles(folder).Except(printed)));
        }
    }
}
