/*
 * Plain data holder pairing a file extension with a MIME type and a path.
 */
namespace Obnevio.WebAccess.Common
{
  public class ElectronicFileTemplateElement
  {
    public string Extension { get; set; }
    public string Mime { get; set; }
    public string Path { get; set; }
  }
}
