namespace Obnevio.WebAccess.Common.Imaging
{
	public partial class TileRequestHandler
	{
		/// <summary>The edge length in pixels of the tiles this handler returns, for the viewer to lay its tiles out.</summary>
		public static int GetImageTileSize()
		{
			return new TileRequestHandler().TILEDIM;
		}
	}
}
