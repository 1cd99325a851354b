/*
 * Computes a list height as item count times a per-row height, for three known collection types.
 * It is a static helper called directly with a layout size, not a binding converter.
 */
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using System;

namespace FenveTro.Android
{
    public static class ListViewHeightValueConverter
    {
        /// <summary>
        /// Indexed by layoutSize - 1, so layout 1 uses the first entry and layout 2 the second.
        /// </summary>
        static readonly int[] rowHeightByLayoutSize = { 270, 220 };
        static readonly int[] pictureRowHeightByLayoutSize = {300, 150};
        public static int Convert(object value, int layoutSize)
        {
            // layoutSize must be 1 or 2. Any other size, or a null value, returns 0 before
            // indexing.
            if (value == null || !(layoutSize <= 2) || !(layoutSize > 0)) return 0;
            var height = 0;
            var arr = value as System.Collections.ObjectModel.ObservableCollection<CategorizedVideoResult>;
            if (arr != null)
            {
                // Example: 3 categorized results at layout 2 give 3 × 220 = 660.
                height = arr.Count * rowHeightByLayoutSize[layoutSize - 1];
            } else
            {
                var arr_ = value as System.Collections.ObjectModel.ObservableCollection<TaggedNutritionModel>;
                if (arr_ != null)
                {
                    height = arr_.Count * rowHeightByLayoutSize[layoutSize - 1];
                } else
                {
                    var arr__ = value as System.Collections.ObjectModel.ObservableCollection<PositionPictureModel>;
                    if(arr__ != null)
                    {
                        // Pictures use their own table, so 4 pictures at layout 1 give 4 × 300 =
                        // 1200. A collection of any other type leaves the height at 0.
                        height = arr__.Count * pictureRowHeightByLayoutSize[layoutSize - 1];
                    }
                }
            }            
            return height;
        }
    }
}
