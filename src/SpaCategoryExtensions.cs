/// <summary>
/// Which canvas layer of the face paint kits a spa tool paints on.
/// </summary>
public static class SpaCategoryExtensions
{
    public static int GetPaintLayer(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser:
            case SpaCategory.Pimple:
                return 0;
            case SpaCategory.Mask:
            case SpaCategory.PimpleSwab:
                return 1;
            default:
                return 2;
        }
    }
}
