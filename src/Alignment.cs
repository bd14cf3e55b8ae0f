/// <summary>
/// Where a HUD value (score, bonuses, lives) is drawn; no script reads a member of it yet.
/// </summary>
public enum Alignment
{
}
