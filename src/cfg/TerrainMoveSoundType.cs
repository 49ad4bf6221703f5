/*
 * Integer codes 0 and 1 for terrain movement sound kinds.
 */
namespace cfg
{
public sealed class TerrainMoveSoundType
{
	public const int Soil = 0; //土地
	public const int Snow = 1; //雪地
}
}
