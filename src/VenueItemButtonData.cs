/*
 * Holds a venue category and an index, both set by the constructor.
 */
using UnityEngine;

public class VenueItemButtonData
{
    public VenueCategory category;
    public int index;
    public VenueItemButtonData(VenueCategory pCategory, int pIndex)
    {
        category = pCategory;
        index = pIndex;
    }
}
