/*
 * Builds an area's metadata id as "page_position" from the left page number of the spread, the
 * area's side and its 0-based index on that page.
 */
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

[CreateAssetMenu(fileName = "VirutalBookMetadadaGenerator", menuName = "ScriptableObjects/VirtualBookMetadataGenerator", order = 1)]
public class VirtualBookMetadataGenerator : AbstractMetadataGenerator
{
    public override string Generate(DrawnArea area, int leftPageNumber, int indexOnPage)
    {
		// For example, leftPageNumber 4, a right-side area and index 0 give "5_1".
		int pageNumber = area.Side == PageSide.LEFT ? leftPageNumber : leftPageNumber + 1;
		return string.Format("{0}_{1}", pageNumber, indexOnPage + 1);
	}

    public override void Reset()
    {
        
    }
}
