
/// <summary>
/// A와 B의 <c>GridPoint2</c> 정보. 운반하기 위해 존재한다.
/// </summary>
public class LineV2S : ClassForPool
{
	public GridPoint2 A;
	public GridPoint2 B;

	public override void PopFromPool(object[] objArr)
	{
	}

	public override void PushToPool()
	{
		// Cleared on return to the pool so a reused instance holds no old points.
		A = B = null;
	}
}
