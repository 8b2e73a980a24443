/// <summary>
/// The part of a character that was touched, passed to ISceneAnimationData.GetTouchData.
/// </summary>
public enum CharacterPart
{
    Head = 1,
    Body = 2,
    Hand = 3,
}
