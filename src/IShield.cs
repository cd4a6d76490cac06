/// <summary>
/// Declares no members beyond IItem, so implementing it only tags a type.
/// </summary>
public interface IShield: IItem {
}
