using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Obnevio.WebAccess.Common
{
    public class TemplateColorUtil
    {
        private static TemplateColorUtil m_instance;
        private volatile bool m_hasReadPalette;
        /// <summary>
        /// Items in this dictionary are loaded from colormap.def (Index : Color), keyed by the color
        /// </summary>
        private Dictionary<string, int> m_colorToIndexMap;

        private TemplateColorUtil()
        {
            m_hasReadPalette = false;
            this.m_colorToIndexMap = new Dictionary<string, int>();
        }

        public static TemplateColorUtil Instance
        {
            get
            {                
                if (m_instance == null)
                {
                    m_instance = new TemplateColorUtil();
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Reads the palette table from the ColorMap.def file. 
        /// Exceptions are logged with level error before they are swallowed. 
        /// This method assumes the palette file being used has not been modified.
        /// </summary>
        private void ReadPaletteTable(System.Web.HttpServerUtility server)
        {            
            try
            {
                lock (m_colorToIndexMap)
                {
                    // The flag is set once the read ends, even on error, so a failed or partial read
                    // is never retried. Whatever entries were loaded before an error stay in the map.
                    if (m_hasReadPalette)
                    {  return; }
                    try
                    {
                        string colorMapFilePath = server.MapPath("~/ColorMap.def");
                        // A missing file leaves the map empty, so every lookup returns index 0.
                        if (File.Exists(colorMapFilePath))
                        {
                            // Read each line of the file into a string array. Each element
                            // of the array is one line of the file.
                            string[] lines = File.ReadAllLines(colorMapFilePath);
                            foreach (string line in lines)
                            {
                                // Each line is expected as "index:red,green,blue". A malformed line
                                // throws, which ends the whole read at that line.
                                string[] parts = line.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);                            
                                // Store ARGB color value into a hash map of string ARGB color value-index
                                int index = int.Parse(parts[0]);
                                string[] tempColorObjs = parts[1].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                                byte Red = byte.Parse(tempColorObjs[0]), Green = byte.Parse(tempColorObjs[1]), Blue = byte.Parse(tempColorObjs[2]);
                                // Packed in OLE order, with blue in the high byte: red 255, green 128,
                                // blue 0 gives 128*256 + 255 = 33023.
                                int OleColorRGB = (Blue << 16) | (Green << 8) | Red;
                                // Keys are the decimal string of the packed value. If a color repeats,
                                // the later line's index wins.
                                m_colorToIndexMap[OleColorRGB.ToString()] = index;
                            }
                        }
                    }
                    finally
                    {
                        m_hasReadPalette = true;
                    }
                }
                
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        public string GetPaletteTableInJson(System.Web.HttpServerUtility server)
        {
            if (!m_hasReadPalette)
            { ReadPaletteTable(server); }
            System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // The JSON object maps packed-color strings to palette indexes, e.g. {"33023":5}.
            return jsonSerializer.Serialize(this.m_colorToIndexMap);
        }

        /// <summary>
        /// Gets a color index based on a color string. It looks up the hashtable with the RGB int string
        /// </summary>
        /// <param name="color">decimal string representing the RGB integer</param>
        /// <param name="server"></param>
        /// <returns></returns>
        public int GetIndexFromColor(string color, System.Web.HttpServerUtility server)
        {
            // Null, empty or non-numeric input gives index 0, the same result as an unknown color.
            if (string.IsNullOrEmpty(color))
            { return 0; }

            int RGBValue = 0; // if color is empty string, treat it as 0 which is black
            if (!int.TryParse(color, out RGBValue))
            {  return 0; }

            return GetIndexFromColor(RGBValue, server);
        }
        public int GetIndexFromColor(int color, System.Web.HttpServerUtility server)
        {
            if (!m_hasReadPalette)
            { ReadPaletteTable(server); }
            // Lookups use the same decimal-string form as the keys, so "033023" parsed to 33023
            // still matches.
            if (!m_colorToIndexMap.ContainsKey(color.ToString()))
            { return 0; } //return black

            return m_colorToIndexMap[color.ToString()];
        }
        
    }
}
