namespace Obnevio.WebAccess.Common
{
    public partial class HiddenFeatures
    {
        public bool HideGeneratePagesOnImport { get { return Hides("GeneratePagesOnImport"); } }
        public bool HideEmlPreview { get { return Hides("EmlPreview"); } }
        public bool HideGenerateTextOnImport { get { return Hides("GenerateTextOnImport"); } }
    }
}
