/*
 * Stamp request, response and listing types. CreateStampParams and CreateStampResponse carry one
 * create call's inputs and outcome. StampGridItem is a listing row with a localized public or
 * personal label, and ColorStampGridItem extends a row with a color parsed from an RGB(r,g,b)
 * string. StampListing groups plain rows with colored recent ones, and RecentStamp holds a type
 * character, info and a color string.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Common;

using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Text;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class CreateStampParams
    {
        public string StampText { get; set; }
        public string RepositoryName { get; set; }
        public int DocumentID { get; set; }
        public string Font { get; set; }
        public bool Bold { get; set; }
        public bool Italics { get; set; } 
        public bool Underline { get; set; }
        public bool StrikeThrough { get; set; }
        public int BorderWidth { get; set; } 
        public int HorizontalPadding { get; set; }
        public int VerticalPadding { get; set; }
        public int TextSize { get; set; }
        public StampType StampType { get; set; }
        public string StampName { get; set; }
    }

    [Serializable()]
    public class CreateStampResponse
    {
        public bool success { get; set; }
        public string suggestedName { get; set; }
        public string errMsg { get; set; }
        public string name { get; set; }
        public string mode { get; set; }
        public string quickToken { get; set; }
    }

    public class StampGridItem
    {
        public string StampName;
        public bool IsPublic;
        public int StampID;
        public string Data1;
        public string PublicLabel;
        /// <summary>
        /// Copy constructor for subclasses: it copies PublicLabel as is rather than looking it up
        /// again.
        /// </summary>
        protected StampGridItem(StampGridItem other)
        {
            StampName = other.StampName;
            IsPublic = other.IsPublic;
            StampID = other.StampID;
            Data1 = other.Data1;
            PublicLabel = other.PublicLabel; 
        }
        public StampGridItem(string stampName, bool isPublic, int stampID, string data1)
        {
            StampName = stampName;
            IsPublic = isPublic;
            StampID = stampID;
            Data1 = data1;
            // The label is resolved once, at construction, from the PUBLIC or PERSONAL string key
            // chosen by isPublic.
            PublicLabel = Obnevio.WebAccess.Resources.StringTable.GetString(isPublic ? "PUBLIC" : "PERSONAL");
        }
    }

    public class ColorStampGridItem : StampGridItem
    {
        public ColorStampGridItem(StampGridItem item, string color) : base(item)    // copy constructor + set color
        {
            // A null color, or one the pattern does not find, leaves Color at 0. The pattern
            // allows no spaces, so "RGB(1, 2, 3)" does not match. It is not anchored, so a match
            // inside a longer string still counts, and IgnoreCase accepts "rgb(...)".
            if (color != null)
            {
                var regexMatch = re.Match(color);
                if (regexMatch.Success)
                {
                    int r = int.Parse(regexMatch.Groups[1].Value);
                    int g = int.Parse(regexMatch.Groups[2].Value);
                    int b = int.Parse(regexMatch.Groups[3].Value);
                    // Red goes in the low byte, green in the next and blue above: "rgb(1,2,3)"
                    // gives 3<<16 + 2<<8 + 1 = 197121, and "RGB(255,0,0)" gives 255.
                    Color = (b << 16) | (g << 8) | r;
                }
            }
        }

        private static System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"RGB\((\d+),(\d+),(\d+)\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

        public int Color { get; set; }
    }

    [Serializable()]
    public class StampListing
    {
        public StampGridItem[] Stamps { get; set; }
        public ColorStampGridItem[] RecentStamps { get; set; }
    }

    [Serializable()]
    public class RecentStamp
    {
        public char Type { get; set; }
        public string Info { get; set; }
        public string Color { get; set; }
    }
}
