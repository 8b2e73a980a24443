/// <summary>
/// Kinds of colour swatch sprite (DressColorButton.SetSprite).
/// </summary>
public enum CCColorType
{
}
