/// <summary>
/// Implementers put their own debug drawing in the single parameterless Draw.
/// </summary>
public interface IDebugGizmosItemData
{
    void Draw();
}
