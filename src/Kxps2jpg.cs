/*
 * Renders one page of an XPS document to a JPEG file from the command line. Main reads the XPS
 * path, an output directory and a page index, and SaveXpsPageToJpg takes that page from the
 * document's paginator, draws it into a 96 DPI bitmap and encodes it. The output name is the XPS
 * base name up to its last dot, then the page number. Any failure prints the message and sets exit
 * code 1.
 */
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;

namespace kxpstojpg
{
    public static class KXps2Jpg
    {
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int MessageBox(int h, string m, string c, int type);

        /// <summary>
        /// Scans backward to the last '\\', '/' or ':', which stays in dir: "C:\docs\a.xps" gives
        /// "C:\docs\" and "a.xps"; with no separator, dir is empty.
        /// </summary>
        private static void SplitPath(String path, out String dir, out String name)
        {
           int p = path.Length;
           while (p > 0) {
              char c = path[p-1];
              if (c == '\\' || c == '/' || c == ':') {
                 break;
              }
              p--;
           }
           dir = path.Substring(0, p);
           name = path.Substring(p);
        }

        /// <summary>
        /// Scans backward to the last dot, which stays in fname: "a.xps" gives "a." and "xps"; with
        /// no dot, fname is empty and ext is the whole name.
        /// </summary>
        private static void SplitPathFname(String path, out String fname, out String ext)
        {
           int p = path.Length;
           while (p > 0) {
              char c = path[p-1];
              if (c == '.') {
                 break;
              }
              p--;
           }
           fname = path.Substring(0, p);
           ext = path.Substring(p);
        }

        public static void SaveXpsPageToJpg(String xpsFileName, String tmpPath, Int32 pageNum)
        {
            using XpsDocument xpsDoc = new XpsDocument(xpsFileName, FileAccess.Read);
            FixedDocumentSequence fds = xpsDoc.GetFixedDocumentSequence();
            String xpsPath, xpsBase;
            SplitPath(xpsFileName, out xpsPath, out xpsBase);
            String xpsName, ext;
            SplitPathFname(xpsBase, out xpsName, out ext);
            DocumentPaginator d = fds.DocumentPaginator;
            DocumentPage p = d.GetPage(pageNum);
            // Page size is in 1/96-inch units, so at 96 DPI each unit is one pixel; fractions are
            // truncated.
            RenderTargetBitmap rtb = new RenderTargetBitmap((Int32)p.Size.Width, (Int32)p.Size.Height, 96.0, 96.0, PixelFormats.Default);
            rtb.Render(p.Visual);
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            using FileStream fs_save = new FileStream(tmpPath + "\\" + xpsName + pageNum + ".jpg", FileMode.Create, FileAccess.Write);
            encoder.Save(fs_save);
            fs_save.Close();
        }

        /// <summary>
        /// WPF rendering requires a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                   string xpsFileName = args[0];
                   string tmpPath = args[1];
                   // GetPage treats this index as zero-based.
                   Int32 pageNum = Int32.Parse(args[2]);
                   SaveXpsPageToJpg(xpsFileName, tmpPath, pageNum);
            }
            catch (Exception e)
            {
                    Console.WriteLine(String.Format("Error: {0}", e.Message));
                    Environment.ExitCode = 1;
            }
        }
    }
}
