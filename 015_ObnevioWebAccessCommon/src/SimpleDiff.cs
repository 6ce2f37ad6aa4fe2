using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The difference between two texts, line by line (a longest common subsequence of lines).</summary>
    public static class SimpleDiff
    {
        /// <summary>
        /// The steps that turn oldText into newText: runs of equal, deleted and inserted lines,
        /// each with its text (line breaks kept) and its number of lines.
        /// </summary>
        public static Diff[] GetDiffObjects(string oldText, string newText)
        {
            string[] a = SplitLines(oldText);
            string[] b = SplitLines(newText);
            int[,] common = new int[a.Length + 1, b.Length + 1];
            for (int i = a.Length - 1; i >= 0; i--)
            {
                for (int j = b.Length - 1; j >= 0; j--)
                {
                    common[i, j] = a[i] == b[j] ? common[i + 1, j + 1] + 1 : Math.Max(common[i + 1, j], common[i, j + 1]);
                }
            }
            List<Diff> diffs = new List<Diff>();
            int x = 0, y = 0;
            while (x < a.Length || y < b.Length)
            {
                if (x < a.Length && y < b.Length && a[x] == b[y])
                {
                    Add(diffs, Diff_Operation.EQUAL, a[x]);
                    x++;
                    y++;
                }
                else if (y < b.Length && (x == a.Length || common[x, y + 1] >= common[x + 1, y]))
                {
                    Add(diffs, Diff_Operation.INSERT, b[y++]);
                }
                else
                {
                    Add(diffs, Diff_Operation.DELETE, a[x++]);
                }
            }
            return diffs.ToArray();
        }

        private static void Add(List<Diff> diffs, Diff_Operation operation, string line)
        {
            Diff last = diffs.Count > 0 ? diffs[diffs.Count - 1] : null;
            if (last != null && last.operation == operation)
            {
                last.text += line;
                last.lines++;
            }
            else
            {
                diffs.Add(new Diff(operation, line, 1));
            }
        }

        /// <summary>The lines of a text, each with its line break.</summary>
        private static string[] SplitLines(string text)
        {
            List<string> lines = new List<string>();
            int start = 0;
            string s = text ?? "";
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\n')
                {
                    lines.Add(s.Substring(start, i + 1 - start));
                    start = i + 1;
                }
            }
            if (start < s.Length)
            {
                lines.Add(s.Substring(start));
            }
            return lines.ToArray();
        }
    }
}
