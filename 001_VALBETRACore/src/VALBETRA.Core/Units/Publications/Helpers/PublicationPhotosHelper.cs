/*
 * Lays out publication photos in a grid by writing a RelativeImageSize onto each
 * PublicationPhotoPOCO in place. The first ImageSize argument is the photo's share of a row (1.0,
 * 0.5 or 0.33), and the second is either 1.0 or a HeightCoefficient. CalculateCellSizes builds
 * rows of one or two photos from their orientation and uses each photo's Last flag to mark where a
 * row closes. CalculateOpenPublicationCellSize chooses a pattern for the whole list from its
 * count.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models.POCO;
namespace VALBETRA.Core.Units.Publications.Helpers
{
    public class PublicationPhotosHelper
    {
        /// <summary>
        /// 0.33 is rounded, so three thirds add up to 0.99 of a row.
        /// </summary>
        private const float FullSize = 1.0f, HalfSize = 0.5f, ThirdOfSize = 0.33f;

        /// <summary>
        /// Expects a non-null list; an empty list does nothing. Last is cleared on each item just
        /// before that item is decided, so the flag read from items[i - 1] is always the one set in
        /// this pass. Example with orientations H, V, V, H: item 0 takes a full row and closes it;
        /// items 1 and 2 share a row at 0.5 each, and item 2 closes that row; item 3 follows a
        /// closed row, so it takes a full row.
        /// </summary>
        public static void CalculateCellSizes(IList<PublicationPhotoPOCO> items)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                var item = items[i];
                item.Last = false;
                if (i == 0 && items.Count == 1)
                {
                    item.RelativeImageSize = new ImageSize(FullSize, item.HeightCoefficient);
                }
                else if (i == items.Count - 1)
                {
                    if (items[i - 1].Last)
                    {
                        item.RelativeImageSize = new ImageSize(FullSize, item.HeightCoefficient);
                    }
                    else if (item.Orientation != items[i - 1].Orientation)
                    {
                        item.RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        item.RelativeImageSize = new ImageSize(HalfSize, items[i - 1].HeightCoefficient);
                    }
                }
                else if (i == 0 || items[i - 1].Last)
                {
                    if (item.Orientation == PhotoOrientation.Horizontal)
                    {
                        item.Last = true;
                        item.RelativeImageSize = new ImageSize(FullSize, item.HeightCoefficient);
                    }
                    else if (item.Orientation != items[i + 1].Orientation)
                    {
                        item.RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        item.RelativeImageSize = new ImageSize(HalfSize, item.HeightCoefficient);
                    }
                }
                else
                {
                    item.Last = true;
                    if (items[i].Orientation != items[i - 1].Orientation)
                    {
                        item.RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        item.RelativeImageSize = new ImageSize(HalfSize, items[i - 1].HeightCoefficient);
                    }
                }
            }
        }

        /// <summary>
        /// The count decides the pattern, checked in this order: 1 gives a single tile; multiples
        /// of 3 (3, 6, 9) give thirds; other even counts (2, 4, 8) give pairs; odd counts leaving 1
        /// after threes (7, 13) give a full first photo plus thirds; the rest (5, 11) give a full
        /// first photo plus pairs. An empty list counts as a multiple of 3, and nothing is set.
        /// </summary>
        public static void CalculateOpenPublicationCellSize(IList<PublicationPhotoPOCO> items)
        {
            if (items == null)
                return;

            // if single photo
            if (items.Count == 1)
            {
                SetSingleItemTile(items);
                return;
            }

            // if it's possible to split photo feed into triples with no remains
            if (items.Count % 3 == 0)
            {
                SetTripleItemsTile(items);
                return;
            }
            
            // if it's possible to split photo feed into doubles with no remains
            if (items.Count % 2 == 0)
            {
                SetDoubleItemsTile(items);
                return;
            }
            
            // if single remains from splitting into triples
            if (items.Count % 3 == 1)
            {
                SetTripleItemsWithMainTile(items);
                return;
            }
            
            // if double remains from splitting into triples
            SetDoubleItemsWithMainTile(items);
        }

        private static void SetSingleItemTile(IList<PublicationPhotoPOCO> items)
        {
            items[0].RelativeImageSize = new ImageSize(FullSize, items[0].HeightCoefficient);
        }
        
        private static void SetTripleItemsTile(IList<PublicationPhotoPOCO> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].RelativeImageSize = new ImageSize(ThirdOfSize, FullSize);
            }
        }
        
        private static void SetTripleItemsWithMainTile(IList<PublicationPhotoPOCO> items)
        {
            items[0].RelativeImageSize = new ImageSize(FullSize, items[0].HeightCoefficient);

            for (int i = 1; i < items.Count; i++)
            {
                items[i].RelativeImageSize = new ImageSize(ThirdOfSize, FullSize);
            }
        }

        private static void SetDoubleItemsTile(IList<PublicationPhotoPOCO> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Last = false;
                if (i == 0 || items[i - 1].Last)
                {
                    if (items[i].Orientation != items[i + 1].Orientation)
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, items[i].HeightCoefficient);
                    }
                }
                else
                {
                    items[i].Last = true;
                    if (items[i].Orientation != items[i - 1].Orientation)
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, items[i - 1].HeightCoefficient);
                    }
                }
            }
        }

        private static void SetDoubleItemsWithMainTile(IList<PublicationPhotoPOCO> items)
        {
            items[0].RelativeImageSize = new ImageSize(FullSize, items[0].HeightCoefficient);
            
            for (int i = 1; i < items.Count; i++)
            {
                items[i].Last = false;
                // The first pair starts at index 1 whatever items[0].Last holds, because that flag
                // is not reset here. The remaining count is even, so items[i + 1] exists for every
                // pair start.
                if (i == 1 || items[i - 1].Last)
                {
                    if (items[i].Orientation != items[i + 1].Orientation)
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, items[i].HeightCoefficient);
                    }
                }
                else
                {
                    items[i].Last = true;
                    if (items[i].Orientation != items[i - 1].Orientation)
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, FullSize);
                    }
                    else
                    {
                        items[i].RelativeImageSize = new ImageSize(HalfSize, items[i - 1].HeightCoefficient);
                    }
                }
            }
        }
    }
}
