// Stand-in for the office document converter program: converts a doc/docx file to PDF through LibreOffice, when installed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace OfficePdfConverter
{
    /// <summary>
    /// OfficePdfConverter.exe INPUT OUTPUT. Exits 0 when OUTPUT holds the
    /// PDF; otherwise writes the reason to standard error and exits non-zero.
    /// </summary>
    public class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: OfficePdfConverter.exe INPUT OUTPUT");
                return 1;
            }
            try
            {
                Convert(args[0], args[1]);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
        }

        static void Convert(string input, string output)
        {
            if (!File.Exists(input))
                throw new FileNotFoundException("Input file not found: " + input);
            string office = new[] { "libreoffice", "soffice" }.FirstOrDefault(OnPath);
            if (office == null)
                throw new InvalidOperationException("Cannot convert office documents: LibreOffice (libreoffice or soffice) is not installed on this machine");

            string work = Path.Combine(Path.GetTempPath(), "OfficePdfConverter_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            try
            {
                var psi = new ProcessStartInfo(office, "--headless --convert-to pdf --outdir \"" + work + "\" \"" + input + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                // LibreOffice keeps its profile in HOME; a private one lets conversions run side by side.
                psi.EnvironmentVariables["HOME"] = work;
                using (Process p = Process.Start(psi))
                {
                    string stdout = p.StandardOutput.ReadToEnd();
                    string stderr = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    string pdf = Directory.GetFiles(work, "*.pdf").FirstOrDefault();
                    if (p.ExitCode != 0 || pdf == null)
                        throw new InvalidOperationException("LibreOffice could not convert the document: " + (stderr + " " + stdout).Trim());
                    File.Copy(pdf, output, true);
                }
            }
            finally
            {
                try { Directory.Delete(work, true); } catch (IOException) { }
            }
        }

        static bool OnPath(string name)
        {
            return (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
                .Any(dir => dir.Length > 0 && File.Exists(Path.Combine(dir, name)));
        }
    }
}
