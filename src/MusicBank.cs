/// <summary>
/// Track indexes of MusicController.tracks.
/// </summary>
public static class MusicBank
{
	public const int MAIN = 0;
}
