/// <summary>
/// Kind of a reel symbol: a paying symbol, the wild that substitutes, or the scatter.
/// </summary>
public enum ItemType
{
	Scores,
	Wild,
	Scatter
}
