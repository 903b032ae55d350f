/*
 * Holds an owner id, one selected DocumentCategory and a list of category details. Nothing ties
 * the selected category to an entry in that list.
 */
using System.Collections.Generic;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Documents;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.ViewModelParameters
{
   public class DocumentsViewModelParameter
   {
        public string OwnerId { get; set; }
        public DocumentCategory Category { get; set; }
        public List<DocumentCategoryDetails> Categories { get; set; }
    }
}
