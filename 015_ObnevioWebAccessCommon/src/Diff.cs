/*
 * Holds one diff piece, its Diff_Operation, text and optional line count, set through the
 * constructors or straight through the public fields.
 */
using System.Web.SessionState;
using ICSharpCode.SharpZipLib.Zip;

namespace Obnevio.WebAccess.Common
{
	public class Diff {

		public Diff_Operation operation;
		public string text;
		public int lines;

		public Diff()
		{
		}

		public Diff(Diff_Operation op, string text)
		{
			operation = op;
			this.text = text;
		}

		public Diff(Diff_Operation op, string text, int nLines) : this(op, text)
		{
			lines = nLines;
		}

	}
}
