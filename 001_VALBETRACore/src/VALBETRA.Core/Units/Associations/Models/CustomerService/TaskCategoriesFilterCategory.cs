/*
 * Pairs a category hash with a selected flag and gives the pair value equality.
 */
using System;

namespace VALBETRA.Core.Units.Associations.Models.CustomerService
{
    public class TaskCategoriesFilterCategory
    {
        public string CategoryHash { get; set; }
        public bool Selected { get; set; }

        /// <summary>
        /// Two instances are equal only when both CategoryHash and Selected match; the strings
        /// compare ordinally, and two null hashes count as equal. GetHashCode combines the same two
        /// values, so changing either one while the object is a set member or dictionary key makes
        /// it unfindable.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TaskCategoriesFilterCategory other))
            {
                return false;
            }

            return other.CategoryHash == CategoryHash && other.Selected == Selected;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(CategoryHash, Selected);
        }
    }   
}
